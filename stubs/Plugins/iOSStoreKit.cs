// Stand-in for the App Store billing plug-in (iOSStoreKit), called by OVS_PurchaseCPoint_iOS. It keeps
// the product ids and the object its answers go to (SetSendMsgObjName; iOSStoreKitEventHandler receives
// them). Nothing is ever paid: a purchase answers on a later frame with a storeKitPurchaseFailed message
// (an error text), unless a test sets AnswerPaidForTest, when it answers storeKitPurchaseSucceeded (the
// product id).
using System.Collections.Generic;
using UnityEngine;

public class iOSStoreKit
{
	/// <summary>Only a test sets this: purchases then answer paid.</summary>
	public static bool AnswerPaidForTest;
	/// <summary>The product of the last purchase asked for.</summary>
	public static string LastProductId;

	static string _objName = string.Empty;
	static List<string> _products = new List<string>();

	public static void StartStoreKit()
	{
		_products.Clear();
	}

	public static void SetSendMsgObjName(string objName)
	{
		_objName = objName;
	}

	public static void AddProductIdentifier(string productId)
	{
		_products.Add(productId);
	}

	/// <summary>The stand-in store has no price list to send back, so prices stay unknown (0).</summary>
	public static void RequestProductData()
	{
	}

	public static string GetProductCurrency()
	{
		return "USD";
	}

	public static float GetProductPrice(int index)
	{
		return 0f;
	}

	public static void RequestForBuy(int index)
	{
		string pid = (index >= 0 && index < _products.Count) ? _products[index] : string.Empty;
		LastProductId = pid;
		if (AnswerPaidForTest)
			PluginMessages.Send(_objName, "storeKitPurchaseSucceeded", pid);
		else
			PluginMessages.Send(_objName, "storeKitPurchaseFailed", "Payment was not made.");
	}
}
