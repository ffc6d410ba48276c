/// <summary>
/// Groups constants shared by the social messaging code: JSON field names, request kinds, numeric
/// result codes and overall outcomes.
/// </summary>
public class FacebookCommon
{
	public FacebookCommon ()
	{
	}

#region json key management class
	/// <summary>
	/// TotalPageSize and Total both hold "total", so both keys address the same JSON field.
	/// </summary>
	public class FacebookMsgKey
	{
		public FacebookMsgKey ()
		{
		}

		public const string ResultCode				= "result_code";
		public const string ResultData				= "result_data";
		public const string Message					= "message";
		public const string Id						= "id";
		public const string PostId					= "post_id";
		public const string ProfileImageUrl			= "url";
		public const string Name					= "name";
		public const string Picture					= "picture";
		public const string MemberOfBands			= "members_of_bands";
		public const string BandKey					= "band_key";
		public const string Members					= "members";
		public const string IsAppMemeber			= "is_app_member";
		public const string MessageAllowed			= "message_allowed";
		public const string Bands					= "bands";
		public const string MemberCount				= "member_count";
		public const string IsSchoolBand			= "is_school_band";
		public const string IsGuildBand				= "is_guild_band";
		public const string CoverImageUrl			= "cover_image_url";
		public const string CacheInfo				= "cache_info";
		public const string Complete				= "complete";
		public const string Cached					= "cached";
		public const string Total					= "total";
		public const string PageInfo				= "page_info";
		public const string Page					= "page";
		public const string PageSize				= "page_size";
		public const string TotalPageSize			= "total";
		public const string Data					= "data";
		public const string Installed				= "installed";
		public const string To						= "to";
		public const string Friends					= "friends";
		public const string TaggableFriends			= "taggable_friends";
		public const string Cancelled				= "cancelled";
		public const string Request					= "request";
	}
#endregion

	/// <summary>
	/// Numbering starts at Login = 0 and rises by one per member, so PlayerProfile is 3 and
	/// HasAccessToken is 16.
	/// </summary>
	public enum MsgType
	{
		Login = 0,
		LogOut,

		Profile,
		PlayerProfile,
		BandList,

		AllMemberList,
		MemberList,
		UniqueMemberList,

		WritePost,

		Invitation,

		Message,

		CreateGuild,

		JoiningGuild,
		ApproveBandMember,

		Unregister,

		Disconnect,

		HasAccessToken
	}

	/// <summary>
	/// Values are explicit and unordered. Guild_Duplicate and GuildInvite_BandJoined share 2131, so
	/// they compare equal and converting 2131 to a name can yield either one. Numbers not listed
	/// still cast to ErrorCode without error.
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// An unset ErrorCode field defaults to None, which is kept apart from Success = 1.
		/// </summary>
		None = 0,

		Success = 1,

		Common_InvaildParameter = 3000,
		Common_NotExistsUser = 60100,
		Common_NotBandFriend = 60101,
		Common_NotBandKey = 60200,
		Common_NotBandUser = 60102,
		Common_ServerError = 2300,
		Common_NotGameUser = 60103,
		Common_GameUser = 60104,

		SandBox_FaildeToAccess = 5001,

		Api_Gamelimit = 1001,
		Api_GameMessagelimit = 1002,
		Api_GameCoolTime = 1003,

		Guild_FailedBandList = 2110,
		Guild_Duplicate = 2131,

		GuildInvite_Failed = 2140,
		GuildInvite_NotGuildBand = 2141,
		GuildInvite_BandJoined = 2131,
		GuildInvite_NotAllowedBand = 60701,
		GuildInvite_NotAllowedUser = 60700,

		Chat_Me = 2162,
		Chat_NotAllowedUser = 60300,
		Chat_NotAllowedMessage = 60030,

		Post_NotAllowedBand = 60400,

		Check_NotExposureBand = 2120,

		Certification_Error = 10401,

		Sdk_NetworkError = 20000,
		Sdk_ConnectFailed = 20010,
		Sdk_ConnectTimeOut = 20020,

		Sdk_EmptyResponse = 30010,
		Sdk_ResponseJsonError = 30020,
		Sdk_NoResultCodeError = 30030,
		Sdk_UnknownError = 4000,
		Sdk_NotCertificationActivity = 41010,
		Sdk_CertificationFailed = 41020,
		Sdk_NotInstallBand = 40040,
	}

	/// <summary>
	/// Success is 0, so an unset value of this type reads as Success. Failed is 1 and LoginCancel
	/// is 2.
	/// </summary>
	public enum MsgResutType
	{
		Success = 0,
        
		Failed,
        
		LoginCancel,
	}
}
