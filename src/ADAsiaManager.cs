using UnityEngine;

/// <summary>
/// The free-cash offerwall of the shop's free-diamond button. The offers are shown by the Tapjoy
/// SDK; the user id tells the offerwall whose cash an offer pays.
/// </summary>
public class ADAsiaManager
{
	public static void OpenOfferwall(string userId)
	{
		TapjoyPlugin.SetUserID(userId);
		TapjoyPlugin.ShowOffers();
	}
}
