/*
 * Casting hands the configured effect, attach point, duration and speed and power gains to the
 * attacker's berserk buff.
 */
using System;

using UnityEngine;

[Serializable]
public class BerserkMagic : MagicWeapon
{
	public GameObject buffEffectPrefab;
	public String effectAttachPos;
	public float speedUp;
	public float powerUp;
	public float duration;
	
	public override void DoAttack ( Character attacker ){
		attacker.AddBerserkBuff( buffEffectPrefab, effectAttachPos, duration, speedUp, powerUp );	
	}

}
