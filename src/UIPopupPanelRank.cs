using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// The menu's first screen (the rankings). The menu hands it the functions that start a friend
/// challenge and replay one; the challenge result popup asks it to replay.
/// </summary>
public class UIPopupPanelRank : UIPopupPanel
{
	public delegate void OnChallengeStart(CommonDefine.Game game);
	public delegate void OnChallengeReStart();

	private OnChallengeStart m_onChallengeStart;
	private OnChallengeReStart m_onChallengeReStart;

	public void SetStartFunc(OnChallengeStart onChallengeStart)
	{
		m_onChallengeStart = onChallengeStart;
	}

	public void SetReStartFunc(OnChallengeReStart onChallengeReStart)
	{
		m_onChallengeReStart = onChallengeReStart;
	}

	public void ReStartChallengeGame()
	{
		if (null != m_onChallengeReStart)
		{
			m_onChallengeReStart();
		}
	}

	//친선경기: 친구에게 도전하기, 받은 도전에 응하기, 끝난 도전의 결과 보기
	public UIPopupPanelChallengeMainMenuResult uiPopupPanelChallengeMainMenuResult;

	/// <summary>
	/// Kept inactive as the template of the challenge buttons (a button with a label).
	/// </summary>
	public GameObject challengeOriginObject;

	private List<GameObject> m_listChallengeButton = new List<GameObject>();
	private string m_challengeFriendUID;

	protected override void OnIn(bool isFirstCall)
	{
		MakeChallengeButtons();
	}

	/// <summary>
	/// One button for each game friend to challenge (btnChallenge_UID), each challenge received
	/// (btnAccept_ID) and each challenge sent that the friend has played (btnResult_ID).
	/// </summary>
	private void MakeChallengeButtons()
	{
		foreach (GameObject go in m_listChallengeButton)
		{
			Destroy(go);
		}
		m_listChallengeButton.Clear();

		foreach (GameFriendInfo friendInfo in FriendManager.Instance.GetGameFriendInfos())
		{
			string uid = friendInfo.UID;
			MakeChallengeButton("btnChallenge_" + uid, friendInfo.Name, go => ChallengeFriend(uid));
		}

		foreach (ReceiveChallengeInfo info in ChallengeManager.Instance.GetRecvChallenges())
		{
			ReceiveChallengeInfo recvInfo = info;
			string text = Localization.instance.Get("Challenge_Receive", GetFriendName(info.PlayerUID), Localization.instance.Get(info.SportsType.ToString()), info.FromScore);
			MakeChallengeButton("btnAccept_" + info.ChallengeID, text, go => AcceptChallenge(recvInfo));
		}

		foreach (SendChallengeInfo info in ChallengeManager.Instance.GetSendChallenges())
		{
			if (info.GetChallengeState != CommonDefine.ChallengeState.ChallengeEnd)
			{
				continue;
			}

			SendChallengeInfo sendInfo = info;
			string text = Localization.instance.Get("Challenge_Result", GetFriendName(info.PlayerUID), Localization.instance.Get(info.SportsType.ToString()));
			MakeChallengeButton("btnResult_" + info.ChallengeID, text, go => PlayChallengeResult(sendInfo));
		}
	}

	private void MakeChallengeButton(string name, string text, UIEventListener.VoidDelegate onClick)
	{
		GameObject newObject = (GameObject)Instantiate(challengeOriginObject);
		newObject.transform.parent = challengeOriginObject.transform.parent;
		newObject.transform.localPosition = challengeOriginObject.transform.localPosition;
		newObject.transform.localScale = challengeOriginObject.transform.localScale;
		newObject.name = name;
		newObject.GetComponent<UILabel>().text = text;
		UIEventListener.Get(newObject).onClick += onClick;
		newObject.SetActive(true);
		m_listChallengeButton.Add(newObject);
	}

	private string GetFriendName(string uid)
	{
		GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(uid);
		return friendInfo != null ? friendInfo.Name : uid;
	}

	/// <summary>
	/// A friend who takes challenges gets a new one: the player picks the sport next.
	/// </summary>
	private void ChallengeFriend(string uid)
	{
		m_challengeFriendUID = uid;
		CSApi.Instance.CheckReceiveChallengeOnOff(uid, CheckReceiveChallengeOnOffCallback);
	}

	private void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(responseData);
		if (System.Convert.ToBoolean(data["v11"]))
		{
			ChallengeManager.Instance.SetChallenge(CommonDefine.ChallengeType.NewChallenge, -1, m_challengeFriendUID, CommonDefine.Game.None);
			m_onChallengeStart(CommonDefine.Game.None);
		}
		else
		{
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_ReceiveOff"));
		}
	}

	private void AcceptChallenge(ReceiveChallengeInfo info)
	{
		ChallengeManager.Instance.SetChallenge(CommonDefine.ChallengeType.Accept, info.ChallengeID, info.PlayerUID, info.SportsType);
		m_onChallengeStart(info.SportsType);
	}

	private void PlayChallengeResult(SendChallengeInfo info)
	{
		uiPopupPanelChallengeMainMenuResult.Play(info.ChallengeID, info.PlayerUID, info.MyScore, GetFriendName(info.PlayerUID), info.TargetScore, info.SportsType);
		UIPopupPanelManager.PlayPopup(uiPopupPanelChallengeMainMenuResult);
	}
}
