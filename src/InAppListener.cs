using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives the Google Play billing events and hands them to InAppManager: a paid purchase goes on
/// to server validation, a failed one ends the purchase. Lives on the InAppManager object.
/// </summary>
public class InAppListener : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIAB.billingSupportedEvent += BillingSupportedEvent;
		GoogleIAB.billingNotSupportedEvent += BillingNotSupportedEvent;
		GoogleIAB.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIAB.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent += PurchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIAB.billingSupportedEvent -= BillingSupportedEvent;
		GoogleIAB.billingNotSupportedEvent -= BillingNotSupportedEvent;
		GoogleIAB.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIAB.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent -= PurchaseFailedEvent;
	}

	void BillingSupportedEvent()
	{
		Debug.Log("InAppListener: billing supported");
		FacebookManager.Instance.IsGoogleLogin = true;
		// 소비되지 않은 구매가 남아 있는지 확인
		GoogleIAB.queryInventory(new string[0]);
	}

	void BillingNotSupportedEvent(string error)
	{
		Debug.Log("InAppListener: billing not supported: " + error);
		FacebookManager.Instance.IsGoogleLogin = false;
	}

	/// <summary>
	/// Purchases still owned were paid but never sent for validation. They are only reported and
	/// left unconsumed, so the payment is not lost.
	/// </summary>
	void QueryInventorySucceededEvent(List<GooglePurchase> purchases)
	{
		foreach (GooglePurchase purchase in purchases)
		{
			Debug.Log("InAppListener: unconsumed purchase of " + purchase.productId);
		}
	}

	/// <summary>
	/// Google Play took the payment: the receipt goes to the game server for validation (step two),
	/// and the product is consumed. A failed validation is kept by InAppManager and sent again.
	/// </summary>
	void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		InAppManager.Instance.PurchaseData = purchase.originalJson;
		InAppManager.Instance.Signatrue = purchase.signature;
		InAppManager.Instance.ConsumProduct();

		GoogleIAB.consumeProduct(purchase.productId);
	}

	void PurchaseFailedEvent(string error)
	{
		Debug.Log("InAppListener: purchase failed: " + error);
		InAppManager.Instance.PurchaseError();
	}
}
