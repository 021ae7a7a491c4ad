// Stand-in for the Android market in-app billing plug-in (IABAndroid), called by
// OVS_PurchaseCPoint_AND. Its results reach IABEventHandler's methods by name (billingSupported,
// purchaseSucceeded, purchaseCancelled) on a later frame, through the object named ReceiverName.
// Billing is available but nothing is ever paid: a purchase answers cancelled, unless a test sets
// AnswerPaidForTest.
using UnityEngine;

public class IABAndroid
{
	/// <summary>Object that holds IABEventHandler.</summary>
	const string ReceiverName = "Scripts";
	/// <summary>Only a test sets this: purchases then answer paid.</summary>
	public static bool AnswerPaidForTest;
	/// <summary>The product of the last purchase asked for.</summary>
	public static string LastProductId;

	public static void init(string publicKey)
	{
	}

	public static void startCheckBillingAvailableRequest()
	{
		PluginMessages.Send(ReceiverName, "billingSupported", "1");
	}

	public static void purchaseProduct(string productId)
	{
		LastProductId = productId;
		PluginMessages.Send(ReceiverName, AnswerPaidForTest ? "purchaseSucceeded" : "purchaseCancelled", productId);
	}
}
