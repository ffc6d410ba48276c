using UnityEngine;

/// <summary>
/// The previous (up) or next (down) page button at the ends of the gift friend list.
/// </summary>
public class GiftFriendPageButton : MonoBehaviourObject
{
	public GameObject btnPage;

	private bool m_isUp;

	private void Awake()
	{
		UIEventListener.Get(btnPage).onClick += OnClickFunc;
	}

	public void Play(bool isUp)
	{
		m_isUp = isUp;
	}

	private void OnClickFunc(GameObject go)
	{
		if (go == btnPage)
		{
			NGUITools.FindInParents<UIPopupPanelGiftFriend>(gameObject).ChangePage(m_isUp);
		}
	}
}
