/*
 * Casting forwards the effect prefab, both attach point names, the duration and the HP recovery
 * value to the attacker's bloodsucking buff.
 */
using System;

using UnityEngine;

[Serializable]
public class BloodSuckingMagic : MagicWeapon
{
	public GameObject buffEffectPrefab;
	public String effectAttachPos1;
	public String effectAttachPos2;
	public float hpRecover;
	public float duration;
	
	//////////////////////////////////////////
	
	public override void DoAttack ( Character attacker ){
		attacker.AddBloodsuckingBuff( buffEffectPrefab, effectAttachPos1, effectAttachPos2, duration, hpRecover );	
	}

}
