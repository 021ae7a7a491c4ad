/// <summary>
/// Asks the player to confirm buying one premium item and shows its icon, text and price in CP. The
/// item and the return target come from SetSelectedItem and SetBackToPremiumShop. These must be
/// called before the overlay runs, because Update and On_GUI dereference selectedItem. Yes lets the
/// item carry out its own purchase and deducts the price from saved CP only if that succeeds;
/// either way, it then refreshes the item list and goes back. No just goes back.
/// </summary>
[System.Serializable]
public class OVS_PurchaseItem : OverlayState
{
	protected PremiumItem selectedItem;
	
	protected bool backToPremiumShop;
	
	protected UnityEngine.Rect textRect;
	protected UnityEngine.Rect itemDescRect;
	protected UnityEngine.Rect yesButtonRect;
	protected UnityEngine.Rect noButtonRect;
	
	protected UnityEngine.Texture koreaTextTexture;
	protected UnityEngine.Rect koreaTextRect;

	
	public OVS_PurchaseItem()
	{
		this.backToPremiumShop = true;
		
		textRect     = new UnityEngine.Rect( 20,  20, 440, 90);
		itemDescRect = new UnityEngine.Rect(140, 120, 220, 100);
		yesButtonRect = new UnityEngine.Rect(165, 240, 64, 32);
		noButtonRect  = new UnityEngine.Rect(251, 240, 64, 32);
		
		textRect      = AdjustRect1(textRect);
		itemDescRect  = AdjustRect1(itemDescRect);
		yesButtonRect = AdjustRect1(yesButtonRect);
		noButtonRect  = AdjustRect1(noButtonRect);

		koreaTextRect = new UnityEngine.Rect(112, 60, 256, 32);
		koreaTextRect = AdjustRect1(koreaTextRect);
	}
	
	public virtual void SetBackToPremiumShop(bool b)
	{
		this.backToPremiumShop = b;
	}
	
	public virtual void SetSelectedItem(PremiumItem selectedItem1)
	{
		this.selectedItem = selectedItem1;
	}
	
	public override void Start()
	{
		if( Constants.instance.isKoreaVersion )
			koreaTextTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Text/WantToBuy");
	}
	
	public override void Update()
	{

		if( UnityEngine.Input.GetMouseButtonUp(0) )
		{
			UnityEngine.Vector2 tapPoint = new UnityEngine.Vector2(
			    UnityEngine.Input.mousePosition.x,
			  UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y);
			
			if(this.yesButtonRect.Contains(tapPoint) )
			{
				// OnPurchase decides success, and CP is deducted only on a true result, so a
				// refused purchase costs nothing. After a deduction, the game is saved and the
				// purchase is logged by item ID.
				bool purchaseResult = this.selectedItem.OnPurchase();
				if( purchaseResult )
				{
					SaveData.SetCPoint(SaveData.GetCPoint()
					   - this.selectedItem.GetPrice());
					GameManager.instance.SaveGame();
					FlurryLogHelper.Event_BuyPremiumItem(this.selectedItem.GetID());
				}
			  
				// The item list is refreshed on both outcomes, so the shop reopened by GoBack
				// reflects the current purchased and purchasable states.
				PremiumItemManager.instance.RefreshItems();
				GoBack();
			}
			else if(this.noButtonRect.Contains(tapPoint) )
			{
				GoBack();
			}
		}
		
	}
	
	public virtual void GoBack()
	{
		// True returns to the premium shop; false closes the overlay.
		if( this.backToPremiumShop )
			_overlayDisplay.StartPremiumShop();
		else
			_overlayDisplay.SetNoneState();
	}
	
	public override void On_GUI()
	{
		
		//Draw Background
		UnityEngine.Graphics.DrawTexture(this.fullScreenRect, _overlayDisplay.backgroundTexture );

		// English builds read the current balance from SaveData on every GUI pass.
		if( Constants.instance.isKoreaVersion )
			UnityEngine.Graphics.DrawTexture(koreaTextRect, koreaTextTexture);
		else
		  UnityEngine.GUI.Label(this.textRect, "Do you want to buy?\n"
		    + "You have "+SaveData.GetCPoint()+" CP",
		    _overlayDisplay.GetLabelGUIStyle(2)
		  );

		UnityEngine.Graphics.DrawTexture(
		  this.itemDescRect,
		  _overlayDisplay.saveSlotTexture);
		

		//default
		UnityEngine.Rect iconRect = new UnityEngine.Rect(
			itemDescRect.x+UnityEngine.Screen.width*0.025f,
		    itemDescRect.y+UnityEngine.Screen.height*0.075f,
		    UnityEngine.Screen.width*0.1f,
		    UnityEngine.Screen.height*0.15f);
		// The icon geometry matches a shop slot: 2.5% of screen width and 7.5% of screen height in
		// from the panel corner, and 10% by 15% of the screen in size. On a 480 by 320 screen that
		// is 48 by 48 pixels.
		UnityEngine.Graphics.DrawTexture(iconRect,
		  _overlayDisplay.premiumIconTexture,
		  this.selectedItem.GetIconRect(),
		  0,0,0,0);
		
		// Item 9 always uses the English description path, even in Korean builds.
		if(Constants.instance.isKoreaVersion && selectedItem.GetID() != 9)
		{
			UnityEngine.Rect itemKoreaTextRect = new UnityEngine.Rect(
				iconRect.x+iconRect.width,
		    	itemDescRect.y+iconRect.height*0.3f,
		    	(itemDescRect.width-iconRect.width)*0.8f,
		    	itemDescRect.height*0.4f
		  	);
	  		UnityEngine.Graphics.DrawTexture(
		  		itemKoreaTextRect,
		  		selectedItem._koreanTextTexture);

		  	UnityEngine.Rect koreaPriceRect = new UnityEngine.Rect(
				iconRect.x+iconRect.width*0.7f,
			  	itemDescRect.y+iconRect.height*0.5f,
			  	itemDescRect.width-iconRect.width,
			  	itemDescRect.height
			  );
  			UnityEngine.GUI.Label(
		  		koreaPriceRect,
		  		string.Empty+this.selectedItem.GetPrice()+" CP",
			   	_overlayDisplay.GetLabelGUIStyle(1)
			  );

		  	//rainbow key?
		  	if(selectedItem.GetID() == 8)
		  	{
				// For item 8, the count is drawn 22% of screen width to the right of the icon's
				// left edge.
				UnityEngine.Rect itemCountRect = new UnityEngine.Rect(
				  iconRect.x+UnityEngine.Screen.width*0.22f,
				  itemDescRect.y+UnityEngine.Screen.height*0.12f,
				  itemDescRect.width*0.2f,
				  itemDescRect.height*0.2f);
				UnityEngine.GUI.Label(itemCountRect,
				  string.Empty+this.selectedItem.GetItemCount(),
				  _overlayDisplay.GetLabelGUIStyle(1) );
		  	}
		}
		else
		{
			// The description and price share the same x and width; the price starts half an icon
			// height lower.
			UnityEngine.Rect itemRect = new UnityEngine.Rect(
			  iconRect.x+iconRect.width*0.7f,
			  itemDescRect.y,
			  itemDescRect.width-iconRect.width,
			  itemDescRect.height);
		  	UnityEngine.GUI.Label(itemRect,
		  	  this.selectedItem.GetDescription(),
		  	  _overlayDisplay.GetLabelGUIStyle(1)
			);

			//price
			UnityEngine.Rect selItemPriceRect = new UnityEngine.Rect(
				iconRect.x+iconRect.width*0.7f,
			    itemDescRect.y+iconRect.height*0.5f,
			    itemDescRect.width-iconRect.width,
			    itemDescRect.height
			  );
			UnityEngine.GUI.Label(selItemPriceRect,
			  string.Empty+this.selectedItem.GetPrice()+" CP",
			   _overlayDisplay.GetLabelGUIStyle(3)
			);
		}

		
		//Ok Cancel Button
		UnityEngine.Rect btnBGRect = GetButtonRect(yesButtonRect);
		//Yes?
		UnityEngine.Graphics.DrawTexture(btnBGRect,
		  _overlayDisplay.yesButtonTexture);
		  
		btnBGRect = GetButtonRect(noButtonRect);
		UnityEngine.Graphics.DrawTexture(btnBGRect,
		  _overlayDisplay.noButtonTexture);
		
	}
	
}
