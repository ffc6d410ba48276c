/*
 * AccountManager is a lazily created singleton. It wraps one LoginInfo and adds account-wide data:
 * ranking lists, league rewards, event counters, gacha tickets and costs, per-sport scores and
 * daily rewards. Server results are pushed in through the Login, Set and Add methods, and screens
 * read them back through getters and properties. FinishGame ties several of these together. It
 * updates level and money, records per-sport bests and new-record flags, then re-ranks all sports
 * to decide which weekly scores are included. ClearAll resets state in place for a new session but
 * leaves the ranking lists, league rewards and last-week info untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AccountData;


public class AccountManager
{	
	/// <summary>
	/// Created once and only ever reset in place, so a LoginInfo reference taken from the LoginInfo
	/// property stays current after ClearAll.
	/// </summary>
	LoginInfo m_loginInfo = new LoginInfo();
	CommonDefine.LastWeekRankInfo m_myLastWeekRankInfo;
    CommonDefine.LastWeekRankInfo m_myLeagueInfo;
    /// <summary>
    /// Appended by AddLastWeekRankInfo and emptied only by ClearLastWeekRankInfo, not by ClearAll.
    /// </summary>
    List<CommonDefine.LastWeekRankInfo> m_lastWeekRankInfo = new List<CommonDefine.LastWeekRankInfo>(); //주간 랭킹 정보
    List<CommonDefine.LastWeekRankInfo> m_LeagueInfo = new List<CommonDefine.LastWeekRankInfo>(); //리그 랭킹 정보
	string m_serverVersion;
	int m_iRecommendCount;
	int m_iGiftPoint;

	int m_iGachaCharTicket;
	int m_iGachaEquipTicket;
	int m_iGachaGoldCharTicket;
	int m_iGachaGoldEquipTicket;

    // 리그 메달
    private int m_MedalGoldReward;
    private int m_MedalSilverReward;
    private int m_MedalBronzeReward;

    /// <summary>
    /// Keyed by rank. The first reward stored for a rank is kept and the entry is never removed.
    /// </summary>
    private Dictionary<int, AccountData.LeagueRewardInfo> m_dictLeagueRewardInfo = new Dictionary<int, AccountData.LeagueRewardInfo>();

    // 할로윈 전용
    private int m_PumpkinCount;
    private int m_CandyCount;
    private bool m_isEventHalloween;

    //Winter 전용
    private int m_Rudolph;
    private bool m_isEventChristmas;


    bool m_isLastGameLevelUp = false;
    CommonDefine.GiftItemID m_sendGiftItemID = CommonDefine.GiftItemID.None;

	/// <summary>
	/// One entry per game, created on the first AddSportInfo for that game. Missing games read as
	/// score 0 and false flags.
	/// </summary>
	Dictionary<CommonDefine.Game, SportInfo> m_dictSportInfo = new Dictionary<CommonDefine.Game, SportInfo>();
	Dictionary<CommonDefine.GachaType, GachaCostInfo> m_dictGachaCostInfo = new Dictionary<CommonDefine.GachaType, GachaCostInfo>();

	bool m_isWriteReview = false;
	bool m_isFirstBuySCItem = false;
	bool m_isViewLastWeekRank = false;
	bool m_isViewLeagueRank = false;

    bool m_isShowDailyReward = false;
    int m_dailyAttendanceCnt = 0;
    List<DailyRewardInfo> m_listDailyReward = new List<DailyRewardInfo>();

    //받은 선물 아이템 개수
    int m_sendGiftItemCount = 0;

    //킹비드의 장사 정보
    SolteLorEventInfo m_solteLorEventInfo = new SolteLorEventInfo();

    EventBannerInfo m_eventBannerInfo = new EventBannerInfo();

	static AccountManager m_instance = null;
	/// <summary>
	/// Creates the instance on first access and returns that same object afterwards. The
	/// constructor is public, but only the instance made here is reachable through Instance.
	/// </summary>
	public static AccountManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new AccountManager();
			}
			return m_instance;
		}
	}

	public AccountManager()
	{
		
	}
	
	
	public void ClearLastWeekRankInfo()
	{
		m_lastWeekRankInfo.Clear();
        m_LeagueInfo.Clear();
	}


	//플랫폼 로그인
	public void LoginPlatform(bool isAgree, string platformtoken, string uId, string name, string profileUrl, bool isMessageAllowed)
	{
		// Call before LoginGame. GameLogin uses the message permission stored here to decide the
		// stamina receive flag.
		m_loginInfo.PlatFormLogin(isAgree, platformtoken, uId, name, profileUrl, isMessageAllowed);
	}
	
	
	//게임 로그인
	public void LoginGame(string title, bool isFirstLogin, float exp, int level, int maxStamina, int currentStamina, float remainStaminaRecoveryTime, bool isReceiveStamina, bool isReceiveChallenge, bool isFacebookLink, int gameMoney, int cash, int buyCashCount, float bestScore, float weeklyBestScore, int winCount, int drawCount, int loseCount)
	{
		m_loginInfo.GameLogin(title, isFirstLogin, exp, level, maxStamina, currentStamina, remainStaminaRecoveryTime, isReceiveStamina, isReceiveChallenge, isFacebookLink, gameMoney, cash, buyCashCount, bestScore, weeklyBestScore, winCount, drawCount, loseCount);
	}
	
	
	//추천수, 선물포인트, 리뷰작성여부, 처음구매여부
	public void LoginEtc(int recommendCount, int giftPoint, bool isWriteReview, bool isFirstBuySCItem)
	{
		m_iRecommendCount = recommendCount;
		m_iGiftPoint = giftPoint;
        m_isWriteReview = isWriteReview;
        m_isFirstBuySCItem = isFirstBuySCItem;
    }

    public void SetDailyReward(bool isShowDailyReward, int dailyAttendanceCnt)
    {
        m_isShowDailyReward = isShowDailyReward;
        m_dailyAttendanceCnt = dailyAttendanceCnt;
    }
    public void SetDailyRewardInfo(DailyRewardInfo[] rewardInfo)
    {
        // Appends, so calling it twice without ClearAll repeats the entries. Passing a null array
        // makes AddRange throw ArgumentNullException.
        m_listDailyReward.AddRange(rewardInfo);
    }
    public DailyRewardInfo GetDailyRewardInfo(int index)
    {
        // Only the upper bound is checked. Indices at or past Count return null, but a negative
        // index still throws from the List indexer.
        if (index < m_listDailyReward.Count)
        {
            return m_listDailyReward[index];
        }

        return null;
    }

    /// <summary>
    /// Only Default and Challenge games update the account. Other modes leave level, money and
    /// scores untouched.
    /// </summary>
    public void FinishGame(CommonDefine.Game game, float score, float bestScore, float weeklyBestScore, int level, float exp, int gameMoney)
	{
		// Only Default and Challenge modes reach the updates below. Other modes also leave the
		// level-up flag and the sent gift ID as they were.
		if (GameData.Instance.CurrentGameMode != GameData.GameMode.Default && GameData.Instance.CurrentGameMode != GameData.GameMode.Challenge) {
			return;
		}

		// Compared before ChangeLevel overwrites the stored level. Swapping these two lines would
		// always give false.
		m_isLastGameLevelUp = level > m_loginInfo.Level;
		m_loginInfo.ChangeLevel(exp, level);
        m_loginInfo.ChangeGameMoney(gameMoney);
		
		// Reads through AccountManager.Instance, not this, so these are the singleton's stored
		// scores.
		float lastSportBestScore = AccountManager.Instance.GetSportBestScore(game);
		float lastSportWeeklyBestScore = AccountManager.Instance.GetSportWeeklyBestScore(game);
		// A new record needs a positive score strictly above the previous best. With a best of
		// 120, scoring 150 sets the flag and stores 150, while scoring 120 leaves it false and
		// keeps 120.
		bool isLastGameBestScoreNewRecord = score > 0 && lastSportBestScore < score;
		bool isLastGameWeeklyBestScoreNewRecord = score > 0 && lastSportWeeklyBestScore < score;

		lastSportBestScore = Mathf.Max(lastSportBestScore, score);
		lastSportWeeklyBestScore = Mathf.Max(lastSportWeeklyBestScore, score);

		// The account-wide best and weekly scores come from the server arguments, not from the
		// per-sport values computed above.
		UpdateWeeklyBestScore(bestScore, weeklyBestScore);
		// Load resets this game's inclusion flag to false, so the ranking on the next line must
		// run afterwards to set it again.
		AddSportInfo(game, lastSportBestScore, lastSportWeeklyBestScore, isLastGameBestScoreNewRecord, isLastGameWeeklyBestScoreNewRecord);
		UpdateInclusionWeeklyBestScore();

		// Cleared after every counted game; the count in m_sendGiftItemCount is left as it is.
		m_sendGiftItemID = CommonDefine.GiftItemID.None;
	}

	public void SetRecommendCount(int recommendCount)
	{
		m_iRecommendCount = recommendCount;
	}
	public void AddGiftPoint(int _giftPoint)
	{
		// Adds with no bound or overflow check. ChangeGiftPoint replaces the value instead.
		m_iGiftPoint = m_iGiftPoint + _giftPoint;
	}
	public void ChangeGiftPoint(int _giftPoint)
	{
		m_iGiftPoint = _giftPoint;
	}

    public void SetMedalReward(int _goldReward, int _silverReward, int _bronzeReward)
    {
        m_MedalGoldReward = _goldReward;
        m_MedalSilverReward = _silverReward;
        m_MedalBronzeReward = _bronzeReward;
    }

    public void SetLeagueReward(int _rank, int _item, int _qty)
    {
        // A rank that already exists is ignored rather than updated, so the first reward stored
        // for a rank stays.
        if (!m_dictLeagueRewardInfo.ContainsKey(_rank))
        {
            m_dictLeagueRewardInfo.Add(_rank, new LeagueRewardInfo(_item, _qty));
        }        
    }

    public void SetHalloween(int _pumpkinCount, int _candyCount)
    {
        m_PumpkinCount = _pumpkinCount;
        m_CandyCount = _candyCount;
    }

    public void SetIsHalloween(bool _isHalloween)
    {
        m_isEventHalloween = _isHalloween;
    }

    public void SetRudolph(int _rudolph)
    {
        m_Rudolph = _rudolph;
    }

    public void SetIsChristmas(bool _isChristmas)
    {
        m_isEventChristmas = _isChristmas;
    }

    /// <summary>
    /// FinishGame in Default or Challenge mode resets the ID to None, so a value set before such a
    /// game does not survive it.
    /// </summary>
    public void SetLastGameSendGiftItemID(CommonDefine.GiftItemID sendGiftItemID, int count)
	{
		m_sendGiftItemID = sendGiftItemID;
        m_sendGiftItemCount = count;
	}

	public void SetViewLastWeekRank(bool isViewLastWeekRank)
	{
		m_isViewLastWeekRank = isViewLastWeekRank;
	}

    public void SetViewLeagueRank(bool isViewLeagueRank)
    {
        m_isViewLeagueRank = isViewLeagueRank;
    }

    public void SetMyLastWeekRankInfo(CommonDefine.LastWeekRankInfo _myLastWeekRankInfo)
	{
		m_myLastWeekRankInfo = _myLastWeekRankInfo;
	}

    public void SetLeagueInfo(CommonDefine.LastWeekRankInfo _myLeagueInfo)
    {
        m_myLeagueInfo = _myLeagueInfo;
    }

    public void AddLastWeekRankInfo(CommonDefine.LastWeekRankInfo _lastWeekRankInfo)
	{
		m_lastWeekRankInfo.Add(_lastWeekRankInfo);
	}

    public void AddLeagueInfo(CommonDefine.LastWeekRankInfo _lastWeekTotalRankInfo)
    {
        m_LeagueInfo.Add(_lastWeekTotalRankInfo);
    }

    public void AddSportInfo(CommonDefine.Game game, float bestScore, float weeklyBestScore, bool isLastBsetScoreNewRecord, bool isLastGameWeeklyScoreNewRecord)
	{
		// Keeps one SportInfo per game and reloads it. References taken earlier, such as in
		// UpdateInclusionWeeklyBestScore's list, stay the same object.
		if (m_dictSportInfo.ContainsKey(game) == false) {
			m_dictSportInfo.Add(game, new SportInfo());
		}
		m_dictSportInfo[game].Load(game, bestScore, weeklyBestScore, isLastBsetScoreNewRecord, isLastGameWeeklyScoreNewRecord, false);
	}

	public CommonDefine.LastWeekRankInfo GetMyLastWeekRankInfo()
	{
		return m_myLastWeekRankInfo;
	}

    public CommonDefine.LastWeekRankInfo GetMyLeagueInfo()
    {
        return m_myLeagueInfo;
    }

    public List<CommonDefine.LastWeekRankInfo> GetLastWeekRankInfo()
	{
		return m_lastWeekRankInfo;
	}

    public List<CommonDefine.LastWeekRankInfo> GetLeagueInfo()
    {
        return m_LeagueInfo;
    }
		
	public int GetMedalGoldReward()
	{
        return m_MedalGoldReward;
    }

    public int GetMedalSilverReward()
    {
        return m_MedalSilverReward;
    }

    public int GetMedalBronzeReward()
    {
        return m_MedalBronzeReward;
    }

    public LeagueRewardInfo GetLeagueReward(int _rank)
    {
        if (m_dictLeagueRewardInfo.ContainsKey(_rank))
        {
            return m_dictLeagueRewardInfo[_rank];
        }

        return null;
    }

    public int GetLeagueRewardCount()
    {
        return m_dictLeagueRewardInfo.Count;
    }

    public int GetPumpkinCount()
    {
        return m_PumpkinCount;
    }

    public int GetCandyCount()
    {
        return m_CandyCount;
    }

    public bool GetIsHalloween()
    {
        return m_isEventHalloween;
    }

    public int GetRudolph()
    {
        return m_Rudolph;
    }

    public bool GetIsChristmas()
    {
        return m_isEventChristmas;
    }

    public float GetSportBestScore(CommonDefine.Game game)
	{
		if (m_dictSportInfo.ContainsKey(game) == false) {
			return 0;
		}

		return m_dictSportInfo[game].bestScore;
	}

	public float GetSportWeeklyBestScore(CommonDefine.Game game)
	{
		if (m_dictSportInfo.ContainsKey(game) == false) {
			return 0;
		}

		return m_dictSportInfo[game].weeklyBestScore;
	}

	public bool IsLastGameSportBestScoreNewRecord(CommonDefine.Game game)
	{
		if (m_dictSportInfo.ContainsKey(game) == false) {
			return false;
		}

		return m_dictSportInfo[game].isLastGameBestScoreNewRecord;
	}

	public bool IsLastGameSportWeeklyBestScoreNewRecord(CommonDefine.Game game)
	{
		if (m_dictSportInfo.ContainsKey(game) == false) {
			return false;
		}

		return m_dictSportInfo[game].isLastGameWeeklyBestScoreNewRecord;
	}

	public bool IsInclusionWeeklyBestScore(CommonDefine.Game game)
	{
		if (m_dictSportInfo.ContainsKey(game) == false) {
			return false;
		}

		return m_dictSportInfo[game].isInclusionWeeklyBestScore;
	}

	public void UpdateInclusionWeeklyBestScore()
	{
		// Ranks every sport by weekly best score and marks the top CommonDefine.inclusionGameCount
		// with a positive score as included. With a count of 3 and scores 50, 40, 30, 20, the
		// first three are included and 20 is not. A score of 0 or less is never included.
		int rank = 1;

		List<SportInfo> sportInfoList = new List<SportInfo>();
		foreach (KeyValuePair<CommonDefine.Game, SportInfo> pair in m_dictSportInfo) {
			sportInfoList.Add(pair.Value);
		}

		sportInfoList.Sort((SportInfo sportInfo1, SportInfo sportInfo2) => {
			// Sorts in descending order, but the difference is truncated to int. Scores less than
			// 1 apart, such as 10.7 and 10.2, compare as equal, and List.Sort is unstable, so
			// their order and inclusion can swap.
			return (int)(sportInfo2.weeklyBestScore - sportInfo1.weeklyBestScore);			
		});

		foreach (SportInfo sportInfo in sportInfoList) {
			if (m_dictSportInfo.ContainsKey(sportInfo.game)) {
				if (sportInfo.weeklyBestScore <= 0f) {
					m_dictSportInfo[sportInfo.game].isInclusionWeeklyBestScore = false;
				}
				else {
					// The list holds the same SportInfo objects as the dictionary, so setting the
					// flag through the dictionary updates the sorted entry too.
					m_dictSportInfo[sportInfo.game].isInclusionWeeklyBestScore = rank <= CommonDefine.inclusionGameCount;
				}
			}

			// Advances for every sport, including non-positive ones, which the sort places last.
			rank++;
		}
	}

    public void SetGachaCostInfo(CommonDefine.GachaType gachaType, CommonDefine.CostType costType, int cost)
    {
        // Reuses the existing entry for the type, so references returned earlier by
        // GetGachaCostInfo see the new cost.
        if (m_dictGachaCostInfo.ContainsKey(gachaType) == false) {
            m_dictGachaCostInfo.Add(gachaType, new GachaCostInfo());
        }

        GachaCostInfo costInfo = m_dictGachaCostInfo[gachaType];
        costInfo.Load(gachaType, costType, cost);
    }

    public void SetGachaCharTicket(int ticket)
    {
        m_iGachaCharTicket = ticket;
    }

    public void SetGachaEquipTicket(int ticket)
    {
        m_iGachaEquipTicket = ticket;
    }

    public void SetGachaGoldCharTicket(int ticket)
    {
        m_iGachaGoldCharTicket = ticket;
    }

    public void SetGachaGoldEquipTicket(int ticket)
    {
        m_iGachaGoldEquipTicket = ticket;
    }

    public void AddGachaCharTicket(int ticket)
    {
        // Adds to the current ticket count with no bound; the Set methods replace it instead.
        m_iGachaCharTicket += ticket;
    }

    public void AddGachaEquipTicket(int ticket)
    {
        m_iGachaEquipTicket += ticket;
    }

    public void AddGachaGoldCharTicket(int ticket)
    {
        m_iGachaGoldCharTicket += ticket;
    }

    public void AddGachaGoldEquipTicket(int ticket)
    {
        m_iGachaGoldEquipTicket += ticket;
    }

    public void SetServerVersion(string version)
	{
		m_serverVersion = version;
	}

    public void SetLevelUpReward(CommonDefine.GiftItemID itemID, int remainCount, int offsetCount)
    {
        // Passes remainCount as the new total, not an increment, because PlayGiftItem replaces
        // values.
        PlayGiftItem(itemID, remainCount);
    }

    public GachaCostInfo GetGachaCostInfo(CommonDefine.GachaType gachaType)
	{
		if (m_dictGachaCostInfo.ContainsKey(gachaType)) {
			return m_dictGachaCostInfo[gachaType];
		}

		return null;
	}

	/// <summary>
	/// Sets the target value to count rather than adding to it. Gift IDs not listed here, including
	/// None, change nothing.
	/// </summary>
	public void PlayGiftItem(CommonDefine.GiftItemID itemID, int count)
	{
		switch (itemID) {
			case CommonDefine.GiftItemID.Stamina:
			m_loginInfo.ChangeStamina(count);
			break;
		case CommonDefine.GiftItemID.GameMoney:
			m_loginInfo.ChangeGameMoney(count);
			break;
		case CommonDefine.GiftItemID.Cash:
			m_loginInfo.ChangeCash(count);
			break;
		case CommonDefine.GiftItemID.GiftPoint:
			ChangeGiftPoint(count);
			break;
		}
	}

	/// <summary>
	/// Sets the account-wide best and weekly scores only; the per-sport entries in m_dictSportInfo
	/// are updated separately by AddSportInfo.
	/// </summary>
	private void UpdateWeeklyBestScore(float bestScore, float weeklyBestScore)
	{
		m_loginInfo.ChangeBestScore(bestScore);
		m_loginInfo.ChangeWeeklyBestScore(weeklyBestScore);
	}

	/// <summary>
	/// Resets session data but keeps the same collection and event objects. The rank lists,
	/// m_myLastWeekRankInfo, m_myLeagueInfo and league rewards are not cleared here.
	/// </summary>
	public void ClearAll()
	{
		m_loginInfo.ClearAll();
		m_dictSportInfo.Clear();
		m_dictGachaCostInfo.Clear();
		m_serverVersion = string.Empty;
		m_iRecommendCount = 0;
		m_iGiftPoint = 0;
		m_iGachaCharTicket = 0;
		m_iGachaEquipTicket = 0;
        m_iGachaGoldCharTicket = 0;
        m_iGachaGoldEquipTicket = 0;
        m_MedalGoldReward = 0;
        m_MedalSilverReward = 0;
        m_MedalBronzeReward = 0;
        m_PumpkinCount = 0;
        m_CandyCount = 0;
        m_isEventHalloween = false;
        m_Rudolph = 0;
        m_isEventChristmas = false;
		m_isLastGameLevelUp = false;
		m_isWriteReview = false;
		m_isFirstBuySCItem = false;
		m_isViewLastWeekRank = false;
        m_isViewLeagueRank = false;

        m_isShowDailyReward = false;
        m_dailyAttendanceCnt = 0;
        m_listDailyReward.Clear();

		m_sendGiftItemID = CommonDefine.GiftItemID.None;
        m_sendGiftItemCount = 0;

        // Event objects are reinitialized rather than replaced, so references from SolteLorEvent
        // and EventBannerInfo remain valid.
        m_solteLorEventInfo.Init();
        m_eventBannerInfo.Init();
	}
	
	
	//로그인정보
	public LoginInfo LoginInfo
	{
		get { return m_loginInfo; }
	}


	//추천수
	public int RecommendCount
	{
		get { return m_iRecommendCount; }
	}
	
	
	//선물포인트
	public int GiftPoint
	{
		get { return m_iGiftPoint; }
	}


	//givenLevelUpInfo
	public bool IsLastGameLevelUp
	{
		// Written only by FinishGame in Default or Challenge mode, and reset by ClearAll.
		get { return m_isLastGameLevelUp; }
	}


	public CommonDefine.GiftItemID SendGiftItemID
	{
		get { return m_sendGiftItemID; }
	}

    public int SendGiftItemCount
    {
        // Set together with SendGiftItemID by SetLastGameSendGiftItemID. Unlike the ID, FinishGame
        // does not reset it.
        get { return m_sendGiftItemCount; }
    }

    //리뷰를 작성했는지
    public bool IsWriteReview
	{
		get { return m_isWriteReview; }
	}
	
	//상점 첫 구매 여부
	public bool IsFirstBuySCItem
	{
		get { return m_isFirstBuySCItem; }
	}

	//지난주 랭킹보기 팝업을 확인했는지?
	public bool IsViewLastWeekRank
	{
		get { return m_isViewLastWeekRank; }
	}


    //리그 랭킹보기 팝업을 확인했는지?
    public bool IsViewLeagueRank
    {
        get { return m_isViewLeagueRank; }
    }

    public int GachaCharTicket
	{
		get { return m_iGachaCharTicket; }
	}

	public int GachaEquipTicket
	{
		get { return m_iGachaEquipTicket; }
	}

    public int GachaGoldCharTicket
    {
        get { return m_iGachaGoldCharTicket; }
    }

    public int GachaGoldEquipTicket
    {
        get { return m_iGachaGoldEquipTicket; }
    }


    //출석정보
    public bool IsShowDailyReward
    {
        get { return m_isShowDailyReward; }
    }
    public int DailyRewardAttendanceCnt
    {
        get { return m_dailyAttendanceCnt; }
    }
	public string ServerVersion
	{
		get { return m_serverVersion; }
	}



    //킹비드의 장사 정보
    public SolteLorEventInfo SolteLorEvent
    {
        get { return m_solteLorEventInfo; }
    }

    //이벤트 배너 정보
    public EventBannerInfo EventBannerInfo
    {
        get { return m_eventBannerInfo; }
    }
}
