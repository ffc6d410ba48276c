/*
 * Shares a rank-up with one chosen friend and grants gift points once the whole chain succeeds.
 * SetInfo or SetSportInfo fills the friend card, message and ranks. Pressing send asks the server
 * whether the friend accepts stamina, then posts to Facebook, then reports the boast to the
 * server, each step starting only from the previous step's success callback. The last step stores
 * the new gift point total, raises IsShareEnd and calls Out; a failure at any step stops the chain
 * silently, except a refusal, which shows a message.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonDefine;

public class UIPopupPanelShareOne : UIPopupPanel
{
	public UILabel labelMessage = null;
	public ShareOneFriendOne shareOneFriendOne = null;
	public UILabel labelGiftPoint = null;
	public UILabel labelGiftPointNotice = null;
	public GameObject btnSend = null;
	public GameObject addPresentMessage = null;
	
	string m_targetUID = "";
	string m_message = "";
	string m_imageUrl = "";
	int m_nextRank = 0;
	int m_myRank = 0;
	/// <summary>
	/// Reset on each opening and set only after the boast succeeds, so the caller can tell a
	/// completed share from a panel closed without one.
	/// </summary>
	bool m_isShareEnd = false;
	
	private void Awake()
	{
		UIEventListener.Get(btnSend).onClick += OnClickFunction;
	}
		
	protected override void OnIn(bool isFirstCall)
	{
		m_isShareEnd = false;
	}
	
	public void SetInfo(string targetUID, string strMsg, string strImageUrl, int currentRank, int targetRank)
	{
		m_targetUID = targetUID;
		GameFriendInfo info = FriendManager.Instance.GetGameFriend(m_targetUID);
		
		// An unknown friend leaves the card as it was, while message, ranks and labels are still
		// set.
		if(info != null)
			shareOneFriendOne.Play(info.Name, targetRank, (int)info.WeeklyBestScore, info.ProfileURL, info.LastPlayCharID);

		m_message = strMsg;
		m_imageUrl = strImageUrl;
		
		m_myRank = currentRank;
		m_nextRank = targetRank;
		
		labelMessage.text = m_message;
		
		SetGiftPointInfo();
	}
	
	public void SetSportInfo(Game game, string targetUID, string strMsg, string strImageUrl, int currentRank, int targetRank)
	{
		m_targetUID = targetUID;
		GameFriendInfo info = FriendManager.Instance.GetGameFriend(m_targetUID);
		
		if(info != null)
			shareOneFriendOne.Play(info.Name, targetRank, (int)info.GetSportWeeklyScore(game), info.ProfileURL, info.GetSportInfo(game).characterID);

		m_message = strMsg;
		m_imageUrl = strImageUrl;
		
		m_myRank = currentRank;
		m_nextRank = targetRank;
		
		labelMessage.text = m_message;
		
		SetGiftPointInfo();
	}
	
	private void SetGiftPointInfo()
	{
		labelGiftPoint.text = Localization.instance.Get("Share_GiftPoint", ContentsDefine.GiftPoint_Boast);
		labelGiftPointNotice.text = Localization.instance.Get("Share_GiftPoint_Notice", ContentsDefine.GiftPoint_Boast * ContentsDefine.DailyLimit_SendGameMessageCount );
	
		int left = (AccountManager.Instance.GiftPoint) % ContentsDefine.GiftBoxChoiceCost;
	}
	
	private void OnClickFunction(GameObject go)
	{
		if(go == btnSend)
			CSApi.Instance.CheckReceiveStaminaOnOff(m_targetUID, CheckReceiveStaminaOnOffCallback);
	}
	
	public void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if( isSuccess == false)
			return;
		
		Dictionary<string, object> rt = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		bool receiveable = System.Convert.ToBoolean( rt["v04"] );
		
		if( receiveable )
			FacebookRankPosting();
		else
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_DeniedReceiveStamina"));
	}
	
	private void FacebookRankPosting()
	{
		// The image address picks the post type: one fixed address posts the overall rank, another
		// posts the current sport's rank, and any other address posts nothing.
		if(string.Equals(m_imageUrl, "http://valredor.com/SportsTW/AllRankIcon.png"))
		{
			FacebookManager.Instance.PostAllRank(m_targetUID, RankManager.Instance.LastUpdateTotalRankUp.ToString(), m_myRank.ToString(), m_nextRank.ToString(), PostAllRankCallback);
		}
		else if(string.Equals(m_imageUrl, "http://valredor.com/SportsTW/SportsRankIcon.png"))
		{
			FacebookManager.Instance.PostSportsRank(m_targetUID, GameData.Instance.CurrentGame.ToString(), RankManager.Instance.LastUpdateSportRankUp.ToString(), m_myRank.ToString(), m_nextRank.ToString(), PostAllRankCallback);
		}
	}

	private void PostAllRankCallback (FBResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			return;
		}
		
		// Both an empty error and an accepted result text are needed before the server is told
		// about the boast.
		if(FacebookManager.Instance.IsOk(result.Text))
		{
			CSApi.Instance.BoastToFriend(m_targetUID, BoastToFriendCallback);
		}
	}
	
	private void BoastToFriendCallback(bool isSuccess, int errorCode, string responseData)
	{	
		if(isSuccess == false)
			return;
		
		Dictionary<string, object> receiveData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
				
		int currHoldGiftPoint = System.Convert.ToInt32(receiveData["a76"]);
		AccountManager.Instance.ChangeGiftPoint(currHoldGiftPoint);

		m_isShareEnd = true;
		Out();
	}
	
	public bool IsShareEnd
	{
		get{return m_isShareEnd;}
		set{m_isShareEnd = value;}
	}
}
