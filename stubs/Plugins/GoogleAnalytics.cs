// Stand-in for the Google Analytics plugin that GoogleAnalyticsManager reports to: hits are logged only, nothing is sent. Written for this project from the game's calls; not Google's code.
using UnityEngine;

public class GoogleAnalytics
{
	public static void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalytics.LogEvent(" + category + ", " + action + ", " + label + ", " + value + "): analytics stand-in, logged only");
	}
}
