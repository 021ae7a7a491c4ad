/*
 * Coin pickup that adds money: the coin drop value is varied by up to 30% either way, then scaled
 * by the gold multiplier.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class CoinItem : Item
{
	public CoinItem()
	{
	}

	public override void DoItemEffect()
	{
		GameManager instance = GameManager.instance;
		float coinDrop = instance.GetCoinDrop();
		float num = UnityEngine.Random.value * 0.6f - 0.3f;
		// For example, a drop of 100 with num 0.1 gives 110, and a multiplier of 2 turns that into
		// 220; each int cast truncates.
		int num2 = checked((int)(coinDrop * (1 + num)));
		num2 = checked((int)((float)num2 * Constants.instance.GetGoldCoinMultiplier()));
		instance.AddMoney(num2);
	}

	public override int GetItemType()
	{
		return 6;
	}

	public override void Main()
	{
	}
}
