/*
 * Receives billing callbacks, each taking one string, and logs a marker line for each. Support,
 * success, cancel and failure results are forwarded to the purchase overlay held at overlayDisplay
 * state 8, and are skipped when that state is null. Refund and restore callbacks only log, and the
 * productId and error strings are never read.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class IABEventHandler : MonoBehaviour
{
	public IABEventHandler()
	{
	}

	public virtual void billingSupported(string isSupported)
	{
		Debug.Log(" ---------- billingSupported ----------- ");
		GameManager instance = GameManager.instance;
		// The cast expects state 8 to hold an OVS_PurchaseCPoint_AND; the null check covers only
		// an empty slot.
		OVS_PurchaseCPoint_AND oVS_PurchaseCPoint_AND = (OVS_PurchaseCPoint_AND)instance.overlayDisplay.GetState(8);
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_AND, null)) {
			// Only the exact string "1" counts as supported; any other value, including null,
			// passes false.
			oVS_PurchaseCPoint_AND.billingSupportedEvent(isSupported == "1");
		}
	}

	public virtual void purchaseSucceeded(string productId)
	{
		Debug.Log(" ---------- purchaseSucceeded ----------- ");
		GameManager instance = GameManager.instance;
		OVS_PurchaseCPoint_AND oVS_PurchaseCPoint_AND = (OVS_PurchaseCPoint_AND)instance.overlayDisplay.GetState(8);
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_AND, null)) {
			oVS_PurchaseCPoint_AND.PurchaseSucceed();
		}
	}

	public virtual void purchaseCancelled(string productId)
	{
		Debug.Log(" ---------- purchaseCancelled ----------- ");
		GameManager instance = GameManager.instance;
		OVS_PurchaseCPoint_AND oVS_PurchaseCPoint_AND = (OVS_PurchaseCPoint_AND)instance.overlayDisplay.GetState(8);
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_AND, null)) {
			oVS_PurchaseCPoint_AND.purchaseCancelled();
		}
	}

	public virtual void purchaseRefunded(string productId)
	{
		Debug.Log(" ---------- purchaseRefunded ----------- ");
	}

	public virtual void purchaseFailed(string productId)
	{
		Debug.Log(" ---------- purchaseFailed ----------- ");
		GameManager instance = GameManager.instance;
		OVS_PurchaseCPoint_AND oVS_PurchaseCPoint_AND = (OVS_PurchaseCPoint_AND)instance.overlayDisplay.GetState(8);
		if (!RuntimeServices.EqualityOperator(oVS_PurchaseCPoint_AND, null)) {
			oVS_PurchaseCPoint_AND.purchaseFailed();
		}
	}

	public virtual void transactionsRestored(string empty)
	{
		Debug.Log(" ---------- transactionsRestored ----------- ");
	}

	public virtual void transactionRestoreFailed(string error)
	{
		Debug.Log(" ---------- transactionRestoreFailed ----------- ");
	}

	public virtual void Main()
	{
	}
}
