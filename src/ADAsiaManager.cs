using UnityEngine;

/// <summary>
/// The free-cash offerwall (Tapjoy): the player earns cash by completing the offers shown.
/// </summary>
public class ADAsiaManager
{
	public static void OpenOfferwall(string uid)
	{
		TapjoyPlugin.SetUserID(uid);
		TapjoyPlugin.ShowOffers();
	}
}
