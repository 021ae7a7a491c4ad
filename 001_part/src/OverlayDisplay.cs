/*
 * Hosts a set of full-screen overlay states and runs one of them at a time. Awake prepares the
 * shared label styles and Start builds the state table, so states exist only after Start. Each
 * Start… call activates the object, makes a state current and starts it. Update and OnGUI forward
 * to the current state until SetNoneState clears it. The object also awards premium points: on
 * resume it sends a request and polls it from Update until the reply arrives.
 */
using System;

[Serializable]
public class OverlayDisplay : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// These must match the indexes InitOverlayStates assigns, since callers pass them straight to
	/// StartState or GetState.
	/// </summary>
	public const int OVS_REBIRTH = 4, OVS_PURCHASE = 8;
	public UnityEngine.GUISkin guiSkin;

	public UnityEngine.Texture titleTexture;

	public UnityEngine.Texture saveSlotTexture;

	public UnityEngine.Texture selectSlotTexture;

	public UnityEngine.Texture selectCharTexture;

	public UnityEngine.Texture charWarriorTexture;

	public UnityEngine.Texture charVampireTexture;

	public UnityEngine.Texture backgroundTexture;

	public UnityEngine.Texture backButtonTexture;

	public UnityEngine.Texture premiumShopTitleTexture;

	public UnityEngine.Texture premiumIconTexture;

	public UnityEngine.Texture cpointTexture;

	public UnityEngine.Texture loadingTexture;

	public UnityEngine.Texture difficultyTitleTexture;

	public UnityEngine.Texture creditTexture;

	public UnityEngine.Texture yesButtonTexture;

	public UnityEngine.Texture noButtonTexture;

	public UnityEngine.AudioSource audioObj;

	public UnityEngine.AudioClip buttonSound;

	protected UnityEngine.GameObject gameObj;

	protected UnityEngine.GUIStyle[] labelGUIStyle;

	/// <summary>
	/// Null while no overlay is shown; Update, OnGUI and GetCurStateID all check for that.
	/// </summary>
	protected OverlayState curState;

	/// <summary>
	/// Holds the states in ID order, so a state's ID is also its index here.
	/// </summary>
	protected UnityScript.Lang.Array stateArray = new UnityScript.Lang.Array();

	/// <summary>
	/// Blocks only the current state's Update; OnGUI drawing and request polling go on while this
	/// is false.
	/// </summary>
	protected bool bActive = true;

	/// <summary>
	/// Set from outside; the next resume sends exactly one award request and clears it.
	/// </summary>
	protected bool tapjoyActive;

	/// <summary>
	/// Non-null only while an award request is pending; Update polls it until UpdateTapjoy clears
	/// it.
	/// </summary>
	protected UnityEngine.WWW requestURL;

	public OverlayDisplay()
	{
		labelGUIStyle = new UnityEngine.GUIStyle[4];
	}

	public virtual void  SetActive(bool b)
	{
		bActive = b;
	}

	public virtual UnityEngine.GUIStyle GetLabelGUIStyle(int index)
	{
		return labelGUIStyle[index];
	}

	/// <summary>
	/// Returns -1 when no state is shown, so callers can compare against a real ID.
	/// </summary>
	public virtual int GetCurStateID()
	{
		return (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(curState, null)) ? curState.GetID() : -1;
	}

	public virtual OverlayState GetState(int stateID)
	{
		return (OverlayState) stateArray[stateID];
	}

	public virtual void  Awake()
	{
		gameObj = gameObject;
		// Index 0 to 3 fixes the slots GetLabelGUIStyle returns, and the fourth slot takes the
		// second custom style of the skin.
		labelGUIStyle[0] = guiSkin.GetStyle("Label");
		labelGUIStyle[1] = guiSkin.GetStyle("textarea");
		labelGUIStyle[2] = guiSkin.GetStyle("textfield");
		labelGUIStyle[3] = guiSkin.customStyles[1];
		// Screens at least 960 pixels wide get the _1 font variants. Styles 1 and 3 always share
		// one font object.
		if (UnityEngine.Screen.width >= 960)
		{
			labelGUIStyle[0].font = (UnityEngine.Font) UnityEngine.Resources.Load("Font/COASBL_1");
			labelGUIStyle[3].font = labelGUIStyle[1].font = (UnityEngine.Font) UnityEngine.Resources.Load("Font/MAILRAYS_Small_1");
		}
		else
		{
			labelGUIStyle[0].font = (UnityEngine.Font) UnityEngine.Resources.Load("Font/COASBL");
			labelGUIStyle[3].font = labelGUIStyle[1].font = (UnityEngine.Font) UnityEngine.Resources.Load("Font/MAILRAYS_Small");
		}
		useGUILayout = false;
	}

	public virtual void  Start()
	{
		InitOverlayStates();
		if (Constants.instance.isKoreaVersion)
		{
			yesButtonTexture = (UnityEngine.Texture) UnityEngine.Resources.Load("Text/Yes");
			noButtonTexture = (UnityEngine.Texture) UnityEngine.Resources.Load("Text/No");
		}
	}

	/// <summary>
	/// Each Init ID must equal the position at which the state is added, because GetState and
	/// StartState index stateArray by ID. Adding or reordering a state here shifts every later ID
	/// and the OVS_ constants.
	/// </summary>
	public virtual void  InitOverlayStates()
	{
		OverlayState state;
		state = new OVS_MainMenu();
		state.Init(0, this);
		stateArray.Add(state);
		state = new OVS_BannerMode();
		state.Init(1, this);
		stateArray.Add(state);
		state = new OVS_SaveSlot();
		state.Init(2, this);
		stateArray.Add(state);
		state = new OVS_SelectChar();
		state.Init(3, this);
		stateArray.Add(state);
		state = new OVS_RebirthMenu();
		state.Init(4, this);
		stateArray.Add(state);
		state = new OVS_PremiumShop();
		state.Init(5, this);
		stateArray.Add(state);
		state = new OVS_PurchaseItem();
		state.Init(6, this);
		stateArray.Add(state);
		state = new OVS_NotEnoughCPoint();
		state.Init(7, this);
		stateArray.Add(state);
		// Slot 8 depends on the configured market. The switch must cover that market, because
		// purchaseCPoint is used right after it.
		OVS_PurchaseCPointBase purchaseCPoint = null;
		switch(Constants.instance.marketType)
		{
			case Market.APP_STORE:
				purchaseCPoint = new OVS_PurchaseCPoint_iOS();
				break;
			case Market.AND_MARKET:
				purchaseCPoint = new OVS_PurchaseCPoint_AND();
				break;
			case Market.KT:
				purchaseCPoint = new OVS_PurchaseCPoint_KT();
				break;
			case Market.SKT:
				purchaseCPoint = new OVS_PurchaseCPoint_SKT();
				break;
			case Market.LGT:            
				purchaseCPoint = new OVS_PurchaseCPoint_LGT();
				break;
		}
		purchaseCPoint.Init(8, this);
		stateArray.Add(purchaseCPoint);
		state = new OVS_Loading();
		state.Init(9, this);
		stateArray.Add(state);
		state = new OVS_Difficulty();
		state.Init(10, this);
		stateArray.Add(state);
		state = new OVS_Credit();
		state.Init(11, this);
		stateArray.Add(state);
		state = new OVS_Rating();
		state.Init(12, this);
		stateArray.Add(state);
		state = new OVS_Support();
		state.Init(13, this);
		stateArray.Add(state);
		state = new OVS_Review();
		state.Init(14, this);
		stateArray.Add(state);
	}

	public virtual void  OnGUI()
	{
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(curState, null))
			curState.On_GUI();
	}

	public virtual void  Update()
	{
		// The pending request is polled independently of the current state and of bActive.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(curState, null) && bActive)
			curState.Update();
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(requestURL, null))
			UpdateTapjoy();
	}

	public virtual void  PlayButtonSound()
	{
		if (Option.soundON)
		{
			audioObj.clip = buttonSound;
			audioObj.Play();
		}
	}

	/// <summary>
	/// Deactivating the GameObject stops Unity calling Update and OnGUI for it until StartState
	/// activates it again.
	/// </summary>
	public virtual void  SetNoneState()
	{
		gameObject.active = false;
		curState = null;
		GameManager.instance.PauseWithInput(false);
		if (Shop.instance.isCurrentShopping())
			Shop.instance.RefreshAllProducts();
	}

	/// <summary>
	/// The previous state is replaced without any stop call, and Start runs each time a state is
	/// entered.
	/// </summary>
	public virtual void  StartState(int stateID)
	{
		gameObj.active = true;
		curState = (OverlayState) stateArray[stateID];
		curState.Start();
	}

	public virtual void  StartMainMenu()
	{
		StartState(0);
	}

	public virtual void  StartBanner()
	{
		StartState(1);
	}

	public virtual void  StartSaveSlotSelection()
	{
		StartState(2);
	}

	public virtual void  StartSelectChar()
	{
		StartState(3);
	}

	public virtual void  StartRebirthMenu()
	{
		StartState(4);
	}

	/// <summary>
	/// On the two markets named here, the first request shows the review popup instead of the shop
	/// and records this in the save data. The shop itself opens only on a later call, because both
	/// popup buttons end in SetNoneState.
	/// </summary>
	public virtual void  StartPremiumShop()
	{
		if ((Constants.instance.marketType == Market.KT || Constants.instance.marketType == Market.SKT) && !SaveData.GetReviewPopupShowed(1))
		{
			StartReviewUI();
			SaveData.SetReviewPopupShowed(1, true);
			return;
		}
		StartState(5);
	}

	public virtual void  StartPurchaseItem(PremiumItem item)
	{
		StartState(6);
		OVS_PurchaseItem state = (OVS_PurchaseItem) curState;
		state.SetSelectedItem(item);
		state.SetBackToPremiumShop(true);
	}

	public virtual void  StartNotEnoughCPoint(bool backToPremiumShop, PremiumItem selectedItem)
	{
		StartState(7);
		OVS_NotEnoughCPoint state = (OVS_NotEnoughCPoint) curState;
		state.SetBackToPremiumShop(backToPremiumShop);
		state.SetSelectedItem(selectedItem);
	}

	public virtual void  StartPurchaseCPoint(bool backToPremiumShop, PremiumItem selectedItem)
	{
		StartState(8);
		OVS_PurchaseCPointBase state = (OVS_PurchaseCPointBase) curState;
		state.SetBackToPremiumShop(backToPremiumShop);
		state.SetSelectedItem(selectedItem);
	}

	public virtual void  StartLoading()
	{
		StartState(9);
	}

	public virtual void  StartDifficulty()
	{
		StartState(10);
	}

	public virtual void  StartCredit()
	{
		StartState(11);
	}

	public virtual void  StartRatingUI()
	{
		StartState(12);
	}

	public virtual void  StartSupportUI()
	{
		StartState(13);
	}

	public virtual void  StartReviewUI()
	{
		StartState(14);
	}

	public virtual void  PurchasePremiumItem(int ID)
	{
		PremiumItem item;
		item = PremiumItemManager.instance.GetPremiumItem(ID);
		PurchasePremiumItem(false, item);
	}

	/// <summary>
	/// An item that is not purchasable is ignored entirely: no pause, no screen and no sound.
	/// </summary>
	public virtual void  PurchasePremiumItem(bool backToPremiumShop, PremiumItem item1)
	{
		if (item1.IsPurchasable())
		{
			GameManager.instance.PauseWithInput(true);
			// Points equal to the price are enough. With 100 points, an item priced 80 opens the
			// purchase screen, while with 50 points it opens the not-enough screen.
			if (SaveData.GetCPoint() >= item1.GetPrice())
			{
				StartPurchaseItem(item1);
				OVS_PurchaseItem state = (OVS_PurchaseItem) curState;
				// This replaces the true that StartPurchaseItem sets, so the caller's flag wins.
				state.SetBackToPremiumShop(backToPremiumShop);
			}
			else
				StartNotEnoughCPoint(backToPremiumShop, item1);
			PlayButtonSound();
		}
	}

	public virtual void  SetTapjoyActive(bool bActive)
	{
		tapjoyActive = bActive;
	}

	public virtual void  OnApplicationPause(bool pause)
	{
		// The request is built only when the app resumes, not when it pauses.
		if (pause == false)
		{
			if (tapjoyActive)
			{
				tapjoyActive = false;
				// The device id is lowercased and URL-escaped before it is sent as the snuid query
				// value.
				string strDevice = UnityEngine.SystemInfo.deviceUniqueIdentifier;
				string szURL = String.Concat("https://us.studio.example/TapJoy/android/ch/award_currency4gv.php?snuid=", UnityEngine.WWW.EscapeURL(strDevice.ToLower()));
				requestURL = new UnityEngine.WWW(szURL);
			}
		}
	}

	public virtual void  UpdateTapjoy()
	{
		// Until the download finishes, this returns and is called again on the next Update.
		if (requestURL.isDone)
		{
			int point = 0;
			bool ret = Int32.TryParse(requestURL.text, out point);
			// Cleared before the reply is handled, so each reply is processed once even when
			// parsing fails.
			requestURL = null;
			if (ret)
			{
				if (point > 0)
				{
					// For example, 120 held points and a reply of 30 give 150. checked makes a sum
					// past Int32.MaxValue throw instead of wrapping.
					SaveData.SetCPoint(checked(SaveData.GetCPoint() + point));
					GameManager.ShowAlertDialog1("", String.Concat(String.Concat("You received ", point), " CP"));
				}
				// A numeric reply refreshes the shop's point display even when it is 0, but only
				// if the shop is the current state.
				OVS_PremiumShop state = curState as OVS_PremiumShop;
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(state, null))
					state.RefreshCPoint();
			}
		}
	}
}
