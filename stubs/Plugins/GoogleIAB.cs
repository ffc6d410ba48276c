// Stand-in for the Prime31 Google Play In-App Billing plugin: GoogleIAB, its events and a purchase record. There is no store here: calls are logged and no purchase is ever paid. Written for this project from the game's calls; not Prime31's code.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A purchase as Google Play reports it: the receipt JSON and its signature.</summary>
public class GooglePurchase
{
	public string productId;
	public string originalJson;
	public string signature;
}

public class GoogleIAB
{

	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	/// <summary>Answers at once that billing is supported (a store account is there); no purchase is ever paid.</summary>
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init: billing stand-in, supported, nothing is ever paid");
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	/// <summary>Nothing was ever paid, so the inventory is empty.</summary>
	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory(" + skus.Length + " skus): billing stand-in, nothing owned");
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(new List<GooglePurchase>());
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct(" + sku + "): billing stand-in, logged only");
	}

	/// <summary>Never paid: answers at once with the purchase-failed event.</summary>
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + "): billing stand-in, not paid");
		if (purchaseFailedEvent != null)
			purchaseFailedEvent("billing stand-in: " + sku + " was not paid (no store connected)");
	}

}
