/*
 * Premium shop entry that can be bought any number of times. Each purchase adds goldAmount to the
 * in-game money and writes the new total to the current save slot. Its description shows only the
 * amount, for example "10000 Gold".
 */
using System;
using UnityEngine;

[Serializable]
public class GoldItem : PremiumItem //extends PremiumItem
{
	protected int goldAmount;
	
	public GoldItem() {
	}
	
	public virtual void SetGoldAmount(int amount) { goldAmount = amount; }
	public virtual int GetGoldAmount() { return goldAmount; }
	
	public override String GetDescription() {
		return "" + goldAmount + " Gold";
	}
	
	public override bool IsPurchasable() {
		return true;
	}
	
	public override bool Purchased() {
		return false;
	}
	
	public override bool OnPurchase() {
		var gmgr = GameManager.instance;
		var saveSlot = gmgr.GetSaveSlot();
		var newMoney = gmgr.GetMoney() + goldAmount;
		gmgr.SetMoney(newMoney);
		SaveData.SetMoney(saveSlot, newMoney);
		return true;
	}
}
