/*
 * iOS purchase screen for seven CP packs that works with StoreKit through the iOSStoreKit wrapper.
 * The constructor lays out seven option buttons and a back button, sets default prices, and
 * registers the lite or full product IDs before requesting product data. Tapping an option calls
 * BeginPurchase, which stores purchasingIndex and blocks input while a connecting message is
 * drawn. PurchaseSucceed maps the returned product ID back to an index and adds that pack's CP in
 * ApplyProduct. It then moves on to the premium shop, a pending premium item or no overlay.
 */
using System;
using UnityScript.Lang;

[System.Serializable]
public class OVS_PurchaseCPoint_iOS : OVS_PurchaseCPointBase
{
	/// <summary>
	/// Chooses whether GoBack returns to the premium shop or closes the overlay.
	/// </summary>
	protected bool backToPremiumShop = true;
	/// <summary>
	/// When set, a completed CP purchase goes on to buy this item instead of just going back.
	/// </summary>
	protected PremiumItem selectedItem;
	protected UnityEngine.Rect backBtnRect = new UnityEngine.Rect(192, 276, 96, 48);
	protected UnityEngine.Rect option1Rect = new UnityEngine.Rect(20, 20, 200, 60);
	protected UnityEngine.Rect option2Rect = new UnityEngine.Rect(20, 85, 200, 60);
	protected UnityEngine.Rect option3Rect = new UnityEngine.Rect(20, 150, 200, 60);
	protected UnityEngine.Rect option4Rect = new UnityEngine.Rect(20, 215, 200, 60);
	protected UnityEngine.Rect option5Rect = new UnityEngine.Rect(260, 60, 200, 60);
	protected UnityEngine.Rect option6Rect = new UnityEngine.Rect(260, 130, 200, 60);
	protected UnityEngine.Rect option7Rect = new UnityEngine.Rect(260, 200, 200, 60);
	protected UnityEngine.Rect connectingTextRect = new UnityEngine.Rect(40, 100, 400, 100);
	protected string currency = "USD";
	protected UnityScript.Lang.Array arrID = new UnityScript.Lang.Array();
	/// <summary>
	/// Default prices, one per product index 0 to 6; RefreshPriceInfo can overwrite them with
	/// StoreKit's values.
	/// </summary>
	protected float[] prices = new float[7];
	/// <summary>
	/// -1 means idle; any other value means a purchase is in progress, and Update ignores taps.
	/// </summary>
	protected int purchasingIndex = -1;
	public OVS_PurchaseCPoint_iOS() : base()
	{
		backBtnRect = AdjustRect1(backBtnRect);
		option1Rect = AdjustRect1(option1Rect);
		option2Rect = AdjustRect1(option2Rect);
		option3Rect = AdjustRect1(option3Rect);
		option4Rect = AdjustRect1(option4Rect);
		option5Rect = AdjustRect1(option5Rect);
		option6Rect = AdjustRect1(option6Rect);
		option7Rect = AdjustRect1(option7Rect);
		connectingTextRect = AdjustRect1(connectingTextRect);
		prices[0] = 0.99f;
		prices[1] = 2.99f;
		prices[2] = 4.99f;
		prices[3] = 9.99f;
		prices[4] = 19.99f;
		prices[5] = 29.99f;
		prices[6] = 49.99f;
		InitStoreKit();
	}
	public override void SetBackToPremiumShop(bool b)
	{
		backToPremiumShop = b;
	}
	public override void SetSelectedItem(PremiumItem selectedItem1)
	{
		selectedItem = selectedItem1;
	}
	public virtual void InitStoreKit()
	{
		if(Constants.instance.isLiteVersion)
		{
			arrID.Add("CHF2P_3000CP");
			arrID.Add("CHF2P_10000CP");
			arrID.Add("CHF2P_18000CP");
			arrID.Add("CHF2P_40000CP");
			arrID.Add("CHF2P_90000CP");
			arrID.Add("CHF2P_150000CP");
			arrID.Add("CHF2P_300000CP");
		}
		else
		{
			arrID.Add("CH_3000CP");
			arrID.Add("CH_10000CP");
			arrID.Add("CH_18000CP");
			arrID.Add("CH_40000CP");
			arrID.Add("CH_90000CP");
			arrID.Add("CH_150000CP");
			arrID.Add("CH_240000CP");
		}
		iOSStoreKit.StartStoreKit();
		// BeginPurchase and RefreshPriceInfo pass pack indexes to StoreKit, so the identifiers are
		// added in arrID order.
		iOSStoreKit.SetSendMsgObjName("Scripts");
		for(int i = 0; i < arrID.Count; i++)
		{
			System.String pid = arrID[i] as System.String;
			iOSStoreKit.AddProductIdentifier(pid);
		}
		iOSStoreKit.RequestProductData();
	}
	public virtual void RefreshPriceInfo()
	{
		currency = iOSStoreKit.GetProductCurrency();
		// Reads exactly seven prices, matching the length of the prices array.
		for(int i = 0; i < 7; i++)
		{
			prices[i] = iOSStoreKit.GetProductPrice(i);
		}
	}
	public override void Start()
	{
		// Each time the state starts, any earlier unfinished purchase is dropped so taps are
		// accepted again.
		purchasingIndex = -1;
	}
	public virtual void GoBack()
	{
		if(backToPremiumShop)
		{
			_overlayDisplay.StartPremiumShop();
		}
		else
		{
			_overlayDisplay.SetNoneState();
		}
	}
	public virtual void Purchased()
	{
		// Without a pending item the screen just goes back. With one, the purchase continues with
		// that item and the same return target.
		if(null == selectedItem)
		{
			GoBack();
		}
		else
		{
			_overlayDisplay.PurchasePremiumItem(backToPremiumShop, selectedItem);
		}
	}
	public virtual void BeginPurchase(int index)
	{
		purchasingIndex = index;
		iOSStoreKit.RequestForBuy(index);
	}
	public virtual void PurchaseSucceed(System.String productID)
	{
		for(int i = 0; i < arrID.Count; i++)
		{
			// Object.Equals compares the product ID strings by value, and the first matching index
			// is credited. If nothing matches, no CP is added, purchasingIndex stays set, and
			// Purchased still runs.
			if(System.Object.Equals(productID, arrID[i]))
			{
				ApplyProduct(i);
				purchasingIndex = -1;
				break;
			}
		}
		Purchased();
	}
	public virtual void ApplyProduct(int index)
	{
		// Indexes 0 to 6 add 3000, 10000, 18000, 40000, 90000, 150000 and 300000 CP; for example,
		// index 3 on a balance of 500 saves 40500. Other indexes add nothing.
		if(index == 0)
		{
			SaveData.SetCPoint(SaveData.GetCPoint() + 3000);
		}
		else
		{
			if(index == 1)
			{
				SaveData.SetCPoint(SaveData.GetCPoint() + 10000);
			}
			else
			{
				if(index == 2)
				{
					SaveData.SetCPoint(SaveData.GetCPoint() + 18000);
				}
				else
				{
					if(index == 3)
					{
						SaveData.SetCPoint(SaveData.GetCPoint() + 40000);
					}
					else
					{
						if(index == 4)
						{
							SaveData.SetCPoint(SaveData.GetCPoint() + 90000);
						}
						else
						{
							if(index == 5)
							{
								SaveData.SetCPoint(SaveData.GetCPoint() + 150000);
							}
							else
							{
								if(index == 6)
								{
									SaveData.SetCPoint(SaveData.GetCPoint() + 300000);
								}
							}
						}
					}
				}
			}
		}
		// Logged for every index, including ones that added no CP.
		FlurryLogHelper.Event_BuyCP(index);
	}
	public virtual void PurchaseFail()
	{
		purchasingIndex = -1;
	}
	public override void Update()
	{
		if(purchasingIndex >= 0)
		{
			return;
		}
		if(UnityEngine.Input.GetMouseButtonUp(0))
		{
			// Flips y from Input's bottom-left origin to the rects' top-left origin; y 50 on a
			// 320-pixel-high screen becomes 270.
			UnityEngine.Vector2 touchPoint = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y);
			// The back button is checked first, then options 1 to 7, which map to pack indexes 0
			// to 6. A touch outside all of them does nothing.
			if(backBtnRect.Contains(touchPoint))
			{
				GoBack();
			}
			else
			{
				if(option1Rect.Contains(touchPoint))
				{
					BeginPurchase(0);
				}
				else
				{
					if(option2Rect.Contains(touchPoint))
					{
						BeginPurchase(1);
					}
					else
					{
						if(option3Rect.Contains(touchPoint))
						{
							BeginPurchase(2);
						}
						else
						{
							if(option4Rect.Contains(touchPoint))
							{
								BeginPurchase(3);
							}
							else
							{
								if(option5Rect.Contains(touchPoint))
								{
									BeginPurchase(4);
								}
								else
								{
									if(option6Rect.Contains(touchPoint))
									{
										BeginPurchase(5);
									}
									else
									{
										if(option7Rect.Contains(touchPoint))
										{
											BeginPurchase(6);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public override void On_GUI()
	{
		UnityEngine.Graphics.DrawTexture(fullScreenRect, _overlayDisplay.backgroundTexture);
		// While a purchase is pending, only the connecting message is drawn over the background,
		// and the buttons are hidden.
		if(purchasingIndex >= 0)
		{
			UnityEngine.GUI.Label(connectingTextRect, "Connecting to Server...", _overlayDisplay.GetLabelGUIStyle(2));
		}
		else
		{
			UnityEngine.Rect btnRect = GetButtonRect(option1Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			// The labels are fixed text and do not read prices or currency.
			UnityEngine.GUI.Label(option1Rect, "3,000 CP", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option2Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option2Rect, "10,000 CP = 10% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option3Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option3Rect, "18,000 CP = 17% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option4Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option4Rect, "40,000 CP = 25% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option5Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option5Rect, "90,000 CP = 33% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option6Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option6Rect, "150,000 CP = 40% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(option7Rect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.cpointTexture);
			UnityEngine.GUI.Label(option7Rect, "300,000 CP = 50% OFF", _overlayDisplay.GetLabelGUIStyle(3));
			btnRect = GetButtonRect(backBtnRect);
			UnityEngine.Graphics.DrawTexture(btnRect, _overlayDisplay.backButtonTexture);
		}
	}
}
