/*
 * Premium shop offer for the armor suit two levels above the player's current one. Refresh finds
 * the shop prefab and stores its level and icon coordinates. OnPurchase gives that prefab to the
 * player, saves the game and refreshes the shop. Until a prefab is found, the level stays -1, so
 * the offer cannot be bought and its description is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class PremiumArmor : PremiumItem //extends PremiumItem
{
	protected int _armorLevel;
	
	public PremiumArmor() {
		_armorLevel = -1;
	}
	
	public override bool IsPurchasable() {
		return (_armorLevel != -1);
	}
	
	public override bool Purchased() {
		return false;
	}
	
	public override void Init(int ID, int price, string desc, Rect iconRect) {
		_ID = ID;
		_price = price;
		_description = desc;
		// The given icon rect is dropped; only SelectArmor sets the icon.
		_iconRect = new Rect(0, 0, 0, 0);
	}
	
	public override void Refresh() {
		SelectArmor(2);
	}
	
	public virtual void SelectArmor(int levelAdd) {
		_armorLevel = -1;
		_iconRect = new Rect(0, 0, 0, 0);
		
		var level = PlayerChar.instance.armorLevel + levelAdd;
		
		var prefabObj = Shop.instance.GetShopItemPrefabOf(10, level);
		// Falls back one level: armor level 3 with levelAdd 2 tries 5, then 4.
		if(prefabObj == null) prefabObj = Shop.instance.GetShopItemPrefabOf(10, level - 1);
		
		if(prefabObj != null) {
			var prefabObj2 = prefabObj.GetComponent<ArmorSuit>();
			
			_armorLevel = prefabObj2.productLevel;
			var iconIndexX = prefabObj2.iconIndex.x;
			var iconIndexY = prefabObj2.iconIndex.y;
			_iconRect = new Rect((512 + iconIndexX * 64) / 1024,
			1 - (iconIndexY * 64 + 64) / 1024, 0.0625f, 0.0625f);
		}
	}
	
	public override bool OnPurchase() {
		var prefabObj = Shop.instance.GetShopItemPrefabOf(10, _armorLevel);
		if(prefabObj != null) {
			PlayerChar.instance.TakeArmorSuit(prefabObj);
			GameManager.instance.SaveGame();
			Shop.instance.RefreshAllProducts();
			return true;
		}
		return false;
	}
	
	public override String GetDescription() {
		if(_armorLevel != -1) {
			if(!IsPurchasable()) {
				if(Purchased())
					return _description;
				return "" + _armorLevel + _description;
			}
			return "Level " + _armorLevel + _description;
		}
		return "";
	}
}
