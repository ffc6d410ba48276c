// Stand-in for the Tapjoy SDK's Unity plugin: TapjoyPlugin. Calls are logged only. Written for this project from the game's calls; not Tapjoy's code.
using UnityEngine;

public class TapjoyPlugin
{
	public static void ActionComplete(string actionID)
	{
		Debug.Log("TapjoyPlugin.ActionComplete(" + actionID + "): Tapjoy stand-in, logged only");
	}
}
