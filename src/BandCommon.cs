using UnityEngine;


/// <summary>
/// Keys, error codes and message kinds shared by the BAND calls and callbacks.
/// </summary>
public class BandCommon{

	/// <summary>
	/// JSON 메시지 Key값
	/// </summary>
	public class BandMsgKey
	{
		/// <summary>
		/// result_code holds a value from ErrorCode.
		/// </summary>
		public const string ResultCode 				=	"result_code";
		public const string ResultData 				=	"result_data";
		public const string Message 				=	"message";
		
		public const string UserKey 				=	"user_key";
		public const string ProfileImageUrl 		=	"profile_image_url";
		public const string Name 					=	"name";
		
		public const string MemberOfBands			=	"members_of_bands";
		public const string BandKey					=	"band_key";
		public const string Members					=	"members";
		public const string IsAppMemeber			=	"is_app_member";
		public const string MessageAllowed			=	"message_allowed";
		
		public const string Bands					=	"bands";
		
		public const string MemberCount				=	"member_count";
		public const string IsSchoolBand			=	"is_school_band";
		public const string IsGuildBand				=	"is_guild_band";
		public const string CoverImageUrl			=	"cover_image_url";
		
		public const string CacheInfo				=	"cache_info";
		public const string Complete				=	"complete";
		public const string Cached					=	"cached";
		public const string Total					=	"total";
		public const string PageInfo				=	"page_info";
		public const string Page					=	"page";
		public const string PageSize				=	"page_size";
		/// <summary>
		/// Same key text as Total.
		/// </summary>
		public const string TotalPageSize			= 	"total";	
	}
	
	/// <summary>
	/// 에러코드
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// Code values come from the BAND service and SDK, so they must not be renumbered.
		/// </summary>
		None									=	0,	//None
		Success 								=	1,	//성공
		Common_InvaildParameter					=	3000,	//Invaild한 파라미터값
		Common_NotExistsUser					=	60100,	//해당 user_key의 user가 존재하지 않음
		Common_NotBandFriend					=	60101,	//BAND에 가입하지 않은 사람의 user_key로 조회	
		Common_NotBandKey						=	60200,	//해당 band_key의 BAND가 존재하지 않음	
		Common_NotBandUser						=	60102,	//BAND에 가입되지 않은 사람의 user_key
		Common_ServerError						=	2300,	//서버 에러
		Common_NotGameUser						=	60103,	//NotGameUser : 해당 user는 게임을 시작하지 않은 user임.
		Common_GameUser							=	60104,	//GameUser : 해당 user는 게임을 시작 user임
		
		SandBox_FaildeToAccess					=	5001,	//Failed To Access : Sandbox에서 허용되지 않은 user가 접근하는 경우
		
		Api_Gamelimit							=	1001,	//Call Limit : 호출 제한 횟수 초과
		Api_GameMessagelimit					=	1002,	//메세지발송 제한 횟수 초과
		Api_GameCoolTime						=	1003,	//메세지발송 제한 시간(대기 시간)
		
		Guild_FailedBandList					=	2110,	//Failed to load bandlist
		Guild_Duplicate							=	2131,	//Creation of similar BAND is prohibited while a BAND is under approval process
		
		GuildInvite_Failed						=	2140, //Failed to send guild BAND invitation
		GuildInvite_NotGuildBand				=	2141, // Only regular members of guild BAND can invite.
		GuildInvite_BandJoined					=	2131, // You are already joined : WE did not catch in the documents
		GuildInvite_NotAllowedBand				=	60701, // BAND to be invited does not allow the requested invitation.
		GuildInvite_NotAllowedUser				=	60700, // The requested user is not currently receiving invitations.
		
		Chat_Me									=	2162, //Chatting send fail - It's your chatting!
		Chat_NotAllowedUser						=	60300, //All group chatting sending request(Notify all) is failed. – User setting is off
		Chat_NotAllowedMessage					=	60030, //Message sending is failed
		
		Post_NotAllowedBand						=	60400, //Sending a post fails if the respective BAND does not allow posting
		
		Check_NotExposureBand					=	2120, // 조사할 BAND 유형에 BAND가 개설되지 않은 상태
		
		Certification_Error						=	10401, //BAND와 연동하려는 중에 연동 되지 않을 경우(최초연동 확인하는 방법: bandAPI.getApiKey().length() 가 비어있을경우 Not Certification 이다.)
		
		/// <summary>
		/// Codes from 20000 upward and 4000 come from the SDK on the device rather than from the
		/// server.
		/// </summary>
		Sdk_NetworkError						=	20000, // 네트워크 장애
		Sdk_ConnectFailed						=	20010, // 서버와 연결 실패
		Sdk_ConnectTimeOut						=	20020, // 서버와 연결 시간을 초과
		Sdk_EmptyResponse						=	30010, // 결과 값이 비어있음
		Sdk_ResponseJsonError					=	30020, // 잘못된 결과 값
		Sdk_NoResultCodeError					=	30030, // 잘못된 결과 값
		Sdk_UnknownError						=	4000, // 알수 없는 에러
		Sdk_NotCertificationActivity			=	41010, // 연동 Activity 실행실패
		Sdk_CertificationFailed					=	41020, // 연동 실패
		Sdk_NotInstallBand						=	40040, // BAND 미설치
	}
	
	/// <summary>
	/// 전송 메시지 타입
	/// </summary>
	public enum MsgType
	{
		/// <summary>
		/// Each kind is paired with a Success or Failed callback in BandListener; Login also has
		/// LoginCancel.
		/// </summary>
		Login,				//로그인		
		LogOut,				//로그아웃
		Profile, 			//프로필 조회		
		PlayerProfile,
		BandList,			//밴드 목록 조회		
		AllMemberList,		//밴드 멤버 전체 조회		
		MemberList,			//밴드 멤버 목록 조회(페이지 지원.)		
		UniqueMemberList,	//밴드 전용 멤버 조회		
		WritePost,			//게시글 작성		
		Invitation,			//가입 초대		
		Message,			//채팅 메세지 전송		
		CreateGuild,		//길드 밴드 신청 생성		
		JoiningGuild,		//존재하는 길드 밴드에 가입 신청
		ApproveBandMember,
		Unregister,
		Disconnect,
		HasAccessToken,
	}
	
	/// <summary>
	/// 로그인 결과
	/// </summary>
	public enum MsgResutType
	{
		Success,		//성공
		Failed,			//실패
		LoginCancel,	//로그인 취소
	}
}
