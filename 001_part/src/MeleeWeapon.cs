/*
 * A melee strike tests an attack box against targets: the player's strike checks every living
 * enemy, while any other attacker checks only the player. A hit plays the body hit sound and
 * applies damage, and for the player a critical also shows the critical effect at the enemy and
 * shakes the camera. After the pass, a landed hit or hitStopAlways freezes the attack animation
 * until attackFireTime plus hitStopTime, and the optional hit-time sound and effect play whether
 * or not anything was hit.
 */
using System;

using UnityEngine;

[Serializable]
public class MeleeWeapon : Weapon
{
	public float attackRangeWidth = 1f;
	public float attackRangeHeight = 1f;
	public float hitStopTime = 0.05f;
	public float camShakeDist;
	public bool hitStopAlways;
	public AudioClip hitTimeSound;
	public bool attackRangeFromCenter;
	public GameObject hitTimeEffectPrefab;
	
	/////////////////////////////////////
	
	public override void DoAttack( Character attacker ){
		bool bHit = false;
		
		if ( attacker == PlayerChar.instance ) {
			UnityScript.Lang.Array enemyArray = EnemyManager.instance.GetEnemyArray();
			foreach ( EnemyChar enemyObj in enemyArray ) {
				if ( enemyObj.GetCurState() != Constants.STATE_DIE && CheckAttackCollision(attacker, enemyObj) ) {					
					float damage = GetAttackDamage();						
					// The hit sound starts before Damage runs, so a target that refuses the damage
					// has it stopped again just below.
					enemyObj.PlayAudioClip( Constants.AUDIO_BODY, hitSound );					
					
					// 데미지 주기
					bool bDamaged = enemyObj.Damage( damage, attacker, blowPower, damageStateTime );
					if ( !bDamaged )
						enemyObj.StopAudio( Constants.AUDIO_BODY );
					else bHit = true;
					
					// Each critical target gets its own effect at its x position and its own
					// camera shake.
					if ( lastAttackIsCritical ) {
						float critPosX = enemyObj.GetTransform().position.x;
						GameManager.instance.inputManager.ShowCriticalEffect( critPosX );
						
						GameCamera.instance.StartShake( camShakeDist, 0.7f );
					}					
				}
			}
		}else {
			if ( PlayerChar.instance.GetCurState() != Constants.STATE_DIE && CheckAttackCollision(attacker, PlayerChar.instance) ) {
				PlayerChar.instance.PlayAudioClip( Constants.AUDIO_BODY, hitSound );
				bHit = PlayerChar.instance.Damage( GetAttackDamage(), attacker, blowPower, damageStateTime );
				if ( !bHit )
					PlayerChar.instance.StopAudio( Constants.AUDIO_BODY );
			}
		}
		

		// bHit holds when any enemy checked took damage.
		if ( bHit || hitStopAlways ) {
			// With hitStopAlways the shake runs even on a miss, but only when a shake distance is
			// set.
			if ( hitStopAlways && camShakeDist != 0 )
				GameCamera.instance.StartShake( camShakeDist, 0.7f );
			
			// Speed zero freezes the attack pose; animStopUntilTime marks the resume time,
			// measured from attackFireTime rather than from now.
			attacker.animation[attackAnim].speed = 0;
			animStopUntilTime = attackFireTime + hitStopTime;
		}
		
		if ( hitTimeSound )
			attacker.PlayAudioClip( Constants.AUDIO_EXTRA1, hitTimeSound );
		
		if ( hitTimeEffectPrefab )
			ShowHitTimeEffect();
	}
	
	/// <summary>
	/// The effect spawns at the owner's position one unit lower on z and is stretched on x to
	/// attackRangeWidth, keeping its other scale axes.
	/// </summary>
	public virtual void ShowHitTimeEffect(){
	 	Vector3 pos = ownerChar.GetTransform().position;			
		pos.z -= 1;
		GameObject hitTimeEffect = (GameObject)Instantiate( hitTimeEffectPrefab, pos, Quaternion.identity );
		
		Vector3 effectScale = hitTimeEffect.transform.localScale;
		effectScale.x = attackRangeWidth;
		hitTimeEffect.transform.localScale = effectScale;
	}
	
	/// <summary>
	/// Returns true when the attack box overlaps the target's bound box. The box spans
	/// attackRangeHeight above and below the base y, and on x either attackRangeWidth centered on
	/// the base or attackRangeWidth out in the facing direction. Example: base at x 0 facing right
	/// with width 1.5 covers 0 to 1.5; a target at x 2 with boundWidth 1 spans 1.5 to 2.5, and the
	/// strict comparisons reject touching edges, so it is missed.
	/// </summary>
	public virtual bool CheckAttackCollision ( Character baseChar, Character targetChar ){
		Vector3 targetPos = targetChar.GetTransform().position;	
		Vector3 baseCharPos = baseChar.GetTransform().position;
		// For a directional box, a target whose center lies behind the facing side is rejected
		// before any bounds math; a centered box skips that test.
		bool toLeft = baseChar.IsLeftDir();
		
		// 공격 방향 체크
		if ( !attackRangeFromCenter && ((toLeft && targetPos.x > baseCharPos.x) || (!toLeft && targetPos.x < baseCharPos.x)) )
			return false;
		
		// 바운더리 계산
		float targetLeftBoundX = targetPos.x - targetChar.boundWidth*0.5f;
		float targetRightBoundX = targetPos.x + targetChar.boundWidth*0.5f;
		// Target bounds are centered on position y shifted by boundOffsetY, with boundWidth and
		// boundHeight as full sizes.
		float targetTopBoundY = targetPos.y + targetChar.boundOffsetY + targetChar.boundHeight*0.5f;
		float targetBottomBoundY = targetPos.y + targetChar.boundOffsetY - targetChar.boundHeight*0.5f;

		float boundLeftBoundX = baseCharPos.x;
		float boundRightBoundX = baseCharPos.x;
		float boundTopBoundY = baseCharPos.y + attackRangeHeight;
		float boundBottomBoundY = baseCharPos.y - attackRangeHeight;
	
		if ( attackRangeFromCenter ) {
			boundLeftBoundX -= attackRangeWidth*0.5f;
			boundRightBoundX += attackRangeWidth*0.5f;
		}else {
			if ( toLeft )
				boundLeftBoundX -= attackRangeWidth;
			else 
				boundRightBoundX += attackRangeWidth;
		}
		
		if ( boundLeftBoundX < targetRightBoundX && boundRightBoundX > targetLeftBoundX && boundBottomBoundY < targetTopBoundY && boundTopBoundY > targetBottomBoundY )
			return true;
		else 
			return false;
	}

}
