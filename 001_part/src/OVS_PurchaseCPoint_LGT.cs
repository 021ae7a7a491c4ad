/*
 * LGT purchase screen for seven CP packs, without an extra confirmation page. Init fills lite or
 * full product IDs and item sequence numbers alongside shared CP amounts and prices. RequestForBuy
 * sends the buy request for purchasingIndex through NetworkGO, and PurchaseResult treats a null
 * reply message as success and anything else as failure with that message.
 */
using System;

[System.Serializable]
public class OVS_PurchaseCPoint_LGT : OVS_PurchaseCPoint_KR
{
	protected int[] itemSeqs;
	public OVS_PurchaseCPoint_LGT() : base()
	{
		SetItemRects(20, 20, 260, 20, 7);
		confirmTexture = (UnityEngine.Texture)UnityEngine.Resources.Load("Texture/Billing");
	}
	public override void Init()
	{
		// Seven entries, one per pack, indexed by the same purchasingIndex as arrID, giveCPs and
		// prices.
		itemSeqs = new int[7];
		if(Constants.instance.isLiteVersion)
		{
			arrID.Add("00036E95004");
			arrID.Add("00036E95001");
			arrID.Add("00036E95002");
			arrID.Add("00036E95006");
			arrID.Add("00036E95007");
			arrID.Add("00036E95005");
			arrID.Add("00036E95008");
			itemSeqs[0] = 2314005;
			itemSeqs[1] = 2314010;
			itemSeqs[2] = 2314030;
			itemSeqs[3] = 2314050;
			itemSeqs[4] = 2314100;
			itemSeqs[5] = 2314300;
			itemSeqs[6] = 2314500;
		}
		else
		{
			arrID.Add("00036E94003");
			arrID.Add("00036E94007");
			arrID.Add("00036E94006");
			arrID.Add("00036E94001");
			arrID.Add("00036E94005");
			arrID.Add("00036E94004");
			arrID.Add("00036E94010");
			itemSeqs[0] = 2310005;
			itemSeqs[1] = 2310010;
			itemSeqs[2] = 2310030;
			itemSeqs[3] = 2310050;
			itemSeqs[4] = 2310100;
			itemSeqs[5] = 2310300;
			itemSeqs[6] = 2310500;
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
		prices[6] = 33000;
	}
	public override void RequestForBuy()
	{
		int itemSeq = itemSeqs[purchasingIndex];
		// Lite builds send length 14 and the lite client ID; full builds send 10 and the full ID.
		int len = 14;
		System.String clientTransID = "YOUR_LGT_APP_ID_LITE";
		if(Constants.instance.isLiteVersion == false)
		{
			len = 10;
			clientTransID = "YOUR_LGT_APP_ID";
		}
		NetworkGO.instance.BuyItemRequest(false, NetworkGO.Vendor.LGU, len, itemSeq, 0, 0, clientTransID, PurchaseResult);
	}
	public virtual void PurchaseResult()
	{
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
}
