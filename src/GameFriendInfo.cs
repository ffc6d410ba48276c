/*
 * Extends FriendInfo with game data about a friend: level, overall and weekly best scores, last
 * character and equipment played, challenge record, a dormant flag and one SportInfo record per
 * game. The constructor fills both the inherited fields and this class's own. GetSportInfo creates
 * a game's record on first lookup, so every per-game setter and getter works for any game, and
 * even reading adds a default entry. The weekly-score setters also raise the matching best score
 * when the new weekly score is higher, so a best score set that way never drops below a weekly
 * score.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////////////////////////

public class GameFriendInfo: FriendInfo
{
	////////////////////////////////////////////////////////////////////////////////////////

	public class SportInfo
	{
		public float bestScore;
		public float weeklyBestScore;

		public int characterID;
		public int characterLevel;
		public int equipID;
		public int equipLevel;

		public SportInfo()
		{
			bestScore = 0.0f;
			weeklyBestScore = 0.0f;
			// -1 marks that no character or equipment has been set; this default record is what an
			// unseen game returns.
			characterID = -1;
			characterLevel = 0;
			equipID = -1;
			equipLevel = 0;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	private int m_iLevel;
	private float m_fBestScore;
	private float m_fWeeklyBestScore;
	
	private int	m_lastPlayCharID;
	private int	m_lastPlayEquipID;
	private Dictionary<CommonDefine.Game,SportInfo> m_dictSportInfos = new Dictionary<CommonDefine.Game, SportInfo>();
	
	private int m_challengeWin;
	private int m_challengeDraw;
	private int m_challengeLose;
	
	private bool m_isDormantUser;

	////////////////////////////////////////////////////////////////////////////////////////

	public GameFriendInfo( string uid, string name, string profileURL, 
													bool isReceiveStamina, float staminaDealyTime, bool isReceiveChallenge,
													int level, float bestScore , float weeklyBestScore, 
													int lastPlayCharID, int lastPlayEquipID,
													int challengeWin, int challengeDraw, int challengeLose,
													bool isDormantUser )
	{
		// These fields belong to FriendInfo and are set here because the constructor takes them
		// all at once.
		m_uid = uid;
		m_name = name;
		m_profileURL = profileURL;

		m_isReceiveStamina = isReceiveStamina;
		m_staminaDelayTime = staminaDealyTime;

		m_isReceiveChallenge = isReceiveChallenge;

		m_iLevel = level;
		m_fBestScore = bestScore;
		m_fWeeklyBestScore = weeklyBestScore;
		
		m_lastPlayCharID = lastPlayCharID;
		m_lastPlayEquipID = lastPlayEquipID;
		
		m_challengeWin = challengeWin;
		m_challengeDraw = challengeDraw;
		m_challengeLose = challengeLose;

		m_isDormantUser = isDormantUser;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void SetWeeklyScore( float weeklyBestScore )
	{
		m_fWeeklyBestScore = weeklyBestScore;
		// The best score only rises: with best 500, a weekly 620 makes both 620, while a weekly
		// 300 leaves best at 500 and weekly at 300.
		m_fBestScore = Mathf.Max(m_fBestScore,weeklyBestScore);
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void SetSportInfo(CommonDefine.Game game,float bestScore, float weeklyBestScore, int characterID, int characterLevel, int equipID, int equipLevel)
	{
		// Overwrites every field as given, including bestScore, with no max comparison against the
		// stored best.
		SportInfo info = GetSportInfo(game);
		info.bestScore = bestScore;
		info.weeklyBestScore = weeklyBestScore;
		info.characterID = characterID;
		info.characterLevel = characterLevel;
		info.equipID = equipID;
		info.equipLevel = equipLevel;
	}

	////////////////////////////////////////////////////////////////////////////////////////

	public void SetSportWeeklyScore( CommonDefine.Game game, float weeklyBestScore )
	{
		SportInfo info = GetSportInfo(game);
		// Same rule per game as SetWeeklyScore: with a stored best of 400, a weekly 450 raises it
		// to 450, while a weekly 350 leaves it at 400.
		info.bestScore = Mathf.Max(info.bestScore,weeklyBestScore);
		info.weeklyBestScore = weeklyBestScore;
	}
	////////////////////////////////////////////////////////////////

	public float GetSportWeeklyScore( CommonDefine.Game game )
	{
		// For a game with no data this adds a default record and returns 0.
		SportInfo info = GetSportInfo(game);
		return info.weeklyBestScore;
	}
	////////////////////////////////////////////////////////////////////////////////////////
	
	public SportInfo GetSportInfo(CommonDefine.Game game)
	{
		// SportInfo is a class, so the returned object is the stored record and callers' changes
		// to it update the dictionary entry.
		if( !m_dictSportInfos.ContainsKey(game) )
		{
			m_dictSportInfos.Add(game, new SportInfo());
		}
		return m_dictSportInfos[game];
	}



	////////////////////////////////////////////////////////////////////////////////////////

	public int Level
	{
		get{
			return m_iLevel;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	public float BestScore
	{
		get{
			return m_fBestScore;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	public float WeeklyBestScore
	{
		get{
			return m_fWeeklyBestScore;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	public bool IsDormantUser
	{
		get{
			return m_isDormantUser;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	public int LastPlayCharID
	{
		get{
			return m_lastPlayCharID;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	public int LastPlayEquipID
	{
		get{
			return m_lastPlayEquipID;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	public int ChallengeWin
	{
		get{
			return m_challengeWin;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	public int ChallengeDraw
	{
		get{
			return m_challengeDraw;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	public int ChallengeLose
	{
		get{
			return m_challengeLose;
		}
	}
}
