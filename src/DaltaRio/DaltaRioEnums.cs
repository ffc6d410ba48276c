/*
 * Numeric codes for a sports game's economy, characters, equipment, gacha, mail, events, training
 * and server results. Most enums are plain lists, but some encode structure in their numbers.
 * Error codes group by feature in blocks of hundreds, gacha grades offset equipment from
 * characters by five, and sports lines pair left and right within each line. Super items declare
 * inclusive Begin/End aliases for each tier. Every value is explicit, so members compare and store
 * as integers without depending on declaration order.
 */
using System;

namespace DaltaRio
{
    public enum eBandCategory
    {
        FriendShip = 0,
        Family = 1,
        Club = 2,
        Colleague = 3,
        StudyGroup = 4,
        Vague = 5
    }

    public enum eCashShopType
    {
        GameMoney = 0,
        Cash = 1,
        Stamina = 2
    }

    /// <summary>
    /// SS is 0 and C is 4, so a smaller number means an earlier grade in the SS..C order.
    /// eEquipType uses the same numbering.
    /// </summary>
    public enum eCharGrade
    {
        SS = 0,
        S = 1,
        A = 2,
        B = 3,
        C = 4
    }

    public enum eCollectionType
    {
        Char = 0,
        Equip = 1
    }

    public enum eConditionCheck
    {
        Check = 0,
        Ignore = 1
    }

    public enum eConditionLogic
    {
        And = 0,
        Or = 1
    }

    public enum eCost
    {
        GameMoney = 0,
        Cash = 1
    }

    public enum eDailyAttendanceReward
    {
        GameMoeny = 0,
        Cash = 1
    }

    public enum eEquipType
    {
        SS = 0,
        S = 1,
        A = 2,
        B = 3,
        C = 4
    }

    /// <summary>
    /// Result of a request. Invalid at 0 is what a default value reads as, and Successed is 1.
    /// Codes below 100 are general. From 100 up, each block of hundreds belongs to one feature, for
    /// example 600-605 for gacha and 1200-1204 for band. The numbers are not contiguous: 40 and
    /// 45-49 are unused.
    /// </summary>
    public enum eErrorCode
    {
        Invalid = 0,
        Successed = 1,
        Unknow = 2,
        HavePenalty = 3,
        NotExistsUser = 4,
        LowClientVersion = 5,
        LowResourceVersion = 6,
        NotExistsEquip = 7,
        LackGameMoney = 8,
        LackCash = 9,
        LowLev = 10,
        NotExistsChar = 11,
        AlreadyMaxLev = 12,
        LackRecommendCnt = 13,
        NoPermission = 14,
        AlreadyHave = 15,
        LackStamina = 16,
        NotHave_ConditionEquip = 17,
        FriendInviteCountLimit = 18,
        NotExistsRestoreEquip = 19,
        LackDurability = 20,
        MercenaryCoolTimeIng = 21,
        NotExistsTargetUser = 22,
        DeniedReceiveStamina = 23,
        AlreadyMaxStamina = 24,
        NotExistsPurchaseToken = 25,
        AlreadyPaidPurchaseToken = 26,
        VerifyPurchase = 27,
        PassedEvent = 28,
        InvalidToken = 29,
        LackExp = 30,
        GameMessageCountLimit = 31,
        Reviewed = 32,
        Social_WaitAMonth = 33,
        Reserve34 = 34,
        CreateAccount = 35,
        Login = 36,
        Leave = 37,
        ServerOperation_Examine = 38,
        Illegal = 39,
        DailyRequestOver = 41,
        AlreadyChallenging = 42,
        RequestOutLimit = 43,
        PenaltyUser = 44,
        LackPumpKin = 50,
        LackCanDy = 51,
        League_OutOfRanked = 52,
        LackCristmas = 53,
        NotExistsProduct = 100,
        WrongPurchaseType = 101,
        Mail_NotExists = 200,
        Mail_NotExistsConsumeAttribute = 201,
        Mail_DeviatePermissibleRange_ReceiveStamina = 202,
        Training_ShouldTrainFirst = 300,
        Training_Training = 301,
        Training_Trained = 302,
        Training_TheSameTypeTrainingCannotHappenAtTheSameTime = 303,
        Training_TheSameTypeUpgradeCannotHappenAtTheSameTime = 304,
        Training_CannotStart = 305,
        LackGiftPoint = 400,
        Reserve401 = 401,
        Character_CannotChooseDuringTraining = 500,
        Character_MustChoose = 501,
        Gacha_NotFound = 600,
        Gacha_NotFoundCost = 601,
        Gacha = 602,
        Gacha_NotSupportGachaType = 603,
        Gacha_CharMaximum = 604,
        Gacha_EquipMaximum = 605,
        SpecialMercenary_NotFoundSpecialMercenary = 700,
        FreeList_NotEnough = 800,
        FreeList_NotSupportFreeID = 801,
        Sports_NoService = 900,
        ResellingChar_ShouldHaveAtLeastOneChar = 1000,
        Equip_CannotChooseDuringTraining = 1100,
        Equip_MustChoose = 1101,
        Band_Joined = 1200,
        Band_CanNotChangeBand = 1201,
        Band_MembersOnly = 1202,
        Band_HaveToJoinBand = 1203,
        Band_HavePosted = 1204,
        /// <summary>
        /// Coupon_Period_Has_Passed is declared first but holds 1304, after 1300-1303. Members are
        /// matched by value, not by position.
        /// </summary>
        Coupon_Period_Has_Passed = 1304,
        Coupon_DB_Error = 1300,
        Coupon_Not_Exists_CouponCode = 1301,
        Coupon_Already_Used_CouponCode = 1302,
        Coupon_Only_Once_Use_Per_Account = 1303
    }

    /// <summary>
    /// NONE at 0 is what an unset event reads as.
    /// </summary>
    public enum eEvent
    {
        NONE = 0,
        WEEKLY_FREINDS_RANK = 1,
        COMPENSATE_PLAY_GAME = 2,
        OVER_BEST_SCORE = 3,
        SEND_STAMINA = 4,
        INVITE_FRIENDS = 5,
        LIKE_FACEBOOK = 6,
        GOLD_MEDAL = 7,
        COUPON = 8,
        ATTEND_SEASON = 9
    }

    public enum eFreeTicketType
    {
        GachaEquip = 0,
        GachaChar = 1
    }

    /// <summary>
    /// Character grades are 0-4 and equipment grades 5-9, in the same SS..C order. An equipment
    /// entry therefore equals its character counterpart plus 5, for example Char_A is 2 and Equip_A
    /// is 7.
    /// </summary>
    public enum eGachaItemGradeType
    {
        Char_SS = 0,
        Char_S = 1,
        Char_A = 2,
        Char_B = 3,
        Char_C = 4,
        Equip_SS = 5,
        Equip_S = 6,
        Equip_A = 7,
        Equip_B = 8,
        Equip_C = 9
    }

    public enum eGachaType
    {
        Char_Once = 0,
        Equip_Once = 1
    }

    public enum eGiftPointRewardID
    {
        Char_B_Grade = 0,
        Char_C_Grade = 1,
        Equip_B_Grade = 2,
        Equip_C_grade = 3,
        GameMoney = 4,
        Cash = 5,
        Stamina = 6
    }

    public enum eMailDeleteType
    {
        /// <summary>
        /// False is 0 and True is 1, matching the integer form of a boolean.
        /// </summary>
        False = 0,
        True = 1
    }

    /// <summary>
    /// Numbering starts at 1, so a default value of 0 matches no member.
    /// </summary>
    public enum eMailItemID
    {
        Stamina = 1,
        GameMoney = 2,
        Cash = 3,
        GiftPoint = 4,
        Char = 5,
        Equip = 6,
        GiftCash = 7,
        GachaEquipFree = 8,
        GachaCharFree = 9
    }

    /// <summary>
    /// Values 25-28 are unused. eMailRewardType_Count (42) is one past the highest value, 41, not
    /// the count of the 38 declared reward members.
    /// </summary>
    public enum eMailRewardType
    {
        SendStamina = 0,
        GiftBoxReward = 1,
        InviteFriendReward = 2,
        OperaterReward = 3,
        ServerCheckReward = 4,
        WeeklyRank1stReward = 5,
        WeeklyRank2ndReward = 6,
        WeeklyRank3rdReward = 7,
        BandRank1stReward = 8,
        BandRank2ndReward = 9,
        BandRank3rdReward = 10,
        AttendanceFirstReward = 11,
        AttendanceSecondReward = 12,
        AttendanceThirdReward = 13,
        UserLevelUpReward = 14,
        CouponReward = 15,
        GoldMedal100 = 16,
        GoldMedal200 = 17,
        GoldMedal500 = 18,
        GoldMedal1000 = 19,
        GoldMedal2000 = 20,
        GoldMedal3000 = 21,
        GoldMedal3500 = 22,
        GoldMedal4000 = 23,
        GoldMedal5000 = 24,
        HotDealPackageItem = 29,
        GiftCash = 30,
        FriendMercenary = 31,
        CashShopBonus = 32,
        SendStaminaEventReward = 33,
        BestScoreReward = 34,
        BestScoreEventReward = 35,
        GamePlayReward = 36,
        LikeFaceBookReward = 37,
        InviteFriends1stReward = 38,
        InviteFriends2ndReward = 39,
        InviteFriends3rdReward = 40,
        InviteFriends4thReward = 41,
        eMailRewardType_Count = 42
    }

    /// <summary>
    /// No member holds 1: Friend is 0 and Special is 2.
    /// </summary>
    public enum eMercenaryType
    {
        Friend = 0,
        Special = 2
    }

    public enum eOCBScoreEvent
    {
        eOCBScoreEvent_Invaild = 0,
        eOCBScoreEvent_GoalScore_Sports = 1,
        eOCBScoreEvent_GoalScore_TotalSports = 2,
        eOCBScoreEvent_ReNew_TotalSports = 3,
        eOCBScoreEvent_Count = 4
    }

    public enum ePassiveBuffType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 matches no buff type.
        /// </summary>
        TimeRatioIncrement = 1,
        StartScore = 2,
        ItemBoxRatioIncrement = 3
    }

    public enum eSendGiftCheckType
    {
        eSendGiftCheckType_Exceed_WBScore = 0,
        eSendGiftCheckType_Exceed_SpecificScore = 1,
        eSendGiftCheckType_NoCheck = 2
    }

    public enum eSportsBadgeType
    {
        No = 0,
        Recommend = 1,
        Event = 2,
        ScoreBonus = 3,
        Popular = 4
    }

    /// <summary>
    /// Line n Left is 2n-1 and Line n Right is 2n, for example Line3_Left is 5 and Line3_Right is
    /// 6. No member is 0.
    /// </summary>
    public enum eSportsLineType
    {
        Line1_Left = 1,
        Line1_Right = 2,
        Line2_Left = 3,
        Line2_Right = 4,
        Line3_Left = 5,
        Line3_Right = 6,
        Line4_Left = 7,
        Line4_Right = 8,
        Line5_Left = 9,
        Line5_Right = 10,
        Line6_Left = 11,
        Line6_Right = 12
    }

    public enum eSportsServiceType
    {
        NoService = 0,
        Ready = 1,
        Service = 2
    }

    /// <summary>
    /// Numbering starts at 1 and BreakGourd closes the list at 10.
    /// </summary>
    public enum eSportsType
    {
        Baseball = 1,
        Soccer = 2,
        Shooting = 3,
        Bowling = 4,
        Basketball = 5,
        Tennis = 6,
        Dart = 7,
        Golf = 8,
        Billiards = 9,
        BreakGourd = 10
    }

    /// <summary>
    /// Tiers occupy inclusive ranges marked by Begin/End aliases: Normal 1-5, Upgrade 6-11 and
    /// Unique 12-18. A tier test is Begin &lt;= value &amp;&amp; value &lt;= End, so 11 is
    /// Upgrade_ComboBonus and 12 starts Unique.
    /// </summary>
    public enum eSuperItemType
    {
        Normal_CoinBonus = 1,
        Normal_BallonScore = 2,
        Normal_FeverGauge = 3,
        Normal_Exp = 4,
        Normal_LastFever = 5,
        /// <summary>
        /// Normal_Begin shares value 1 with Normal_CoinBonus. Converting such a value to text may
        /// yield either name, while parsing either name gives the same value.
        /// </summary>
        Normal_Begin = 1,
        Normal_End = 5,
        Upgrade_Time = 6,
        Upgrade_FeverStart = 7,
        Upgrade_CoinBonus = 8,
        Upgrade_BallonScore = 9,
        Upgrade_LastFever = 10,
        Upgrade_ComboBonus = 11,
        Upgrade_Begin = 6,
        Upgrade_End = 11,
        Unique_Time = 12,
        Unique_FeverStart = 13,
        Unique_CoinBonus = 14,
        Unique_BallonBonus = 15,
        Unique_FeverGauge = 16,
        Unique_Exp = 17,
        Unique_ComboBonus = 18,
        Unique_Begin = 12,
        Unique_End = 18
    }

    public enum eTrainingAction
    {
        Immediate = 0,
        Complete = 1
    }

    public enum eUserConfigKey
    {
        /// <summary>
        /// -1 marks no key, and keys 0 and 1 lie below eUserConfigKey_Count (2).
        /// </summary>
        eUserConfigKey_Invalid = -1,
        eUserConfigKey_BuyCashCnt = 0,
        eUserConfigKey_ReNew_BScoreCnt = 1,
        eUserConfigKey_Count = 2
    }

    public enum eUserPenaltyType
    {
        Leave = 0,
        Abuser = 1
    }

    public enum eWeeklyEventType
    {
        eWeeklyEventType_FriendRank = 0
    }
}
