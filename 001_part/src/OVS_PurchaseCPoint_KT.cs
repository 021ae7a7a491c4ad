/*
 * KT purchase screen for six CP packs that adds a second confirmation page before contacting the
 * server. Init picks lite or full product IDs and item sequence numbers, and the CP amounts and
 * prices are shared by both. RequestForBuy only sets reConfirming. While it is set, Update and
 * On_GUI replace the base screen with a page showing the price and yes/no buttons. Yes calls
 * RequestForBuy1, which sends the buy request through NetworkGO, and PurchaseResult turns the
 * reply into success or failure.
 */
using System;

[System.Serializable]
public class OVS_PurchaseCPoint_KT : OVS_PurchaseCPoint_KR
{
	protected int[] itemSeqs;
	protected bool reConfirming;
	protected UnityEngine.Texture reConfirmTexture;
	protected UnityEngine.Rect reConfirmScreenRect = new UnityEngine.Rect(90, 45, 300, 230);
	protected UnityEngine.Rect priceTextRect1 = new UnityEngine.Rect(150, 170, 50, 30);
	protected UnityEngine.Rect yesButtonRect1 = new UnityEngine.Rect(165, 210, 64, 32);
	protected UnityEngine.Rect noButtonRect1 = new UnityEngine.Rect(251, 210, 64, 32);
	public OVS_PurchaseCPoint_KT() : base()
	{
		SetItemRects(20, 20, 260, 20, 6);
		confirmTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/Billing");
		reConfirmTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/Billing_Confirm");
		reConfirmScreenRect = AdjustRect1(reConfirmScreenRect);
		priceTextRect1 = AdjustRect1(priceTextRect1);
		yesButtonRect1 = AdjustRect1(yesButtonRect1);
		noButtonRect1 = AdjustRect1(noButtonRect1);
	}
	public override void Init()
	{
		// Six entries, matching the six items passed to SetItemRects and the six IDs added below.
		itemSeqs = new int[6];
		if(Constants.instance.isLiteVersion)
		{
			arrID.Add("8100B4C60");
			arrID.Add("8100B4C61");
			arrID.Add("8100B4C62");
			arrID.Add("8100B4C63");
			arrID.Add("8100B4C65");
			arrID.Add("8100B4C67");
			itemSeqs[0] = 2214005;
			itemSeqs[1] = 2214010;
			itemSeqs[2] = 2214030;
			itemSeqs[3] = 2214050;
			itemSeqs[4] = 2214100;
			itemSeqs[5] = 2214300;
		}
		else
		{
			arrID.Add("8100B41E0");
			arrID.Add("8100B41E2");
			arrID.Add("8100B41E3");
			arrID.Add("8100B41E4");
			arrID.Add("8100B41E6");
			arrID.Add("8100B41E8");
			itemSeqs[0] = 2210005;
			itemSeqs[1] = 2210010;
			itemSeqs[2] = 2210030;
			itemSeqs[3] = 2210050;
			itemSeqs[4] = 2210100;
			itemSeqs[5] = 2210300;
		}
		giveCPs[0] = 1500;
		giveCPs[1] = 3000;
		giveCPs[2] = 10000;
		giveCPs[3] = 18000;
		giveCPs[4] = 40000;
		giveCPs[5] = 150000;
		prices[0] = 550;
		prices[1] = 1100;
		prices[2] = 3300;
		prices[3] = 5500;
		prices[4] = 11000;
		prices[5] = 33000;
	}
	public override void RequestForBuy()
	{
		reConfirming = true;
	}
	public virtual void RequestForBuy1()
	{
		int itemSeq = itemSeqs[purchasingIndex];
		// The length and client ID differ between lite builds (14) and full builds (10); both go
		// into the buy request.
		int len = 14;
		System.String clientTransID = "YOUR_KT_APP_ID_LITE";
		if(Constants.instance.isLiteVersion == false)
		{
			len = 10;
			clientTransID = "YOUR_KT_APP_ID";
		}
		NetworkGO.instance.BuyItemRequest(false, NetworkGO.Vendor.KT, len, itemSeq, 0, 0, clientTransID, PurchaseResult);
	}
	public virtual void PurchaseResult()
	{
		// A null retMessage means success. Otherwise PurchaseFail runs first and strMsg then takes
		// the server's message.
		if(NetworkGO.instance.retMessage == null)
		{
			PurchaseSucceed();
		}
		else
		{
			PurchaseFail();
			strMsg = NetworkGO.instance.retMessage;
		}
	}
	public override void OnAlertDialogOK()
	{
		msgExist = false;
		if(purchased)
		{
			purchased = false;
			Purchased();
		}
	}
	public override void Update()
	{
		if(reConfirming)
		{
			if(UnityEngine.Input.GetMouseButtonUp(0))
			{
				// Input.mousePosition has its origin at the bottom left, while the rects start at
				// the top left; on a 320-pixel-high screen a touch at y 50 becomes 270.
				UnityEngine.Vector2 touchPoint = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y);
				if(yesButtonRect1.Contains(touchPoint))
				{
					RequestForBuy1();
					reConfirming = false;
				}
				else
				{
					// Touches outside both buttons keep the confirmation page open.
					if(noButtonRect1.Contains(touchPoint))
					{
						reConfirming = false;
						// No closes the page and clears the selected pack without sending
						// anything.
						purchasingIndex = -1;
					}
				}
			}
		}
		else
		{
			base.Update();
		}
	}
	public override void On_GUI()
	{
		if(reConfirming)
		{
			UnityEngine.Graphics.DrawTexture(fullScreenRect, _overlayDisplay.backgroundTexture);
			UnityEngine.Graphics.DrawTexture(reConfirmScreenRect, reConfirmTexture);
			// The price shown is the stored value for the selected pack, printed as a plain
			// number.
			float price = prices[purchasingIndex];
			UnityEngine.GUI.Label(priceTextRect1, System.String.Empty + price, _overlayDisplay.GetLabelGUIStyle(1));
			UnityEngine.Rect btnRect = GetButtonRect(yesButtonRect1);
			UnityEngine.Graphics.DrawTexture(btnRect, yesTexture);
			btnRect = GetButtonRect(noButtonRect1);
			UnityEngine.Graphics.DrawTexture(btnRect, noTexture);
		}
		else
		{
			base.On_GUI();
		}
	}
}
