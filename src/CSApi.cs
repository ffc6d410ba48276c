/*
 * Sends game actions to a web server as a single queue of HTTP requests, one request at a time, on
 * a shared singleton. Each public method builds a parameter dictionary and passes it to Request,
 * which queues a RequestInfo. NextRequest starts the next one only when none is in flight.
 * RequestNow either replays a stored response or POSTs the JSON-serialized, encrypted parameters
 * to the base URL joined with that API's path. CallbackLoadComplete decrypts the reply and hands
 * it to Response, which shows error popups, calls the caller's callback, stores successful replies
 * in the ApiInfo for replay, then clears the current request and moves on. The base URL, the
 * per-API table and the in-flight/queued state are instance fields shared by every call.
 */
using System.Collections.Generic;
using DaltaRio;

public class CSApi 
{
	#region ### var ###

	/// <summary>
	/// Sent as "LanguageCode" only by PlatformLogin, through the LanguageCode property.
	/// </summary>
	const string default_language_code = "tw";
	
	/// <summary>
	/// Base URL set at construction and restored by InitBaseUrl. ServerIP returns this constant
	/// even after SetBaseUrl has switched m_baseUrl to another host.
	/// </summary>
	const string start_server_url = "http://login.server.example";

	/// <summary>
	/// Endpoint paths are relative and get joined to m_baseUrl by MakeURLFromBaseURL when a request
	/// is sent. Most are bound to an ApiType in RegisterApis.
	/// </summary>
	const string url_VersionCheck				= "VersionCheck.aspx";				// 버전 체크
	const string url_ResourceVersionCheck		= "ResourceVersionCheck.aspx";		// 리소스 버전 체크
	const string url_PlatformLogin				= "PlatformLogin.aspx";				// 플랫폼 로그인
	const string url_GameLogin					= "GameLogin.aspx";					// 게임 로그인
	const string url_FreeList					= "FreeTicket.aspx";				// 보급품 리스트
	const string url_ServiceData				= "ServiceData.aspx";				// 서비스 데이터
	const string url_LoadFriendInfo				= "FriendsInfo.aspx";				// 프랜드 정보
	const string url_SportsView					= "SportsView.aspx";				// 종목별 화면
	const string url_StartGame					= "StartGame.aspx";					// 게임 시작
	const string url_FinishGame					= "FinishGame.aspx";				// 게임 종료
	const string url_BuyFinalMatchItem			= "BuyFinalMatchItem.aspx";			// 결승전 아이템 구매
	const string url_CharBuy					= "BuyChar.aspx";					// 캐릭터 구매
	const string url_ChooseChar					= "ChooseChar.aspx";				// 캐릭터 선택
	const string url_LevelupChar				= "LevelupChar.aspx";				// 캐릭터 레벨업
	const string url_BuyEquip					= "BuyEquip.aspx";					// 장비 구매
	const string url_ChooseEquip				= "ChooseEquip.aspx";				// 장비 선택
	const string url_RepairEquip				= "RepairEquip.aspx";				// 장비 수리
	const string url_RestoreEquip				= "RestoreEquip.aspx";				// 장비 수복
	const string url_LevelupEquip				= "LevelupEquip.aspx";				// 장비 레벨업
	const string url_SendStamina				= "SendStamina.aspx";				// 스태미나 보내기
	const string url_ReceiveStaminaOnOff		= "ReceiveStaminaOnOff.aspx";		// 스태미나 받기 온오프
	const string url_OpenProfileOnOff			= "OpenProfileOnOff.aspx";			// 프로필 공개 온오프
	const string url_LeaveGame					= "LeaveGame.aspx";					// 나가기
	const string url_BuyStamina					= "BuyStamina.aspx";				// 스태미나 구매
	const string url_BuyGameMoney				= "BuyGameMoney.aspx";				// 게임머니 구매
	const string url_BuyMaxStamina				= "BuyMaxStamina.aspx";				// max 스태미나 구매
	const string url_SendGift					= "SendGift.aspx";					// 선물 보내기
	const string url_ReceiveGift				= "ReceiveGift.aspx";				// 선물 받기
	const string url_BoastToFriend				= "BoastToFriend.aspx";				// 자뻑하기
	const string url_Profile					= "Profile.aspx";					// 프로필 불러오기
	const string url_GainGameMoneySocialPet		= "GainGameMoneySocialPet.aspx";	// 소셜 펫에 경험치 주기
	const string url_LevUpSocialPet				= "LevUpSocialPet.aspx";			// 소셜 펫 레벨업 하기
	const string url_FriendEventRank			= "FriendEventRank.aspx";			// 소셜 펫 친구 랭킹
	const string url_Review						= "Review.aspx";					// 사용후기
	const string url_SelectGiftPointBox			= "SelectGiftPointBox.aspx";		// 기프트 박스 포인트 선물상자 선택
	const string url_Giftboxlist				= "GiftBoxList.aspx";				// 기프트 박스 리스트
	const string url_BuyRandBuff				= "BuyRandBuff.aspx";				// 랜덤 버프 구매
	const string url_CheckReceiveStaminaOnOff	= "CheckReceiveStaminaOnOff.aspx";	// 스테미나 수신자 확인
	const string url_BuyGacha					= "BuyGacha.aspx";					// 가챠 구매
	const string url_SellChar					= "SellChar.aspx";					// 캐릭터 판매
	const string url_SellEquip					= "SellEquip.aspx";					// 장비 판매
	const string url_Collection					= "Collection.aspx";				// 콜렉션
	const string url_BuyCashInfo				= "BuyCashInfo.aspx";				// 캐쉬 상품 정보
	const string url_JoinBand					= "JoinBand.aspx";					// 밴드 가입
	const string url_ChangeMyBand				= "ChangeMyBand.aspx";				// 밴드 옮기기
	const string url_BandMessage				= "BandMessage.aspx";				// 밴드 가입 메세지 가져오기
	const string url_CheckBandSocialMessage		= "CheckBandSocialMessage.aspx";	// 밴드 관련 메지지 확인하기
	const string url_CharTraining				= "CharTraining.aspx";				// 캐릭터 사육하기
	const string url_EquipTraining				= "EquipTraining.aspx";				// 장비 사육하기
	const string url_CheckFriendInvitation		= "CheckFriendInvitation.aspx";		// 친구초대 대상자 체크
	const string url_InviteFriend				= "InviteFriend.aspx";				// 친구초대
	const string url_LevelUpPassiveBuff			= "LevelupPassiveBuff.aspx";		// 패시브 버프 레벨업
	const string url_BuySuperItem				= "BuySuperItem.aspx";				// 슈퍼 아이템 구매
	const string url_GiftBoxChoice				= "GiftBoxChoice.aspx";				// 기프트 박스 종이짝기
	const string url_MyBandLastWeekRanking		= "MyBandLastWeekRanking.aspx";		// 소속 밴드 지난주 랭킹
	const string url_SolteLorBandRaking			= "SolteLorBandRanking.aspx";		// 왕구슬 밴드 랭킹
	const string url_SolteLorBandMemberRaking	= "SolteLorBandMemberRanking.aspx";	// 왕구슬 밴드 멤버 랭킹
	const string url_LikeFaceBook				= "LikeFaceBook.aspx";				// 페이스북에 좋아요 버튼 누르기	
	const string url_EventThanksgiving			= "AttendSeason.aspx";				// 시즌제 출석
	const string url_EventChristmas				= "BuyChristmasGacha.aspx";			// 크리스마스 가챠
	/// <summary>
	/// This path and the next two are never bound to an ApiType in RegisterApis. The two BuyCash
	/// paths are resolved against the base URL in SetBaseUrl and given to InAppManager instead.
	/// </summary>
	const string url_BuyCashPreset              = "BuyCashPreset.aspx";             // 캐시 상품 선물
    const string url_BuyCash_Step1              = "BuyCash_Step1.aspx";             // 캐시 상품 구매
    const string url_BuyCash_Final              = "BuyCash_Final.aspx";             // 캐시 상품 구매
	const string url_EventRank					= "EventRank.aspx";					// 이벤트용 랭킹
	const string url_UseCoupon					= "UseCoupon.aspx";					// 쿠폰적용
	const string url_ReceiveChallengeOnOff		= "ReceiveChallengeOnOff.aspx";		// 배틀 받기 온오프
	const string url_ChallengeList				= "ChallengeList.aspx";				// 배틀 보낸 리스트 가져오기
	const string url_ReceiveChallengeList		= "ReceiveChallengeList.aspx";		// 배틀 받은 리스트 가져오기
	const string url_CheckSendChallenge			= "CheckSendChallenge.aspx";		// 배틀 이미 보냈나 체크하기
	const string url_CheckReceiveChallengeOnOff	= "CheckReceiveChallengeOnOff.aspx";// 배틀 수신자 확인
	const string url_LeagueRank					= "LeagueRank.aspx";				// 리그 랭킹
	const string url_LeagueRankFBLink			= "LeagueRankFBLink.aspx";			// 리그 랭킹 페북 링크하기
	
	/// <summary>
	/// Must be non-null before any relative path is resolved, because MakeURLFromBaseURL calls
	/// TrimEnd on it. The constructor sets it through InitBaseUrl before anything else runs.
	/// </summary>
	string m_baseUrl = null;
	
	/// <summary>
	/// Per-ApiType endpoint, replay window and last successful reply, filled once by RegisterApis.
	/// RequestNow, GetUrl and Response index it directly, so every type passed to Request must be
	/// registered or the lookup throws KeyNotFoundException.
	/// </summary>
	Dictionary<ApiType, ApiInfo> m_dictApiInfos = new Dictionary<ApiType, ApiInfo>();
	
	/// <summary>
	/// The request now being sent or replayed. While it is non-null, NextRequest starts nothing
	/// new, so at most one HTTP call is outstanding. Response and StopAll reset it to null.
	/// </summary>
	RequestInfo m_currentRequestInfo = null;
	/// <summary>
	/// FIFO of requests waiting behind m_currentRequestInfo. Request always enqueues first, even
	/// when idle, so requests go out in call order.
	/// </summary>
	Queue<RequestInfo> m_qRequestInfos = new Queue<RequestInfo>();

	/// <summary>
	/// Created lazily by Instance. The constructor is public, so other instances with their own
	/// queue can still be made, but Instance always returns this one.
	/// </summary>
	static CSApi m_instance = null;

	#endregion






	#region ### static ###

	/// <summary>
	/// Builds the shared instance on first access, which also runs InitBaseUrl and RegisterApis,
	/// and returns the same object on every later access.
	/// </summary>
	public static CSApi Instance
	{
		get
		{
			if ( m_instance == null )
			{
				m_instance = new CSApi();
			}
			return m_instance;
		}
	}

	#endregion
	
	
	
	
	#region ### Public ###
	
	#region ### ServerIP ###
	/// <summary>
	/// Reports the starting server URL, not the current m_baseUrl.
	/// </summary>
	public string ServerIP
	{
		get
		{
			return start_server_url;
		}
	}
	#endregion
	
	/// <summary>
	/// Order matters: InitBaseUrl sets m_baseUrl and pushes the purchase URLs to InAppManager
	/// before RegisterApis fills the table. Constructing this object therefore also touches
	/// InAppManager.Instance.
	/// </summary>
	public CSApi()
	{
		InitBaseUrl();
		
		RegisterApis();
	}
	
	/// <summary>
	/// Changes the host for every later send, including requests already queued, because GetUrl
	/// resolves the URL in RequestNow rather than at enqueue time. The two purchase URLs are
	/// rebuilt from the new base and passed to InAppManager right away. A request already in flight
	/// keeps the URL it was sent to.
	/// </summary>
	public void SetBaseUrl( string url )
	{
		m_baseUrl = url;
			
		// 결제 정보 URL 변경
		InAppManager.Instance.SetURL( MakeURLFromBaseURL( url_BuyCash_Step1 ), MakeURLFromBaseURL( url_BuyCash_Final ) );
	}
	
	/// <summary>
	/// Restores the starting base URL, re-running the InAppManager update in SetBaseUrl.
	/// </summary>
	public void InitBaseUrl()
	{
		SetBaseUrl( start_server_url );
	}

	/// <summary>
	/// Drops every queued request and forgets the current one, so none of their callbacks will be
	/// invoked through Response's callback path. A network call already started still completes.
	/// Its Response sees no current request, skips the callback and just calls NextRequest.
	/// </summary>
	public void StopAll()
	{
		m_currentRequestInfo = null;
		m_qRequestInfos.Clear();
	}
	
	/// <summary>
	/// Sent without PlatformToken: it carries the client version, the store type as an int and the
	/// UID passed in, not the one in LoginInfo.
	/// </summary>
	public void VersionCheck( int clientVersion, string uid, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "clientversion", clientVersion );
		dictParam.Add( "StoreType", (int)StoreType );
		dictParam.Add( "UID", uid );
		Request( ApiType.VersionCheck, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Like VersionCheck, this needs no login state: only the resource version and store type are
	/// sent.
	/// </summary>
	public void ResourceVersionCheck( int resourceVersion, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add("resourceversion", resourceVersion );
		dictParam.Add( "StoreType", (int)StoreType );
		Request( ApiType.ResourceVersionCheck, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Reads PlatformTOKEN and UID from AccountManager.Instance.LoginInfo at call time, as nearly
	/// every method below does. The login data must therefore be in place before the call, and
	/// later changes to it do not alter a request that is already queued.
	/// </summary>
	public void FreeList( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add("UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.FreeList, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Same token-and-UID body as FreeList, sent to the ServiceData endpoint.
	/// </summary>
	public void ServiceData( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add("UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.ServiceData, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Takes the UID as an argument instead of reading LoginInfo. It also sends name, store type,
	/// language code and profile URL, and no token.
	/// </summary>
	public void PlatformLogin( string uid, string name, string profileURL, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "UID", uid );
		dictParam.Add( "Name", name );
		dictParam.Add( "StoreType", (int)StoreType );
		dictParam.Add( "LanguageCode", LanguageCode );
		dictParam.Add( "ProfileURL", profileURL );
		Request( ApiType.PlatformLogin, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Uses the token and UID already in LoginInfo, so PlatformLogin's result must have been stored
	/// there first by the caller.
	/// </summary>
	public void GameLogin( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add("UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.GameLogin, dictParam, responseCallback );
	}

	/// <summary>
	/// A null array leaves out the "Friends" key. An empty array sends an empty list. The array is
	/// copied into a new List before being added.
	/// </summary>
	public void LoadFriendInfo( string[] friendUIDs, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		if( friendUIDs != null )
		{
			List<string> qFriendUIDs = new List<string>( friendUIDs );
			dictParam.Add( "Friends", qFriendUIDs );
		}
		Request( ApiType.LoadFriendInfo, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Sends only token and UID.
	/// </summary>
	public void SportsView( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.SportsView, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The game enum is sent as its int value under "SportsType". The two challenge keys are added
	/// only when GameData is in Challenge mode and ChallengeManager's play type is NewChallenge or
	/// ReChallenge; both values are read from ChallengeManager at call time.
	/// </summary>
	public void StartGame( CommonDefine.Game game, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "SportsType", (int)game );
		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
		{
			if (ChallengeManager.Instance.PlayChallengeType == CommonDefine.ChallengeType.NewChallenge || ChallengeManager.Instance.PlayChallengeType == CommonDefine.ChallengeType.ReChallenge)
			{
				dictParam.Add( "v15", true );
				dictParam.Add( "b63", ChallengeManager.Instance.SelectChallengeUID );
			}
		}

		Request( ApiType.StartGame, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Every argument is added under a fixed key, so the server receives all thirteen fields on
	/// every call. The bool goes in as a JSON boolean and mercenaryUID is passed through as given.
	/// </summary>
	public void FinishGame( int gameToken, CommonDefine.Game game, int score, int addExp, int gameMoney,
							bool isUsedFriendMercenary, string mercenaryUID,
							int eventItemOffset0, int eventItemOffset1, int eventItemOffset2, int eventItemOffset3,
							ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "b33", gameToken );
		dictParam.Add( "SportsType", (int)game );
		dictParam.Add( "a13", score );
		dictParam.Add( "a04", addExp );
		dictParam.Add( "a09", gameMoney );
		dictParam.Add( "v06", isUsedFriendMercenary );
		dictParam.Add( "b36", mercenaryUID );
		dictParam.Add( "ev51", eventItemOffset0 );
		dictParam.Add( "a71", eventItemOffset1 );
		dictParam.Add( "a72", eventItemOffset2 );
		dictParam.Add( "a73", eventItemOffset3 );
		Request( ApiType.FinishGame, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Shares FinishGame's base fields and endpoint. For NewChallenge or ReChallenge it adds type,
	/// target UID, bonus score and key. For Accept it adds type, challenge ID and target UID. Any
	/// other type adds no challenge fields, so bonusScore and challengeKey are sent only in the
	/// first case.
	/// </summary>
	public void FinishGameChallenge( int gameToken, CommonDefine.Game game, int score, int bonusScore, int addExp, int gameMoney, string[] friendUIDs,
									 bool isUsedFriendMercenary, string mercenaryUID, 
									 int eventItemOffset0, int eventItemOffset1, int eventItemOffset2, int eventItemOffset3,
									 CommonDefine.ChallengeType challengeType, int challengeId, string challengeTargetUID, int challengeKey, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "b33", gameToken );
		dictParam.Add( "SportsType", (int)game );
		dictParam.Add( "a13", score );
		dictParam.Add( "a04", addExp );
		dictParam.Add( "a09", gameMoney );
		dictParam.Add( "v06", isUsedFriendMercenary );
		dictParam.Add( "b36", mercenaryUID );
		dictParam.Add( "ev51", eventItemOffset0 );
		dictParam.Add( "a71", eventItemOffset1 );
		dictParam.Add( "a72", eventItemOffset2 );
		dictParam.Add( "a73", eventItemOffset3 );
		if (challengeType == CommonDefine.ChallengeType.NewChallenge || challengeType == CommonDefine.ChallengeType.ReChallenge)
		{
			dictParam.Add( "b62", (int)challengeType );
			dictParam.Add( "b63", challengeTargetUID );
			dictParam.Add( "b93", bonusScore );
			dictParam.Add( "b94", challengeKey );
		}
		else if (challengeType == CommonDefine.ChallengeType.Accept)
		{
			dictParam.Add( "b62", (int)challengeType );
			dictParam.Add( "b65", challengeId );
			dictParam.Add( "b63", challengeTargetUID );
		}

		// friendUIDs must not be null, since the List constructor throws ArgumentNullException on
		// null. An empty array leaves out "x01" entirely.
		List<string> friendList = new List<string>(friendUIDs);
		if (friendList.Count > 0)
		{
			dictParam.Add( "x01", friendList );
		}
		Request( ApiType.FinishGame, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The cost type enum is sent as its int value under "a78".
	/// </summary>
	public void BuyFinalMatchItem( CommonDefine.CostType costType, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a78", (int)costType );
		Request( ApiType.BuyFinalMatchItem, dictParam, responseCallback );
	}
	
	/// <summary>
	/// BuyChar and BuyEquip send the same two fields ("StoreIndex" and the condition type as an int
	/// under "a81") and differ only in endpoint.
	/// </summary>
	public void BuyChar( int storeIndex, CommonDefine.ConditionCheckType conditionType, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "StoreIndex", storeIndex );
		dictParam.Add( "a81", (int)conditionType );
		Request( ApiType.BuyChar, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Character IDs travel under "a40" here and in LevUpChar, SellChar and CharTraining.
	/// </summary>
	public void ChooseChar( int characterID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a40", characterID );
		Request( ApiType.ChooseChar, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The training action enum is sent as its int value next to the character ID.
	/// </summary>
	public void LevUpChar( int characterID, CommonDefine.TrainingAction trainingAction, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a40", characterID );
		dictParam.Add( "TrainingAction", (int)trainingAction );
		Request( ApiType.LevelupChar, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Same body shape as BuyChar, posted to the equipment endpoint.
	/// </summary>
	public void BuyEquip( int storeIndex, CommonDefine.ConditionCheckType conditionType, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "StoreIndex", storeIndex );
		dictParam.Add( "a81", (int)conditionType );
		Request( ApiType.BuyEquip, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Equipment IDs travel under "a49" here and in RepairEquip, LevUpEquip, SellEquip and
	/// EquipTraining.
	/// </summary>
	public void ChooseEquip( int equipID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a49", equipID );
		Request( ApiType.ChooseEquip, dictParam, responseCallback );
	}
	
	public void RepairEquip( int equipID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a49", equipID );
		Request( ApiType.RepairEquip, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Takes no equipment ID; only token and UID are posted.
	/// </summary>
	public void RestoreEquip( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.RestoreEquip, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Mirrors LevUpChar, with the equipment ID under "a49".
	/// </summary>
	public void LevUpEquip( int equipID, CommonDefine.TrainingAction trainingAction, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a49", equipID );
		dictParam.Add( "TrainingAction", (int)trainingAction );
		Request( ApiType.LevelupEquip, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The recipient is sent under "ToUID", the same key used by SendGift, BoastToFriend, Profile
	/// and the On/Off checks.
	/// </summary>
	public void SendStamina( string ToUID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", ToUID );
		Request( ApiType.SendStamina, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The flag is sent as a JSON boolean under "v04".
	/// </summary>
	public void ReceiveStaminaOnOff( bool isReceiveStamina, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "v04", isReceiveStamina );
		Request( ApiType.ReceiveStaminaOnOff, dictParam, responseCallback );
	}
	
	public void ReceiveFacebookOnOff( bool isReceiveFacebook, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "v04", isReceiveFacebook );
	}
	
	/// <summary>
	/// The flag is sent as a JSON boolean under "v05".
	/// </summary>
	public void OpenProfileOnOff( bool isOepnProfile, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "v05", isOepnProfile );
		Request( ApiType.OpenProfileOnOff, dictParam, responseCallback );
	}

	/// <summary>
	/// Sends only token and UID.
	/// </summary>
	public void LeaveGame( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.LeaveGame, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The store product ID string is sent as given under "ProductID". BuyGameMoney uses the same
	/// key.
	/// </summary>
	public void BuyStamina( string productId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ProductID", productId );
		Request( ApiType.BuyStamina, dictParam, responseCallback );
	}
	
	public void BuyGameMoney( string productId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ProductID", productId );
		Request( ApiType.BuyGameMoney, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Sends only token and UID.
	/// </summary>
	public void BuyMaxStamina( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.BuyMaxStamina, dictParam, responseCallback );
	}
	
	public void SendGift( string ToUID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", ToUID );
		Request( ApiType.SendGift, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The gift ID is sent under "a53".
	/// </summary>
	public void ReceiveGift( int giftId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a53", giftId );
		Request( ApiType.ReceiveGift, dictParam, responseCallback );
	}
	
	public void BoastToFriend( string ToUID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", ToUID );
		Request( ApiType.BoastToFriend, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The caller's own UID goes under "UID" and the profile being viewed under "ToUID".
	/// </summary>
	public void Profile( string uid, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", uid );
		Request( ApiType.Profile, dictParam, responseCallback );
	}
	
	/// <summary>
	/// This and the following token-only methods differ only in the ApiType, and so in the endpoint
	/// and replay window.
	/// </summary>
	public void GainGameMoneySocialPet( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.GainGameMoneySocialPet, dictParam, responseCallback );
	}
	
	public void LevUpSocialPet( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.LevUpSocialPet, dictParam, responseCallback );
	}
	
	public void FriendEventRank( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.FriendEventRank, dictParam, responseCallback );
	}
	
	public void Review( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.Review, dictParam, responseCallback );
	}
	
	public void GiftBoxList( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.GiftBoxList, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The game enum is sent as its int value under "SportsType". randBuffId is not added to the
	/// body.
	/// </summary>
	public void BuyRandBuff( CommonDefine.Game game, int randBuffId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "SportsType", (int)game );
		Request( ApiType.BuyRandBuff, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Registered with a 2.5 second replay window. The window is tracked per ApiType, not per
	/// ToUID, so a second check within it for another recipient gets the stored reply.
	/// </summary>
	public void CheckReceiveStaminaOnOff( string ToUID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", ToUID );
		Request( ApiType.CheckReceiveStaminaOnOff, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The gacha type goes as an int under "b66" and the free flag as a boolean under "IsUseFree".
	/// </summary>
	public void BuyGacha( CommonDefine.GachaType gachaType, bool isFree, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "b66", (int)gachaType );
		dictParam.Add( "IsUseFree", isFree );
		Request( ApiType.BuyGacha, dictParam, responseCallback );
	}
	
	public void SellChar( int charId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a40", charId );
		Request( ApiType.SellChar, dictParam, responseCallback );
	}
	
	public void SellEquip( int equipId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a49", equipId );
		Request( ApiType.SellEquip, dictParam, responseCallback );
	}

	/// <summary>
	/// Sends only token and UID.
	/// </summary>
	public void Collection( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.Collection, dictParam, responseCallback );
	}
	
	public void BuyCashInfo( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.BuyCashInfo, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Band details are nested as a second dictionary under "BandInfo", so the serialized JSON has
	/// an object inside the body rather than flat keys.
	/// </summary>
	public void JoinBand( string bandKey, string bandName, CommonDefine.BandCategory bandCategory, bool isSchoolBand, bool isGuildBand, int memberCount, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );

		Dictionary<string, object> dictBandInfo = new Dictionary<string, object>();
		dictBandInfo.Add( "BandKey", bandKey );
		dictBandInfo.Add( "BandAlias", bandName );
		dictBandInfo.Add( "BandCategory", (int)bandCategory );
		dictBandInfo.Add( "BandIsSchool", isSchoolBand );
		dictBandInfo.Add( "BandIsGuild", isGuildBand );
		dictBandInfo.Add( "BandMemberCount", memberCount );
		dictParam.Add( "BandInfo", dictBandInfo );

		Request( ApiType.JoinBand, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Same nested "BandInfo" body as JoinBand, posted to the change endpoint.
	/// </summary>
	public void ChangeMyBand( string bandKey, string bandName, CommonDefine.BandCategory bandCategory, bool isSchoolBand, bool isGuildBand, int memberCount, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );

		Dictionary<string, object> dictBandInfo = new Dictionary<string, object>();
		dictBandInfo.Add( "BandKey", bandKey );
		dictBandInfo.Add( "BandAlias", bandName );
		dictBandInfo.Add( "BandCategory", (int)bandCategory );
		dictBandInfo.Add( "BandIsSchool", isSchoolBand );
		dictBandInfo.Add( "BandIsGuild", isGuildBand );
		dictBandInfo.Add( "BandMemberCount", memberCount );
		dictParam.Add( "BandInfo", dictBandInfo );

		Request( ApiType.ChangeMyBand, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The band key goes at the top level here, not inside a BandInfo object.
	/// </summary>
	public void BandMessage( string bandKey, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "BandKey", bandKey );
		Request( ApiType.BandMessage, dictParam, responseCallback );
	}

	public void CheckBandSocialMessage( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.CheckBandSocialMessage, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Character training uses the same "a40" ID key as the other character calls.
	/// </summary>
	public void CharTraining( int charId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a40", charId );
		Request( ApiType.CharTraining, dictParam, responseCallback );
	}

	/// <summary>
	/// Equipment training uses the same "a49" ID key as the other equipment calls.
	/// </summary>
	public void EquipTraining( int equipId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "a49", equipId );
		Request( ApiType.EquipTraining, dictParam, responseCallback );
	}
	
	/// <summary>
	/// friendUid must be non-null, or the List constructor throws before anything is queued. The
	/// list, even if empty, is sent under "ToUID".
	/// </summary>
	public void InviteFriend( string[] friendUid, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		List<string> qFriendUIDs = new List<string>( friendUid );
		dictParam.Add( "ToUID", qFriendUIDs );
		Request( ApiType.InviteFriend, dictParam, responseCallback );
	}
	
	/// <summary>
	/// sportsType is passed as a plain int, unlike the methods that take the game enum. The buff
	/// type enum is sent as its int value.
	/// </summary>
	public void LevelUpPassiveBuff( CommonDefine.PassiveBuffType passiveBuffType, int sportsType, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "SportsType", sportsType );
		dictParam.Add( "PassiveBuffID", (int)passiveBuffType );
		Request( ApiType.LevelUpPassiveBuff, dictParam, responseCallback );
	}
	
	public void BuySuperItem( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.BuySuperItem, dictParam, responseCallback );
	}

	public void GiftBoxChoice( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.GiftBoxChoice, dictParam, responseCallback );
	}

	/// <summary>
	/// Sends only token and UID.
	/// </summary>
	public void MyBandLastWeekRanking( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.MyBandLastWeekRanking, dictParam, responseCallback );
	}
	
	public void SolteLorBandRanking( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.SolteLorBandRanking, dictParam, responseCallback );
	}

	/// <summary>
	/// Posts through the EventRank registration, not the SolteLorBandMemberRanking one, adding a
	/// fixed "ev49" value of 7 to the body.
	/// </summary>
	public void SolteLorBandMemberRanking( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ev49", 7 );
		Request( ApiType.EventRank, dictParam, responseCallback );
	}
	
	public void LikeFaceBook( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.LikeFaceBook, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Goes to the path held in url_EventThanksgiving via the EventThanksgiving type.
	/// </summary>
	public void Thanksgiving( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.EventThanksgiving, dictParam, responseCallback );
	}

	public void Christmas( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.EventChristmas, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The purchase type goes as an int, and the target UID is taken from the argument rather than
	/// LoginInfo.
	/// </summary>
	public void BuyCashPreset( string uid, CommonDefine.PurchaseType purchaseType, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "PurchaseType", (int)purchaseType );
		dictParam.Add( "ToUID", uid );
		Request( ApiType.BuyCashPreset, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The code is sent under the lowercase key "couponcode".
	/// </summary>
	public void SendCouponCode( string couponCode, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "couponcode", couponCode );
		Request( ApiType.UseCoupon, dictParam, responseCallback );
	}

	/// <summary>
	/// The challenge ID uses "b65", the same key FinishGameChallenge uses for Accept.
	/// </summary>
	public void CheckSendChallenge( int challengeId, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "b65", challengeId );
		Request( ApiType.CheckSendChallenge, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Registered with a 2.5 second replay window shared by all recipients, as with
	/// CheckReceiveStaminaOnOff.
	/// </summary>
	public void CheckReceiveChallengeOnOff( string ToUID, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "ToUID", ToUID );
		Request( ApiType.CheckReceiveChallengeOnOff, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The flag is sent as a JSON boolean under "v11".
	/// </summary>
	public void ReceiveChallengeOnOff( bool isReceiveChallenge, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "v11", isReceiveChallenge );
		Request( ApiType.ReceiveChallengeOnOff, dictParam, responseCallback );
	}
	
	/// <summary>
	/// Registered with a 2.5 second replay window, so repeated calls inside it receive the previous
	/// successful list without a network call.
	/// </summary>
	public void ChallengeList(  ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.ChallengeList, dictParam, responseCallback );
	}
	
	public void ReceiveChallengeList(  ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.ReceiveChallengeList, dictParam, responseCallback );
	}

	/// <summary>
	/// Also replayed for 2.5 seconds after a successful reply.
	/// </summary>
	public void LeagueRank( ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		Request( ApiType.LeagueRank, dictParam, responseCallback );
	}
	
	/// <summary>
	/// The flag goes under "v08". Because of the 2.5 second window, a second call with the opposite
	/// flag inside that time gets the earlier reply without being sent.
	/// </summary>
	public void LeagueRankFBLink( bool isFacebookLink, ResponseCallback responseCallback )
	{
		Dictionary<string, object> dictParam = new Dictionary<string, object>();
		dictParam.Add( "PlatformToken", AccountManager.Instance.LoginInfo.PlatformTOKEN );
		dictParam.Add( "UID", AccountManager.Instance.LoginInfo.UID );
		dictParam.Add( "v08", isFacebookLink );
		Request( ApiType.LeagueRankFBLink, dictParam, responseCallback );
	}
	
	#endregion
	
	
	
	
	#region ### Private ###
	
	/// <summary>
	/// Used only as keys into m_dictApiInfos and carried in RequestInfo. Enum values are never
	/// serialized or sent to the server.
	/// </summary>
	private enum ApiType
	{
		VersionCheck,				// 버전 체크
		ResourceVersionCheck,		// 리소스 버전 체크
		FreeList,					// 보급품 리스트
		ServiceData,				// 서비스 데이터
		PlatformLogin,				// 플랫폼 로그인
		GameLogin,					// 게임 로그인
		LoadFriendInfo,				// 프랜드 정보
		SportsView,					// 종목별 화면
		StartGame,					// 게임 시작
		FinishGame,					// 게임 종료
		BuyFinalMatchItem,			// 결승전 아이템 구매
		BuyChar,					// 캐릭터 구매
		ChooseChar,					// 캐릭터 선택
		LevelupChar,				// 캐릭터 레벨업
		BuyEquip,					// 장비 구매
		ChooseEquip,				// 장비 선택
		RepairEquip,				// 장비 수리
		RestoreEquip,				// 장비 수복
		LevelupEquip,				// 장비 레벨업
		SendStamina,				// 스태미나 보내기
		ReceiveStaminaOnOff,		// 스태미나 받기 온오프
		OpenProfileOnOff,			// 프로필 공개 온오프
		BuyStamina,					// 스태미나 구매
		BuyGameMoney,				// 게임머니 구매
		BuyMaxStamina,				// max 스태미나 구매
		SendGift,					// 선물 보내기
		ReceiveGift,				// 선물 받기
		BoastToFriend,				// 자뻑하기
		Profile,					// 프로필 불러오기
		GainGameMoneySocialPet,		// 소셜 펫에 경험치 주기
		LevUpSocialPet,				// 소셜 펫 레벨업 하기
		LeaveGame,					// 나가기
		Review,						// 사용후기
		FriendEventRank,			// 소셜 펫 친구 랭킹
		GiftBoxList,				// 기프트 박스
		BuyRandBuff,				// 랜덤 버프 구매
		CheckReceiveStaminaOnOff,	// 스테미나 수신자 확인
		BuyGacha,					// 가챠 구매
		SellChar,					// 캐릭터 판매
		SellEquip,					// 장비 판매
		Collection,					// 콜렉션
		BuyCashInfo,				// 캐쉬 상품 정보
		JoinBand,					// 밴드 가입
		ChangeMyBand,				// 밴드 옮기기
		BandMessage,				// 밴드 가입 메세지 가져오기
		CheckBandSocialMessage,		// 밴드 관련 메지지 확인하기
		CharTraining,				// 캐릭터 사육하기
		EquipTraining,				// 장비 사육하기
		CheckFriendInvitation,		// 친구초대 대상자 체크
		InviteFriend,				// 친구초대
		LevelUpPassiveBuff,			// 패시브 버프 레벨업
		BuySuperItem,				// 슈퍼 아이템 구매
		GiftBoxChoice,				// 기프트 박스 종이짝기
		MyBandLastWeekRanking,		// 소속 밴드 지난주 랭킹
		SolteLorBandRanking,		// 왕구슬 밴드 랭킹
		SolteLorBandMemberRanking,	// 왕구슬 밴드 멤버 랭킹
		LikeFaceBook,				// 페이스북에 좋아요 버튼 누르기	
		BuyCashPreset,              // 캐시 상품 선물
		EventRank,					// 이벤트용 랭킹
		UseCoupon,					// 쿠폰적용
		EventThanksgiving,			// 시즌제 출석
		EventChristmas,				// 크리스마스 가챠
		ReceiveChallengeOnOff,		// 배틀 받기 온오프
		ChallengeList,				// 배틀 보낸 리스트 가져오기
		ReceiveChallengeList,		// 배틀 받은 리스트 가져오기
		CheckSendChallenge,			// 배틀 이미 보냈나 체크하기
		CheckReceiveChallengeOnOff,	// 배틀 수신자 확인
		LeagueRank,					// 리그 랭킹
		LeagueRankFBLink,			// 리그 랭킹 페북 링크하기
	};
	
	/// <summary>
	/// Per-API record: the relative or absolute path, how long a successful reply may be replayed,
	/// and the last such reply with its expiry on TimeHelper.realtimeSinceStartup.
	/// </summary>
	private class ApiInfo
	{
		public string requestURL = null;
		/// <summary>
		/// Replay window in seconds. Zero means replies are never replayed.
		/// </summary>
		public float delayTime = 0f;
		
		/// <summary>
		/// Only successful replies reach here, through CSApi.Response.
		/// </summary>
		public string lastResponse = null;
		/// <summary>
		/// Absolute time on TimeHelper.realtimeSinceStartup until which lastResponse may be
		/// replayed.
		/// </summary>
		public float lastResponseEndTime = 0f;
		
		public ApiInfo( string _requestURL, float _delayTime )
		{
			requestURL = _requestURL;
			delayTime = _delayTime;
		}
		
		/// <summary>
		/// Restarts the window when the stored reply has expired or the new body differs. An
		/// identical body inside the window leaves the expiry alone. Example with delay 2.5: a
		/// reply at t=10 sets the end to 12.5; the same body at t=11 keeps 12.5; a different body
		/// at t=11 moves it to 13.5.
		/// </summary>
		public void Response( string response )
		{
			if ( IsValidLastResponse() == false ||
				 lastResponse != response )
			{
				lastResponse = response;
				lastResponseEndTime = TimeHelper.realtimeSinceStartup + delayTime;
			}
		}
		
		/// <summary>
		/// Setting the end to 0 makes IsValidLastResponse false until the next successful reply.
		/// </summary>
		public void ResetLastResponseTime()
		{
			lastResponseEndTime = 0f;
		}
		
		/// <summary>
		/// Strict comparison: with delayTime 0 the end equals the time of storing, so it is already
		/// invalid. Zero-delay APIs therefore always go to the network.
		/// </summary>
		public bool IsValidLastResponse()
		{
			return TimeHelper.realtimeSinceStartup < lastResponseEndTime;
		}
	};
	
	/// <summary>
	/// One queued call: its ApiType, its parameters and the callback Response will invoke.
	/// </summary>
	private class RequestInfo
	{
		public ApiType type;
		public Dictionary<string, object> dictParam;
		public ResponseCallback responseCallback;
		
		public RequestInfo( ApiType _type, Dictionary<string, object> _dictParam, ResponseCallback _responseCallback )
		{
			type = _type;
			// Shallow copy: adding or removing keys in the caller's dictionary after Request does
			// not change the queued body, but nested lists and dictionaries are still the same
			// objects.
			dictParam = new Dictionary<string, object>( _dictParam );
			responseCallback = _responseCallback;
		}
	}

	/// <summary>
	/// 해당 서비스가 끝날 때 호출된다.
	/// </summary>
	public delegate void ResponseCallback( bool isSuccess, int errorCode, string responseData ); 
	
	/// <summary>
	/// Fixed store type sent as an int by VersionCheck, ResourceVersionCheck and PlatformLogin.
	/// </summary>
	private static BraveRix.eStoreType StoreType
	{
		get
		{
			return BraveRix.eStoreType.eStoreType_Android;
		}
	}

	/// <summary>
	/// Returns the constant language code; nothing else sets it.
	/// </summary>
	private static string LanguageCode
	{
		get
		{
			return default_language_code;
		}
	}
	
	
	
	/// <summary>
	/// Binds each ApiType to its path and replay delay. Five types get 2.5 seconds:
	/// CheckReceiveStaminaOnOff, ChallengeList, CheckReceiveChallengeOnOff, LeagueRank and
	/// LeagueRankFBLink. All other types get 0 and are never replayed.
	/// </summary>
	void RegisterApis()
	{
		RegisterApi( ApiType.VersionCheck, url_VersionCheck, 0f );
		RegisterApi( ApiType.ResourceVersionCheck, url_ResourceVersionCheck, 0f );
		RegisterApi( ApiType.FreeList, url_FreeList, 0f );
		RegisterApi( ApiType.ServiceData, url_ServiceData, 0f );
		RegisterApi( ApiType.PlatformLogin, url_PlatformLogin, 0f );
		RegisterApi( ApiType.GameLogin, url_GameLogin, 0f );
		RegisterApi( ApiType.LoadFriendInfo, url_LoadFriendInfo, 0f );
		RegisterApi( ApiType.SportsView, url_SportsView, 0f );
		RegisterApi( ApiType.StartGame, url_StartGame, 0f );
		RegisterApi( ApiType.FinishGame, url_FinishGame, 0f );
		RegisterApi( ApiType.BuyFinalMatchItem, url_BuyFinalMatchItem, 0f );
		RegisterApi( ApiType.BuyChar, url_CharBuy, 0f );
		RegisterApi( ApiType.ChooseChar, url_ChooseChar, 0f );
		RegisterApi( ApiType.LevelupChar, url_LevelupChar, 0f );
		RegisterApi( ApiType.BuyEquip, url_BuyEquip, 0f );
		RegisterApi( ApiType.ChooseEquip, url_ChooseEquip, 0f );
		RegisterApi( ApiType.RepairEquip, url_RepairEquip, 0f );
		RegisterApi( ApiType.RestoreEquip, url_RestoreEquip, 0f );
		RegisterApi( ApiType.LevelupEquip, url_LevelupEquip, 0f );
		RegisterApi( ApiType.SendStamina, url_SendStamina, 0f );
		RegisterApi( ApiType.SendStamina, url_SendStamina, 0f );
		RegisterApi( ApiType.ReceiveStaminaOnOff, url_ReceiveStaminaOnOff, 0f );
		RegisterApi( ApiType.OpenProfileOnOff, url_OpenProfileOnOff, 0f );
		RegisterApi( ApiType.LeaveGame, url_LeaveGame, 0f );
		RegisterApi( ApiType.BuyStamina, url_BuyStamina, 0f );
		RegisterApi( ApiType.BuyGameMoney, url_BuyGameMoney, 0f );
		RegisterApi( ApiType.BuyMaxStamina, url_BuyMaxStamina, 0f );
		RegisterApi( ApiType.SendGift, url_SendGift, 0f );
		RegisterApi( ApiType.ReceiveGift, url_ReceiveGift, 0f );
		RegisterApi( ApiType.BoastToFriend, url_BoastToFriend, 0f );
		RegisterApi( ApiType.Profile, url_Profile, 0f );
		RegisterApi( ApiType.GainGameMoneySocialPet, url_GainGameMoneySocialPet, 0f );
		RegisterApi( ApiType.LevUpSocialPet, url_LevUpSocialPet, 0f );
		RegisterApi( ApiType.FriendEventRank, url_FriendEventRank, 0f );
		RegisterApi( ApiType.Review, url_Review, 0f );
		RegisterApi( ApiType.GiftBoxList, url_Giftboxlist, 0f );
		RegisterApi( ApiType.BuyRandBuff, url_BuyRandBuff, 0f );
		RegisterApi( ApiType.CheckReceiveStaminaOnOff, url_CheckReceiveStaminaOnOff, 2.5f );
		RegisterApi( ApiType.BuyGacha, url_BuyGacha, 0f );
		RegisterApi( ApiType.SellChar, url_SellChar, 0f );
		RegisterApi( ApiType.SellEquip, url_SellEquip, 0f );
		RegisterApi( ApiType.Collection, url_Collection, 0f );
		RegisterApi( ApiType.BuyCashInfo, url_BuyCashInfo, 0f );
		RegisterApi( ApiType.JoinBand, url_JoinBand, 0f );
		RegisterApi( ApiType.ChangeMyBand, url_ChangeMyBand, 0f );
		RegisterApi( ApiType.BandMessage, url_BandMessage, 0f );
		RegisterApi( ApiType.CheckBandSocialMessage, url_CheckBandSocialMessage, 0f );
		RegisterApi( ApiType.CharTraining, url_CharTraining, 0f );
		RegisterApi( ApiType.EquipTraining, url_EquipTraining, 0f );
		RegisterApi( ApiType.CheckFriendInvitation, url_CheckFriendInvitation, 0f );
		RegisterApi( ApiType.InviteFriend, url_InviteFriend, 0f );
		RegisterApi( ApiType.LevelUpPassiveBuff, url_LevelUpPassiveBuff, 0f );
		RegisterApi( ApiType.BuySuperItem, url_BuySuperItem, 0f );
		RegisterApi( ApiType.GiftBoxChoice, url_GiftBoxChoice, 0f );
		RegisterApi( ApiType.MyBandLastWeekRanking, url_MyBandLastWeekRanking, 0f );
		RegisterApi( ApiType.SolteLorBandRanking, url_SolteLorBandRaking, 0f );
		RegisterApi( ApiType.SolteLorBandMemberRanking, url_SolteLorBandMemberRaking, 0f );
		RegisterApi( ApiType.LikeFaceBook, url_LikeFaceBook, 0f );
		RegisterApi( ApiType.BuyCashPreset, url_BuyCashPreset, 0f );
		RegisterApi( ApiType.EventRank, url_EventRank, 0f );
		RegisterApi( ApiType.UseCoupon, url_UseCoupon, 0f );
		RegisterApi( ApiType.EventThanksgiving, url_EventThanksgiving, 0f );
		RegisterApi( ApiType.EventChristmas, url_EventChristmas, 0f );
		RegisterApi( ApiType.ReceiveChallengeOnOff, url_ReceiveChallengeOnOff, 0f );
		RegisterApi( ApiType.ChallengeList, url_ChallengeList, 2.5f );
		RegisterApi( ApiType.ReceiveChallengeList, url_ReceiveChallengeList, 0f );
		RegisterApi( ApiType.CheckSendChallenge, url_CheckSendChallenge, 0f );
		RegisterApi( ApiType.CheckReceiveChallengeOnOff, url_CheckReceiveChallengeOnOff, 2.5f );
		RegisterApi( ApiType.LeagueRank, url_LeagueRank, 2.5f );
		RegisterApi( ApiType.LeagueRankFBLink, url_LeagueRankFBLink, 2.5f );
	}
	
	/// <summary>
	/// The first registration of a type fixes its URL. A repeated type keeps that URL and only
	/// takes the new delay, so calling this twice with the same arguments changes nothing.
	/// </summary>
	private void RegisterApi( ApiType type, string url, float delayTime )
	{
		if ( m_dictApiInfos.ContainsKey( type ) == false )
		{
			m_dictApiInfos.Add( type, new ApiInfo( url, delayTime ) );
		}
		else
		{
			m_dictApiInfos[ type ].delayTime = delayTime;
		}
	}

	/// <summary>
	/// Starts the next queued request only when nothing is in flight. When idle with an empty
	/// queue, it stops the loading indicator that RequestNow started.
	/// </summary>
	void NextRequest()
	{
		if ( m_currentRequestInfo != null )
		{
			return;
		}
		else if ( m_qRequestInfos.Count == 0 )
		{
			NetworkLoading.Stop();
			return;
		}
		else
		{
			// The dequeued request must become current before RequestNow, which reads only
			// m_currentRequestInfo.
			m_currentRequestInfo = m_qRequestInfos.Dequeue();
			RequestNow();
		}
	}

	/// <summary>
	/// Enqueueing before the idle check keeps strict FIFO order even when the queue was empty. A
	/// replayed reply is handled inside this call, so the caller's callback can run before Request
	/// returns.
	/// </summary>
	void Request( ApiType type, Dictionary<string, object> dictParam, ResponseCallback responseCallback )
	{
		RequestInfo requestInfo = new RequestInfo( type, dictParam, responseCallback );
		m_qRequestInfos.Enqueue( requestInfo );
		
		if ( m_currentRequestInfo == null )
		{
			NextRequest();
		}
	}
	
	/// <summary>
	/// If the API's stored reply is still valid, it is replayed synchronously as a transport
	/// success. Otherwise the body is sent over HTTP and the answer arrives later through
	/// CallbackLoadComplete. A replay still goes through Response, so popups and callbacks behave
	/// as for a live reply, and the next queued request starts recursively within the same call.
	/// </summary>
	void RequestNow()
	{
		if ( m_currentRequestInfo == null )
		{
			return;
		}

		// The check compares only time, not parameters, so any call of this type inside the window
		// gets the stored body whatever its arguments.
		if ( m_dictApiInfos[ m_currentRequestInfo.type ].IsValidLastResponse() == true )
		{
			Response( true, m_dictApiInfos[ m_currentRequestInfo.type ].lastResponse );
		}
		else
		{
			// The parameters go out as JSON, encrypted by PacketEncryptor and attached as POST
			// data to WWWManager's shared request. This must happen before LoadWWWAsync so the
			// load carries this body.
			string dataString = MiniJSON.Json.Serialize(m_currentRequestInfo.dictParam);
			WWWManager.Instance.WWWRequest.AddPostData( PacketEncryptor.Encrypt(dataString, true) );

			// The URL is built now from the current m_baseUrl. The loading indicator starts after
			// the call is issued and is stopped in NextRequest once the queue drains.
			WWWManager.Instance.LoadWWWAsync( GetUrl(m_currentRequestInfo.type), true, CallbackLoadComplete );
			NetworkLoading.Play();
		}
	}
	
	/// <summary>
	/// Looks up the registered path for the type and resolves it against the base URL.
	/// </summary>
	string GetUrl( ApiType type )
	{
		return MakeURLFromBaseURL( m_dictApiInfos[ type ].requestURL );
	}

	/// <summary>
	/// A path that WWWManager recognises as already carrying a protocol is returned unchanged.
	/// Otherwise all trailing slashes of the base and all leading slashes of the path are trimmed
	/// and joined with exactly one slash. Example: base "H//" with path "/A.aspx" gives "H/A.aspx".
	/// </summary>
	string MakeURLFromBaseURL( string url )
	{
		if ( WWWManager.IsProtocolPath(url) == true )
		{
			return url;
		}
		else
		{
			return m_baseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
		}
	}

	/// <summary>
	/// Success needs both a transport success and a reply whose "Result" is true. A missing
	/// "Result" leaves it false, and a missing "ERR" leaves the code 0. The steps run in order:
	/// error popups, then the caller's callback with the raw decrypted string, which is null after
	/// a transport failure, then storing the reply for replay on success only. Only after that is
	/// the current request cleared and the next one started.
	/// </summary>
	void Response( bool isWWWSuccess, string responseData )
	{
		if ( m_currentRequestInfo != null )
		{
			RequestInfo requestInfo = m_currentRequestInfo;

			bool isSuccess = false;
			int errorCode = 0;
			
			if ( isWWWSuccess == true )
			{
				// Expects the decrypted body to be a JSON object, read as a string-keyed
				// dictionary.
				Dictionary<string, object> dicResponseData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
				if ( dicResponseData.ContainsKey("Result") == true )
				{
					// "Result" must be a JSON boolean, since the direct cast throws for any other
					// type.
					isSuccess = (bool)dicResponseData["Result"];
				}
				if ( dicResponseData.ContainsKey("ERR") == true )
				{
					// Convert.ToInt32 accepts whatever numeric or string type the JSON parser
					// produced for "ERR".
					errorCode = System.Convert.ToInt32( dicResponseData["ERR"] );
				}
			}
			
			// Runs before the callback, so any popup or scene change it triggers is already
			// requested when the caller reacts.
			CheckErrorPopup( isWWWSuccess, errorCode );
			
			if ( requestInfo.responseCallback != null )
			{
				requestInfo.responseCallback( isSuccess, errorCode, responseData );
			}
			
			// Failed replies are never stored, so a failure does not start or extend a replay
			// window.
			if ( isSuccess == true )
			{
				m_dictApiInfos[ requestInfo.type ].Response( responseData );
			}
		}
			
		// Must be cleared before NextRequest, which returns early while a request is current.
		// Otherwise the queue would stall.
		m_currentRequestInfo = null;
		NextRequest();
	}
	
	/// <summary>
	/// A transport failure shows a generic popup, but only where IsMessagePopupScene allows one. A
	/// parsed reply has its ERR code cast to eErrorCode, and codes that IsPlayErrorPopup accepts
	/// lead to a popup, an action, or both. Where popups are not allowed, most special codes run
	/// their action directly, but HavePenalty and the default case then do nothing.
	/// </summary>
	void CheckErrorPopup( bool isWWWSuccess, int errorCode )
	{
		if ( isWWWSuccess == true )
		{
			DaltaRio.eErrorCode error = (DaltaRio.eErrorCode)errorCode;
			
			if ( IsPlayErrorPopup(error) == true )
			{
				// The popup's OK runs GoUnregister. Outside popup scenes this code triggers
				// nothing.
				if ( error == eErrorCode.HavePenalty )	// 벌점
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()), GoUnregister );
					}
				}
				else if ( error == eErrorCode.InvalidToken )	// 토큰 만료
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()), GoTitle );
					}
					else
					{
						GoTitle();
					}
				}
				else if ( error == eErrorCode.LowClientVersion )	// 구버전
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()), GoStore );
					}
					else
					{
						GoStore();
					}
				}
				else if ( error == eErrorCode.ServerOperation_Examine )
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()), OnExitGame );
					}
					else
					{
						OnExitGame();
					}
				}
				else if ( error == eErrorCode.Illegal )
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()), GoTitle );
					}
					else
					{
						GoTitle();
					}
				}
				else if ( error == eErrorCode.PenaltyUser )
				{
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString(), FacebookManager.Instance.UserId), OnExitGame );
					}
					else
					{
						OnExitGame();
					}
				}
				else
				{
					// Any other accepted code shows its localized message. On the title scene, a
					// second popup is queued whose OK quits the game.
					if ( SceneManager.Instance.IsMessagePopupScene() == true )
					{
						MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_"+error.ToString()) );

						// 타이틀화면에서 요청한 거면 게임종료 팝업띄우자
						if ( SceneManager.Instance.CurrentScene == SceneManager.Scene.Title )
						{
							MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_Error_ExitGame"), OnExitGame );
						}
					}
				}
			}
		}
		else
		{
			// Transport failures use one fixed message and take no further action.
			if ( SceneManager.Instance.IsMessagePopupScene() == true )
			{
				MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get("MessageBox_WWWError") );
			}
		}
	}
	
	/// <summary>
	/// Returns false for the listed codes, which are left for the caller's callback to handle
	/// without a popup. Every other code returns true.
	/// </summary>
	bool IsPlayErrorPopup( eErrorCode error )
	{
		switch( error )
		{
		case eErrorCode.LowResourceVersion: return false;
		case eErrorCode.LackGameMoney:	return false;
		case eErrorCode.LackCash:	return false;
		case eErrorCode.DailyRequestOver: return false;
		case eErrorCode.AlreadyChallenging: return false;
		case eErrorCode.RequestOutLimit: return false;
		}
			
		if ( error == eErrorCode.LackPumpKin ||
			 error == eErrorCode.LackCanDy )
		{
			return false;
		}
		
		// 아래 3개는 서버와 사용자 간의 편의상 약속한 코드라서 인식 불가능으로 처리함.. 이런건 굉장히 위험한 짓인데..
		if ( error == eErrorCode.Mail_NotExistsConsumeAttribute ||
			 error == eErrorCode.Mail_DeviatePermissibleRange_ReceiveStamina ||
			 error == eErrorCode.Successed )
		{
			return false;
		}
		
		if ( error == eErrorCode.LackStamina )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Disconnects the band platform session. The scene change happens only in
	/// BandDisconnectCallback, and only on success.
	/// </summary>
	void GoUnregister()
	{
		BandPlatformManager.Instance.BandDisconnect( BandDisconnectCallback );
	}

	/// <summary>
	/// Any result other than Success leaves the player where they are. On success it switches to
	/// the title synchronously and clears Title.isShowAgreement.
	/// </summary>
	void BandDisconnectCallback( BandCommon.MsgResutType resultType, string result )
	{
		if ( resultType != BandCommon.MsgResutType.Success )
		{
			return;
		}
		
		SceneManager.Instance.ChangeScene( SceneManager.Scene.Title );
		Title.isShowAgreement = false;
	}
	
	/// <summary>
	/// Switches to the title asynchronously, unlike the synchronous ChangeScene in
	/// BandDisconnectCallback.
	/// </summary>
	void GoTitle()
	{
		SceneManager.Instance.ChangeSceneAsync( SceneManager.Scene.Title );
	}

	/// <summary>
	/// Opens a fixed external store page through Unity's Application.OpenURL. The app keeps
	/// running.
	/// </summary>
	void GoStore()
	{
		// 스토어 가기<- 주소는 나중에 위치에 따라 변경돼야함.
		UnityEngine.Application.OpenURL("http://store.example/SportsTW/version.htm");
	}
	
	/// <summary>
	/// Quits the application through Unity's Application.Quit.
	/// </summary>
	void OnExitGame()
	{
		UnityEngine.Application.Quit();
	}
	
	/// <summary>
	/// Receives WWWManager's result for the request in flight. Only a successful transfer has its
	/// bytes decrypted. A failure passes null data and false to Response, which then skips JSON
	/// parsing and shows the generic network popup.
	/// </summary>
	void CallbackLoadComplete( WWWManager.WWWObject wwwObject )
	{
		bool isWWWSuccess = false;
		string responseData = null;
		
		if( WWWManager.IsSuccessWWWObject(wwwObject) )
		{
			isWWWSuccess = true;
			responseData = PacketEncryptor.Decrypt( wwwObject.www.bytes, true );
		}
		
		Response( isWWWSuccess, responseData );
	}
	
	#endregion
}
