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
}
