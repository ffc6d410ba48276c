using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The friend invite popup, opened from the navigation bar, the stamina popup and the shop. It lists
/// the Facebook friends who don't play yet, sorted by name, each with an invite button, and shows
/// today's invites of the day's maximum. An invite is a Facebook app request, then counted by the
/// server, whose invited total unlocks characters.
/// </summary>
public class UIPopupPanelInvite : UIPopupPanel
{
	public UIGrid uiGrid;
	public GameObject friendOriginalObject;
	public UILabel labelInviteCount;

	private string m_inviteUid;

	protected override void OnIn(bool isFirstCall)
	{
		// The friends are asked again on every open, so one who has started playing since drops out.
		FacebookManager.Instance.GetInstalledFriends(FacebookFriendCallback);
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}

	/// <summary>
	/// Sends the friend the app request; the server is told once Facebook has sent it.
	/// </summary>
	public void Invite(string uid)
	{
		m_inviteUid = uid;
		FacebookManager.Instance.Invite(uid, InviteRequestCallback);
	}

	private void FacebookFriendCallback(FBResult result)
	{
		Dictionary<string, FriendInfo> dictFriend = new Dictionary<string, FriendInfo>();
		// Without Facebook's answer the list stays empty.
		if (result.Error == null)
		{
			FacebookManager.Instance.GetInviteFriendList(result.Text, ref dictFriend);
		}

		List<FriendInfo> listFriendInfo = new List<FriendInfo>(dictFriend.Values);
		listFriendInfo.Sort((friendInfo1, friendInfo2) => string.Compare(friendInfo1.Name, friendInfo2.Name));

		// The slots of the last open go; the inactive template is not among the active children.
		foreach (InviteFriendOneSlot oldSlot in uiGrid.GetComponentsInChildren<InviteFriendOneSlot>())
		{
			oldSlot.transform.parent = null;
			Destroy(oldSlot.gameObject);
		}

		for (int i = 0; i < listFriendInfo.Count; i++)
		{
			GameObject slot = (GameObject)Instantiate(friendOriginalObject);
			slot.transform.parent = uiGrid.transform;
			slot.transform.localPosition = friendOriginalObject.transform.localPosition;
			slot.transform.localScale = friendOriginalObject.transform.localScale;
			// Named in list order, for the grid's sort by name.
			slot.name = "inviteFriend" + i.ToString("000");
			slot.SetActive(true);
			slot.GetComponent<InviteFriendOneSlot>().Play(listFriendInfo[i].UID, listFriendInfo[i].Name);
		}

		uiGrid.sorted = true;
		uiGrid.Reposition();
		RefreshInviteCount();
	}

	private void InviteRequestCallback(FBResult result)
	{
		// A Facebook error or a cancelled request invites no one.
		if (result.Error == null && FacebookManager.Instance.IsOk(result.Text))
		{
			CSApi.Instance.InviteFriend(new string[] { m_inviteUid }, InviteFriendCallback);
		}
	}

	private void InviteFriendCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (isSuccess == false)
			return;

		Dictionary<string, object> dictResponse = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
		RequestFriendTime.Instance.InviteSent(m_inviteUid);
		AccountManager.Instance.SetRecommendCount(Convert.ToInt32(dictResponse["a26"]));

		// The invited friend's wait has begun, and the day's maximum may now be reached.
		foreach (InviteFriendOneSlot slot in uiGrid.GetComponentsInChildren<InviteFriendOneSlot>())
		{
			slot.Refresh();
		}
		RefreshInviteCount();
	}

	private void RefreshInviteCount()
	{
		labelInviteCount.text = Localization.instance.Get("Invite_TodayCount", RequestFriendTime.Instance.TodayInviteCount, RequestFriendTime.Instance.DayMaxInviteCount);
	}
}
