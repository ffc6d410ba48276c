/*
 * Shows the player's game friends as a paged, name-sorted list from which a gift recipient is
 * picked. Each open reloads the list from FriendManager, returns to the first page and rebuilds
 * the grid children from templates. Child names start with 1_, 2_ or 3_ so the sorted UIGrid puts
 * the up button first, friend slots in the middle and the down button last. Picking a friend hands
 * its uid to the gift cash shop popup before opening it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelGiftFriend : UIPopupPanel
{
	public UIPopupPanelGiftCashShop uiPopupPanelGiftCashShop;
	public UIDraggablePanel panelGiftFiendlistDraggable;
	public GameObject friendOriginalObject;
	public GameObject friendPageButtonObject;
	public UIGrid uiGrid;

	/// <summary>
	/// Zero-based page; page p shows sorted positions p*30 through p*30+29 with the current
	/// maxInviteCount.
	/// </summary>
	private int m_iPage = 0;
	private int	maxInviteCount = 30; // UI에 한번에 표시할수 있는 친구의 수.
	private List<GameFriendInfo> m_listFriendInfo = new List<GameFriendInfo>();

	protected override void OnIn(bool isFirstCall)
	{
		Init();
		m_iPage = 0;
		AllDeleteFriend();
		MakeFriend();
	}

	protected override void OnUpdate()
	{
		if(InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}


	/// <summary>
	/// Ascending order by string.Compare on Name.
	/// </summary>
	public static int SortByName(GameFriendInfo friendInfo1, GameFriendInfo friendInfo2){ return string.Compare (friendInfo1.Name, friendInfo2.Name); }

	/// <summary>
	/// 선물하기
	/// </summary>
	/// <param name="uId">친구 Uid</param>
	public void OpenGiftCashShop(string uId)
	{
		GameFriendInfo _info = FriendManager.Instance.GetGameFriend(uId);
		// Unknown uids are ignored, since the gift popup reads that friend's Name when it opens.
		if(_info != null)
		{
			// Play must come before PlayPopup because the gift popup's OnIn looks the friend up by
			// this uid.
			uiPopupPanelGiftCashShop.Play(uId);
			UIPopupPanelManager.PlayPopup(uiPopupPanelGiftCashShop);
		}
	}

	public void ChangePage(bool isUp)
	{
		bool _change = false;

		if(isUp)
		{
			if(m_iPage-1 >= 0)
			{
				m_iPage--;
				_change = true;
			}
		}
		else
		{
			// Moves down only if the next page starts inside the list: with 65 friends, page 1
			// goes to 2 because 60 < 65, while page 2 stays because 90 is not below 65.
			if((m_iPage+1)*maxInviteCount < m_listFriendInfo.Count)
			{
				m_iPage++;
				_change = true;
			}
		}
		
		if(_change)
		{
			// Stops any WWW loads still running before the current page's slots are destroyed and
			// rebuilt.
			WWWManager.Instance.StopAllLoadWWW ();
			AllDeleteFriend();
			MakeFriend();
		}
	}

	private void Init()
	{
		m_listFriendInfo.Clear();
		
		GameFriendInfo[] _listFriendInfo = FriendManager.Instance.GetGameFriendInfos();
		foreach(GameFriendInfo _data in _listFriendInfo)
		{
			m_listFriendInfo.Add(_data);
		}
		
		m_listFriendInfo.Sort(SortByName);
	}
	
	private void MakeFriend()
	{
		int _index = 0;
		foreach(GameFriendInfo _data in m_listFriendInfo)
		{
			if(maxInviteCount*m_iPage <= _index && _index < maxInviteCount*(m_iPage+1))
			{
				MakeFriendSlot(_data);
			}
			
			_index++;
			// The loop ends at the first position past the page, so _index finishes at the smaller
			// of the list count and the page end.
			if(_index >= maxInviteCount*(m_iPage+1)) break;
		}
		
		if(m_iPage > 0)
		{
			MakeFriendPageButton(true);
		}
		
		// A down button appears only when friends remain after this page: 65 friends on page 2 end
		// with _index 65, which is not below 65.
		if(m_listFriendInfo.Count > _index)
		{
			MakeFriendPageButton(false);
		}
		
		RePosition(true);
	}

	private void AllDeleteFriend()
	{
		List<GameObject> _listDeleteObject = new List<GameObject>();
		
		// Only active children are collected, so inactive ones stay under the grid; gathering them
		// first keeps removals from shifting the indices being walked.
		for (int i = 0; i < uiGrid.transform.childCount; i++)
		{
			Transform child_transform = uiGrid.transform.GetChild (i);
			if (child_transform.gameObject.activeSelf)
			{
				_listDeleteObject.Add (child_transform.gameObject);
			}
		}
		
		foreach (GameObject _temp in _listDeleteObject)
		{
			// Destroy takes effect at the end of the frame, so each object is detached now to keep
			// it out of the Reposition that follows in the same frame.
			_temp.transform.parent = null;
			GameObject.Destroy(_temp);
		}
	}

	private void MakeFriendSlot(GameFriendInfo info)
	{
		GameObject _slot = (GameObject)Instantiate(friendOriginalObject);
		_slot.transform.parent = uiGrid.transform;
		// Local position, scale and rotation are copied from the template after parenting so each
		// copy sits like the template inside the grid.
		_slot.transform.localPosition = friendOriginalObject.transform.localPosition;
		_slot.transform.localScale = friendOriginalObject.transform.localScale;
		_slot.transform.localRotation = friendOriginalObject.transform.localRotation;
		_slot.transform.name = "2_FriendSlot";
		_slot.SetActive(true);
		
		GiftFriendOneSlot _slotScript = _slot.GetComponent<GiftFriendOneSlot>();
        _slotScript.Play(info.UID, info.Name, info.ProfileURL);
	}

	private void MakeFriendPageButton(bool isUp)
	{
		GameObject _pageButton = (GameObject)Instantiate(friendPageButtonObject);
		_pageButton.transform.parent = uiGrid.transform;
		_pageButton.transform.localPosition = friendPageButtonObject.transform.localPosition;
		_pageButton.transform.localScale = friendPageButtonObject.transform.localScale;
		_pageButton.transform.localRotation = friendPageButtonObject.transform.localRotation;
		
		GiftFriendPageButton _pageButtonScript = _pageButton.GetComponent<GiftFriendPageButton>();
		_pageButtonScript.Play(isUp);
		
		if(isUp)
		{
			_pageButton.transform.name = "1_FriendPageButton";
		}
		else
		{
			_pageButton.transform.name = "3_FriendPageButton";
		}
		
		_pageButton.SetActive(true);
	}
	
	private void RePosition(bool isResetPosition)
	{
		uiGrid.sorted = true;
		uiGrid.Reposition();
		
		if(isResetPosition)
		{
			panelGiftFiendlistDraggable.ResetPosition();
		}
	}
}
