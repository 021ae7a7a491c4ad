/*
 * Builds the fixed premium shop catalogue once and publishes it through the static instance. The
 * constructor reads Constants.instance to choose prices, creates twelve entries in display order
 * and stores them in an untyped array that callers index by position. RefreshItems and
 * OnPremiumShopOpen pass the call on to every entry. This lets the weapon and armor offers pick
 * their goods and the rebirth entries reload their saved counts.
 */
using System;
using UnityEngine;

[Serializable]
public class PremiumItemManager
{
	public static PremiumItemManager instance;
	protected UnityScript.Lang.Array _premiumItemArray;
	
	public PremiumItemManager() {
		_premiumItemArray = new UnityScript.Lang.Array();
		// Each construction overwrites instance, so the last manager built wins.
		instance = this;
		
		var price = new int[12];
		
		// Only an App Store build that is not the lite version charges; every other build sets all
		// twelve prices to zero.
		if(Constants.instance.marketType == Market.APP_STORE && !Constants.instance.isLiteVersion) {
			price[0] = 3500;
			price[1] = 3500;
			price[2] = 4000;
			price[3] = 22000;
			price[4] = 15000;
			price[5] = 23000;
			price[6] = 17000;
			price[7] = 15000;
			price[8] = 400;
			price[9] = 3500;
			price[10] = 3000;
			price[11] = 10000;
		}
		else {
			price[0] = 0;
		price[1] = 0;
		price[2] = 0;
		price[3] = 0;
		price[4] = 0;
		price[5] = 0;
		price[6] = 0;
		price[7] = 0;
		price[8] = 0;
		price[9] = 0;
		price[10] = 0;
		price[11] = 0;
		}
		
		// Weapon and armor entries ignore this rect. They keep a zero icon and a -1 type or level
		// until RefreshItems runs, so they cannot be bought before then.
		var pmItem = new PremiumWeapon1();
		pmItem.Init(0, price[0], " \nweapon\n", new Rect(14*64, 1*64, 64, 64));
		_premiumItemArray.Add(pmItem);
		
		var pmItem2 = new PremiumWeapon2();
		pmItem2.Init(1, price[1], " \nweapon\n", new Rect(14*64, 6*64, 64, 64));
		_premiumItemArray.Add(pmItem2);
		
		var pmItem3 = new PremiumArmor();
		pmItem3.Init(2, price[2], " armor\n", new Rect(14*64, 11*64, 64, 64));
		_premiumItemArray.Add(pmItem3);
		
		var pmItem4 = new BoostGoldDrop();
		pmItem4.Init(3, price[3], "Increase drop rate\n of gold\n", new Rect(11*64, 12*64, 64, 64));
		_premiumItemArray.Add(pmItem4);
		
		var pmItem5 = new ReduceCooltime();
		pmItem5.Init(4, price[4], "Reduce cool time of\nrange weapon by half\n", new Rect(12*64, 13*64, 64, 64));
		_premiumItemArray.Add(pmItem5);
		
		var pmItem6 = new BoostCritical();
		pmItem6.Init(5, price[5], "Double the chance\nof critical hit\n", new Rect(12*64, 12*64, 64, 64));
		_premiumItemArray.Add(pmItem6);
		
		var pmItem7 = new BoostBuffDrop();
		pmItem7.Init(6, price[6], "Double the drop rate\nof buff item\n", new Rect(13*64, 12*64, 64, 64));
		_premiumItemArray.Add(pmItem7);
		
		var pmItem8 = new BoostBuffDuration();
		pmItem8.Init(7, price[7], "Double the duration\nof buff item\n", new Rect(13*64, 13*64, 64, 64));
		_premiumItemArray.Add(pmItem8);
		
		var pmItem9 = new RebirthItem();
		pmItem9.Init(8, price[8], "Revive without penalty\n", new Rect(14*64, 13*64, 64, 64));
		pmItem9.SetBundleCount(1);
		_premiumItemArray.Add(pmItem9);
		
		// Shares ID 8 with the single potion but uses price slot 9; from here on, IDs and array
		// positions differ.
		var pmItem91 = new RebirthItem(); //10 bundle
		pmItem91.Init(8, price[9], "Revive without penalty\n", new Rect(14*64, 13*64, 64, 64));
		pmItem91.SetBundleCount(10);
		_premiumItemArray.Add(pmItem91);
		
		var pmItem10 = new GoldItem();
		pmItem10.Init(9, price[10], "Gold\n", new Rect(14*64, 12*64, 64, 64));
		pmItem10.SetGoldAmount(10000);
		_premiumItemArray.Add(pmItem10);
		
		// Same ID 9 as the 10000-gold entry; only the price and the amount differ.
		var pmItem11 = new GoldItem();
		pmItem11.Init(9, price[11], "Gold\n", new Rect(14*64, 12*64, 64, 64));
		pmItem11.SetGoldAmount(50000);
		_premiumItemArray.Add(pmItem11);
	}
	
	public virtual UnityScript.Lang.Array GetPremiumItemArray() {return _premiumItemArray;}
	
	public virtual int GetPremiumItemCount() {return _premiumItemArray.Count;}
	/// <summary>
	/// Takes an array position, not an item ID, because IDs 8 and 9 each appear twice.
	/// </summary>
	public virtual PremiumItem GetPremiumItem(int index) { return (PremiumItem)_premiumItemArray[index];}
	
	public virtual void RefreshItems() {
		foreach(object auto in _premiumItemArray) {
			var pmItem = (PremiumItem)auto;
			pmItem.Refresh();
		}
	}
	
	public virtual void OnPremiumShopOpen() {
		foreach(object auto in _premiumItemArray) {
			var pmItem = (PremiumItem)auto;
			pmItem.OnPremiumShopOpen();
		}
	}
}
