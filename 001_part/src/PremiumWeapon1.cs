/*
 * Premium shop offer for one random weapon above the player's current level. Refresh calls
 * SelectWeapon over weapon slots 0 to 4; it gathers candidate shop prefabs and stores one prefab's
 * type, level and icon. OnPurchase gives that prefab to the player, saves the game and refreshes
 * the shop. With no candidate, the type stays -1, so the offer cannot be bought and its
 * description is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class PremiumWeapon1 : PremiumItem //extends PremiumItem
{
	protected int _weaponType;
	protected int _weaponLevel;
	
	public PremiumWeapon1() {
		_weaponType = -1;
	}
	
	public override bool IsPurchasable() {
		return (_weaponType != -1);
	}
	
	public override bool Purchased() {
		return false;
	}
	
	public override void Init(int ID, int price, string desc, Rect iconRect) {
		_ID = ID;
		_price = price;
		_description = desc;
		_iconRect = new Rect(0, 0, 0, 0);
	}
	
	public override void Refresh() {
		SelectWeapon(0, 5, 2);
	}
	
	public virtual void SelectWeapon(int weaponTypeStart, int weaponTypeEnd, int levelAdd) {
		_weaponType = -1;
		_weaponLevel = 0;
		_iconRect = new Rect(0, 0, 0, 0);
		
		var weaponShopArray = new UnityScript.Lang.Array();
		// weaponTypeEnd is exclusive, and empty slots are skipped.
		for(var equipS = weaponTypeStart; equipS < weaponTypeEnd; equipS++) {
			var equip = PlayerChar.instance.GetWeaponClassObj(equipS);
			if(equip != null) {
				var level = equip.productLevel + levelAdd;
				
				var prefabObj = Shop.instance.GetShopItemPrefabOf(equip.productType, level);
				// With owned level 3 and levelAdd 2, level 5 is tried first, then 4; a slot with
				// neither adds no candidate.
				if(prefabObj == null) prefabObj = Shop.instance.GetShopItemPrefabOf(equip.productType, level - 1);
				
				if(prefabObj != null)
					weaponShopArray.Add(prefabObj);
			}
		}
		
		if(weaponShopArray.Count > 0) {
			// The integer Random.Range excludes its maximum, so any index from 0 to Count-1 can
			// come up, and each Refresh may pick a different weapon.
			var rand1 = UnityEngine.Random.Range(0, weaponShopArray.Count);
			var prefabObj = (GameObject)weaponShopArray[rand1];
			var prefabObj2 = prefabObj.GetComponent<Weapon>();
			
			_weaponType = prefabObj2.productType;
			_weaponLevel = prefabObj2.productLevel;
			var iconIndexX = prefabObj2.iconIndex.x;
			var iconIndexY = prefabObj2.iconIndex.y;
			_iconRect = new Rect((512 + iconIndexX * 64) / 1024,
			1 - (iconIndexY * 64 + 64) / 1024, 0.0625f, 0.0625f);
		}
	}
	
	public override bool OnPurchase() {
		var prefabObj = Shop.instance.GetShopItemPrefabOf(_weaponType, _weaponLevel);
		if(prefabObj != null) {
			PlayerChar.instance.TakeWeapon(prefabObj, _weaponType);
			GameManager.instance.SaveGame();
			Shop.instance.RefreshAllProducts();
			return true;
		}
		return false;
	}
	
	public override String GetDescription() {
		if(_weaponType != -1) {
			if(!IsPurchasable()) {
				if(Purchased())
					return _description;
				return "" + _weaponLevel + _description;
			}
			return "Level " + _weaponLevel + _description;
		}
		return "";
	}
}
