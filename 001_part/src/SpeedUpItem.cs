/*
 * Pickup that gives the player a speed-up buff of speedUpValue, lasting duration scaled by the
 * global buff multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeedUpItem : Item
{
	public float duration;
	public float speedUpValue;
	
	public SpeedUpItem() {
		speedUpValue = 1;
	}
	
	public override void DoItemEffect()
	{
		PlayerChar.instance.AddSpeedUpBuff(duration * Constants.instance.GetBuffItemDurationMultiplier(), speedUpValue);
		GameManager.instance.ShowItemEffectText(3); //speed up
	}
	
	public override int GetItemType() {return 4;}
}
