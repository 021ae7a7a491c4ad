/*
 * Casting spawns batCount bat prefabs around the caster, each jittered by up to spawnRange on x
 * and y and lifted by spawnOffsetY; nothing spawns when no bat prefab is set.
 */
using System;

using UnityEngine;

[Serializable]
public class SpawnBatsMagic : MagicWeapon
{
	public int batCount;
	public GameObject batPrefab;
	public float spawnOffsetY;
	public float spawnRange;
	
	//////////////////////////////////////////
	
	public override void DoAttack ( Character attacker ){
		if ( batPrefab != null ) {
			Vector3 curPos = attacker.GetTransform().position;
			for ( int n=0; n<batCount; n++ ) {
				Vector3 spawnPos = curPos;
				spawnPos.x += UnityEngine.Random.Range(-spawnRange, spawnRange);
				spawnPos.y += UnityEngine.Random.Range(-spawnRange, spawnRange);
				spawnPos.y += spawnOffsetY;				
				Instantiate( batPrefab, spawnPos, Quaternion.identity );
			}
		}
	}

}
