/*
 * Casting frightens up to _affectCount enemies whose horizontal distance from the caster is within
 * _affectRange, skipping dead enemies and those in the two step states; each chosen enemy is
 * forced to idle and then given a fear debuff.
 */
using System;

using UnityEngine;

[Serializable]
public class FearMagic : MagicWeapon
{
	public float _affectRange;
	public int _affectCount = 1;
	public GameObject _effectPrefab;
	public String _effectPos;
	public float _speedUpValue;
	public float _duration;
	
	//////////////////////////////////////////
	
	public override void DoAttack ( Character attacker ){
		UnityScript.Lang.Array enemyArray = EnemyManager.instance.GetEnemyArray();
		float posX = attacker.GetTransform().position.x;
		
		// A local countdown, so the serialized _affectCount stays the same between casts; enemies
		// earlier in the array win when more qualify.
		int affectCount = _affectCount;
		
		foreach ( EnemyChar enemy in enemyArray ) {
			if ( affectCount <= 0 )
				break;
		
			int state = enemy.GetCurState();		
			// Only x distance counts, so an enemy far above or below still qualifies.
			if ( Mathf.Abs( posX - enemy.GetTransform().position.x ) > _affectRange ||
			     state == Constants.STATE_DIE || state == Constants.STATE_STEP1 || state == Constants.STATE_STEP2 )
			     continue;
			
			enemy.StateToIdle();
			enemy.AddFearDebuff( _effectPrefab, _effectPos, _speedUpValue, _duration );			
			affectCount--;
		}	
	}

}
