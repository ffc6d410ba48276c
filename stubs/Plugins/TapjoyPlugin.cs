// Stand-in for the Tapjoy SDK's Unity plugin: TapjoyPlugin. Calls are logged only. Written for this project from the game's calls; not Tapjoy's code.
using UnityEngine;

public class TapjoyPlugin
{
	public static void ActionComplete(string actionID)
	{
		Debug.Log("TapjoyPlugin.ActionComplete(" + actionID + "): Tapjoy stand-in, logged only");
	}

	public static void SetUserID(string userID)
	{
		Debug.Log("TapjoyPlugin.SetUserID(" + userID + "): Tapjoy stand-in, logged only");
	}

	public static void ShowOffers()
	{
		Debug.Log("TapjoyPlugin.ShowOffers(): Tapjoy stand-in, no offerwall is shown");
	}
}
