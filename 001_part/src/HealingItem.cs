/*
 * Pickup that heals the player by healAmount, halved when isKoreaVersion is set, and then shows
 * item effect text 1.
 */
using System;
using UnityEngine;


[System.Serializable]
public class HealingItem : Item
{
	public float healAmount;

	public HealingItem()
	{
	}

	public override void DoItemEffect()
	{
		PlayerChar instance = PlayerChar.instance;
		if (Constants.instance.isKoreaVersion) {
			instance.Heal(healAmount * 0.5f);
		}
		else {
			instance.Heal(healAmount);
		}
		GameManager.instance.ShowItemEffectText(1);
	}

	public override int GetItemType()
	{
		return 2;
	}

	public override void Main()
	{
	}
}
