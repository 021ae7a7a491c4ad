/*
 * Spinning projectile that adds an ice debuff after the usual damage effects; a block adds nothing
 * extra.
 */
using System;
using UnityEngine;

[Serializable]
public class IceAxe : SpinningProjectile //extends SpinningProjectile
{
	public GameObject iceEffectPrefab;
	public float iceEffectDuration;
	
	public override void OnDamage(Character char1) {
		base.OnDamage(char1);
		char1.AddIceDebuff(iceEffectPrefab, iceEffectDuration);
	}
}
