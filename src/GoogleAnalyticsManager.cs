using UnityEngine;

/// <summary>
/// Reports the player's steps to Google Analytics as events.
/// </summary>
public class GoogleAnalyticsManager
{
	////////////////////////////////////////////////////////////////////////////////////////

	const string CategoryLogin = "Login";

	////////////////////////////////////////////////////////////////////////////////////////

	private static GoogleAnalyticsManager m_instance = null;

	public static GoogleAnalyticsManager Instance
	{
		get {
			if (m_instance == null) {
				m_instance = new GoogleAnalyticsManager();
			}
			return m_instance;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// The player logged in with Facebook (sent when the profile is asked for).
	/// </summary>
	public void LoginFacebook()
	{
		GoogleAnalytics.LogEvent(CategoryLogin, "Facebook", FacebookManager.Instance.UserId, 1);
	}

	/// <summary>
	/// A match starts (StartGame answered).
	/// </summary>
	public void StartGame()
	{
		GoogleAnalytics.LogEvent("Game", "StartGame", GameData.Instance.CurrentGame.ToString(), 1);
	}

	/// <summary>
	/// The player finished a match (sent with the sport played).
	/// </summary>
	public void FinishGame()
	{
		GoogleAnalytics.LogEvent("Game", "Finish", GameData.Instance.CurrentGame.ToString(), 1);
	}
}
