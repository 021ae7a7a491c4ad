/*
 * Pickup that gives the player a power-up buff. Its duration is scaled by the global buff
 * multiplier, so duration 10 with multiplier 2 gives 20.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUpItem : Item
{
	public float powerUpValue;
	public float duration;
	public float scaleUp;
	
	public override void DoItemEffect()
	{
		PlayerChar.instance.AddPowerUpBuff(duration * Constants.instance.GetBuffItemDurationMultiplier(), powerUpValue, scaleUp);
		GameManager.instance.ShowItemEffectText(2); //power up
	}
	
	public override int GetItemType() {return 3;}
}
