using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The triathlon event: whether it is on, and the game scenes it plays in a row.
/// </summary>
public class TriathlonManager
{
	bool m_isEventOn = false;
	//진행할 종목 씬 (등록 순)
	List<SceneManager.Scene> m_listGame = new List<SceneManager.Scene>();
	//다음에 진행할 종목 (m_listGame의 번호)
	int m_nextGameIndex = 0;

	static TriathlonManager m_instance = null;
	public static TriathlonManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new TriathlonManager();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Queues a game scene after those already added; the same scene may be added more than once.
	/// </summary>
	public void AddGame(SceneManager.Scene scene)
	{
		m_listGame.Add(scene);
	}

	public bool IsEventOn
	{
		get { return m_isEventOn; }
		set { m_isEventOn = value; }
	}

	/// <summary>
	/// Plays the next registered game, with the event on; after the last one the event ends and
	/// the menu comes back, ready to play the games again from the first.
	/// </summary>
	public void NextGame()
	{
		if (m_nextGameIndex < m_listGame.Count)
		{
			m_isEventOn = true;
			SceneManager.Instance.ChangeSceneAsync(m_listGame[m_nextGameIndex++]);
		}
		else
		{
			m_isEventOn = false;
			m_nextGameIndex = 0;
			SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
		}
	}
}
