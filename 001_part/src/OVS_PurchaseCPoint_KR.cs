/// <summary>
/// Adds a confirmation step to the CP purchase screen: tapping a pack opens a yes/no panel showing
/// that pack's CP and price instead of starting the purchase at once. While confirming is set,
/// Update and On_GUI handle only the panel; otherwise they defer to the base screen. Yes calls
/// RequestForBuy, which does nothing here, and records the start time that the base timeout counts
/// from. No resets purchasingIndex to -1, which returns to the pack menu.
/// </summary>
[System.Serializable]
public class OVS_PurchaseCPoint_KR : OVS_PurchaseCPoint
{
	
	protected UnityEngine.Texture confirmTexture;
	protected UnityEngine.Texture yesTexture;
	protected UnityEngine.Texture noTexture;
	
	protected UnityEngine.Rect confirmScreenRect;
	protected UnityEngine.Rect yesButtonRect;
	protected UnityEngine.Rect noButtonRect;
	
	protected UnityEngine.Rect CPTextRect;
	protected UnityEngine.Rect priceTextRect;
	
	protected bool confirming;
	


	public OVS_PurchaseCPoint_KR()
	{
		confirmScreenRect = new UnityEngine.Rect( 90, 10, 300, 300 );

		yesButtonRect = new UnityEngine.Rect(165, 240, 64, 32);
		noButtonRect  = new UnityEngine.Rect(251, 240, 64, 32);
		
		CPTextRect = new UnityEngine.Rect(150, 70, 50, 30);
		priceTextRect = new UnityEngine.Rect(150, 85, 50, 30);

		yesTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Text/Yes" );
		noTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Text/No" );

		//Adjust
		confirmScreenRect = AdjustRect1(confirmScreenRect);
		yesButtonRect = AdjustRect1(yesButtonRect);
		noButtonRect = AdjustRect1(noButtonRect);
		CPTextRect = AdjustRect1(CPTextRect);
		priceTextRect = AdjustRect1(priceTextRect);
	}
	
	public override void Update()
	{
		if( this.confirming )
		{
			if( UnityEngine.Input.GetMouseButtonUp(0) )
			{
				//current mouse position
				UnityEngine.Vector2 tapPoint = new UnityEngine.Vector2(
				    UnityEngine.Input.mousePosition.x,
				    UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y);
				
				if( this.yesButtonRect.Contains( tapPoint ) )
				{
					/// OnConfirmed
					RequestForBuy();
					// After Yes, purchasingIndex stays set, so the base screen shows the
					// connecting text until PurchaseSucceed, PurchaseFail or the 45-second timeout
					// clears it.
					buyRequestBeginTime = UnityEngine.Time.realtimeSinceStartup;
					
					confirming = false;
				}
				else if( this.noButtonRect.Contains( tapPoint ) )
				{
					confirming = false;
					
					//revert
					this.purchasingIndex = -1;
				}
			}
		}
		
		else
		  base.Update();
	}
	

	public override void On_GUI()
	{
		if( confirming )
		{
			UnityEngine.Graphics.DrawTexture(this.fullScreenRect,
			  _overlayDisplay.backgroundTexture );

			UnityEngine.Graphics.DrawTexture(confirmScreenRect,
			  confirmTexture);
			  
			// Within this class, confirming is set only in BeginPurchase, which base Update calls
			// with an option index, so purchasingIndex indexes a valid pack here.
			int getCP = giveCPs[this.purchasingIndex];
			float spendCP = this.prices[this.purchasingIndex];
			
			UnityEngine.GUI.Label(CPTextRect,
			  string.Empty+getCP,
			  _overlayDisplay.GetLabelGUIStyle(1));
			UnityEngine.GUI.Label(priceTextRect,
			  string.Empty+spendCP,
			  _overlayDisplay.GetLabelGUIStyle(1));
			  
			//Ok Cancel Button
			UnityEngine.Rect btnBGRect = GetButtonRect(yesButtonRect);
			//Yes?
			UnityEngine.Graphics.DrawTexture(btnBGRect,
			  yesTexture);
			  
			btnBGRect = GetButtonRect(noButtonRect);
			UnityEngine.Graphics.DrawTexture(btnBGRect,
			  noTexture);

		}
		else
		  base.On_GUI();
	}
	
	
	public override void BeginPurchase(int index)
	{
		base.BeginPurchase(index);
		this.purchasingIndex = index;
		this.confirming = true;
	}
	
	public virtual void RequestForBuy()
	{
		//Default : Nothing to implement
	}

}
