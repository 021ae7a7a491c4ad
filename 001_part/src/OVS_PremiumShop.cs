/// <summary>
/// Runs the premium item shop: a horizontally scrollable grid of item slots, plus buttons for free
/// CP offers, buying CP and leaving. Start refreshes the item manager, pauses the game and caches
/// the CP balance. Update turns mouse drags into a clamped horizontal offset and treats a short
/// release as a tap, and On_GUI draws the slots with that same offset. Update's hit test and
/// On_GUI's drawing walk the items with the same mode filter and the same two-row, column-by-column
/// step, so any layout change must be made in both places.
/// </summary>
[System.Serializable]
public class OVS_PremiumShop : OverlayState
{
	protected UnityEngine.Rect premiumShopTextRect;
	protected UnityEngine.Rect premiumItem1stRect;
	protected UnityEngine.Rect premiumPointRect;
	protected UnityEngine.Rect premiumBackBtnRect;
	
	protected UnityEngine.Rect freeCPButtonRect;
	protected UnityEngine.Texture freeCPTexture;
	
	
	protected PremiumItemManager premiumItemMgr;
	
	protected float posAtInputDownX;
	protected float posAtInputDownY;
	
	/// <summary>
	/// Total absolute horizontal movement since the press began. A release counts as a tap only if
	/// this stays under 10% of screen width, so back-and-forth wiggles also cancel a tap.
	/// </summary>
	protected float distMovedX;
	
	protected int lastPosX;
	/// <summary>
	/// Horizontal scroll applied to every slot. While dragging it is clamped between Screen.width -
	/// totalWidth and 0.
	/// </summary>
	protected int offsetX;
	
	protected int totalWidth;
	
	protected int CPoint;

	
	public OVS_PremiumShop()
	{
		premiumShopTextRect  = new UnityEngine.Rect(130,  0, 200, 50);
		premiumItem1stRect   = new UnityEngine.Rect(  5, 60, 220, 100);
		premiumPointRect     = new UnityEngine.Rect(340,  5, 120, 40);
		premiumBackBtnRect   = new UnityEngine.Rect(192, 270, 96, 48);
		freeCPButtonRect = new UnityEngine.Rect(5, 5, 114, 45);

		
		premiumItemMgr = new PremiumItemManager();
		
		premiumShopTextRect   = AdjustRect1(premiumShopTextRect);
		premiumItem1stRect    = AdjustRect1(premiumItem1stRect);
		premiumPointRect      = AdjustRect1(premiumPointRect);
		premiumBackBtnRect    = AdjustRect1(premiumBackBtnRect);
		
		// Each column holds two items, so the column count is the item count divided by two,
		// rounded up. For example, 5 items give 2 + 1 = 3 columns, and on a 480-pixel-wide screen
		// totalWidth is (int)(3 * 0.48 * 480) = 691.
		int width = premiumItemMgr.GetPremiumItemCount()/2;
		if(premiumItemMgr.GetPremiumItemCount() % 2 == 1)
			width = width + 1;
		totalWidth = (int)(width*0.48f*UnityEngine.Screen.width);
		
		freeCPButtonRect      = AdjustRect1(freeCPButtonRect);
		freeCPTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/Button_GetFreeCP01");
	}
	
	/// <summary>
	/// Re-reads the balance into CPoint, which On_GUI displays. Without a call here or a new Start,
	/// the label keeps showing the value cached at Start.
	/// </summary>
	public virtual void RefreshCPoint()
	{
		CPoint = SaveData.GetCPoint();
	}
	
	public override void Start()
	{

		premiumItemMgr.OnPremiumShopOpen();

		GameManager.instance.PauseWithInput( true );
		
		CPoint = SaveData.GetCPoint();

		if( Constants.instance.isKoreaVersion )
		{
			// Texture i is loaded for the item at array index i, so the resource names must follow
			// the item order in the manager's array.
			UnityScript.Lang.Array TItemArray = premiumItemMgr.GetPremiumItemArray();
			for(int i=0; i<TItemArray.Count; i++)
			{
				PremiumItem pItem = (PremiumItem)TItemArray[i];
				pItem._koreanTextTexture
				  = (UnityEngine.Texture)UnityEngine.Resources.Load("Text/PremiumItem"+i);

			}
		}
		
	}
	
	
	
	
	
	public override void Update()
	{

		if( UnityEngine.Input.GetMouseButtonDown(0) )
		{
			// lastPosX is reset on each press so that the first drag frame adds no jump left over
			// from the previous gesture.
			this.posAtInputDownX
			  = this.lastPosX
			  = (int)(UnityEngine.Input.mousePosition.x);
			this.posAtInputDownY
			  = UnityEngine.Input.mousePosition.y;
			this.distMovedX = 0; //init
		}
		
		//ViewSlot Drag
		if( UnityEngine.Input.GetMouseButton(0) )
		{
			// Each frame adds the x change since the last frame, so the slots follow the pointer.
			// With totalWidth 691 on a 480-pixel-wide screen, the clamp below keeps offsetX
			// between -211 and 0.
			this.offsetX = (int)(this.offsetX + (UnityEngine.Input.mousePosition.x-lastPosX));
			this.distMovedX += UnityEngine.Mathf.Abs(
			   UnityEngine.Input.mousePosition.x-lastPosX);
			this.lastPosX = (int)(UnityEngine.Input.mousePosition.x);
			
			//Move Limiter
			if( this.offsetX > 0 )
				this.offsetX = 0;
			if( offsetX < 0 - this.totalWidth
			    + UnityEngine.Screen.width )
				offsetX = 0 - this.totalWidth + UnityEngine.Screen.width;
		}
		
		
		
		//Touch Check
		if( UnityEngine.Input.GetMouseButtonUp(0) &&
		    distMovedX < UnityEngine.Screen.width*0.1f
		  ) 
		{
			//current mouse position
			UnityEngine.Vector2 tapPoint = new UnityEngine.Vector2(
			    UnityEngine.Input.mousePosition.x,
			    UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y);
			
			// The buttons are tested in a fixed order, and only the first one hit acts.
			if( this.freeCPButtonRect.Contains(tapPoint) )
			{
				_overlayDisplay.SetTapjoyActive(true);
				TapjoyAndroid.showOffers();
			}
			else if( this.premiumPointRect.Contains(tapPoint) )
			{
				// Passes true and no selected item, so after CP is bought the purchase screen's
				// Purchased step goes back to this shop rather than buying an item.
				_overlayDisplay.StartPurchaseCPoint(true,null);
				_overlayDisplay.PlayButtonSound();
			}
			else if( this.premiumBackBtnRect.Contains(tapPoint) )
			{
				// The overlay is cleared first; in the rebirth state, the rebirth menu is then
				// opened in its place.
				_overlayDisplay.SetNoneState();
				if( GameManager.instance.GetCurState() == GameState.REBIRTH )
					_overlayDisplay.StartRebirthMenu();
				_overlayDisplay.PlayButtonSound();
			}
			else
			{
				// Hit rects are walked in the same column-major order as On_GUI draws them,
				// starting from the scrolled first slot and skipping the items it hides.
				UnityEngine.Rect testRect = this.premiumItem1stRect;
				testRect.x += this.offsetX;
				int gameModeID = GameManager.instance.GetGameMode().GetGameModeID();
				//Premium Key
				for(int i=0; i<premiumItemMgr.GetPremiumItemCount(); ++i)
				{
					if( premiumItemMgr.GetPremiumItem(i).GetGameModeID() != 2 &&
					    premiumItemMgr.GetPremiumItem(i).GetGameModeID() != gameModeID )
						continue;
					// A tap on an item that is not purchasable does nothing, and the loop keeps
					// stepping to later slots.
					if( testRect.Contains(tapPoint) )
					{
						PremiumItem premiumItem
						  = premiumItemMgr.GetPremiumItem(i);
						if( premiumItem.IsPurchasable() )
						{
							_overlayDisplay.PurchasePremiumItem(true, premiumItem);
							_overlayDisplay.PlayButtonSound();
							break;
						}
					}
					// Even indices move down one row (0.34375 of screen height, which is 110
					// pixels on a 320-pixel-high screen). Odd indices move right one column (0.48
					// of screen width) and back to the top row, which fills two rows column by
					// column.
					if( i%2 == 0 )
						testRect.y += 0.34375f*UnityEngine.Screen.height;
					else
					{
			    		testRect.x += 0.48f*UnityEngine.Screen.width;
			    		testRect.y = this.premiumItem1stRect.y;
					}
				}
				
			}
		}
		
	}
	
	public override void On_GUI()
	{
	
		int gameModeID
		  = GameManager.instance.GetGameMode().GetGameModeID();

		UnityEngine.Graphics.DrawTexture(this.fullScreenRect, _overlayDisplay.backgroundTexture );
		UnityEngine.Graphics.DrawTexture(this.premiumShopTextRect,
		  _overlayDisplay.premiumShopTitleTexture);
		  
		//Draw Each Premiums
		UnityScript.Lang.Array _TItemArray = premiumItemMgr.GetPremiumItemArray();
		UnityEngine.Rect pItemRect = premiumItem1stRect;
		pItemRect.x += this.offsetX;
		for(int pItemIndex=0; pItemIndex<_TItemArray.Count;++pItemIndex)
		{
			PremiumItem pItem = (PremiumItem)_TItemArray[pItemIndex];

			// Items for game mode 2 are shown in every mode; others only in their own mode.
			// Skipped items also skip the slot advance below, so the layout closes up, as in
			// Update's hit test.
			if( pItem.GetGameModeID() != 2 &&
			    pItem.GetGameModeID() != gameModeID )
			{
				continue;
			}

			// Purchasable slots are drawn through GetButtonRect. Other slots fill their plain rect
			// with the texture tinted dark grey at half alpha.
			if( pItem.IsPurchasable() )
			{
				UnityEngine.Rect itemBGRect = GetButtonRect(pItemRect);
				UnityEngine.Graphics.DrawTexture(
				  itemBGRect, _overlayDisplay.saveSlotTexture);
			}
			else
				UnityEngine.Graphics.DrawTexture(
				  pItemRect,
				  _overlayDisplay.saveSlotTexture,
				  new UnityEngine.Rect(0,0,1,1),//default
				  0,0,0,0,
				  new UnityEngine.Color(0.2f, 0.2f, 0.2f, 0.5f)
				  );
			
			//default
			UnityEngine.Rect iconRect = new UnityEngine.Rect(
			    pItemRect.x+UnityEngine.Screen.width*0.025f,
			    pItemRect.y+UnityEngine.Screen.height*0.075f,
			    UnityEngine.Screen.width*0.1f,
			    UnityEngine.Screen.height*0.15f);
			
			// While the slot is held down, the icon shifts right by 5% of the slot width.
			if( pItem.IsPurchasable() )
			{
				UnityEngine.Rect downRect = iconRect;
				if (GetButtonDown(pItemRect))
					downRect.x += pItemRect.width*0.05f;
				
				UnityEngine.Graphics.DrawTexture(downRect,
				  _overlayDisplay.premiumIconTexture,
				  pItem.GetIconRect(),
				  0,0,0,0);
			}
			else
				UnityEngine.Graphics.DrawTexture(iconRect,
				  _overlayDisplay.premiumIconTexture,
				  pItem.GetIconRect(),
				  0,0,0,0,
				  new UnityEngine.Color(0.2f, 0.2f, 0.2f, 0.5f)
				  );
			
			//read in korea
			if(Constants.instance.isKoreaVersion && pItem.GetID() != 9)
			{
				// The Korean text image sits to the right of the icon, is 80% as wide as the space
				// left in the slot, and is 40% of the slot's height.
				UnityEngine.Rect itemRect = new UnityEngine.Rect(
				  iconRect.x+iconRect.width,
				  pItemRect.y+iconRect.height*0.3f,
				  (pItemRect.width-iconRect.width)*0.8f,
				  pItemRect.height*0.4f);
				UnityEngine.Graphics.DrawTexture(
				  itemRect,pItem._koreanTextTexture);


				UnityEngine.Rect itemValidRect = new UnityEngine.Rect(
			  	  iconRect.x+iconRect.width*0.7f,
			  	  pItemRect.y+iconRect.height*0.5f,
				  pItemRect.width-iconRect.width,
				  pItemRect.height);
				// Purchased items show a label in place of the price. Items that are neither
				// purchased nor purchasable show neither.
				if( pItem.Purchased() )
		  		  UnityEngine.GUI.Label(itemValidRect, "[Purchased]",
						  _overlayDisplay.GetLabelGUIStyle(1));
			  	else if( pItem.IsPurchasable() )
		  		  UnityEngine.GUI.Label(itemValidRect, string.Empty+pItem.GetPrice()+" CP",
			  			  _overlayDisplay.GetLabelGUIStyle(3));
				
				
				// Item 8 also shows its item count near the icon.
				if(pItem.GetID() == 8)//rainbow key
				{
					UnityEngine.Rect countRect = new UnityEngine.Rect(
					  iconRect.x+UnityEngine.Screen.width*0.22f,
					  pItemRect.y+UnityEngine.Screen.height*0.12f,
					  pItemRect.width*0.2f,
					  pItemRect.height*0.2f);
			  		UnityEngine.GUI.Label(countRect,
					  string.Empty+pItem.GetItemCount(),
					  _overlayDisplay.GetLabelGUIStyle(1) );
				}
			}
			else
			{
				UnityEngine.Rect itemRect = new UnityEngine.Rect(
			  	  iconRect.x+iconRect.width*0.7f,
			  	  pItemRect.y,
			  	  pItemRect.width-iconRect.width,
			  	  pItemRect.height);
			  	UnityEngine.GUI.Label(itemRect, pItem.GetDescription(),
					  _overlayDisplay.GetLabelGUIStyle(1));
			  
		  		UnityEngine.Rect itemValidRect = new UnityEngine.Rect(
				  iconRect.x+iconRect.width*0.7f,
		  		  pItemRect.y+iconRect.height*0.5f,
				  pItemRect.width-iconRect.width,
				  pItemRect.height);
				if( pItem.Purchased() )
		  		  UnityEngine.GUI.Label(itemValidRect, "[Purchased]",
						  _overlayDisplay.GetLabelGUIStyle(1));
			  	else if( pItem.IsPurchasable() )
		  		  UnityEngine.GUI.Label(itemValidRect, string.Empty+pItem.GetPrice()+" CP",
			  			  _overlayDisplay.GetLabelGUIStyle(3));
			}
			// Parity uses the raw array index, which matches the loop in Update's hit test.
			if( pItemIndex%2 == 0 )
				pItemRect.y += 0.34375f*UnityEngine.Screen.height;
			else
			{
			    pItemRect.x += 0.48f*UnityEngine.Screen.width;
			    pItemRect.y = this.premiumItem1stRect.y;
			}
		}
		
		
		UnityEngine.Rect backBtnRect
		  = GetButtonRect(this.premiumBackBtnRect);
		UnityEngine.Graphics.DrawTexture(backBtnRect,
		  _overlayDisplay.backButtonTexture);

		//Premium Point
		backBtnRect
		  = GetButtonRect(this.premiumPointRect);
		UnityEngine.Graphics.DrawTexture(backBtnRect,
		  _overlayDisplay.cpointTexture);
		// Shows the balance cached in CPoint, not a fresh SaveData read.
		UnityEngine.GUI.Label(this.premiumPointRect, 
		  string.Empty+this.CPoint+" CP", _overlayDisplay.GetLabelGUIStyle(3));

		//Free CP
		UnityEngine.Rect freeCPShowRect = GetButtonRect(this.freeCPButtonRect);
		UnityEngine.Graphics.DrawTexture(
		  freeCPShowRect, this.freeCPTexture);
		  
	}
}
