using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// The weekly rankings among the player and the game friends, the end of the weekly tournament,
/// and the rank event banner.
/// </summary>
public class RankManager
{
	//주간 전체 랭킹 (점수가 높은 순)
	RankInfo[] m_totalRanks = new RankInfo[0];

	//종목별 주간 랭킹 (점수가 높은 순)
	Dictionary<CommonDefine.Game, RankInfo[]> m_dictSportRanks = new Dictionary<CommonDefine.Game, RankInfo[]>();

	int m_lastUpdateTotalRankUp = 0;
	int m_lastUpdateSportRankUp = 0;

	// The tournament end on the realtimeSinceStartup clock.
	float m_fTournamentEndTime = 0.0f;

	string m_rankBannerURL = string.Empty;
	Texture m_rankBannerTexture = null;

	static RankManager m_instance = null;
	public static RankManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new RankManager();
			}
			return m_instance;
		}
	}

	public void ClearAll()
	{
		m_totalRanks = new RankInfo[0];
		m_fTournamentEndTime = 0.0f;
		m_rankBannerURL = string.Empty;
		m_rankBannerTexture = null;
	}

	/// <summary>
	/// remainSec is the seconds left until the weekly tournament ends.
	/// </summary>
	public void SetWeeklyTournamentRemainTime(int remainSec)
	{
		m_fTournamentEndTime = TimeHelper.realtimeSinceStartup + (float)remainSec;
	}

	/// <summary>
	/// Rebuilds the total ranking from the player's weekly best (AccountManager) and each game
	/// friend's (FriendManager), highest first. Equal scores keep the player ahead of the friends.
	/// </summary>
	public void UpdateTotalRank()
	{
		m_totalRanks = MakeRanks(AccountManager.Instance.LoginInfo.WeeklyBestScore, friendInfo => friendInfo.WeeklyBestScore);
	}

	/// <summary>
	/// The player (with myScore) and each game friend (with friendScore), highest first.
	/// </summary>
	static RankInfo[] MakeRanks(float myScore, System.Func<GameFriendInfo, float> friendScore)
	{
		List<RankInfo> listRank = new List<RankInfo>();

		AccountData.LoginInfo loginInfo = AccountManager.Instance.LoginInfo;
		listRank.Add(new RankInfo(loginInfo.UID, loginInfo.Name, (int)myScore, loginInfo.ProfileUrl,
			-1, -1, false, 0.0f, false, true, false));

		foreach (GameFriendInfo friendInfo in FriendManager.Instance.GetGameFriendInfos())
		{
			listRank.Add(new RankInfo(friendInfo.UID, friendInfo.Name, (int)friendScore(friendInfo), friendInfo.ProfileURL,
				friendInfo.LastPlayCharID, friendInfo.LastPlayEquipID, friendInfo.IsReceiveStamina, friendInfo.StaminaDealyTime,
				friendInfo.IsReceiveChallenge, false, friendInfo.IsDormantUser));
		}

		// OrderByDescending is a stable sort, so ties stay in the order added.
		return listRank.OrderByDescending(info => info.score).ToArray();
	}

	public string RankBannerURL
	{
		set { m_rankBannerURL = value; }
	}

	public Texture RankBanneTextre
	{
		set { m_rankBannerTexture = value; }
	}

	/// <summary>
	/// Seconds until the weekly tournament ends; 0 once it has ended or when no end is known.
	/// </summary>
	public float TournamentRemainTime
	{
		get { return Mathf.Max(0.0f, m_fTournamentEndTime - TimeHelper.realtimeSinceStartup); }
	}

	/// <summary>
	/// My place among my friends by this week's best score in the sport: one more than the number
	/// of friends who scored higher.
	/// </summary>
	public int GetMySportRank(CommonDefine.Game game)
	{
		float myScore = AccountManager.Instance.GetSportWeeklyBestScore(game);
		int rank = 1;
		foreach (GameFriendInfo friendInfo in FriendManager.Instance.GetGameFriendInfos())
		{
			if (friendInfo.GetSportWeeklyScore(game) > myScore)
			{
				rank++;
			}
		}
		return rank;
	}

	/// <summary>
	/// My place in the total ranking that UpdateTotalRank made; 0 before it was made.
	/// </summary>
	public int GetMyTotalRank()
	{
		return System.Array.FindIndex(m_totalRanks, info => info.isMe) + 1;
	}

	/// <summary>
	/// Rebuilds the sport's ranking from the player's weekly best in that sport and each game
	/// friend's, highest first; equal scores keep the player ahead.
	/// </summary>
	public void UpdateSportRank(CommonDefine.Game game)
	{
		m_dictSportRanks[game] = MakeRanks(AccountManager.Instance.GetSportWeeklyBestScore(game), friendInfo => friendInfo.GetSportWeeklyScore(game));
	}

	/// <summary>
	/// The total ranking that UpdateTotalRank made, highest first; the player's own entry is in it.
	/// </summary>
	public RankInfo[] GetTotalRanks()
	{
		return m_totalRanks;
	}

	/// <summary>
	/// Places gained in the total ranking by the last finished match (0 when none).
	/// </summary>
	public int LastUpdateTotalRankUp
	{
		get { return m_lastUpdateTotalRankUp; }
		set { m_lastUpdateTotalRankUp = value; }
	}

	/// <summary>
	/// Places gained in the sport's ranking by the last finished match (0 when none).
	/// </summary>
	public int LastUpdateSportRankUp
	{
		get { return m_lastUpdateSportRankUp; }
		set { m_lastUpdateSportRankUp = value; }
	}

	/// <summary>
	/// The sport's ranking that UpdateSportRank made, highest first; made now when not made yet.
	/// </summary>
	public RankInfo[] GetSportRanks(CommonDefine.Game game)
	{
		if (!m_dictSportRanks.ContainsKey(game))
		{
			UpdateSportRank(game);
		}
		return m_dictSportRanks[game];
	}
}
