/*
 * Holds the signed-in player's account state in LoginInfo, plus small record types for gacha
 * costs, per-sport scores, daily rewards and league rewards. LoginInfo is filled in two steps:
 * PlatFormLogin first, then GameLogin. The order matters because GameLogin reads the message
 * permission that PlatFormLogin stored. Stamina recovery is not counted down by a timer. Instead,
 * a start timestamp on the TimeHelper.realtimeSinceStartup clock is stored, and the recovered
 * count and remaining time are worked out each time they are read. The other classes are plain
 * holders filled through Load or their constructors.
 */
using UnityEngine;

namespace AccountData
{
	public class LoginInfo
	{		
		private bool isAgree = false;
		private bool isLike = false;
		private string platformToken = string.Empty;
		private string uid = string.Empty;
		private string name = string.Empty;
		private string profileUrl = string.Empty;
		private string title = string.Empty;
		
		private bool isFirstLogin = false;
		private float exp = 0;
		private int level = 0;
		private int maxStaminaCount = 0;
		private int currentStaminaCount = 0;
		/// <summary>
		/// Timestamp, on the TimeHelper.realtimeSinceStartup clock, at which the current stamina
		/// recovery period began. Recovery is computed from it on each read and it is never
		/// advanced, so only GameLogin, ChangeStaminaTime and ClearAll move it.
		/// </summary>
		private float currentStaminaRecoveryTime = 0;
		private bool receiveStamina = false;
		private bool receiveChallenge = false;
		private bool facebookLink = false;
		private int gameMoney = 0;
		private int cash = 0;
		private int buyCashCount = 0;
		private float bestScore = 0;
		private float weeklyBestScore = 0;
		
		private int challengeWin = 0;
		private int challengeDraw = 0;
		private int challengeLose = 0;
		
		private float leagueBestScore = 0;
		private int leagueRank = 0;
		private int leagueTeamId = 0;
		private int leagueTeamClassNo = 0;

		private bool isMessageAllowed = false;
		
		public LoginInfo()
		{
		}


		//플랫폼 로그인
		public void PlatFormLogin(bool _isAgree, string _platformToken, string _uid, string _name, string _profileUrl, bool _isMessageAllowed)
		{
			isAgree = _isAgree;
			platformToken = _platformToken;
			uid = _uid;
			name = _name;
			profileUrl = _profileUrl;
			isMessageAllowed = _isMessageAllowed;
		}


		//게임 로그인
		public void GameLogin(string _title, bool _isFirstLogin, float _exp, int _level, int _maxStamina, int _curStamina, float _remainStaminaRecoveryTime, bool _receiveStamina, bool _receiveChallenge, bool _facebookLink, int _gameMoney, int _cash, int _buyCashCount, float _bestScore, float _weeklyBestScore, int _winCount, int _drawCount, int _loseCount)
		{
			title = _title;
			isFirstLogin = _isFirstLogin;
			exp = _exp;
			level = _level;
			maxStaminaCount = _maxStamina;
			currentStaminaCount = _curStamina;
			// Turns the server's remaining seconds into a period start time. If the period were
			// 300 s and 120 s remained, the start is now - (300 - 120), that is 180 s ago.
			currentStaminaRecoveryTime = TimeHelper.realtimeSinceStartup - ((float)CommonDefine.ContentsDefine.i32StaminaRecoverySec - _remainStaminaRecoveryTime);
			// The stamina flag can only be true if PlatFormLogin already allowed messages. If
			// GameLogin runs first, isMessageAllowed is still false and the flag ends up false.
			receiveStamina = _receiveStamina && isMessageAllowed;
			receiveChallenge = _receiveChallenge;
			facebookLink = _facebookLink;
			gameMoney = _gameMoney;
			cash = _cash;
			buyCashCount = _buyCashCount;
			bestScore = _bestScore;
			weeklyBestScore = _weeklyBestScore;
			
			challengeWin = _winCount;
			challengeDraw = _drawCount;
			challengeLose = _loseCount;
		}


		public void ChangeLevel(float _exp, int _level)
		{
			exp = _exp;
			level = _level;
		}


		public void AddStamina(int staminaCount)
		{
			// Not clamped to maxStaminaCount, so the stored count can go above the maximum.
			// CurrentStaminaCount then returns it unchanged.
			currentStaminaCount = currentStaminaCount + staminaCount;
		}


		public void ChangeStamina(int staminaCount)
		{
			currentStaminaCount = staminaCount;
		}


		public void ChangeStaminaTime(int staminaCount, float remainTime)
		{
			currentStaminaCount = staminaCount;
			// Restarts the recovery clock the same way GameLogin does, so earlier elapsed time no
			// longer counts toward recovery.
			currentStaminaRecoveryTime = TimeHelper.realtimeSinceStartup - ((float)CommonDefine.ContentsDefine.i32StaminaRecoverySec - remainTime);
		}


		public void ChangeMaxStaminaCount(int maxCount)
		{
			maxStaminaCount = maxCount;
		}


		public void ChangeReceiveStamina(bool isReceiveStamina)
		{
			receiveStamina = isReceiveStamina;
		}


		public void ChangeReceiveChallenge(bool isReceiveChallenge)
		{
			receiveChallenge = isReceiveChallenge;
		}


		public void ChangeFacebookLink(bool isFacebookLink)
		{
			facebookLink = isFacebookLink;
		}


		public void ChangeGameMoney(int _gameMoney)
		{
			gameMoney = _gameMoney;
		}


		public void ChangeCash(int _cash)
		{
			cash = _cash;
		}


		public void ChangeBuyCashCount(int _cashCount)
		{
			buyCashCount = _cashCount;
		}


		public void AddGameMoney(int _gameMoney)
		{
			// Adds without bounds or overflow checks; a negative argument subtracts.
			gameMoney = gameMoney + _gameMoney;
		}


		public void AddCash(int _cash)
		{
			cash = cash + _cash;
		}


		public void ChangeBestScore(float score)
		{
			bestScore = score;
		}


		public void ChangeWeeklyBestScore(float score)
		{
			weeklyBestScore = score;
		}


		public void ChangeChallengeInfo(int win, int draw, int lose)
		{
			challengeWin = win;
			challengeDraw = draw;
			challengeLose = lose;
		}


		public void ChangeLeagueInfo(float _bestScore, int _rank, int _teamId, int _teamClassNo )
		{
			leagueBestScore = _bestScore;
			leagueRank = _rank;
			leagueTeamId = _teamId;
			leagueTeamClassNo = _teamClassNo;
		}


		/// <summary>
		/// Resets fields in place, so references to this object stay valid. IsLogin becomes false
		/// because uid is emptied.
		/// </summary>
		public void ClearAll()
		{
			isAgree = false;
			isLike = false;
			platformToken = string.Empty;
			uid = string.Empty;
			name = string.Empty;
			profileUrl = string.Empty;
			title = string.Empty;
			
			isFirstLogin = false;
			exp = 0f;
			level = 0;
			maxStaminaCount = 0;
			currentStaminaCount = 0;
			currentStaminaRecoveryTime = 0f;
			receiveStamina = false;
			gameMoney = 0;
			cash = 0;
			buyCashCount = 0;
			bestScore = 0;
			weeklyBestScore = 0;
			challengeWin = 0;
			challengeDraw = 0;
			challengeLose = 0;
			
			leagueBestScore = 0;
			leagueRank = 0;
			leagueTeamId = 0;
			leagueTeamClassNo = 0;
			
			isMessageAllowed = false;
		}
		
		
		public float StaminaRemainTime
		{
			// Takes the seconds elapsed since the period start, modulo the period, and subtracts
			// that from the period. With a 300 s period and 700 s elapsed: 700 % 300 = 100, so 200
			// s remain. The result lies in (0, period] and does not depend on whether stamina is
			// full.
			get { return CommonDefine.ContentsDefine.i32StaminaRecoverySec - ((TimeHelper.realtimeSinceStartup - currentStaminaRecoveryTime) % CommonDefine.ContentsDefine.i32StaminaRecoverySec); }
		}


		public int CurrentStaminaCount
		{
			get {
				// At or above the maximum, no recovery is added. A count pushed above the maximum
				// by AddStamina is returned as is.
				if (currentStaminaCount >= MaxStaminaCount) {
					return currentStaminaCount;
				}

				// Whole periods elapsed since the start, truncated. With 700 s elapsed and a 300 s
				// period this gives 2. A stored 3 with max 5 returns Min(5, 5) = 5. The result is
				// not written back.
				int remain = (int)((TimeHelper.realtimeSinceStartup - currentStaminaRecoveryTime) / CommonDefine.ContentsDefine.i32StaminaRecoverySec);
				return Mathf.Min(maxStaminaCount, currentStaminaCount + remain);
			}
		}
		
		public bool IsLogin
		{
			// Depends only on uid, which PlatFormLogin sets and ClearAll empties.
			get { return string.IsNullOrEmpty(uid) == false; }
		}
			
		public float Exp01
		{
			// Fraction of the level's experience requirement, level * one_level_exp. At level 3
			// with a requirement of 100 per level, 150 exp gives 0.5. At level 0, float division
			// gives NaN when exp is 0 and infinity otherwise.
			get { return exp / (level * CommonDefine.one_level_exp); }
		}

		public bool IsAgree
		{
			get { return isAgree; }
			set { isAgree = value; }
		}

		public bool IsLike
		{
			get { return isLike; }
			set { isLike = value; }
		}

		public string PlatformTOKEN
		{
			get { return platformToken; }
		}
		
		public string UID
		{
			get { return uid; }
		}
		
		public string Name
		{
			get { return name; }
		}
		
		public string ProfileUrl
		{
			get { return profileUrl; }
		}
		
		public string Title
		{
			get { return title; }
		}
		
		//branovik 메시지 연동 계정인지
		public bool IsMessageAllowed
		{
			get { return isMessageAllowed; }
		}
		
		//처음 로그인 인지
		public bool IsFirstLogin
		{
			get { return isFirstLogin; }
		}
		
		//경험치
		public float Exp
		{
			get { return exp; }
		}
		
		//현제 레벨
		public int Level
		{
			get { return level; }
		}
		
		//스태미너 연동수신 여부
		public bool IsReceiveStamina
		{
			get { return receiveStamina; }
		}
		
		//도전장 연동수신여부
		public bool IsReceiveChallenge
		{
			get { return receiveChallenge; }
		}
		
		//페이스북 연동 여부
		public bool IsFacebookLink
		{
			get { return facebookLink; }
		}
		
		//최대 스태미너 여부
		public bool IsMaxStamina
		{
			// Uses the computed CurrentStaminaCount, so time-based recovery counts toward being
			// full.
			get { return CurrentStaminaCount >= MaxStaminaCount; }
		}
		
		//최대 스태미너 개수
		public int MaxStaminaCount
		{
			get { return maxStaminaCount; }
		}
		
		//게임 플레이 금액
		public int GameMoney
		{
			get { return gameMoney; }
		}
		
		//게임 구매 금액
		public int Cash
		{
			get { return cash; }
		}
		
		//구매횟수
		public int BuyCashCount
		{
			get { return buyCashCount; }
		}
		
		//현재 베스트 스코어
		public float BestScore
		{
			get { return bestScore; }
		}
		
		//현재 이번주 베스트 스코어
		public float WeeklyBestScore
		{
			get { return weeklyBestScore; }
		}
		
		//도전장 승리 횟수
		public int ChallengeWin
		{
			get { return challengeWin; }
		}
		//도전장 무승부 횟수			
		public int ChallengeDraw
		{
			get { return challengeDraw; }
		}
		
		//도전장 패배 횟수			
		public int ChallengeLose
		{
			get { return challengeLose; }
		}
		
		//리그 베스트 점수
		public float LeagueBestScore
		{
			get { return leagueBestScore; }
		}

		//리그 순위
		public int LeagueRank
		{
			get { return leagueRank; }
		}

		//리그 팀 아이디
		public int LeagueTeamID
		{
			get { return leagueTeamId; }
		}

		//리그 팀 클래스 번호
		public int LeagueTeamClassNo
		{
			get { return leagueTeamClassNo; }
		}
    }


    /// <summary>
    /// One cost entry per gacha type. AccountManager creates it once and overwrites it through
    /// Load.
    /// </summary>
    public class GachaCostInfo
    {
        CommonDefine.GachaType gachaType;
        CommonDefine.CostType costType;
        int cost;

        public GachaCostInfo()
        {
        }

        public void Load(CommonDefine.GachaType _gachaType, CommonDefine.CostType _costType, int _cost)
        {
            gachaType = _gachaType;
            costType = _costType;
            cost = _cost;
        }

        public CommonDefine.GachaType GachaType
        {
            get { return gachaType; }
        }

        public CommonDefine.CostType CostType
        {
            get { return costType; }
        }

        public int Cost
        {
            get { return cost; }
        }
    }


    /// <summary>
    /// Fields are public because AccountManager writes isInclusionWeeklyBestScore directly after
    /// ranking the sports.
    /// </summary>
    public class SportInfo
    {
        public CommonDefine.Game game;
        public float bestScore;
        public float weeklyBestScore;
        public bool isLastGameBestScoreNewRecord;
        public bool isLastGameWeeklyBestScoreNewRecord;
        public bool isInclusionWeeklyBestScore;

        public SportInfo()
        {
        }

        /// <summary>
        /// Always overwrites the inclusion flag with the passed value, including false.
        /// </summary>
        public void Load(CommonDefine.Game _game, float _bestScore, float _weeklyBestScore, bool _isLastBsetScoreNewRecord, bool _isLastGameWeeklyScoreNewRecord, bool _isInclusionWeeklyBestScore)
        {
            game = _game;
            bestScore = _bestScore;
            weeklyBestScore = _weeklyBestScore;
            isLastGameBestScoreNewRecord = _isLastBsetScoreNewRecord;
            isLastGameWeeklyBestScoreNewRecord = _isLastGameWeeklyScoreNewRecord;
            isInclusionWeeklyBestScore = _isInclusionWeeklyBestScore;
        }
    }

    /// <summary>
    /// Built in bulk from server data and appended to AccountManager's daily reward list in order.
    /// </summary>
    public class DailyRewardInfo
    {
        public CommonDefine.DailyAttendanceRewardType rewardType;
        public int amount;

        public DailyRewardInfo(CommonDefine.DailyAttendanceRewardType _rewardType, int _amount)
        {
            rewardType = _rewardType;
            amount = _amount;
        }
    }

    //리그 정보
    public class LeagueRewardInfo
    {
        /// <summary>
        /// Raw item type number stored as received, without mapping to an enum.
        /// </summary>
        public int itemType;
        public int amount;

        public LeagueRewardInfo(int _itemType, int _amount)
        {
            itemType = _itemType;
            amount = _amount;
        }
    }
}
