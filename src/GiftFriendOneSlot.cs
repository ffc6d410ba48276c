using UnityEngine;

/// <summary>
/// One friend in the gift list: name and picture; its button opens the cash gift shop for that
/// friend.
/// </summary>
public class GiftFriendOneSlot : MonoBehaviourObject
{
	public UILabel labelName;
	public UITexture texProfile;
	public GameObject btnGift;

	private string m_uid;

	private void Awake()
	{
		UIEventListener.Get(btnGift).onClick += OnClickFunc;
	}

	public void Play(string uid, string name, string profileURL)
	{
		m_uid = uid;
		labelName.text = name;

		Texture profile = FacebookManager.Instance.GetProfileTexture(uid);
		texProfile.enabled = (profile != null);
		texProfile.mainTexture = profile;
	}

	private void OnClickFunc(GameObject go)
	{
		if (go == btnGift)
		{
			NGUITools.FindInParents<UIPopupPanelGiftFriend>(gameObject).OpenGiftCashShop(m_uid);
		}
	}
}
