using UnityEngine;
using LitJson;

/// <summary>
/// Receives BAND SDK results as messages sent by method name to this object, so the GameObject name
/// and method names must not change.
/// </summary>
public class BandListener : MonoBehaviourObject
{
	private static BandListener ms_instance;
	public static BandListener Instance
	{
		get 
		{
			// Reuses an existing listener in the scene; otherwise creates one that survives scene
			// loads.
			if( null == ms_instance )
			{
				ms_instance = FindObjectOfType(typeof(BandListener)) as BandListener;
				if( null == ms_instance )
				{
					// The object is named BandListener because the native side sends messages to
					// an object by that name.
					GameObject go = new GameObject("BandListener");
					DontDestroyOnLoad(go);
					ms_instance = go.AddComponent<BandListener>();
				}
			}
			return ms_instance;
		}
	}

	/// <summary>
	/// Calling it only forces the instance to exist before any SDK callback arrives.
	/// </summary>
	public void Init()
	{

	}

	/// <summary>
	/// 로그인 결과
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnLoginSuccess (string result)
	{
		// Each callback passes its result text to BandPlatformManager without parsing it, tagged
		// with its message kind and outcome.
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Login, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// 로그인 취소 결과
	/// </summary>
	/// <param name="result">취소 JSON.</param>
	void OnLoginCancel (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Login, BandCommon.MsgResutType.LoginCancel, result);
	}
	
	/// <summary>
	/// 로그인 실패
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnLoginFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Login, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// 로그아웃 성공
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnLogOutSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.LogOut, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// 로그아웃 실패
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnLogOutFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.LogOut, BandCommon.MsgResutType.Failed, result);
	}

	/// <summary>
	/// Disconnect results, forwarded like the others.
	/// </summary>
	void OnDisconnectSuccess(string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Disconnect, BandCommon.MsgResutType.Success, result);
	}

	void OnDisconnectFailed(string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Disconnect, BandCommon.MsgResutType.Failed, result);
	}

	/// <summary>
	/// Reports whether an access token is held.
	/// </summary>
	void OnHasAccessTokenSuccess(string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.HasAccessToken, BandCommon.MsgResutType.Success, result);
	}

	void OnHasAccessTokenFailed(string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.HasAccessToken, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Gets the profile success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnProfileSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Profile, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Gets the profile failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnProfileFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Profile, BandCommon.MsgResutType.Failed, result);
	}
	
	//--------------------
	
	/// <summary>
	/// Agreements of player profile success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnPlayerProfileSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.PlayerProfile, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Agreements of player profile Failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnPlayerProfileFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.PlayerProfile, BandCommon.MsgResutType.Failed, result);
	}
	
	//--------------------
	
	/// <summary>
	/// Gets the band list success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnBandListSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.BandList, BandCommon.MsgResutType.Success, result);
	}

	
	/// <summary>
	/// Gets the band list failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnBandListFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.BandList, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Gets the band member all list success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnAllBandMemeberListSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.AllMemberList, BandCommon.MsgResutType.Success, result);
	}
	
	
	/// <summary>
	/// Gets the band member all list failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnAllBandMemeberListFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.AllMemberList, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Gets the band member list success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnBandMemberListSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.MemberList, BandCommon.MsgResutType.Success, result);
	}
	
	
	/// <summary>
	/// Gets the band member list failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnBandMemberListFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.MemberList, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Gets the unique member list success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnUniqueMemeberListSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.UniqueMemberList, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Gets the unique member list failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnUniqueMemeberListFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.UniqueMemberList, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Writes the post success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnWritePostSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.WritePost, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Writes the post failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnWritePostFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.WritePost, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Sends the invitaion success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnSendInvitationSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Invitation, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Sends the invitaion failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnSendInvitationFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Invitation, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Sends the message success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnSendMessageSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Message, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Sends the message failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnSendMessageFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.Message, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Creates the guild band success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnCreateGuildBandSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.CreateGuild, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Creates the guild band failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnCreateGuildBandFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.CreateGuild, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Requests to joining the guild band success.
	/// </summary>
	/// <param name="result">성공 JSON.</param>
	void OnRequestJoiningSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.JoiningGuild, BandCommon.MsgResutType.Success, result);
	}
	
	/// <summary>
	/// Requests to joining the guild band failed.
	/// </summary>
	/// <param name="result">실패 JSON.</param>
	void OnRequestJoiningFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.JoiningGuild, BandCommon.MsgResutType.Failed, result);
	}
	
	/// <summary>
	/// Results of approving a band member.
	/// </summary>
	void OnApproveMemberSuccess (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.ApproveBandMember, BandCommon.MsgResutType.Success, result);
	}
	
	void OnApproveMemberFailed (string result)
	{
		BandPlatformManager.Instance.ResponseBandMsg(BandCommon.MsgType.ApproveBandMember, BandCommon.MsgResutType.Failed, result);
	}	
}
