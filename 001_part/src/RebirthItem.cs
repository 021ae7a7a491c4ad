/*
 * Repeatable premium purchase of a bundle of rebirth potions, stored as a count per save slot.
 * itemCount is a cached copy of that count; it is reloaded when the shop opens and after each
 * purchase. The description shows it only when it is above zero.
 */
using System;
using UnityEngine;

[Serializable]
public class RebirthItem : PremiumItem //extends PremiumItem
{
	protected int bundleCount;
	protected int itemCount;
	
	public RebirthItem() {
		bundleCount = 1;
	}
	
	public virtual void SetBundleCount(int n) { bundleCount = n; }
	public virtual int GetBundleCount() { return bundleCount; }
	public override int GetItemCount() { return itemCount; }
	
	public override String GetDescription() {
		var str = "Rebirth Potion x" + bundleCount + "\n";
		if(itemCount > 0)
			str += "(You have " + itemCount + " items)\n";
		return str;
	}
	
	public override bool IsPurchasable() {
		return true;
	}
	
	public override bool Purchased() {
		return false;
	}
	
	public override bool OnPurchase() {
		var saveSlot = GameManager.instance.GetSaveSlot();
		// Adds to the saved count, not the cache: 3 saved plus a bundle of 10 stores 13.
		var newItemCount = SaveData.GetRebirthItemCount(saveSlot) + bundleCount;
		itemCount = newItemCount;
		SaveData.SetRebirthItemCount(saveSlot, newItemCount);
		return true; //always purchasable
	}
	
	public override void OnPremiumShopOpen() {
		var saveSlot = GameManager.instance.GetSaveSlot();
		itemCount = SaveData.GetRebirthItemCount(saveSlot);
	}
}
