/*
 * Base premium shop entry. Init stores the ID, price, description and an atlas icon rect. By
 * default a purchase sets a one-time flag per save slot under the ID and then refreshes premium
 * effects. Subclasses override the purchase checks, OnPurchase, Refresh and OnPremiumShopOpen to
 * change this behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class PremiumItem
{
	protected int _ID;
	protected int _price;
	protected string _description;
	protected Rect _iconRect;
	protected int _gameModeID;
	
	public Texture _koreanTextTexture;
	
	public PremiumItem() {
	}
	
	public virtual int GetID() {
		return _ID;
	}
	
	public virtual int GetPrice() {
		return _price;
	}
	
	public virtual int GetItemCount() {
		return 0;
	}
	
	public virtual int GetGameModeID() {
		return _gameModeID;
	}
	
	public virtual void SetGameModeID(int m) {
		_gameModeID = m;
	}
	
	public virtual String GetDescription() {
		return _description;
	}
	
	public virtual Rect GetIconRect() {
		return _iconRect;
	}
	
	/// <summary>
	/// Inverts the icon formula used by the weapon and armor offers: a rect at x 0.625, y 0.75
	/// gives index (2, 3).
	/// </summary>
	public virtual Vector2 GetShopIconIndex() {
		var iconIndexX = (_iconRect.x * 1024 - 512) / 64;
		var iconIndexY = ((1 - _iconRect.y) * 1024 - 64) / 64;
		return new Vector2(iconIndexX, iconIndexY);
	}
	
	public virtual bool IsPurchasable() {
		var saveSlot = GameManager.instance.GetSaveSlot();
		return ! (SaveData.GetPremiumItem(saveSlot, _ID));
	}
	
	public virtual bool Purchased() {
		var saveSlot = GameManager.instance.GetSaveSlot();
		return SaveData.GetPremiumItem(saveSlot, _ID);
	}
	
	public virtual void Init(int ID, int price, string desc, Rect iconRect) {
		_ID = ID;
		_price = price;
		_description = desc;
		// Turns a pixel rect on a 1024-pixel atlas into normalized coordinates with y flipped:
		// (896, 64, 64, 64) becomes (0.875, 0.9375, 0.0625, 0.0625).
		_iconRect = new Rect(iconRect.x / 1024, 1-iconRect.y / 1024, iconRect.width / 1024, iconRect.height / 1024);
	}
	
	public virtual void Refresh() {
	}
	
	public virtual bool OnPurchase() {
		var saveSlot = GameManager.instance.GetSaveSlot();
		SaveData.SetPremiumItem(saveSlot, _ID, true);
		Constants.instance.RefreshPremiumItemEffects();
		return true; //should be purchased for success
	}
	
	public virtual void OnPremiumShopOpen() {}
}
