/*
 * Bridges to the Android side: each method fetches the current Activity from the UnityPlayer class
 * and calls a Java method on it, "Alarm" with delay, title, text and id, or "cancelNotification"
 * with no arguments.
 */
using UnityEngine;

public class AlarmControl : MonoBehaviour
{
	public static void LocalNotification(int iSecond, string strTitle, string strContent, int iAlarmId)
	{
		AndroidJavaObject curActivity;
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			curActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		curActivity.Call("Alarm", iSecond, strTitle, strContent, iAlarmId);
	}

	public static void CancelLocalNotification()
	{
		AndroidJavaObject curActivity;
		using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			curActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		}
		
		curActivity.Call("cancelNotification");
	}
}
