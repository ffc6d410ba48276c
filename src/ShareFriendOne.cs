using UnityEngine;

/// <summary>
/// One friend in the share list: rank, name, weekly score and photo, and a button that opens the brag
/// popup for this friend with the share message and image.
/// </summary>
public class ShareFriendOne : MonoBehaviourObject
{
	public UIPopupPanelShareOne uiPopupPanelShareOne = null;
	public UILabel labelName = null;
	public UILabel labelRank = null;
	public UILabel labelScore = null;
	public UITexture texPhoto = null;
	public GameObject btnShare = null;

	string m_uid = string.Empty;
	string m_message = string.Empty;
	string m_imageUrl = string.Empty;
	int m_rank = 0;

	void Awake()
	{
		UIEventListener.Get(btnShare).onClick += OnClickFunction;
	}

	public void Play(string uid, string name, int rank, int score, string message, string imageUrl)
	{
		m_uid = uid;
		m_rank = rank;
		m_message = message;
		m_imageUrl = imageUrl;

		labelName.text = name;
		labelRank.text = Localization.instance.Get("Rank", rank);
		labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, score));

		Texture tex = FacebookManager.Instance.GetProfileTexture(uid);
		texPhoto.mainTexture = tex;
		texPhoto.enabled = (tex != null);
	}

	void OnClickFunction(GameObject go)
	{
		if (go == btnShare)
		{
			// 내 순위와 이 친구의 순위로 자랑하기
			uiPopupPanelShareOne.SetInfo(m_uid, m_message, m_imageUrl, RankManager.Instance.GetMyTotalRank(), m_rank);
			UIPopupPanelManager.PlayPopup(uiPopupPanelShareOne);
		}
	}
}
