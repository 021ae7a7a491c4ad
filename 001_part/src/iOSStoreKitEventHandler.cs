using System;
using UnityEngine;
using Boo.Lang.Runtime;


/// <summary>
/// Receives the App Store's answers, which iOSStoreKit sends by method name to the object the
/// purchase screen names ("Scripts"), and passes them to the purchase overlay in state 8, if it
/// exists.
/// </summary>
[System.Serializable]
public class iOSStoreKitEventHandler : MonoBehaviour
{
	public virtual void storeKitPurchaseSucceeded(string productId)
	{
		Debug.Log(" ---------- storeKitPurchaseSucceeded ----------- ");
		OVS_PurchaseCPoint_iOS oVS_PurchaseCPoint_iOS = GameManager.instance.overlayDisplay.GetState(8) as OVS_PurchaseCPoint_iOS;
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_iOS, null)) {
			oVS_PurchaseCPoint_iOS.PurchaseSucceed(productId);
		}
	}

	public virtual void storeKitPurchaseFailed(string error)
	{
		Debug.Log(" ---------- storeKitPurchaseFailed ----------- ");
		OVS_PurchaseCPoint_iOS oVS_PurchaseCPoint_iOS = GameManager.instance.overlayDisplay.GetState(8) as OVS_PurchaseCPoint_iOS;
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_iOS, null)) {
			oVS_PurchaseCPoint_iOS.PurchaseFail();
		}
	}
}
