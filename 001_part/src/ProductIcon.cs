/*
 * A shop slot that shows one product and buys it when asked. RefreshInfo picks what to show from
 * productType: equipment types up to armor suit show the level above the player's current one if
 * the shop has it and the stage allows it, heal shows while stock remains, and the three premium
 * types show their premium item. Display changes find child nodes by name under this transform and
 * toggle or fill them, and SetEmpty hides every node but the text. A touch scales the icon up 1.5
 * times and hands it to the shop, and Update shrinks it back over half a second.
 */
using System;

using UnityEngine;

[Serializable]
public class ProductIcon : MonoBehaviour
{
	public Vector2 iconOffset;
	public Vector2 iconSize;
	public String iconNodeName;
	public String priceNodeName;
	public String textNodeName;
	public String levelNodeName;
	protected GameObject productPrefab;
	protected ShopItem shopItemClass;
	/// <summary>
	/// Starts at -1 until SetProductType or SetProductPrefab assigns a type.
	/// </summary>
	protected int productType = -1;
	protected int productLevel = 0;

	protected Transform transformObj;
	protected Vector3 originalScale;
	/// <summary>
	/// Time of the last touch, or -1 while no shrink-back is running.
	/// </summary>
	protected float touchedTime = -1;

	public virtual GameObject GetProductPrefab () {
		return productPrefab;
	}
	
	public virtual int GetProductType () {
		return productType;
	}

	public virtual void SetProductType (int typeID) {
		productType = typeID;
	}

	public virtual int GetProductLevel () {
		return productLevel;
	}
	
	/// <summary>
	/// Caches the transform and the scale that the touch effect returns to.
	/// </summary>
	void  Awake (){
		enabled = true;
		transformObj = transform;
		originalScale = transformObj.localScale;
	}
	
	public virtual void RefreshInfo  (){
		if ( productType <= Constants.PTYPE_ARMOR_SUIT ) {	
			// Equipment shows the next level: with current level 2, the shop is asked for the
			// level 3 prefab and the label reads Lv.3.
			int currentLevel = PlayerChar.instance.GetProductLevelOfType( productType );
			GameObject prefab = Shop.instance.GetShopItemPrefabOf(productType, currentLevel + 1);

			// 스테이지 조건 확인
			if ( prefab ) {
				ShopItem shopItem = prefab.GetComponent<ShopItem>();
				// A prefab gated to a later stage is treated like a missing one, so the slot shows
				// empty.
				if ( GameManager.instance.GetCurStage() < shopItem.minStageToBuy )
					prefab = null;
			}

			if ( prefab != null ) {
				SetProductPrefab( prefab );				
				productLevel = currentLevel + 1; 
				SetLevel( productLevel );
			}else {
				SetEmpty();
			}
		}else if ( productType == Constants.PTYPE_HEAL ) {
			Shop shop = Shop.instance;
			if ( shop.GetHealRemain() > 0 ) {
				ShowText( false );
				ShowLevel( false );
				SetIcon( shop.healIconIndex );			
				SetPrice( shop.healPrice );
			}else {
				SetEmpty();
			}
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_1 ) {
			SetPremiumItem( 0 );
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_2 ) {
			SetPremiumItem( 1 );
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_3 ) {
			SetPremiumItem( 2 );
		}
	}

	/// <summary>
	/// ID is the zero-based premium slot. Prefab and shop item are cleared so no equipment data
	/// from an earlier refresh stays on the slot, and the price node is filled directly because
	/// premium prices carry a CP suffix that SetPrice does not add.
	/// </summary>
	public virtual void SetPremiumItem ( int ID ) {
		productPrefab = null;
		shopItemClass = null;

		PremiumItem item = PremiumItemManager.instance.GetPremiumItem( ID );		
		if ( item.IsPurchasable() ) {
			SetIcon( item.GetShopIconIndex() );
			ShowLevel( false );
			ShowText( false );
			
			GameObject priceNode = transformObj.Find(priceNodeName).gameObject;
			priceNode.active = true;
			TextMesh priceObj = (TextMesh)priceNode.GetComponent(typeof(TextMesh));
			priceObj.text = String.Empty + item.GetPrice() + " CP";
		}else {
			SetEmpty();
		}
	}
	
	public virtual void SetEmpty  (){			
		productPrefab = null;
		shopItemClass = null;
		ShowIcon( false );	
		ShowPrice( false );
		ShowLevel( false );
		ShowText( true );
	}
	
	/// <summary>
	/// Expects the prefab to carry a ShopItem; the slot's productType is overwritten with the
	/// item's own type.
	/// </summary>
	public virtual void SetProductPrefab ( GameObject prefab ){
		productPrefab = prefab;
		shopItemClass = (ShopItem)productPrefab.GetComponent(typeof(ShopItem));
		productType = shopItemClass.productType;
		
		SetIcon( shopItemClass.iconIndex );
		
		int price = shopItemClass.price;
		SetPrice( price );
		ShowText( false );
	}
	
	/// <summary>
	/// iconIndex picks a cell in an icon atlas of iconSize cells. The offset points at the cell's
	/// right edge and the x scale is negative, so the cell is drawn mirrored; y counts cells down
	/// from the top. Example: iconSize (0.25, 0.25), index (1, 0) and zero iconOffset give offset
	/// (0.5, 0.751) and scale (-0.25, 0.25).
	/// </summary>
	public virtual void SetIcon ( Vector2 iconIndex ){
		GameObject iconNode = transformObj.Find( iconNodeName ).gameObject;
		iconNode.active = true;
		Material material = iconNode.renderer.material;
		Vector2 offset = new Vector2( iconSize.x * (iconIndex.x + 1) + iconOffset.x,  1 - iconSize.y * (iconIndex.y + 1) + iconOffset.y );
		// Shifts the sampled area up by a small fixed amount.
		offset.y += 0.001f;
		material.mainTextureOffset = offset;
		material.mainTextureScale = new Vector2( -iconSize.x, iconSize.y );
	}	
	
	public virtual void ShowIcon ( bool bShow ){	
		GameObject iconNode = transformObj.Find( iconNodeName ).gameObject;
		iconNode.active = bShow;
	}
	
	public virtual void SetPrice ( int price ){
		GameObject priceNode = transformObj.Find(priceNodeName).gameObject;
		priceNode.active = true;
		TextMesh priceObj = (TextMesh)priceNode.GetComponent(typeof(TextMesh));
		priceObj.text = String.Empty + price;
	}
	
	
	public virtual void SetLevel ( int lvl ){
		GameObject levelNode = transformObj.Find(levelNodeName).gameObject;
		levelNode.active = true;
		TextMesh levelObj = (TextMesh)levelNode.GetComponent(typeof(TextMesh));
		levelObj.text = "Lv." + lvl;
	}
	
	public virtual void ShowPrice ( bool bShow ){
		GameObject priceNode = transformObj.Find(priceNodeName).gameObject;
		priceNode.active = bShow;
	}
	
	public virtual void ShowText ( bool bShow ){
		GameObject textNode = transformObj.Find(textNodeName).gameObject;
		textNode.active = bShow;
	}
	
	public virtual void ShowLevel ( bool bShow ){
		GameObject levelNode = transformObj.Find(levelNodeName).gameObject;
		levelNode.active = bShow;
	}
	
	/// <summary>
	/// The enlarged scale is shrunk back by Update over the next half second.
	/// </summary>
	public virtual void OnTouchBegan (){
		touchedTime = Time.time;
		transformObj.localScale = originalScale * 1.5f;		

		Shop.instance.OnProductTouched( this );
	}
	
	/// <summary>
	/// Heal and premium purchases go to their own handlers. Equipment needs a loaded shop item and
	/// enough money, and is given to the player by type group. Afterwards premium items refresh for
	/// types up to armor suit, the game is saved, and every shop slot refreshes so a bought level
	/// advances to the next.
	/// </summary>
	public virtual void  Buy (){
		if ( productType == Constants.PTYPE_HEAL ) {
			Shop.instance.BuyHeal();
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_1 ) {
			GameManager.instance.overlayDisplay.PurchasePremiumItem( 0 );
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_2 ) {
			GameManager.instance.overlayDisplay.PurchasePremiumItem( 1 );
		}else if ( productType == Constants.PTYPE_PREMIUM_ITEM_3 ) {
			GameManager.instance.overlayDisplay.PurchasePremiumItem( 2 );
		}else if ( productType >= 0 && productType <= Constants.PTYPE_ARMOR_SUIT && shopItemClass ) {
			int price = shopItemClass.price;
			if ( GameManager.instance.UseMoney( price ) ){
				// Type order matters: every type up to PTYPE_BOW is taken as a weapon.
				if ( productType <= Constants.PTYPE_BOW )
					PlayerChar.instance.TakeWeapon( productPrefab, productType );
				else if ( productType == Constants.PTYPE_SHIELD ) 
					PlayerChar.instance.TakeShield( productPrefab );	
				else if ( productType == Constants.PTYPE_ARMOR_SUIT )
					PlayerChar.instance.TakeArmorSuit( productPrefab );
					
				PlayerChar.instance.PlayAudioClip( Constants.AUDIO_BODY, Shop.instance.buySound );
			}else {
				PlayerChar.instance.PlayAudioClip( Constants.AUDIO_BODY, Shop.instance.cantBuySound );
			}
		}
		
		// 프리미엄 아이템 리프레시		
		if ( productType <= Constants.PTYPE_ARMOR_SUIT )
			PremiumItemManager.instance.RefreshItems();
		
		// Saving and refreshing run even when the money check failed or no branch matched.
		GameManager.instance.SaveGame();
		
		Shop.instance.RefreshAllProducts();	
	}
	
	// Update is called once per frame
	void  Update (){
		if ( touchedTime >= 0 ) {
			
			// Example: 0.25 s after a touch the ratio is 0.5 and the scale is 1.25 times the
			// original; from 0.5 s on it is 1.0 and the timer resets.
			float ratio = Mathf.Min(1, (Time.time - touchedTime)/0.5f);
			
			transformObj.localScale = originalScale * (1.5f - ratio*0.5f);
			
			// The final frame is held at the original scale before the timer stops.
			if ( ratio >= 1 )
				touchedTime = -1;
		}
	}
}
