using UnityEngine;

/// <summary>
/// One Facebook friend who doesn't play yet in the invite list: the name and an invite button, which
/// is on only while that friend may be invited.
/// </summary>
public class InviteFriendOneSlot : MonoBehaviourObject
{
	public UILabel labelName;
	public GameObject btnInvite;

	private string m_uid;

	private void Awake()
	{
		UIEventListener.Get(btnInvite).onClick += OnClickFunc;
	}

	public void Play(string uid, string name)
	{
		m_uid = uid;
		labelName.text = name;
		Refresh();
	}

	/// <summary>
	/// On once the friend's 31 days since the last invite are over and while today's invites are
	/// under the day's maximum.
	/// </summary>
	public void Refresh()
	{
		btnInvite.SetActive(RequestFriendTime.Instance.GetNextInviteTime(m_uid) <= 0 && RequestFriendTime.Instance.IsInvitePossible);
	}

	private void OnClickFunc(GameObject go)
	{
		if (go == btnInvite)
		{
			NGUITools.FindInParents<UIPopupPanelInvite>(gameObject).Invite(m_uid);
		}
	}
}
