using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DaltaRio
{
    /// <summary>
    /// Adds game keys to those of BraveRixPacketKey. Each string is the identifier a value is
    /// stored under. Const strings are copied into callers at compile time, so a changed string
    /// needs every user rebuilt and every reader of the old string updated.
    /// </summary>
    public class PacketKey : BraveRix.BraveRixPacketKey
    {
        /// <summary>
        /// These keys use their own names as the string, unlike the short coded keys further down.
        /// </summary>
        public const string IsOn = "IsOn";			// bool
        public const string BeginDateTime = "BeginDateTime";			// DateTime
        public const string EndDateTime = "EndDateTime";			// DateTime

        public const string PlatformToken = "PlatformToken";			// string
        public const string CDNURL = "CDNURL";			// string
        public const string StoreInfoList = "StoreInfoList";			// List<StoreInfo>
        public const string UserBandList = "UserBandList";			// UserBandList
        public const string GameBandList = "GameBandList";			// GameBandList
        public const string Friends = "Friends";			// Friends
        public const string FriendsInfo = "FriendsInfo";			// FriendsInfo
        public const string FriendsScore = "FriendsScore";			// GameFriendScoreList
        public const string LikeFacebook = "LikeFacebook";			// bool

        public const string MyBandKey = "MyBandKey";			// string
        public const string BandInfo = "BandInfo";			// List<SolteLorBandInfo>
        public const string BandKey = "BandKey";			// string
        public const string BandAlias = "BandAlias";			// string
        public const string BandCategory = "BandCategory";			// int
        public const string BandIsSchool = "BandIsSchool";			// bool
        public const string BandIsGuild = "BandIsGuild";			// bool
        public const string BandMemberCount = "BandMemberCount";			// int
        public const string BandJoinMemberCount = "BandJoinMemberCount";			// int
        public const string BandNextChangeDateTime = "BandNextChangeDateTime";			// DateTime

        /// <summary>
        /// Numeric-looking strings here are still string keys and are compared as text.
        /// </summary>
        public const string BandMemberInfo = "100";			// BandMemberInfo
        public const string SolteLorMyBandInfo = "SolteLorMyBandInfo";			// SolteLorBandInfo
        /// <summary>
        /// "101" is also the string of ReviewRewardCash, so the two keys cannot be told apart.
        /// </summary>
        public const string SolteLorBandRanking = "101";			// SolteLorBandRanking
        public const string SolteLorBandMemberRanking = "102";			// SolteLorBandMemberRanking
        public const string TotalSolteLorCount = "103";

        public const string CharTrainingList = "CharTrainingList";          // CharTrainingList
        public const string EquipTrainingList = "EquipTrainingList";        // EquipTrainingList
        public const string TrainingNextLevel = "TrainingNextLevel";        // int
        public const string RemainTainingTime = "RemainTainingTime";        // long
        public const string TrainingAction = "TrainingAction";              // Action
        public const string PassiveBuffList = "PassiveBuffList";            // PassiveBuffList

        public const string PassiveBuffID = "PassiveBuffID";                // ePassiveBuffID
        public const string PassiveBuffLevel = "PassiveBuffLevel";          // int

        public const string IsJoinedUser = "IsJoinedUser";      // bool

        public const string LanguageCode = "LanguageCode";          // int

        /// <summary>
        /// Short coded keys follow letter series with gaps, such as a04 followed by a06. Before
        /// taking a gap, search this class for the string, since several constants here already
        /// share one.
        /// </summary>
        public const string Exp = "a04";                        // int -  경험치
        public const string MaxStamina = "a06";                 // short - 스테미너 최대 수
        public const string Stamina = "a07";                    // short - 스테미너 현재 수
        public const string RemainStaminaRecoveryTime = "a08";  // short - 스테미너 회복 시간 (초) - _TB_USER의 Stamina 칼럼에 업데이트 되는 것이 아니라, _TB_USER_STAMINA_TIME의 AddDateTime에 업데이트 된다.
        public const string GameMoney = "a09";                  // int - 소지 게임 머니
        public const string Cash = "a10";                       // int - 소지 캐시
        public const string GiftPoint = ""; // 상수명에서부터 Point가 빠진다. 풀네임은 GamePointGiftPoint                 // int - 소지 선물
        public const string PlayCnt = "a11";                    // int - 플레이 횟수
        public const string BScore = "a12";                     // int - 개인 베스트 스코어
        public const string WBScore = "a13";                    // int - 주간 베스트 스코어
        public const string LastWBScore = "a14";                // int - 저번주 주간 베스트 스코어
        public const string CurRank = "a15";                    // int   현재 랭킹
        public const string UsePetID_1 = "a16";                 // int - 소지하고 있는 펫 [END]
        public const string UsePetID_2 = "a17";                 // int - 소지하고 있는 펫 [START]
        public const string GoldMedalCnt = "a18";               // int - 골드 메달 횟수
        public const string SilverMedalCnt = "a19";             // int - 실버 메달 횟수
        public const string BronzeMedalCnt = "a20";             // int - 브론즈 메달 횟수

        public const string InvitedFriendTotalCount = "a26";
        public const string DailyRecommendCnt = "a27";          // int - 일일 추천 가능 횟수
        public const string DailyBoastCnt = "a28";              // int - 일일 자랑 가능 횟수
        public const string DailySendStaminaCnt = "a30";        // short - 일일 보내기 가능 스태미너 횟수

        public const string PenaltyType = "a31";                // ePenaltyType - 패널티 타입
        public const string RemainPenaltyTime = "a32";          // long - 패널티 해당시간

        public const string IsViewLastWeekRank = "a33";			// byte - boolean 저번주 랭킹 보기 여부

        public const string RemainMercenaryCoolTime = "a35";    // int - 3시간 제한
        public const string UseCharID = "a37";
        public const string UseEquipID = "a38";

        /// <summary>
        /// SportsType uses its name as the key, while its neighbours are coded.
        /// </summary>
        public const string SportsType = "SportsType";
        public const string CharID = "a40";                     // int
        public const string Grade = "a41";                      // int -> 현재 플레이 하고자 하는 캐릭터 1명의 Grade
        public const string EquipType = "a48";
        public const string EquipID = "a49";
        public const string Durability = "a50";
        public const string MailID = "a53";                     // ulong
        public const string FromUID = "a54";                    // ulong
        public const string MailRewardType = "a55";             // short
        public const string ItemID = "a56";
        public const string Amount = "a57";                     // int
        public const string DeleteType = "a58";
        public const string RemainDeleteTime = "a59";

        public const string ResourceServerVersion = "a65";

        public const string WeeklyMyRank = "a67";
        public const string WeeklyRank = "a68";

        public const string ProfileURL = "ProfileURL";

        public const string FirstSuperItemType = "FirstSuperItemType";
        public const string SecondSuperItemType = "SecondSuperItemType";
        public const string SuperItemPurchaseCount = "SuperItemPurchaseCount";

        public const string RemainGameMoney = "a74";
        public const string RemainCash = "a75";
        public const string RemainGiftPoint = "a76";

        /// <summary>
        /// StoreIndex and Cost use their names, but CostType between them is coded as a78.
        /// </summary>
        public const string StoreIndex = "StoreIndex";
        public const string CostType = "a78";
        public const string Cost = "Cost"; // int

        public const string ScoreBonus = "a80";

        public const string ConditionCheckType = "a81"; // int

        public const string UserLevel = "a85";                  // byte
        public const string UserExp = "a87";                    // int

        public const string TotalWBScore = "a91";               // int
        public const string SportsWBScore = "a92";              // int
        public const string LastPlayTime = "a95";               // long
        public const string MercenaryUID = "a97";               // ulong 용병을 구분하기 위한 UID 리스트 해당 
        public const string MercenaryType = "a98";              // eMercenaryType
        public const string MercenaryCharID = "a99";            // int
        public const string MercenaryEquipID = "b01";           // int
        public const string CharLevel = "b02";                  // int
        public const string EquipLevel = "b03";                 // int
        public const string MercenaryCharLev = "b04";           // int
        public const string MercenaryEquipLev = "b05";          // int
        public const string RemainStamina = "b09";              // short - 패널티때 사용
        public const string RemainCnt = "b13";                  // short - SendStamina의 보낼 수 있는 횟수
        public const string OffSetCnt = "b14";                  // short - SendStamina의 스테미너 반영 횟수
        public const string SendGiftItemID = "b15";             // eMailItemID - 일일 선물하기에 사용
        public const string InvitedFriendCountToday = "b19";     // int - 일일 추천한 횟수
        public const string SentGameMessageCountToday = "b20";
        public const string TodayPlayedCnt = "b21";             // int - 일일 플레이한 횟수
        public const string GiftItemID = "b22";                 // int - 메일이 없는 선물 수령에 사용
        public const string GiftItemCnt = "b23";                // int - 메일이 없는 선물 수령에 사용
        public const string Rank = "b26";                       // int - 랭커 보기에 사용
        public const string FriendCnt = "b27";                  // int
        public const string GameToken = "b33";                  // string
        public const string SendGiftItemCnt = "b35";            // int - 보내기 선물 보내기 양
        public const string FriendMercenaryUID = "b36";         // ulong - 친구 용병
        public const string RemainFriendMercenaryCoolTime = "b37";  // int - 3시간
        public const string DailyAttendanceRewardMaxCnt = "b38";  // int - 출첵 최대 단계
        public const string DailyAttendanceCnt = "b39";  // int - 출첵 단계
        public const string DailyAttendanceNextRewardTime = "b40";  // long - 출첵 시간 
        public const string DailyAttendanceRewardType = "b41";  // int - 출첵 보상 아이템 타입
        public const string ShopType = "b42";					// eCashShopType - 캐쉬샵의 타입
        public const string ShopIndex = "b43";					// int - 플레이 횟수 (캐쉬샵의 인덱스)
        public const string GiveCnt = "b44";					// int - 지급된 개수

        // 가챠정보
        public const string GachaType = "b66";					// eGachaType - 가챠의 타입
        public const string GachaItemID = "b67";				// int - 가챠에서 나온 아이템
        public const string OffSetCash = "b68";					// int - 오프셋으로 넘어온 캐쉬 값
        public const string OffSetGameMoney = "b69";			// 오프셋으로 넘어온 게임머니 값
        public const string GainedEventItemCount = "b70";       // 이벤트 아이템 획득 개수(핼러윈보상)
        public const string PackageItemID = "b72";              // 패키지 아이템ID
        public const string OffSetStamina = "b73";              // 스태미너 오프셋

        public const string CharName = "b75";                   // string - 특정 캐릭터 이름

        public const string GoalScore = "b76";                  // 미션의 목표 점수
        public const string RewardType = "b77";                 // 미션 보상 타입
        public const string RewardAmount = "b78";               // 미션 보상 양
        public const string MissionState = "b79";               // 미션 상태
        public const string RemainEndTime = "b80";              // 미션 남은 시간
        public const string BuyCashCnt = "b81";                 // int - 캐쉬 상품 판 횟수
		public const string TotalPlayedCnt = "b82";				// int - 총 플레이 횟수 (이벤트랭킹보상)

        // OCB EVENT
        public const string OCBScoreEvent_GoalScore_Sports = "b85";
        public const string OCBScoreEvent_GoalScore_TotalSports = "b86";
        public const string OCBScoreEvent_GoalScore_Sports_RewardType = "b87";
        public const string OCBScoreEvent_GoalScore_Sports_RewardAmount = "b88";
		public const string OCBScoreEvent_GoalScore_TotalSports_RewardType = "b89";
        public const string OCBScoreEvent_GoalScore_TotalSports_RewardAmount = "b90";
        public const string OCBScoreEvent_ReNew_TotalSports_RewardType = "b91";
        public const string OCBScoreEvent_ReNew_TotalSports_RewardAmount = "b92";

		//이벤트
		public const string IsReceiveStamina = "v04";           // byte - 스태미너 보내기 받았는가?
        /// <summary>
        /// b95 sits among the v flags. Its nearest b-series neighbours are BonusScore b93 and
        /// ChallengeKey b94.
        /// </summary>
        public const string RemainSendTime = "b95";             // byte - 스태미너 보내기 받은 후 다음 보내기까지
        public const string IsOpenProfile = "v05";              // byte 
        public const string IsUsedFriendMercenary = "v06";      // boolean (byte) - 친구 용병을 사용할 수 있는가?
        public const string Reviewed = "v07";                   // boolean (byte) - 리뷰 보상을 받았는가?
        public const string IsFirstTimeBuyer = "IsFirstTimeBuyer";
        public const string IsDormantUser = "v14";                          // boolean

        /// <summary>
        /// v15 is also the string of EventOCBScore and IsChallenge, so the three cannot be told
        /// apart by key.
        /// </summary>
        public const string IsOCBScoreEvent = "v15";

        public const string HaveEventBanner = "HaveEventBanner";
        public const string EventBannerURL = "EventBannerURL";
        public const string EventSwitch_SolteLor = "EventSwitch_SolteLor";
        public const string EventSwitch_LikeFaceBook = "EventSwitch_LikeFaceBook";
        public const string EventSwitch_CompensateForPlayGame = "v17";
        public const string EventReward_CompensateForPlayGame = "v18";

        /// <summary>
        /// Same string as LikeFacebook above, so the two constants name one key.
        /// </summary>
        public const string EventLikeFacebook = "LikeFacebook";            // boolean
        public const string EventOCBScore = "v15";            // boolean

		// 4월 이벤트
		public const string Event = "ev49";				// 랭킹 타입
		public const string EventRank = "ev52";					// eEventType 랭킹 타입
		public const string EventGoldMedalQty = "ev51";         // 골드 메달 수량
        public const string EventGoldMedalRank = "ev52";        // 골드 메달 순위
        public const string EventGoldMedalTotalQty = "ev52";   	// 골드 메달 총 수량
		/// <summary>
		/// ev2 breaks the two-digit pattern used by the other ev keys.
		/// </summary>
		public const string EventGoldMedalOnOff = "ev2";		// 골드 메달 On/OFF
		public const string EventGoldMedal = "ev50";			// eEventGoldMedalType event 타입

		// 5월 이벤트
		public const string EventCouponOnOff = "ev60";			// 쿠폰 on OFF
		public const string EventAttendSeasonOnOff = "ev61";	// 출첵 on Off
		public const string EventHalloWeenOnOff = "ev62";		// 핼러윈 on Off

		/// <summary>
		/// Event item counts take a-series numbers not used elsewhere in this class: a69 to a73 and
		/// a93.
		/// </summary>
		public const string PumpKin = "a71";					// 펌킨 수량
		public const string Candy = "a72";						// 캔디 수량

		public const string RemainPumpKin = "a69";				// 펌킨 남은 수량
		public const string RemainCanDy = "a70";				// 캔디 남은 수량

		// 크리스마스 이벤트
		public const string EventChristmasOnOff = "ev64";		// 크리스마스 on / off
		public const string Christmas = "a73";					// 크리스마스 모자 개수

		public const string RemainChristmas = "a93";			// 남은 크리스마스 모자

		// 클에이원 이벤트
		public const string CPIOnOff = "ev63";					// CPI on/off

		/// <summary>
		/// Popup switches use v-series flags and a separate popupNN series.
		/// </summary>
		public const string IsOpenPopUpDailyAttendance = "v09";
		public const string IsOpenPopUpSendGift = "v03";
		public const string OpenPopupGoldMedalReward = "popup05";		// 랭킹보상팝업
		public const string OpenPopupInviteFriendsReward = "popup06";	// 초대왕팝업
		public const string OpenPopupWaitAMonth = "popup08";			// 한달 지나간 팝업

        /// <summary>
        /// SRef_ keys take w codes, and their names mirror ContentsDefine constants, such as
        /// i32StaminaRecoverySec. The trailing comment gives the value type.
        /// </summary>
        public const string SRef_StaminaRecoverySec = "w01";                // int
        public const string SRef_SendStaminaDelayTime = "w02";              // int
        public const string SRef_LimitSalesEquip_EndTime = "w04";           // ulong
        public const string SRef_WeeklyFriendRank_EndTime = "w06";          // DateTime
        public const string SRef_BuyEquip_DefaultLev = "w07";               // byte
        public const string SRef_BuyChar_DefaultLev = "w08";                // byte
        public const string SRef_EquipDurabilityMax = "w09";                // byte
        public const string SRef_EquipRepairGameMoney = "w10";              // int
        public const string SRef_MaxStaminaCashCost = "w11";                 // int
        public const string SRef_GiftPoint_Recommend = "w12";               // int
        public const string SRef_GiftPoint_Boast = "w13";                   // int
        public const string SRef_GiftPoint_SendStamina = "w14";             // int
        public const string SRef_GiftPoint_EashSportsPlay = "w15";          // int

        /// <summary>
        /// Belongs to the w-series despite lacking the SRef_ prefix; its byte type matches the
        /// ContentsDefine constant of the same name.
        /// </summary>
        public const string DailyLimit_SendGameMessageCount = "w18";        // byte

        public const string SRef_SpendGiftPointForReward = "w20";           // int

        public const string SRef_RecommendDefaultStaminaCnt = "w21";        // int
        public const string SRef_RecommendBonusStaminaCnt = "w22";          // int
        public const string SRef_RecommendBonusFriendCnt = "w23";           // int
        public const string SRef_MercenaryCoolTime = "w31";                 // int
        public const string SRef_DefaultStaminaCnt = "w32"; // int
        public const string SRef_MaxStaminaCnt = "w33";     // int
        public const string SRef_FinalMatchItemGameMoney = "w34"; // 결승전 아이템 게임머니
        public const string SRef_FinalMatchItemCash = "w35";      // 결승전 아이템 캐시
        public const string SRef_FriendMercenaryCoolTime = "w36"; // 친구용병 쿨타임

        /// <summary>
        /// These two use lowercase name strings instead of a w code.
        /// </summary>
        public const string SRef_NoticeURL = "sref_noticeurl"; // 공지 URL
        public const string SRef_BannerURL = "sref_bannerurl"; // 배너 URL

        /// <summary>
        /// Same string "101" as SolteLorBandRanking.
        /// </summary>
        public const string ReviewRewardCash = "101"; // int

        // 주간 주간 랭킹 보상
        public const string SRef_LastWeeklyRankRewardType_Rank1 = "w38";
        public const string SRef_LastWeeklyRankRewardAmount_Rank1 = "w39";
        public const string SRef_LastWeeklyRankRewardType_Rank2 = "w40";
        public const string SRef_LastWeeklyRankRewardAmount_Rank2 = "w41";
        public const string SRef_LastWeeklyRankRewardType_Rank3 = "w42";
        public const string SRef_LastWeeklyRankRewardAmount_Rank3 = "w43";

        /// <summary>
        /// Arr keys are x-series and carry collections; the trailing comment names the serialized
        /// type.
        /// </summary>
        public const string ArrSports = "x03";					// SerializableSports
        public const string ArrChar = "x04";					// SerializableCharacter
        public const string ArrPet = "x05";
        public const string ArrEquip = "x06";					// SerializableEquip
        public const string ArrGift = "x07";
        public const string ArrPurchase = "x13";				// SerializablePurchase
        public const string ArrUserLevUpReward = "x14";			// SerializableUserLevUpReward
        public const string ArrFriendEventRanker = "x16";		// FriendEventRankerList
        public const string ArrFriendMercenary = "x18";			// SerializableFriendMercenary
        public const string ArrDailyAttendanceReward = "x19";
        public const string ArrCashShopInfo = "x20";
        public const string ArrPackageItem = "x23";
        public const string ArrOCBScoreEventReward = "x25";

        //////////////////////////////////////////////// 
        public const string GachaCostInfo = "GachaCostInfo";    // byte[]
        public const string CashShopBonusList = "CashShopBonusList";// BonusList[]
        public const string IsUseFree = "IsUseFree";            // bool
        public const string FreeList = "FreeList";              // class[]
        public const string FreeID = "FreeID";                  // 프리 아이디 (소모재)
        public const string FreeCount = "FreeCount";            // int
        public const string ReceiveGift = "ReceiveGift";        // class[]
        public const string GiftPointRewardID = "GiftPointRewardID"; // int
        public const string SportsView = "SportsView";          // byte
        public const string SportsLineType = "SportsLineType";        // byte[]
        public const string SportsBadgeType = "SportsBadgeType";        // byte[]
        public const string IsSpecialArea = "IsSpecialArea";             // bool
        public const string SportsServiceType = "SportsServiceType";   // eSportsServiceType
        public const string ServiceData = "ServiceData";           // byte[]
        public const string ServerVersion = "ServerVersion";           // int
        public const string CollectionID = "CollectionID";              // string
        public const string CollectionType = "CollectionType";           // short
        public const string CollectionData = "CollectionData";            // string

        /// <summary>
        /// Carries a ulong array and sits apart from the other x-series keys.
        /// </summary>
        public const string ArrFriendsUID = "x01";              // ulong[]

        /////////////////////////////
        // eFriendState.FriendChallenge
        public const string IsChallengeWin = "v12";             // bool
        public const string IsReceiveChallenge = "v11";         // bool
        public const string WinCnt = "b50";                     // int
        public const string LoseCnt = "b51";                    // int
        public const string DrawCnt = "b49";                    // int
        public const string LadderScore = "b52";                // int
        public const string TargetUID = "b53";                  // ulong

        public const string ChallengeState = "b54";             // eFriendState
        public const string MyScore = "b55";                    // int
        public const string TargetScore = "b56";                // int
        /// <summary>
        /// FromScore is a string, unlike MyScore and TargetScore, which are int.
        /// </summary>
        public const string FromScore = "b58";                  // string
        public const string FromCharID = "b59";                 // int
        public const string FromEquipID = "b60";                // int
        public const string ChallengeType = "b62";              // byte eSportsGradeType - SPORTS 
        public const string ChallengeTargetUID = "b63";         // ulong
        public const string ReceiveChallengeCnt = "b64";        // int
        public const string ChallengeID = "b65";                // ulong[]

        // 대결을 신청하려는 클라이언트를 위한 리스트. 상대방 UID값으로 곧바로 검색이 가능하다.
        public const string ArrSendChallengeInfo = "x21";       // KeyValuePair<ulong, SerializableSendedChallenge>
        // 대결을 신청받은 클라이언트를 위한 리스트
        public const string ArrReceiveChallengeInfo = "x22";    // SerializableReceivedChallenge[]
        public const string BonusScore = "b93";            // int byte로 바뀔 수 있슴			// 가산 점수

        /// <summary>
        /// v15 again, shared with IsOCBScoreEvent and EventOCBScore.
        /// </summary>
        public const string IsChallenge = "v15";                // bool byte로 바뀔 수 있슴
        public const string ChallengeKey = "b94";               // string차후 바뀔 수 있슴
        /////////////////////////////

        /// LEAGUE EXT
        public const string LEAGUE_TEAM_ID = "lt01";            // int LeagueExt            
        public const string LEAUGE_TEAM_CLASS_NO = "lt02";      // int League               
        public const string LEAGUE_TEAM_RANK = "lt03";          // int LeagueRanking        
        public const string LEAGUE_TEAM_MYRANK = "lt04";        // int LeagueMyRanking      
        public const string LEAGUE_TEAM_REWARD = "lt05";        // int LeagueClassReward    
        public const string LEAGUE_TEAM_REWARD_RANK = "lt06";   // int LeagueRank           
        public const string LEAGUE_TEAM_REWARD_ITEM = "lt07";   // int
        public const string LEAGUE_TEAM_REWARD_QTY = "lt08";    // int                      

        public const string IsOpenFacebook = "v08";

        /// 가입일 출첵 EVENT
        public const string ATTEND_SEASON = "as01";             // int      가입일 출첵 수
        public const string ATTEND_SEASON_ROUND_REWARD_ITEM = "as02"; // string    // '-' 구분 문자열
        public const string ATTEND_SEASON_ROUND_DATE = "as03";  // date     보상 받을수 있는 시간(계산)
        public const string ATTEND_SEASON_ROUND_PLAY_COUNT = "as04"; // int      보상 위한 플레이 수
    }
}
