/// <summary>
/// Shows a yes/no prompt telling the player they lack CP and asking whether to buy some. A Yes tap
/// passes the stored return flag and selected item to StartPurchaseCPoint, so the CP purchase that
/// follows can lead back to that item or to the shop. A No tap goes back to the premium shop or
/// closes the overlay, depending on the flag set through SetBackToPremiumShop. Korean builds draw a
/// loaded text image instead of the English label.
/// </summary>
[System.Serializable]
public class OVS_NotEnoughCPoint : OverlayState
{
	protected bool backToPremiumShop;

	protected PremiumItem selectedItem;
	
	protected UnityEngine.Rect textRect;
	protected UnityEngine.Rect yesButtonRect;
	protected UnityEngine.Rect noButtonRect;
	
	protected UnityEngine.Texture koreaTextTexture;
	protected UnityEngine.Rect koreaTextRect;

	
	public OVS_NotEnoughCPoint()
	{
		this.backToPremiumShop = true;
		
		textRect     = new UnityEngine.Rect(40,  60, 400, 100);
		yesButtonRect = new UnityEngine.Rect(165, 220, 64, 32);
		noButtonRect  = new UnityEngine.Rect(251, 220, 64, 32);
		
		textRect      = AdjustRect1(textRect);
		yesButtonRect = AdjustRect1(yesButtonRect);
		noButtonRect  = AdjustRect1(noButtonRect);


		koreaTextRect = new UnityEngine.Rect(112, 60, 256, 64);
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
		// The null check means the texture is loaded only on the first Start, and later Starts
		// reuse it.
		if( Constants.instance.isKoreaVersion && koreaTextTexture == null)
		{
			koreaTextTexture
			  = (UnityEngine.Texture)UnityEngine.Resources.Load("Text/NotEnoughCP");
		}
	}
	
	public virtual void GoBack()
	{
		if( this.backToPremiumShop )
			_overlayDisplay.StartPremiumShop();
		else
			_overlayDisplay.SetNoneState();
	}


	public override void Update()
	{

		// Buttons react on release, not on press. The y value is flipped because
		// Input.mousePosition counts from the bottom of the screen while these GUI rects count
		// from the top; on a 320-pixel-high screen, mouse y 300 becomes 20.
		if( UnityEngine.Input.GetMouseButtonUp(0) )
		{
			//current mouse position
			UnityEngine.Vector2 tapPoint = new UnityEngine.Vector2(
			    UnityEngine.Input.mousePosition.x,
			    UnityEngine.Screen.height-UnityEngine.Input.mousePosition.y);
			
			if(this.yesButtonRect.Contains(tapPoint) )
			{
			  _overlayDisplay.StartPurchaseCPoint(this.backToPremiumShop,
			    this.selectedItem);
			}
			else if(this.noButtonRect.Contains(tapPoint) )
			{
				GoBack();
			}
		}
	}
	
	public override void On_GUI()
	{
		
		//Draw Background
		UnityEngine.Graphics.DrawTexture(this.fullScreenRect, _overlayDisplay.backgroundTexture );

		if( Constants.instance.isKoreaVersion )
			UnityEngine.Graphics.DrawTexture(koreaTextRect, koreaTextTexture);
		else
			UnityEngine.GUI.Label(this.textRect, "Not enough CP\n"+
			"Do you want to buy CP?",
			_overlayDisplay.GetLabelGUIStyle(2)
			);

		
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
