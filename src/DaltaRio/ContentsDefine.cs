/*
 * Holds fixed game-balance numbers as const fields: costs, daily limits, stamina and cooldown
 * timings, level and durability caps, reward amounts and event goal scores. Several of them share
 * a name with a key string in PacketKey, such as DailyLimit_SendGameMessageCount, ReviewRewardCash
 * and the OCBScoreEvent entries. Every member is const, so the C# compiler copies each value into
 * any assembly built against it. A change takes effect there only after that assembly is rebuilt.
 */
namespace DaltaRio
{
    public class ContentsDefine
    {
        // AesEncoder.cs
        public const string WASABII_KEY = "YOUR_WASABII_KEY";

        // ServerData.cs
        public const int GiftBoxChoiceCost = 100;
        /// <summary>
        /// Typed byte, so any limit set here must stay within 0 to 255.
        /// </summary>
        public const byte DailyLimit_SendGameMessageCount = 50; // 일일 받기 선물 제한 횟수
        
        // ServerData_Sport.cs
        public const int GiftPoint_Boast = 6;
        public const int GiftPoint_BandPosting = 10;
        public const int i32GiftPoint_SendStamina = 10;
        public const int i32GiftPoint_EashSportsPlay = 10;
        public const int i32SummonMercenaryPoint = 10;
        /// <summary>
        /// Stored in seconds: 3 * 60 * 60 = 10800.
        /// </summary>
        public const int i32MercenaryCoolTime = 3 * 60 * 60; // 3시간
        /// <summary>
        /// Same 10800 seconds as the mercenary cooldown above, but a separate constant, so either
        /// can change alone.
        /// </summary>
        public const int i32FriendMercenaryCoolTime = 3 * 60 * 60; // 3시간

        /// <summary>
        /// Counted in seconds (10 * 60 = 600), while the send delay on the next line is counted in
        /// hours.
        /// </summary>
        public const int i32StaminaRecoverySec = 10 * 60; // 10 분
        public const int i32SendStaminaDelayTime = 1; // 1 시간
        public const int i32SendStaminaAmount = 1; // 1 개
        /// <summary>
        /// Starting stamina is three below MaxStaminaCount on the next line, and both are typed
        /// short.
        /// </summary>
        public const short DefaultStaminaCount = 5;
        public const short MaxStaminaCount = 8;
        public const int IncreaseStaminaMaxCashCost = 100;
        public const byte DefaultCharLev = 1;
        /// <summary>
        /// Level caps by grade: C and B stop at 5, and A, S and SS stop at 10. All are bytes, like
        /// DefaultCharLev.
        /// </summary>
        public const byte CharMaxLev_C_Grade = 5;
        public const byte CharMaxLev_B_Grade = 5;
        public const byte CharMaxLev_A_Grade = 10;
        public const byte CharMaxLev_S_Grade = 10;
        public const byte CharMaxLev_SS_Grade = 10;

        public const byte DefaultEquipLev = 1;
        public const byte EquipDurabilityMax = 20; // 모든 장비의 내구도는 20으로 설정
        public const int i32EquipRepairGameMoney = 2000;
        /// <summary>
        /// Names the eMailItemID sent as the daily gift. The counts that follow, one per recipient
        /// kind, are all 10.
        /// </summary>
        public const eMailItemID sendGiftItemID = eMailItemID.GiftPoint;
        public const int i32SendGiftItemCnt_My = 10;
        public const int i32SendGiftItemCnt_Friend = 10;
        public const int i32SendGiftItemCnt_DormantUser = 10;
        public const int RecommendToFriend_GiveGiftPoint = 6;
        public const int RecommendToFriend_GiveStamina = 1;
        public const int i32RecommendBonusStaminaCnt = 10;
        public const int i32RecommendBonusFriendCnt = 10;
        public const int i32FinalMatchItemGameMoney = 1000;
        public const int i32FinalMatchItemCash = 3;

        public const string GMUserKey = "text_pnixgames";
        public const byte btUserMaxLev = 99;
        public const int ReviewRewardCash = 10;

        /// <summary>
        /// Three attendance steps, matched by the three Reward*_Amount constants below.
        /// </summary>
        public const byte btDailyAttendanceRewardMaxCnt = 3;
        public const int i32DailyAttendanceNextRewardTime = 180;
        public const int i32DailyAttendanceReward1_Amount = 500;
        public const int i32DailyAttendanceReward2_Amount = 1000;
        public const int i32DailyAttendanceReward3_Amount = 2;

        public const byte MaxLowLevelUser = 5;

        /// <summary>
        /// Each weekly rank reward pairs a type with an amount. All three ranks pay GameMoney,
        /// falling from 35000 to 25000 to 10000.
        /// </summary>
        public const eMailItemID LastWeeklyRankRewardType_Rank1 = eMailItemID.GameMoney;
        public const int i32LastWeeklyRankRewardAmount_Rank1 = 35000;
        public const eMailItemID LastWeeklyRankRewardType_Rank2 = eMailItemID.GameMoney;
        public const int i32LastWeeklyRankRewardAmount_Rank2 = 25000;
        public const eMailItemID LastWeeklyRankRewardType_Rank3 = eMailItemID.GameMoney;
        public const int i32LastWeeklyRankRewardAmount_Rank3 = 10000;

		// OCB Score Event
		public const int i32OCBScoreEvent_GoalScore_Sports = 300000;
		/// <summary>
		/// The total-sports goal of 6000000 is twenty times the single-sport goal of 300000 above.
		/// </summary>
		public const int i32OCBScoreEvent_GoalScore_TotalSports = 6000000;
		
		/// <summary>
		/// Reaching the single-sport goal pays 5 Cash, and reaching the total goal pays 30 Cash.
		/// </summary>
		public const eMailItemID OCBScoreEvent_GoalScore_Sports_RewardType = eMailItemID.Cash;
		public const int i32OCBScoreEvent_GoalScore_Sports_RewardAmount = 5;
		
		public const eMailItemID OCBScoreEvent_GoalScore_TotalSports_RewardType = eMailItemID.Cash;
		public const int i32OCBScoreEvent_GoalScore_TotalSports_RewardAmount = 30;

        /// <summary>
        /// The ReNew reward pays 20 Cash, less than the 30 paid for first reaching the total goal.
        /// </summary>
        public const eMailItemID OCBScoreEvent_ReNew_TotalSports_RewardType = eMailItemID.Cash;
        public const int i32OCBScoreEvent_ReNew_TotalSports_RewardAmount = 20;

		/// <summary>
		/// Game money per reward for the play-compensation event, with a byte count of 3 on the
		/// next line.
		/// </summary>
		public const int GAME_EVENT_COMPENSATE_FOR_PLAY_GAME_REWARD_GAME_MONEY = 1000;
		public const byte GAME_EVENT_COMPENSATE_FOR_PLAY_GAME_REWARD_COUNT = 3;
	}
}
