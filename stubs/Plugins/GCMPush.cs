// Stand-in for the Google Cloud Messaging (push) plugin that GCMManager registers with: calls are logged, and no registration id is ever given. Written for this project from the game's calls; not Google's code.
using UnityEngine;

public class GCMPush
{
	/// <summary>Registers the device for push with a sender id. Answers null: push is not available here.</summary>
	public static string Register(string senderId)
	{
		Debug.Log("GCMPush.Register(" + senderId + "): push stand-in, not available, no registration id");
		return null;
	}

	/// <summary>Sends a push message from one player to another. Logged only: push is not available here.</summary>
	public static void SendToPeer(string fromUid, string toUid, string title, string message, int pushType)
	{
		Debug.Log("GCMPush.SendToPeer(" + fromUid + " -> " + toUid + ", " + title + "): push stand-in, not sent");
	}
}
