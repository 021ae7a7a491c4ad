/*
 * The shop singleton holds item prefab sets, heal and heart stock, and the product icons shown
 * while shopping. BeginShop prices heal from the current coin drop, resets heal stock and spawns
 * one ProductIcon per slot, the slot index serving as its product type; RefreshAllProducts updates
 * them and EndShop destroys them. Equipment lookups search the active item set for a matching type
 * and level. Awake needs at least one item set and a text box object carrying a TextBox component.
 */
using System;

using UnityEngine;

[Serializable]
public class Shop : MonoBehaviour
{
	public static Shop instance;
	public ItemSet[] shopItemPrefabSets;
	public GameObject productIconPrefab;
	public GameObject premiumIconPrefab; 
	public GameObject textBoxGameObj;
	public Vector2 healIconIndex;
	public int healPrice;
	public int healSellCount;
	public Vector2 heartIconIndex;
	public int[] heartPrice;
	public int heartSellCount;

	public AudioClip buySound;
	public AudioClip cantBuySound;	
	public AudioClip healSound;

	protected ItemSet shopItemSet;	
	protected UnityScript.Lang.Array productIconArray = new UnityScript.Lang.Array();
	protected bool isShopping = false;
	protected GameToolTip shopTooltip;
	protected int healRemain;
	protected int heartRemain;
	
	//////////////////////////////////////////////
	
	public virtual void SetShopItemSetIndex ( int index ){
		// Out of range indexes are ignored, leaving the current set active.
		if ( index >= 0 && index < shopItemPrefabSets.Length )
			shopItemSet = shopItemPrefabSets[index];		
	}
	
	public virtual void OnProductTouched ( ProductIcon icon ){
		shopTooltip.OnProductTouched( icon );
	}
	
	public  virtual bool isCurrentShopping (){ return isShopping;}
	
	public virtual int GetHealRemain (){	return healRemain;	}
	
	/// <summary>
	/// Stock is used up only when the money is actually taken; each purchase heals 10.
	/// </summary>
	public virtual void BuyHeal (){
		if ( healRemain <= 0 )
			return;

		if ( GameManager.instance.UseMoney( healPrice ) ) {
			PlayerChar.instance.Heal( 10 );
			healRemain--;					
			
			GameManager.instance.ShowItemEffectText( 1 );		
			PlayerChar.instance.PlayAudioClip( Constants.AUDIO_EXTRA1, healSound );
		}
	}
	
	public virtual int GetHeartRemain(){	return heartRemain;	}

	/// <summary>
	/// The price steps through heartPrice as hearts sell: with heartSellCount 3 and 1 left, index 2
	/// is used.
	/// </summary>
	public virtual int GetHeartPrice () {
		int index = heartSellCount - heartRemain;
		return heartPrice[index];
	}
	
	public virtual void BuyHeart (){
		// Max HP above 90 blocks more hearts; each heart adds 10 max HP and heals 10.
		if ( PlayerChar.instance.maxHP > 90 )
			return;
			
		if ( heartRemain <= 0 )
			return;		

		if ( GameManager.instance.UseMoney( GetHeartPrice() ) ) {
			PlayerChar.instance.maxHP += 10;
			PlayerChar.instance.Heal( 10 );
			heartRemain--;			
		}
	}
	
	// Use this for initialization
	void Awake () {
		// Sets the static instance that ProductIcon and other callers use, and starts on the first
		// item set.
		instance = this;
		
		shopItemSet = shopItemPrefabSets[0];
		
		TextBox tBox = (TextBox)textBoxGameObj.GetComponent(typeof(TextBox));
		shopTooltip = new GameToolTip( tBox );
		
		// Heart stock is set once here, while heal stock resets at every BeginShop.
		heartRemain = heartSellCount;
	}
	
	public virtual void BeginShop (){		
		isShopping = true;
		
		// Example: a coin drop of 5 gives a heal price of 15; fractions are truncated toward zero.
		healPrice = (int)(GameManager.instance.GetCoinDrop()*3);
		healRemain = healSellCount;

		//////////////////////
		productIconArray.length = Constants.SHOP_PRODUCT_ICON_NUM;
		
		Vector3 curPos = new Vector3( Constants.instance.shopMinX+2, 2.2f, 0.7f );		
		// Slot n is created with product type n, so slot order follows the type constants.
		for ( int n=0; n<Constants.SHOP_PRODUCT_ICON_NUM; n++ ){						
			ProductIcon usableItemControl = CreateProductIcon( curPos, n );			
			productIconArray[n] = usableItemControl.gameObject;
			
			// Icons are 1.2 units apart, with wider 2 unit gaps after slots 4, 8, 10 and 11.
			switch ( n ) {
			case 4 : case 8 : case 10 : case 11 :
				curPos.x += 2;
				break;
			default :
				curPos.x += 1.2f;
				break;
			}				
		}
		
	}
	
	public virtual void RefreshAllProducts (){
		foreach( GameObject piObj in productIconArray ) {
			// Entries that are null or already destroyed are skipped.
			if ( piObj ) {
				ProductIcon pi = (ProductIcon)piObj.GetComponent(typeof(ProductIcon));
				pi.RefreshInfo();
			}
		}
	}

	public virtual ProductIcon CreateProductIcon ( Vector3 iconPos, int productType ){
		GameObject instance = null;
		// Premium slots use their own icon prefab.
		if ( productType >= Constants.PTYPE_PREMIUM_ITEM_1 && productType <= Constants.PTYPE_PREMIUM_ITEM_3 )
			instance = (GameObject)Instantiate( premiumIconPrefab, iconPos, Quaternion.identity );
		else 
			instance = (GameObject)Instantiate( productIconPrefab, iconPos, Quaternion.identity );

		ProductIcon picon = (ProductIcon)instance.GetComponent(typeof(ProductIcon));
		picon.SetProductType( productType );
		picon.RefreshInfo();
		
		return picon;
	}
	
	public virtual void EndShop (){
		foreach( GameObject item in productIconArray ) {
			if ( item != null ) {
				Destroy( item );
			}
		}
		// Clearing after destroying lets the next BeginShop rebuild the array from empty.
		productIconArray.Clear();
		
		isShopping = false;
	}

	/// <summary>
	/// Linear search that returns the first prefab matching both type and level, or null when the
	/// active set has none, which ProductIcon shows as an empty slot.
	/// </summary>
	public virtual GameObject GetShopItemPrefabOf ( int productType, int productLevel ){
		for ( int n=0; n<shopItemSet.items.Length; n++ ){
			ShopItem shopItem = (ShopItem)shopItemSet.items[n].GetComponent(typeof(ShopItem));
			if ( shopItem.productType == productType && shopItem.productLevel == productLevel )
				return shopItemSet.items[n];
		}
		
		return null;
	}

	public virtual GameObject GetWeaponPrefabOfTypeLevel ( int productType, int productLevel ){ return GetShopItemPrefabOf( productType, productLevel ); }
	public virtual GameObject GetShieldPrefabOf ( int productLevel ){ return GetShopItemPrefabOf( Constants.PTYPE_SHIELD, productLevel ); }
	public virtual GameObject GetArmorSuitPrefabOf ( int productLevel ){ return GetShopItemPrefabOf( Constants.PTYPE_ARMOR_SUIT, productLevel ); }
	//////////////////////////////////////////////

	[Serializable]
	public class ItemSet
	{
		public GameObject[] items;
	}
}
