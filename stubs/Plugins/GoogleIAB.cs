// Stand-in for the Prime31 Google Play In-App Billing plugin: GoogleIAB. There is no store here: calls are logged and no purchase is ever paid. Written for this project from the game's calls; not Prime31's code.
using UnityEngine;

public class GoogleIAB
{
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init: billing stand-in, no store connected");
	}

	// No purchase result ever comes back: the product stays unpaid.
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + "): billing stand-in, not paid");
	}
}
