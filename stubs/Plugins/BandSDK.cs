// Stand-in for the BAND SDK that BandPlatformManager calls: calls are logged and answered "not available". As the native SDK does,
// the answer is sent by method name to the game object named "BandListener" (the game's BandListener forwards it to
// BandPlatformManager). Written for this project from the game's calls; not the SDK's code.
using UnityEngine;

public class BandSDK
{
	const string ListenerName = "BandListener";
	const string NotAvailable = "{\"result_code\":40040,\"result_data\":{\"message\":\"BAND stand-in: BAND is not available\"}}";

	public static void Disconnect()
	{
		Debug.Log("BandSDK.Disconnect: BAND stand-in, not available");
		Answer("OnDisconnectFailed");
	}

	static void Answer(string method)
	{
		GameObject listener = GameObject.Find(ListenerName);
		if (listener == null)
		{
			Debug.Log("BandSDK: no " + ListenerName + " object, " + method + " not delivered");
			return;
		}
		listener.SendMessage(method, NotAvailable);
	}
}
