using UnityEngine;

/// <summary>
/// The menu's first screen (the rankings). The menu hands it the functions that start a friend
/// challenge and replay one; the challenge result popup asks it to replay.
/// </summary>
public class UIPopupPanelRank : UIPopupPanel
{
	public delegate void OnChallengeStart(CommonDefine.Game game);
	public delegate void OnChallengeReStart();

	private OnChallengeStart m_onChallengeStart;
	private OnChallengeReStart m_onChallengeReStart;

	public void SetStartFunc(OnChallengeStart onChallengeStart)
	{
		m_onChallengeStart = onChallengeStart;
	}

	public void SetReStartFunc(OnChallengeReStart onChallengeReStart)
	{
		m_onChallengeReStart = onChallengeReStart;
	}

	public void ReStartChallengeGame()
	{
		if (null != m_onChallengeReStart)
		{
			m_onChallengeReStart();
		}
	}
}
