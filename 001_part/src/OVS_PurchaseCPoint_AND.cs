/*
 * Android purchase screen for seven CP packs. BeginPurchase first asks the billing plugin whether
 * billing is available, and billingSupportedEvent takes that answer: it either buys the product at
 * purchasingIndex or reports failure. purchaseCancelled and purchaseFailed set the player's
 * message, and OnAlertDialogOK finishes a completed purchase.
 */
using System;

[System.Serializable]
public class OVS_PurchaseCPoint_AND : OVS_PurchaseCPoint
{
	public OVS_PurchaseCPoint_AND() : base()
	{
		SetItemRects(20, 20, 260, 20, 7);
	}
	public override void Init()
	{
		// Index i of arrID, giveCPs and prices describes the same pack; for example, index 2 is
		// 18000 CP at 4.99.
		arrID.Add("chf2p_cp_3000");
		arrID.Add("chf2p_cp_10000");
		arrID.Add("chf2p_cp_18000");
		arrID.Add("chf2p_cp_40000");
		arrID.Add("chf2p_cp_90000");
		arrID.Add("chf2p_cp_150000");
		arrID.Add("chf2p_cp_300000");
		giveCPs[0] = 3000;
		giveCPs[1] = 10000;
		giveCPs[2] = 18000;
		giveCPs[3] = 40000;
		giveCPs[4] = 90000;
		giveCPs[5] = 150000;
		giveCPs[6] = 300000;
		prices[0] = 0.99f;
		prices[1] = 2.99f;
		prices[2] = 4.99f;
		prices[3] = 9.99f;
		prices[4] = 19.99f;
		prices[5] = 29.99f;
		prices[6] = 49.99f;
		IABAndroid.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}
	public override void BeginPurchase(int index)
	{
		base.BeginPurchase(index);
		// Records when the request started; billingSupportedEvent resets it to -1 once the
		// purchase is sent.
		buyRequestBeginTime = UnityEngine.Time.realtimeSinceStartup;
		IABAndroid.startCheckBillingAvailableRequest();
	}
	public virtual void billingSupportedEvent(bool isSupported)
	{
		if(isSupported)
		{
			// An out-of-range index sends nothing and leaves the state unchanged.
			if((purchasingIndex >= 0) && (purchasingIndex < arrID.Count))
			{
				buyRequestBeginTime = -1;
				System.String pid = arrID[purchasingIndex] as System.String;
				IABAndroid.purchaseProduct(pid);
			}
		}
		else
		{
			msgExist = true;
			strMsg = "In app billing is not supported.\nPlease update\n your Android Market Application.";
			purchaseFailed();
		}
	}
	public override void PurchaseSucceed()
	{
		// Read before base.PurchaseSucceed runs, so the alert names the CP of the pack that was
		// being bought.
		int purchasedIndex = purchasingIndex;
		base.PurchaseSucceed();
		GameManager.ShowAlertDialog("Purchasing Succeeded.", "You received " + giveCPs[purchasedIndex] + " CP");
	}
	public virtual void purchaseCancelled()
	{
		base.PurchaseFail();
		msgExist = true;
		strMsg = "Purchase is cancelled.";
	}
	public virtual void purchaseFailed()
	{
		base.PurchaseFail();
		msgExist = true;
		strMsg = "Purchase is failed.";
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
}
