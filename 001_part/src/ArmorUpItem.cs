/*
 * Pickup that, when collected, gives the player an armor buff whose duration is scaled by the
 * buff-duration multiplier, then shows item effect text 0.
 */
using System;
using UnityEngine;


[System.Serializable]
public class ArmorUpItem : Item
{
	public float duration;

	public float armorUpValue;

	public Color destColor;

	public ArmorUpItem()
	{
	}

	public override void DoItemEffect()
	{
		PlayerChar.instance.AddArmorUpBuff(duration * Constants.instance.GetBuffItemDurationMultiplier(), armorUpValue, destColor);
		GameManager.instance.ShowItemEffectText(0);
	}

	public override int GetItemType()
	{
		return 1;
	}

	public override void Main()
	{
	}
}
