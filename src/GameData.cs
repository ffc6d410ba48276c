/*
 * Keeps session-wide game state in a lazily created plain singleton: the current game and mode,
 * results of the last finished game, a play counter, the current game token, a restart flag and
 * the last challenge outcome. Initialize resets the play counter, PlayGame stores the token and
 * counts a play, and SetEndGameInfo and SetEndChallengeInfo record results for screens that read
 * them afterwards. ReStart sets a one-shot flag that makes the next InitGameMode keep the current
 * mode instead of returning to Default, and InitGameMode then clears the flag. CurrentGame fills
 * itself from SceneManager when it holds None.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////////////////

public class GameData 
{
	////////////////////////////////////////////////////////////////////////////////////////

	public enum GameMode
	{
		Default = 0,
		Guest,
		Challenge,
		Experience,
		BonusGame,
		MiniGame
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	private CommonDefine.Game		m_currentGame;
	private GameMode 				m_gameMode;

	private CommonDefine.Game 		m_LastGame;
	private float 					m_fLastGameScore;
	private float					m_fLastGameScoreBonus;
	private float 					m_fLastGameExp;
	private int 					m_iLastGameMoney;

	private int						m_iPlayGameCount;
	private int 					m_iEventThanksgivingGameCount;
	private int						m_gameToken;
	private bool 					m_isRestart;
	
	private bool					m_isChallengeWin;
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	private static GameData m_instance = null;

	////////////////////////////////////////////////////////////////////////////////////////

	public static GameData Instance
	{
		get {
			if (m_instance == null) { 
				// A plain class rather than a component, so the instance is created on first
				// access without any scene object.
				m_instance = new GameData(); 
			}
			return m_instance; 
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void Initialize()
	{
		m_iPlayGameCount = 0;
		// The event counter starts one below the play count, so it is -1 right after Initialize
		// while PlayGameCount is 0.
		m_iEventThanksgivingGameCount = m_iPlayGameCount - 1;
	}	

	////////////////////////////////////////////////////////////////////////////////////////

	public void SetEndGameInfo( CommonDefine.Game game, float score, float scoreBonus, float scoreBonusPercent01, float exp, int gameMoney )
	{
		m_LastGame = game;
		m_fLastGameScore = score;
		m_fLastGameScoreBonus = scoreBonusPercent01;
		m_fLastGameExp = exp;
		m_iLastGameMoney = gameMoney;
	}	

	////////////////////////////////////////////////////////////////////////////////////////

	public void SetEndChallengeInfo( bool isChallengeWin )
	{
		m_isChallengeWin = isChallengeWin;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void ChangeGameMode( GameMode gameMode )
	{
		// Returns early when the mode is unchanged; the result is the same either way, only the
		// redundant write is skipped.
		if( m_gameMode == gameMode )
		{
			return;
		}

		m_gameMode = gameMode;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void PlayGame( int gameToken )
	{
		m_gameToken = gameToken;
		// Counts each call, so after Initialize and two PlayGame calls PlayGameCount is 2.
		m_iPlayGameCount++;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void InitGameMode()
	{
		// Without a pending ReStart the mode goes back to Default. After a ReStart, a Challenge
		// mode, for example, is kept for the replay.
		if( !m_isRestart )
		{
			ChangeGameMode( GameMode.Default );
		}
		// Cleared either way, so a single ReStart affects only the next InitGameMode.
		m_isRestart = false;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void ReStart()
	{
		m_isRestart = true;
	}


	////////////////////////////////////////////////////////////////////////////////////////
	
	public CommonDefine.Game CurrentGame
	{
		get{
			// When no game is set, the value comes from the current scene and is stored through
			// the setter. If the scene also reports None, the next read asks again.
			if(m_currentGame == CommonDefine.Game.None)
			{
				CurrentGame = SceneManager.Instance.GetCurrentSceneGame();
			}
			return m_currentGame;
		}
		set{
			m_currentGame = value;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	public CommonDefine.Game LastGame
	{
		get{
			return m_LastGame;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public float LastGameScore
	{
		get{
			return m_fLastGameScore;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public float LastGameScoreBonus
	{
		get{
			return m_fLastGameScoreBonus; 
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public float LastGameExp
	{
		get{
			return m_fLastGameExp; 
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public int LastGameMoney
	{
		get{
			return m_iLastGameMoney; 
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public GameMode CurrentGameMode
	{
		get{
			return m_gameMode;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public int GameToken
	{
		get{
			return m_gameToken;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public int PlayGameCount
	{
		get{
			return m_iPlayGameCount;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public int EventThanksgivingGameCount
	{
		get{
			return m_iEventThanksgivingGameCount;
		}
		set{
			m_iEventThanksgivingGameCount = value;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public bool IsRestart
	{
		get{
			return m_isRestart;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public bool IsChallengeWin
	{
		get{
			return m_isChallengeWin;
		}
	}
}
