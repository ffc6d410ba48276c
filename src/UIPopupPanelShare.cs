/*
 * Lists the player's ranked friends in pages of 50 so one can be picked to share with, and shows
 * how many gift points sharing earns. The caller sets the message and image address with SetInfo
 * before the first opening, because OnIn copies the message only on that call. MakeFriendList
 * fills the grid with copies of the slot and page button templates. ChangePage clears the grid and
 * rebuilds it for the new page, and the children's names fix their order once the grid sorts.
 */
using UnityEngine;
using static CommonDefine;

public class UIPopupPanelShare : UIPopupPanel
{
	public UILabel labelMessage = null;
	public GameObject oneSlotOriginalObject = null;
	public GameObject pageButtonOriginalObject = null;
	public UIDraggablePanel draablePanel = null;
	public UIGrid uiGrid = null;
	public UILabel labelGiftPoint = null;
	public UILabel labelGiftPointNotice = null;
	
	string m_bandMessage = "";
	string m_bandImageUrl = "";
	int m_page = 0;
	
	/// <summary>
	/// Entries per page; both the list builder and ChangePage compute page bounds from it.
	/// </summary>
	int maxFriendCount = 50;
	
	protected override void OnIn(bool isFirstCall)
	{
		// Later openings keep the grid and page from before; only OnFocus refreshes the gift point
		// texts.
		if(isFirstCall)
		{
			labelMessage.text = m_bandMessage;
			SetGiftPointInfo();
			MakeFriendList();
		}
	}
	
	protected override void OnFocus()
	{
		// 공유하기 버튼을 밀고 공유하기가 끝나고 들어왔을 때..
		SetGiftPointInfo();
	}
	
	public void SetInfo(string message, string imageUrl)
	{
		m_bandMessage = message;
		m_bandImageUrl = imageUrl;
	}
	
	private void SetGiftPointInfo()
	{
		labelGiftPoint.text = Localization.instance.Get("Share_GiftPoint", ContentsDefine.GiftPoint_Boast);
		labelGiftPointNotice.text = Localization.instance.Get("Share_GiftPoint_Notice", ContentsDefine.GiftPoint_Boast * ContentsDefine.DailyLimit_SendGameMessageCount );
	
		int left = (AccountManager.Instance.GiftPoint) % ContentsDefine.GiftBoxChoiceCost;
	}
	
	private void MakeFriendList()
	{
		int curMyListCount = 0;
		int rankCount = 1;
		
		RankInfo[] rankInfos = RankManager.Instance.GetTotalRanks();
		foreach(RankInfo rankInfo in rankInfos)
		{
			// Counts every entry, the player's own included, so ranks stay true; page 1 takes
			// indices 50 to 99 and shows ranks 51 to 100, minus the player's row.
			if(maxFriendCount * m_page <= curMyListCount && curMyListCount < maxFriendCount * (m_page+1))
			{
				if( rankInfo.isMe == false )
					MakeFriendSlot(rankCount, rankInfo);
			}
			
			rankCount++;
			curMyListCount++;
			
			if(curMyListCount >= maxFriendCount * (m_page+1))
				break;
		}
		
		if(m_page > 0)
			MakePageButton(true);
			
		// The down button appears only when entries remain past the current page, for example 120
		// entries on page 1, where the loop stops at 100.
		if(rankInfos.Length > curMyListCount)
			MakePageButton(false);
		
		RePostion();
	}
		
	private void MakeFriendSlot(int rank, RankInfo info)
	{
		GameObject uiObject = (GameObject)Instantiate(oneSlotOriginalObject);
		uiObject.transform.parent = uiGrid.transform;
		uiObject.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		uiObject.transform.localScale = oneSlotOriginalObject.transform.localScale;
		uiObject.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
		
		// The 2_ prefix and four digit rank place slots between the up button (1_) and the down
		// button (3_) when the sorted grid orders children by name.
		uiObject.name = string.Format("2_name_{0:0000}", rank);
		uiObject.SetActive(true);
		
		ShareFriendOne ranking = uiObject.GetComponent<ShareFriendOne>();
		
		ranking.Play(info.uid, info.name, rank, info.score, m_bandMessage, m_bandImageUrl);
	}
	
	private void MakePageButton(bool isUp)
	{
		GameObject uiObject = (GameObject)Instantiate(pageButtonOriginalObject);
		uiObject.transform.parent = uiGrid.transform;
		uiObject.transform.localPosition = pageButtonOriginalObject.transform.localPosition;
		uiObject.transform.localScale = pageButtonOriginalObject.transform.localScale;
		uiObject.transform.localRotation = pageButtonOriginalObject.transform.localRotation;
		
		
		PageButton pageButton = uiObject.GetComponent<PageButton>();
		pageButton.Play(isUp, new PageButton.OnChangeButton(ChangePage));
		
		if(isUp)
			uiObject.name = "1_PageButton";
		else
			uiObject.name = "3_PageButton";

		
			
		uiObject.SetActive(true);
	}
	
	private void RePostion()
	{
		uiGrid.sorted = true;
		uiGrid.Reposition();
		draablePanel.ResetPosition();
	}
	
	private void AllDelete()
	{
		// Active children are collected first, since unparenting inside the index loop would shift
		// the indices; inactive children stay.
		System.Collections.Generic.List<GameObject> tmpObjects = new System.Collections.Generic.List<GameObject>();
		for(int i=0;i<uiGrid.transform.childCount;i++)
		{
			Transform child = uiGrid.transform.GetChild(i);
			if(child.gameObject.activeSelf == true)
				tmpObjects.Add(child.gameObject);
		}
		
		foreach(GameObject obj in tmpObjects)
		{
			// Detached before Destroy, which takes effect later, so the rebuild's Reposition does
			// not count the old rows.
			obj.transform.parent = null;
			Destroy(obj);
		}
	}
	
	public void ChangePage(bool isUp)
	{
		bool isChange = false;
		
		if(isUp)
		{
			if(m_page-1 >= 0)
			{
				m_page--;
				isChange = true;
			}
		}
		else
		{
			RankInfo[] infos = RankManager.Instance.GetTotalRanks();
			// Moves down only if the next page would start inside the list; 120 entries allow
			// pages 0 to 2.
			if((m_page+1) * maxFriendCount < infos.Length)
			{
				m_page++;
				isChange = true;
			}
		}
		
		if(isChange)
		{
			WWWManager.Instance.StopAllLoadWWW(); // 일단 바꾸려면 기존에 로딩하던 것 멈추고
			AllDelete(); // 1. 그리드의 것 모두 제거 하고
			MakeFriendList(); // 2. 그리드의 것 생성
		}
	}
}
