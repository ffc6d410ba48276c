/*
 * Numeric codes for cross-promotion, app identity, chat, push, server, store and version-check
 * results. Several enums surround their real members with an Invalid value and a trailing Count
 * that equals the number of real members. That puts Count one past the last index, and Invalid
 * marks an unset value. The three result enums put Invalid at 0, so a default-initialized result
 * reads as Invalid rather than as a success.
 */
namespace BraveRix
{
    /// <summary>
    /// Nested enums for cross-promotion between a promoted app and a paying app. The payment and
    /// promotion ID enums each hold a single member at 0.
    /// </summary>
    public static class CrossPromotion
    {
        public enum eInAppAction
        {
            Login = 0,
            PlayAllContents = 1,
            Count = 2
        }

        public enum eInAppActionState
        {
            RegistrationPromotionUser = 0,
            CompletePromotionUser = 1,
            CompletePaymentUser = 2
        }

        public enum ePaymentAppID
        {
            DaltaRio = 0
        }

        public enum ePromotionAppID
        {
            WinterSports = 0
        }
    }

    public enum eAppID
    {
        /// <summary>
        /// Invalid at -1 stays outside the 0-based range 0..10 that eAppID_Count (11) bounds.
        /// </summary>
        eAppID_Invalid = -1,
        eAppID_DaltaRio = 0,
        eAppID_HellGate = 1,
        eAppID_HalloWeen = 2,
        eAppID_GunZombie2forGlu = 3,
        eAppID_ZZBforKakao = 4,
        eAppID_ZZBforFaceBook = 5,
        eAppID_Muhansangsa = 6,
        eAppID_WinterSports = 7,
        eAppID_BowlingKing = 8,
        eAppID_DaltaRioForBand = 9,
        eAppID_DaltaRioTaiwan = 10,
        eAppID_Count = 11
    }

    public enum eChattingErrorCode
    {
        Invalid = 0,
        Common_Successed = 1,
        Failed_Unknow = 2,
        Failed_Invalid_Notify_Secretkey = 3,
        Failed_FullUser_In_TargetChannel = 4,
        Failed_Invalid_ChattingServerMgr_Secretkey = 5
    }

    public enum eOSType
    {
        eOSType_Invalid = -1,
        /// <summary>
        /// Android is 0 and iOS is 1 here, the reverse of ePushOSType. Converting between the two
        /// enums by numeric value would swap the platforms.
        /// </summary>
        eOSType_Android = 0,
        eOSType_IOS = 1,
        eOSType_Count = 2
    }

    public enum ePushErrorCode
    {
        ePushErrorCode_Invalid = 0,
        ePushErrorCode_Success = 1,
        ePushErrorCode_MsgIsNull = 2,
        ePushErrorCode_AppIDIsInvalidate = 3,
        ePushErrorCode_PushServiceInfoIsNull = 4,
        ePushErrorCode_ExceptionOccurrence = 5,
        ePushErrorCode_SecretKeyIsInvalidate = 6,
        ePushErrorCode_WebServerNormalOperation = 7,
        ePushErrorCode_AppIsPushServiceNoRun = 8
    }

    public enum ePushOSType
    {
        ePushOSType_Invalid = -1,
        ePushOSType_IOS = 0,
        ePushOSType_Android = 1,
        /// <summary>
        /// Both (2) is its own value, not a bit combination of IOS (0) and Android (1).
        /// </summary>
        ePushOSType_Both = 2,
        ePushOSType_Count = 3
    }

    public enum ePushOnOff
    {
        ePushOnOff_OFF = 0,
        ePushOnOff_ON = 1
    }

    public enum ePushTextID
    {
        ePushTextID_Invalid = -1,
        ePushTextID_ChangeRanking = 0,
        ePushTextID_Count = 1
    }

    /// <summary>
    /// The byte underlying type makes each value one byte wide, so all members must stay within
    /// 0..255.
    /// </summary>
    public enum eServerState : byte
    {
        Closed = 0,
        Running = 1,
        Count = 2
    }

    public enum eServerType : byte
    {
        eServerType_Dev = 0,
        eServerType_Real = 1,
        eServerType_Review = 2,
        eServerType_Count = 3
    }

    public enum eStoreType
    {
        /// <summary>
        /// Invalid at -1 keeps store types 0..6 contiguous below eStoreType_Count (7).
        /// </summary>
        eStoreType_Invalid = -1,
        eStoreType_Android = 0,
        eStoreType_IOS = 1,
        eStoreType_Tstore = 2,
        eStoreType_NaverApp = 3,
        eStoreType_Facebook = 4,
        eStoreType_Amazon = 5,
        eStoreType_Wasabii = 6,
        eStoreType_Count = 7
    }

    public enum eVersionCheckErrorCode
    {
        eVersionCheckErrorCode_Invalid = 0,
        eVersionCheckErrorCode_Common_Successed = 1,
        eVersionCheckErrorCode_Failed_Unknow = 2,
        eVersionCheckErrorCode_Failed_LowClientVersion = 3,
        eVersionCheckErrorCode_Failed_ClosedServer = 4
    }

    public enum eVersionCheckType
    {
        /// <summary>
        /// Invalid at -1 keeps the four check types at 0..3, below eVersionCheckType_Count (4).
        /// </summary>
        eVersionCheckType_Invalid = -1,
        eVersionCheckType_LowVersion = 0,
        eVersionCheckType_NormalVersion = 1,
        eVersionCheckType_HighVersion = 2,
        eVersionCheckType_ReviewVersion = 3,
        eVersionCheckType_Count = 4
    }
}
