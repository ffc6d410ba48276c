using UnityEngine;

/// <summary>
/// Push (GCM) registration of this device for the logged-in user.
/// </summary>
public class GCMManager
{
	////////////////////////////////////////////////////////////////////////////////////////

	private const string SenderID = "YOUR_GCM_SENDER_ID";

	private static string ms_uid = string.Empty;
	private static string ms_registrationID = string.Empty;

	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Registers the device for push after the game login. Without a registration id the game runs
	/// on with push off.
	/// </summary>
	public static void Setup(string uid)
	{
		ms_uid = uid;

		string registrationID = GCMPush.Register(SenderID);
		if (string.IsNullOrEmpty(registrationID))
		{
			ms_registrationID = string.Empty;
			Debug.Log("GCMManager: no push registration for " + ms_uid + ", push is off");
			return;
		}

		ms_registrationID = registrationID;
	}

	/// <summary>
	/// Sends a push message to another player; nothing is sent while this device has push off.
	/// </summary>
	public static void PushToPeerSetup(string toUid, string title, string message, CommonDefine.GCMPushType pushType)
	{
		if (string.IsNullOrEmpty(ms_registrationID))
		{
			Debug.Log("GCMManager: push is off, no " + pushType + " push to " + toUid);
			return;
		}

		GCMPush.SendToPeer(ms_uid, toUid, title, message, (int)pushType);
	}
}
