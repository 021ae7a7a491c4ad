/*
 * Arrow that puts a fire debuff on the character it damages, and also on a character that blocks
 * it; on a block the base hit effects do not run.
 */
using System;
using UnityEngine;

[Serializable]
public class FireKnife : Arrow //extends Arrow
{
	public GameObject fireEffectPrefab;
	public float fireEffectDuration;
	public float damagePerSec;
	
	public override void OnDamage(Character char1) {
		base.OnDamage(char1);
		char1.AddFireDebuff(fireEffectPrefab, fireEffectDuration, damagePerSec);
	}
	
	public override void OnBlocked(Character char1) {
		char1.AddFireDebuff(fireEffectPrefab, fireEffectDuration, damagePerSec);
	}
}
