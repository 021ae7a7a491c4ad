/*
 * SKT purchase screen for seven CP packs with a two-stage flow. RequestForBuy registers the
 * purchase with the server through NetworkGO. On a null reply, PurchaseRequestResult passes the
 * product ID to the Android activity, which reports back through OnInAppPurchaseDone. A
 * "QueryDone" message records the pack in lastPurchasedIndex and calls PurchaseSucceed. Any other
 * message reads result codes from the activity, confirms or reverses the CP with UnApplyProduct,
 * and reports the outcome to the server.
 */
using System;

[System.Serializable]
public class OVS_PurchaseCPoint_SKT : OVS_PurchaseCPoint_KR
{
	protected UnityEngine.AndroidJavaObject _jo;
	protected int[] itemSeqs;
	/// <summary>
	/// -1 means no pack is waiting for a final result; it is set only on "QueryDone" and read when
	/// the result codes arrive.
	/// </summary>
	protected int lastPurchasedIndex;
	public OVS_PurchaseCPoint_SKT() : base()
	{
		lastPurchasedIndex = -1;
		SetItemRects(20, 20, 260, 20, 7);
		confirmTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/Billing");
	}
	public override void Init()
	{
		itemSeqs = new int[7];
		if(Constants.instance.isLiteVersion)
		{
			arrID.Add("0900212608");
			arrID.Add("0900212611");
			arrID.Add("0900212612");
			arrID.Add("0900212613");
			arrID.Add("0900212615");
			arrID.Add("0900212617");
			arrID.Add("0900311489");
			itemSeqs[0] = 2114005;
			itemSeqs[1] = 2114010;
			itemSeqs[2] = 2114030;
			itemSeqs[3] = 2114050;
			itemSeqs[4] = 2114100;
			itemSeqs[5] = 2114300;
			itemSeqs[6] = 2114500;
		}
		else
		{
			arrID.Add("0900212618");
			arrID.Add("0900212619");
			arrID.Add("0900212620");
			arrID.Add("0900212621");
			arrID.Add("0900212623");
			arrID.Add("0900212625");
			arrID.Add("0900311490");
			itemSeqs[0] = 2110005;
			itemSeqs[1] = 2110010;
			itemSeqs[2] = 2110030;
			itemSeqs[3] = 2110050;
			itemSeqs[4] = 2110100;
			itemSeqs[5] = 2110300;
			itemSeqs[6] = 2110500;
		}
		giveCPs[0] = 1500;
		giveCPs[1] = 3000;
		giveCPs[2] = 10000;
		giveCPs[3] = 18000;
		giveCPs[4] = 40000;
		giveCPs[5] = 150000;
		giveCPs[6] = 300000;
		prices[0] = 550;
		prices[1] = 1100;
		prices[2] = 3300;
		prices[3] = 5500;
		prices[4] = 11000;
		prices[5] = 33000;
		prices[6] = 55000;
	}
	public override void RequestForBuy()
	{
		lastPurchasedIndex = -1;
		int itemSeq = itemSeqs[purchasingIndex];
		int len = 14;
		System.String clientTransID = "YOUR_TSTORE_APP_ID_LITE";
		if(Constants.instance.isLiteVersion == false)
		{
			len = 10;
			clientTransID = "YOUR_TSTORE_APP_ID";
		}
		NetworkGO.instance.BuyItemRequest(false, NetworkGO.Vendor.SKT, len, itemSeq, 0, 0, clientTransID, PurchaseRequestResult);
	}
	public virtual void PurchaseRequestResult()
	{
		// A reply that arrives after the selection was cleared is ignored.
		if(purchasingIndex < 0)
		{
			return;
		}
		if(NetworkGO.instance.retMessage == null)
		{
			RequestTStoreBuy();
		}
		else
		{
			PurchaseFail();
			strMsg = NetworkGO.instance.retMessage;
		}
	}
	public virtual void RequestTStoreBuy()
	{
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_jo = jc.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
		System.String pid = arrID[purchasingIndex] as System.String;
		// When no activity object is returned, no purchase is started.
		if(null != _jo)
		{
			_jo.Call("setPurchaseMessageHandler", "Scripts");
			_jo.Call("Purchase", pid);
		}
	}
	public virtual void OnInAppPurchaseDone(System.String msg)
	{
		if(msg == "QueryDone")
		{
			UnityEngine.Debug.Log("OnInAppPurchaseDone : QueryDone");
			lastPurchasedIndex = purchasingIndex;
			PurchaseSucceed();
		}
		else
		{
			UnityEngine.Debug.Log("OnInAppPurchaseDone : Done");
			// _jo must still hold the activity from RequestTStoreBuy; it is cleared only at the
			// end of this branch.
			int ret = _jo.Call<int>("getResultCode");
			int subret = _jo.Call<int>("getSubResultCode");
			if(ret == 0)
			{
				NetworkGO.instance.TStoreSucceeded();
				if(lastPurchasedIndex >= 0 && lastPurchasedIndex < giveCPs.Length)
				{
					GameManager.ShowAlertDialog("구매 성공하였습니다.", System.String.Empty + giveCPs[lastPurchasedIndex] + " CP가 지급되었습니다.");
				}
			}
			else
			{
				// Positive codes undo the CP and show the store's error. Negative codes undo the
				// CP and clear the selection and message without an alert.
				if(0 < ret)
				{
					if(lastPurchasedIndex >= 0)
					{
						UnApplyProduct(lastPurchasedIndex);
					}
					System.String resultMsg = _jo.Call<System.String>("getResultString");
					GameManager.ShowAlertDialog("구매 실패 (TStore:" + ret + "," + subret + ")", resultMsg);
					PurchaseFail();
				}
				else
				{
					if(lastPurchasedIndex >= 0)
					{
						UnApplyProduct(lastPurchasedIndex);
					}
					purchasingIndex = -1;
					msgExist = false;
				}
			}
			_jo = null;
			// For example, ret 0 sends isSucceed 1; any other code sends 0 together with ret and
			// subret.
			byte isSucceed = (byte)((ret == 0) ? 1 : 0);
			NetworkGO.instance.BuyItemResult(false, NetworkGO.Vendor.SKT, Constants.instance.isLiteVersion ? 14 : 10, isSucceed, ret, subret, null);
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
	public virtual void UnApplyProduct(int index)
	{
		// Out-of-range indexes change nothing. Otherwise the pack's CP is subtracted from the
		// saved balance; index 2 removes 10000.
		if(index < 0 || index >= giveCPs.Length)
		{
			return;
		}
		int val = giveCPs[index];
		SaveData.SetCPoint(SaveData.GetCPoint() - val);
	}
}
