/// <summary>
/// Shows the CP purchase screen: a menu of CP packs, a connecting message while a purchase is
/// pending, and a result message. OVS_PurchaseCPointBase gives this overlay empty setters, so
/// callers can configure either class through one type. The screen's mode lives in msgExist and
/// purchasingIndex. BeginPurchase sets the index, and PurchaseSucceed, PurchaseFail or the
/// 45-second timeout in Update clears it and raises a message. A tap on that message returns to the
/// menu or, after success, continues through Purchased.
/// </summary>
[System.Serializable]
public class OVS_PurchaseCPointBase : OverlayState
{
	public OVS_PurchaseCPointBase()
	{
		//Nothing
	}
	
	public override void Init()
	{
		//Nothing
	}
	
	public virtual void SetBackToPremiumShop(bool b) {}
	public virtual void SetSelectedItem(PremiumItem selectedItem1) {}

}


[System.Serializable]
public class OVS_PurchaseCPoint : OVS_PurchaseCPointBase
{
	protected bool backToPremiumShop;
	
	protected PremiumItem selectedItem;
	
	protected UnityEngine.Rect backBtnRect;
	
	protected UnityEngine.Rect[] optionRects;
	protected int optionCount;
	
	protected int[] giveCPs;
	
	protected UnityEngine.Rect connectingTextRect;

	//item protected
	protected UnityScript.Lang.Array arrID;
	protected float[] prices;
	
	/// <summary>
	/// Index of the pack being bought, or -1 when there is none. A value of 0 or more makes Update
	/// ignore taps and makes On_GUI show the connecting text.
	/// </summary>
	protected int purchasingIndex;
	protected bool msgExist;
	/// <summary>
	/// Set only on success, so dismissing the message continues to Purchased(). Failure and timeout
	/// messages just return to the menu.
	/// </summary>
	protected bool purchased;
	
	protected string strMsg;
	
	
	protected float buyRequestBeginTime;

	
	
	public OVS_PurchaseCPoint()
	{
		this.backToPremiumShop = true;
		
		this.backBtnRect = new UnityEngine.Rect(192, 276, 96, 48);
		this.optionRects = new UnityEngine.Rect[8];
		this.giveCPs = new int[8];
		this.connectingTextRect = new UnityEngine.Rect(40, 100, 400, 100);

		this.backBtnRect = AdjustRect1(this.backBtnRect);
		this.connectingTextRect = AdjustRect1(this.connectingTextRect);
		
		//item
		arrID = new UnityScript.Lang.Array();
		
		prices = new float[8];
		
		purchasingIndex = -1;
		
		strMsg = string.Empty;
		
		SetItemRects(20, 20, 260, 20, 8);
		Init();
	}
	
	public override void SetBackToPremiumShop(bool b)
	{
		this.backToPremiumShop = b;
	}
	
	public override void SetSelectedItem(PremiumItem selectedItem1)
	{
		this.selectedItem = selectedItem1;
	}
	
	
	public override void Init()
	{

	}

	
	/// <summary>
	/// Places the option rects in two columns of four, spaced 65 units apart vertically, each 200
	/// by 60 before AdjustRect1. With 20, 20, 260, 20, the left column gets y values 20, 85, 150
	/// and 215, and the right column repeats those y values at x 260. itemCount must not exceed 8,
	/// the length of optionRects.
	/// </summary>
	public virtual void SetItemRects(int startX, int startY,
	  int startX2, int startY2,
	  int itemCount )
	{
		int xLocation = startX;
		int yLocation = startY;
		optionCount = itemCount;
		
		for(int i=0; i<itemCount; ++i)
		{
			this.optionRects[i]
			  = new UnityEngine.Rect(xLocation, yLocation, 200, 60);
			yLocation += 65;
			// The switch happens after the fourth rect is placed, so index 4 starts the second
			// column.
			if(i==3)
			{
				xLocation = startX2;
				yLocation = startY2;
			}
			
			this.optionRects[i]
			  = AdjustRect1(this.optionRects[i]);
		}
	}
	
	public override void Start()
	{
		this.purchasingIndex = -1;
	}
	
	public virtual void GoBack()
	{
		if( this.backToPremiumShop )
			_overlayDisplay.StartPremiumShop();
		else
			_overlayDisplay.SetNoneState();
	}
	
	public virtual void Purchased()
	{
		if( this.selectedItem == null )
		  this.GoBack();
		else
		  this._overlayDisplay.PurchasePremiumItem(backToPremiumShop, this.selectedItem);
	}
	
	public virtual void BeginPurchase(int index)
	{
	    this.purchasingIndex = index;
	}
	
	public virtual void PurchaseSucceed()
	{
		// The pack is applied before purchasingIndex is reset, because ApplyProduct ignores -1.
		ApplyProduct(this.purchasingIndex);
		
		this.purchasingIndex = -1;

		this.msgExist = true;
		this.purchased = true;
		this.strMsg = "Purchase Succeeded";
	}
	
	public virtual void ApplyProduct(int index)
	{
		// Out-of-range indices, including -1 when nothing is pending, add no CP.
		if( index < 0 || index >= this.giveCPs.Length )
		  return;
		
		int givenCPoint = giveCPs[index];
			
		SaveData.SetCPoint(SaveData.GetCPoint()+givenCPoint);
	}
	
	public virtual void PurchaseFail()
	{
		this.purchasingIndex = -1;

		this.msgExist = true;
		this.strMsg = "Purchase Failed.";
	}
	
	
	
	public override void Update()
	{
		// While a message is shown, any release dismisses it and nothing else is handled that
		// frame.
		if( this.msgExist )
		{
			if(UnityEngine.Input.GetMouseButtonUp(0) )
			{
				this.msgExist = false;
				if( this.purchased )
				{
					this.purchased = false;
					Purchased();
				}
			}
			return;
		}
		
		// While a purchase is pending, taps are ignored. After 45 seconds the request is abandoned
		// with a timeout message.
		if( this.purchasingIndex >= 0 )
		{
			//Connecting
			if( this.buyRequestBeginTime >= 0 &&
		      UnityEngine.Time.realtimeSinceStartup - this.buyRequestBeginTime > 45f )
		    {
				this.purchasingIndex = -1;
				this.msgExist = true;
				strMsg = "Connection timeout.";
		    }
			return;
		}
	
		if( UnityEngine.Input.GetMouseButtonUp(0) )
		{
			UnityEngine.Vector2 tapPoint = new UnityEngine.Vector2(
			    UnityEngine.Input.mousePosition.x,
				UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y);
			
			if(backBtnRect.Contains(tapPoint) )
			{
				GoBack();
				return;
			}
			
			for(int i=0; i<optionCount; ++i)
			{
				if(optionRects[i].Contains(tapPoint) )
				{
					BeginPurchase(i);
				}
			}
		}
		
	}
	
	public override void On_GUI()
	{
		//Draw Background
		UnityEngine.Graphics.DrawTexture(this.fullScreenRect, _overlayDisplay.backgroundTexture );
		
		if( this.msgExist )
		{
			UnityEngine.GUI.Label(this.connectingTextRect,
				string.Empty+this.strMsg,
			  	_overlayDisplay.GetLabelGUIStyle(2));
		}
		
		else if( this.purchasingIndex >= 0 )
		{
			UnityEngine.GUI.Label(this.connectingTextRect,
			  "Connecting to Server...",
			  _overlayDisplay.GetLabelGUIStyle(2));
		}
		else
		{
			//option1
			for(int i=0; i<optionCount; ++i)
			{
				UnityEngine.Rect newRect = optionRects[i];
				
				//Draw Area
				UnityEngine.Rect btnBGRect = GetButtonRect(newRect);
				UnityEngine.Graphics.DrawTexture(btnBGRect,
					_overlayDisplay.cpointTexture);
				
				UnityEngine.GUI.Label(btnBGRect,
				  string.Empty+giveCPs[i]+" CP",
				  _overlayDisplay.GetLabelGUIStyle(3)
				);
				
			}
			UnityEngine.Rect backRect = this.backBtnRect;
			
			//Draw Area
			UnityEngine.Rect backBGRect = GetButtonRect(backRect);
			UnityEngine.Graphics.DrawTexture(backBGRect,
				_overlayDisplay.backButtonTexture);
		}
	}
	
	public virtual void OnAlertDialogOK()
	{
	}
}
