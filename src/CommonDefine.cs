using System;
using System.IO;
using UnityEngine;

// 게임에서 상수를 정의하는 곳입니다.

# if UNITY_IPHONE
using UnityEngine;
# endif

public class CommonDefine
{
	public const int applicationFrameLate = 60;

#region 태그

	public const string tag_backboard = "backboard";
	public const string tag_ring = "ring";
	public const string tag_bottom = "bottom";
	public const string tag_ball = "ball";
	public const string tag_item = "item";
	public const string tag_item_coin = "item_coin";
	public const string tag_player = "Player";
	public const string tag_goalline1 = "goalline1";
	public const string tag_goalline2 = "goalline2";
	public const string tag_goallineonlyscore1 = "goallineonlyscore1";
	public const string tag_goallineonlyscore2 = "goallineonlyscore2";
	public const string tag_balldeadline = "balldeadline";
	public const string tag_pin = "pin";
	public const string tag_jump = "jump";
	public const string tag_gutter = "gutter";
	public const string tag_hurdle = "hurdle";
	public const string tag_slowtimezone = "slowtimezone";
	public const string tag_soccer_target1 = "soccer_target1";
	public const string tag_soccer_target2 = "soccer_target2";
	public const string tag_soccer_target3 = "soccer_target3";
	public const string tag_soccer_targetnormal = "soccer_targetnormal";

#endregion

	public static bool IsDevelop = false;

	public enum BandCategory
	{
		None = -1,
		FriendShip = 0, // 친목
		Family, // 가족
		Hobby, // 취미
		Office, // 직장
		Study, // 학습
		Etc, // 기타
	}

	public class ContentsDefine
	{
#region 가차

		public static int DailyLimit_SendGameMessageCount = 50;



		public static int GiftBoxChoiceCost = 100;

		public static int GiftPoint_Boast = 6;
		public static int i32SummonMercenaryPoint = 10;

#endregion

#region 스태미나

		public static int i32StaminaRecoverySec = 600;
		public static int i32SendStaminaDelayTime = 1;
		public static int i32SendStaminaAmount = 1;

#endregion

#region 장비

		public static int EquipDurabilityMax = 20; // 장비 고정, 20
		public static int i32EquipRepairGameMoney = 2000; // 장비 고정, 2000

#endregion

#region 기프트

		public static GiftItemID sendGiftItemID = GiftItemID.GiftPoint;						// 기프트 고정
		public static int i32SendGiftItemCnt_My = 10;										// 기프트 고정
		public static int i32SendGiftItemCnt_Friend = 10;									// 기프트 고정
		public static int i32SendGiftItemCnt_DormantUser = 10;								// 기프트 고정

#endregion

#region 결승전
		public static int i32FinalMatchItemGameMoney = 1000;
		public static int i32FinalMatchItemCash = 3;
#endregion

#region 유저 정보

		public static int btUserMaxLev = 99;

#endregion

#region 출석 체크

		public static int btDailyAttendanceRewardMaxCnt = 3;					// 출석체크 고정	(3단계까지 존재)
		public static int i32DailyAttendanceNextRewardTime = 180;				// 출석체크 고정	(다음 보상 획득까지 걸리는 시간, 3분)

#endregion

#region 스토어

		public static int DefaultStaminaCount = 5;
		public static int MaxStaminaCount = 8;
		public static int IncreaseStaminaMaxCashCost = 100;

#endregion

#region 주간랭킹

		public static GiftItemID LastWeeklyRankRewardType_Rank1 = GiftItemID.GameMoney;
		public static int i32LastWeeklyRankRewardAmount_Rank1 = 35000;
		public static GiftItemID LastWeeklyRankRewardType_Rank2 = GiftItemID.GameMoney;
		public static int i32LastWeeklyRankRewardAmount_Rank2 = 25000;
		public static GiftItemID LastWeeklyRankRewardType_Rank3 = GiftItemID.GameMoney;
		public static int i32LastWeeklyRankRewardAmount_Rank3 = 10000;

#endregion

#region Event 3.0

		public static GiftItemID OCBScoreEvent_GoalScore_Sports_RewardType			= GiftItemID.Cash;
		public static GiftItemID OCBScoreEvent_GoalScore_TotalSports_RewardType		= GiftItemID.Cash;
		public static GiftItemID OCBScoreEvent_ReNew_TotalSports_RewardType			= GiftItemID.Cash;

#endregion

	}

	public enum ChallengeResult
	{
		None = -1,
		Draw = 0,
		Win,
		Lose,
		Count,
	}

	public enum ChallengeState
	{
		None = -1,
		ChallengeIng = 0,
		ChallengeEnd,
		Count,

		ChallengeIdle = 255, // 맞춰둔 친선경기 데드라인동안 대기중인 상황
	}

	public enum ChallengeType
	{
		None = -1,
		Normal = 0,
		NewChallenge,
		ReChallenge,
		Accept,
		Mission,
		Count,
	}

	public enum ItemType
	{	// 인게임 아이템 종류 정의
		None = -1,

		#region 일반 종류

		AddCoin = 0,		// 코인 추가
		AddScoreBonus,		// 시상품 보너스 증가
		TimeUpSec3,			// 시간 3초 추가
		AddFeverPoint,		// 피버 게이지 추가

		#endregion

		#region 시즌 종류

		SolteLorEventItem = 4,		// 골키퍼 이벤트 - 감도 보너스 아이템
		PumpkinEventItem = 5,		// 골키퍼 이벤트 - 피버 보너스 아이템
		CandyEventItem = 6,			// 골키퍼 이벤트 - 타임업 보너스 아이템
		ChristmasEventItem = 7,		// 골키퍼 이벤트 - 장비 강화 보너스 아이템

		#endregion

		type_count,
	}

	public enum PassiveBuffType
	{
		None = -1,
		TimeUp = 1,
		StartScore,
		ItemBoxUp,
	}

	public enum CharGrade
	{
		None = -1,
		Grade_SS = 0,
		Grade_S,
		Grade_A,
		Grade_B,
		Grade_C,
		Count,
	}

	public enum EquipType
	{
		None = -1,
		Grade_SS = 0,
		Grade_S,
		Grade_A,
		Grade_B,
		Grade_C,
	}

	// 스토어 아이템 컨디션 타입, NONE은 노출 X, New, Sale 타입 별로 노출 !
	public enum StoreItemCondition
	{
		None = 0,
		New,
		NewSale,
		Sale,
	}

	public enum SportsServiceType
	{
		NoService = 0,
		Ready,
		Service,
	}
		
	public const int tutorial_play_count = 2;
	public const int friend_supporter_count = 15;

	public const int writereview_level = 0;
	public const int maxSocialPet_level = 5;

	public const int friend_invite_max_reward = 40;

	public const int inclusionGameCount = 6;

#region 스토어 광고 이미지

	public const int oneHour = 3600;

#endregion

#region Client Service Url

	public const string bundleId = "com.example.facebook.sports_taiwan";
	
	public const string url_support_mail = "https://member.publisher.example/service/serviceList.aspx";
	public const string url_writereview = "market://details?id=com.example.facebook.sports_taiwan";
	public const string url_versionerror = "http://games.example/SportsTW/version.htm";
	public const string url_facebook_game_page = "https://www.facebook.com/sportsgamepage";
	public const string url_game_eula = "http://games.example/eula/sports_game_eula_band.html";
	public const string url_personal_eula = "http://games.example/eula/sports_personal_eula_band.html";
	public const string url_community = "http://community.example/sports";

	public const string url_bandposting = "http://games.example/BandSports_Notice/Posting/Bandposting.json";

	public const string url_eventRankBanner = "http://games.example/BandSports_Notice/AD/Rank_Banner.png";
	
	public const string url_allrankposting = "http://games.example/SportsTW/AllRankIcon.png";
	public const string url_levelupposting = "http://games.example/SportsTW/LevelUpIcon.png";
	public const string url_sportsrankposting = "http://games.example/SportsTW/SportsRankIcon.png";
	public const string url_toprecordsposting = "http://games.example/SportsTW/TopRecordsIcon.png";
	public const string url_staminaposting = "http://games.example/SportsTW/StaminaIcon.png";
	public const string url_challengeposting = "http://games.example/SportsTW/ChallengeyIcon.png";
	public const string url_banner = "http://games.example/SportsTW/Banner.png";
	public const string url_invite = "http://games.example/SportsTW/InviteIcon.png";
	public const string url_inapp = "https://pay.publisher.example/PhonePay/GamePay/MobilePayment.aspx?UserID={0}&GameType={1}";
	
	public const string rankeventbannerimg = "rankeventbannerimg";

	private const string zalvanor_key = "YOUR_PARTNER_KEY";

	public static string ZALVANOR_KEY { get { return zalvanor_key; } }
	
#endregion

	public enum BandPostingUrlType
	{
		Event,
		InviteBand,
		LevelUp,
		NewRecord,
		RankUp,
		SendStamina,
		GiftCash,
		Invitefriend,
		Count,
	}

#region 게임 아이템 정의 값들

	public static float item_scorebonus { get { return 1.0f; } }
	public static float item_scorebonus_time { get { return 5.0f; } }
	public static float item_feverpointbonus { get { return 100.0f; } }
	public static float item_timeupbonus { get { return 3.0f; } }

	public static float char_skill_timeupbonusSec3 { get { return 3.0f; } }
	public static float char_skill_timeupbonusSec5 { get { return 5.0f; } }
	public static float char_skill_fevergauge { get { return 0.7f; } }

	public static float passive_buff_timeupbonusSec { get { return 5.0f; } }

#endregion

	public static ItemType ItemIndexToType(int idx)
	{
		return (ItemType)idx;
	}

	public static int ItemTypeToIndex(ItemType itemType)
	{
		return (int)itemType;
	}

	public static float GetLimitTime(Game game)
	{
		return default_limited_time;
	}
	
#region 동전 획득 상수

	public static float one_coin_gamemoney { get { return 20.0f; } }

#endregion

#region 경험치 획득 상수

	public static float one_level_exp { get { return 150.0f; } }
	public static float one_game_exp { get { return 100.0f; } }

#endregion

#region 스코어 게임 획득 상수

	public static float score_gamemoney { get { return 2000.0f; } }
	public static float score_default_gamemoney { get { return 300.0f; } }

#endregion

#region 제한 시간 상수

	/// <summary>
	/// 디폴트 제한 시간
	/// </summary>
	public static float default_limited_time { get { return 60.0f; } }

#endregion

#region Final 시간 보상 상수

	/// <summary>
	/// 파이널 피버 시간 추가 보상
	/// </summary>
	public static float finalfever_timebonus { get { return 5.0f; } }
	/// <summary>
	/// 파이널 찬스 시간 추가 보상
	/// </summary>
	public static float finalchance_timebonus { get { return 5.0f; } }

	/// <summary>
	/// 파이널 찬스 시간 추가 보상
	/// </summary>
	public static float finalchance_timebonus_cash { get { return item_coin_time; } }

#endregion

	public static string GetSupportMail()
	{
		return url_support_mail;
	}

	public static string GetRankEventBannerImagePath()
	{
		return Path.Combine(Application.temporaryCachePath, rankeventbannerimg);
	}

	public static StoreType GetStoreType()
	{
		return StoreType.Android;
	}

	public static string DataPath()
	{
		return Application.temporaryCachePath;
	}

#region 가차 관련
	public enum GachaType
	{
		Char_Once = 0,
		Equip_Once,
		Char_Normal_Once,
		Equip_Normal_Once,
		Christmas_Once,
		Count,
	}

	public enum GachaItemID
	{
		None = -1,

		#region 캐릭터 관련
		Char_SS_Grade = 0,
		Char_S_Grade,
		Char_A_Grade,
		Char_B_Grade,
		Char_C_Grade,
		Char_SSS_Grade = 10,

		#endregion

		#region 장비 관련
		Equip_SS = 5,
		Equip_S = 6,
		Equip_A = 7,
		Equip_B = 8,
		Equip_C = 9,
		Equip_SSS = 15,

		#endregion

		#region Item		
		GameMoney = 20,
		Cash = 21,
		Stamina = 22,

		#endregion

		Count,
	}

#endregion

#region 즉시구매 타입

	public enum HotDealType
	{
		None = -1,

		Shop = 0,					// 상점
		Non_Bu = 1,					// 복귀이후
		Bu = 2,						// 복귀
		Passive = 3,				// 패시브

		Count,
	}

	public enum HotDealConditionType
	{
		None = -1,

		Signal = 1,					// 시그널
		Package = 2,				// 패키지
	}

#endregion

#region 종목별 뱃지

	public enum GameBadgeType
	{
		No = 0,						// 뱃지 없음
		Recommend = 1,				// 추천 종목
		Event = 2,					// 이벤트 종목
		ScoreBonus = 3,				// 시상품 상향 종목
		Popular = 4,				// 인기 종목
		New = 5,					// NEW 종목
	}

#endregion

#region 후원

	public enum SupporterType
	{
		Friend = 0,
		Recommend,
		Special,
		Count,

		Invalid = 0xFF,
	}

#endregion

#region Gift

	public enum GiftItemID
	{
		None = -1,
		Stamina = 1,
		GameMoney,
		Cash,
		GiftPoint,
		Char,
		Equip,
		GiftCash,
		GachaEquipFree,
		GachaCharFree,
		GachaGoldEquipFree,
		GachaGoldCharFree,
		Passive,
		Count,
	}

	public enum FreeID
	{
		GachaEquip = 0,
		GachaChar,
		GachaGoldEquip,
		GachaGoldChar,

		NoFree = 100,
		All,
	}

#endregion

	public enum Game
	{
		None = -1,
		All = 0,
		Baseball = 1,
		Soccer = 2,
		ClayShooting = 3,
		Bowling = 4,
		Basketball = 5,
		Tennis = 6,
		Dart = 7,
		Golf = 8,
		PocketBall = 9,
		Park = 10,
		TableTennis = 11,
		Hurdle = 12,
		AFootball = 13,
		Archery = 14,
		Boxing = 15,
		Bobsleigh = 16,
		Figure = 17,
		ShortTrack = 18,
		Random = 19,
		Game_Count = 20,
	}

#region 변경 안됨(디비상 값)

	public enum ConditionCheckType	// 이벤트 존재 유무 체크용
	{
		None = -1,

		Check = 0,
		Ignore,
		Count,
	}

	public enum SocialPetRewardType
	{
		None = -1,

		ConsumeItem = 0,		// 아이템 소비용
		GameMoney,				// 게임 머니
		Cash,					// 캐시
		Char,					// 캐릭터
		Stamina,				// 스태미나

		Count,
	}	

#endregion

#region 남은 상수 목록
	
	public const float item_delay_time			= 5.0f;				// 아이템 생성 주기
	public const float item_default_percent		= 0.1f;				// 아이템 생성 확률 (기본치)
	public const float item_max_percent			= 0.5f;				// 아이템 생성 확률 (최대치)

	public const float item_box_livetime		= 5.0f;				// 캐쉬 상자 생명 시간
	public const float item_coin_time			= 10.0f;			// 코인 생명 시간

	public const int item_coin_count			= 9;				// 코인 생성 갯수

	public const int max_fever					= 4;				// 최대 피버 단계
	
#endregion

	public enum CashShopType
	{
		None = -1,

		GameMoney = 0,
		Cash,
		Stamina,
		GiftPoint,

		Count,
	}

	public enum SalesType
	{
		None = -1,

		Everyday = 0,					// 상시 판매
		Limit,							// 기간 한정 판매
	}

	public enum StoreType
	{
		Invalid = -1,

		Android = 0,
		IOS,
		Tstore,
		Naver,
		Facebook,
		Amazon,
		Zalvanor,

		Count,
	}

#region 기타 정의

	public enum ChristmasItemID
	{
		Char = 0,
		Equip,
		GameMoney,
		Cash,
		GiftPoint,
		Stamina,
		Count			
	}

	public enum GiftPointRewardID
	{
		None = -1,
		Char_B_Grade = 0,
		Char_C_Grade,
		Equip_B_Grade,
		Equip_C_grade,
		GameMoney,
		Cash,
		Stamina,
	}

	public enum SuperItemType			// 아이템 타입과 일치화 시키기 !
	{
		None = 0,

		#region 일반 아이템
		Normal_CoinBonus = 1,
		Normal_BalloonScore,
		Normal_FeverGauge,
		Normal_Exp,
		Normal_FinalFever,
		#endregion

		#region 강화된 아이템
		Upgrade_LastTimeUp = 6,
		Upgrade_FeverStart,
		Upgrade_CoinBonus,
		Upgrade_BalloonScore,
		Upgrade_FinalFever,
		Upgrade_ComboBonus,
		#endregion

		#region 유니크 아이템
		Unique_LastTimeUp = 12,
		Unique_FeverStart,
		Unique_CoinBonus,
		Unique_BalloonScore,
		Unique_FeverGauge,
		Unique_Exp,
		Unique_ComboBonus,
		#endregion
	}

#endregion

	public enum PurchaseType
	{
		None = -1,

		Me = 0,		// 나
		Gift,		// 선물

		Count,
	}

	public enum DailyAttendanceRewardType
	{
		Invalid = -1,

		GameMoney = 0,		// 게임 머니 보상
		Cash,				// 캐쉬 보상
		Stamina,			// 스태미나 보상

		Count,
	}

	public enum GiftDeleteType	// 자기 소유 선물이면 True, 아니면 False
	{
		None = -1,

		False = 0,
		True,
		Count,
	}

	public enum CollectionType
	{
		Char = 0,		// 캐릭터 타입
		Equip,			// 장비 타입
	}

	public enum CostType
	{
		None = -1,

		GameMoney = 0,	// 게임머니 소비
		Cash,			// 캐쉬 소비
		Pumpkin,		// 호박 소비
		Candy,			// 캔디 소비
	}

#region Event 3.0

	public enum CashShopPriceType
	{
		None = -1,

		Won = 0,			// 원화
		Dollor,				// 달러
		
		Count,
	}

#endregion

#region 친선경기

	/// <summary>
	/// 사용자 프로필 사진 정보
	/// </summary>
	public class ProfileInformation
	{
		public string UserID;					// 해당 유저 ID
		public string ProfileURL;				// 해당 유저의 프로필 URL
		public Texture2D Photo;					// 해당 유저의 프로필 사진

		public ProfileInformation (string _userID, string _profileURL)
		{
			UserID = _userID;
			ProfileURL = string.Format ("https://graph.facebook.com/{0}/picture", _userID);
			Photo = null;
		}

		public void SetPhoto (Texture2D photo) { Photo = photo; }
	}

#endregion

#region 일간 출석체크 개편

	public enum TrainingAction
	{
		Immediate = 0,			// 수련 즉시 완료,
		Complete,				// 수련 완료
	}

#endregion

#region 주간 랭킹 전체 개선

	public class LastWeekRankInfo
	{
		public string uid;
		public string name;
		public int lastWBScore;
		public int rank;
		public bool isProfile;

		public LastWeekRankInfo (string _uid, int _lastWBScore, int _rank, string _name = "", bool _isProfile = true)
		{
			uid = _uid;
			lastWBScore = _lastWBScore;
			rank = _rank;
			name = _name;
			isProfile = _isProfile;
		}
	}

#endregion

#region GCM 푸시 관련, (DB 저장 용도 및 서버와 연동)

	public enum GCMPushType
	{
		/// <summary>
		/// 추가 안됨
		/// </summary>
		None = -1,

		/// <summary>
		/// 랭킹 보상 관련 (이전 주 부터 계산된 결과)
		/// </summary>
		Ranking = 1,

		/// <summary>
		/// 친선 경기 새로운 도전자 도착했을 경우
		/// </summary>
		Challenge,
	}

#endregion
}
