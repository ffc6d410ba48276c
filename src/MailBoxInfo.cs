/*
 * Builds one page of mail slots for either the friend or the master gift list inside a scrollable
 * NGUI grid, and removes slots as gifts are taken. Play clears the grid and calls Make. Make reads
 * gift ids from GiftItemManager, clones the hidden mail template for each id on page m_page, adds
 * up and down page buttons, and re-lays the grid. Page buttons call back into ChangePage, which
 * moves m_page and rebuilds the same way. m_currentGiftId mirrors the ids on screen, and Delete
 * keeps it in step with the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailBoxInfo : MonoBehaviourObject 
{
    //  Const Value ---------------------------
    private const int maxMailCount = 50;

    //  Properties ----------------------------
    public UIPopupPanelMailBox.MailType mailType = UIPopupPanelMailBox.MailType.Friend;
    public UIDraggablePanel draggablePanel = null;
    public UIGrid uiGrid = null;
    public GameObject mailOriginObject = null;
    public GameObject mailPageButtonOriginObject = null;

    //  Field ---------------------------------
    private int m_page = 0;
    /// <summary>
    /// Drag offset taken in Delete. It is applied only by RePosition(true), which runs at the end
    /// of Make, and only when the grid has seven or more children.
    /// </summary>
    Vector2 m_saveDragPosition = Vector2.zero;
    /// <summary>
    /// Ids of the slots built for the current page, in list order. The list is cleared on each
    /// rebuild and trimmed by Delete.
    /// </summary>
    private List<int> m_currentGiftId = new List<int>();

    //  MonoBehaviour Functions ---------------
    void Start()
    {
        // The templates stay hidden and are only cloned, and each clone is switched on after
        // setup. Delete and AllDelete skip inactive children, so hidden objects under the grid are
        // never cleared.
        mailOriginObject.SetActive(false);
        mailPageButtonOriginObject.SetActive(false);
    }

    //  Public Functions ----------------------
    public void Play()
    {
        // m_page is kept, so reopening shows the page last viewed. The old slots are cleared
        // before Make so no clone is doubled.
        SetActive(true);
        AllDelete();
        Make();
    }

    public void Stop()
    {
        SetActive(false);
    }

    public void Delete(int giftId)
    {
        // Finds the first active slot whose GiftId matches. Page buttons have no MailBoxSlot and
        // are passed over.
        for (int i = 0; i < uiGrid.transform.childCount; ++i)
        {
            Transform trans = uiGrid.transform.GetChild(i);

            if (false == trans.gameObject.activeSelf) { continue; }

            MailBoxSlot mailBoxInfo = trans.gameObject.GetComponent<MailBoxSlot>();
            if (null != mailBoxInfo && mailBoxInfo.GiftId == giftId)
            {
                // Detaching first matters because Destroy only takes effect at the end of the
                // frame. Without it the grid would still lay out the dying slot in RePosition
                // below.
                trans.parent = null;
                Destroy(trans.gameObject);
                break;
            }
        }
        // Runs even when no slot matched, since List.Remove does nothing for an absent id.
        m_currentGiftId.Remove(giftId);

        // Saves the scroll offset before the grid is reset; see m_saveDragPosition.
        m_saveDragPosition = draggablePanel.DragStartOffset;
        RePosition();
    }

    public void AllDelete()
    {
        // Children are gathered first and destroyed afterwards, because detaching inside the index
        // loop would shift the remaining children and skip some.
        List<GameObject> removeObject = new List<GameObject>();
        for (int i = 0; i < uiGrid.transform.childCount; ++i)
        {
            Transform trans = uiGrid.transform.GetChild(i);

            if (false == trans.gameObject.activeSelf) { continue; }

            removeObject.Add(trans.gameObject);
        }

        foreach (GameObject go in removeObject)
        {
            go.transform.parent = null;
            Destroy(go);
        }

        m_currentGiftId.Clear();
        RePosition();
    }

    /// <summary>
    /// ToArray gives a new array, so callers cannot change m_currentGiftId through it.
    /// </summary>
    public int[] GetCurrentPageGiftId()
    {
        return m_currentGiftId.ToArray();
    }

    //  Private Functions ---------------------
    private void Make()
    {
        int[] allGiftId = GetGiftIds();
		// Any mail type other than Friend or Master yields null, which leaves the grid empty after
		// the AllDelete in Play or ChangePage.
		if( allGiftId == null )
			return;
		
        m_currentGiftId.Clear();

        int currentShowCount = 0;
        foreach (int id in allGiftId)
        {
            // Trace with 120 gifts on page 1: positions 0 to 49 are skipped, positions 50 to 99
            // become slots, and the loop stops when the count reaches 100.
            if (maxMailCount * m_page <= currentShowCount && currentShowCount < maxMailCount * (m_page + 1))
            {
				bool				isMaster = GiftItemManager.Instance.IsMasterGift(id);
                string              senderUId = GiftItemManager.Instance.GetGiftFromUID(id);
                string              profileUrl = string.Empty;
                CommonDefine.GiftDeleteType deleteType = GiftItemManager.Instance.GetGiftDeleteType(id);
                CommonDefine.GiftItemID giftItemId = GiftItemManager.Instance.GetGiftItemId(id);
                int                 giftValue = GiftItemManager.Instance.GetGiftItemAmount(id);
				string				giftRewardText = GiftItemManager.Instance.GetGiftRewardText(id);
				
                
                // The profile URL stays empty unless the sender is a known game friend. It reaches
                // MailBoxSlot.Play as its userID argument.
                GameFriendInfo gameFriend = FriendManager.Instance.GetGameFriend(senderUId);
                if (null != gameFriend)
                {
                    profileUrl = gameFriend.ProfileURL;
                }

                MakeInfo(currentShowCount, id, isMaster, senderUId, profileUrl, deleteType, giftItemId, giftValue, giftRewardText);
                m_currentGiftId.Add(id);
            }
            currentShowCount++;
            if (currentShowCount >= maxMailCount * (m_page + 1))
            {
                break;
            }
        }

        // Continuing the trace, page 1 gets an up button and, because 120 > 100, also a down
        // button. On page 2 the loop ends at 120, so there is no down button. With exactly 100
        // gifts, page 1 shows no down button.
        if (0 < m_page) { MakePageButton(true);  }
        if (allGiftId.Length > currentShowCount) { MakePageButton(false);  }

        RePosition(true);
    }

    private void MakePageButton(bool isUp)
    {
        GameObject newObject = (GameObject)Instantiate(mailPageButtonOriginObject);
        newObject.transform.parent = uiGrid.transform;
        newObject.transform.localPosition = mailPageButtonOriginObject.transform.localPosition;
        newObject.transform.localScale = mailPageButtonOriginObject.transform.localScale;
        newObject.transform.localRotation = mailPageButtonOriginObject.transform.localRotation;

        PageButton pageButton = newObject.GetComponent<PageButton>();
        pageButton.Play(isUp, new PageButton.OnChangeButton(ChangePage));
        if (isUp) 
        { 
            // The 1_, 2_ and 3_ prefixes make the name-sorted grid place the up button first, the
            // mail slots in the middle and the down button last.
            newObject.name = "1_mailPageButton"; 
        }
        else 
        { 
            newObject.name = "3_mailPageButton"; 
        }

        newObject.SetActive(true);
    }

    private void MakeInfo(int index, int giftId, bool isMaster, string senderUId, string profileUrl, CommonDefine.GiftDeleteType deleteType, CommonDefine.GiftItemID giftItemId, int giftValue, string giftRewardText)
    {
        GameObject newObject = (GameObject)Instantiate(mailOriginObject);
        newObject.transform.parent = uiGrid.transform;
        newObject.transform.localPosition = mailOriginObject.transform.localPosition;
        newObject.transform.localScale = mailOriginObject.transform.localScale;
        newObject.transform.localRotation = mailOriginObject.transform.localRotation;
        // Six-digit padding keeps name order equal to list order: index 7 becomes
        // 2_mailInfo_000007 and sorts before 2_mailInfo_000012.
        newObject.name = string.Format("2_mailInfo_{0:000000}", index);

        MailBoxSlot mailInfo = newObject.GetComponent<MailBoxSlot>();
        mailInfo.Play(giftId, isMaster, senderUId, profileUrl, deleteType, giftItemId, giftValue, giftRewardText);
        newObject.SetActive(true);
    }

    private void ChangePage(bool isUp)
    {
        bool returnCall = false;

        if (isUp)
        {
            // Moves up only from page 1 or later.
            if (m_page - 1 >= 0)
            {
                m_page--;
                returnCall = true;
            }
        }
        else
        {
            int[] allGiftId = GetGiftIds();
            int giftCount = allGiftId.Length;
            // Moves down only if a gift exists past the current page. With 120 gifts, page 1 may
            // advance because 100 < 120, but page 2 may not because 150 >= 120.
            if ((m_page + 1) * maxMailCount < giftCount)
            {
                m_page++;
                returnCall = true;
            }
        }

        // Nothing is rebuilt when the page did not change.
        if (returnCall)
        {
            WWWManager.Instance.StopAllLoadWWW(); //Image Download를 멈춘다.
            AllDelete();
            Make();
        }
    }

    private int[] GetGiftIds()
    {
        if	( mailType == UIPopupPanelMailBox.MailType.Friend )
            return GiftItemManager.Instance.GetFriendGiftId();
        else if	( mailType == UIPopupPanelMailBox.MailType.Master )
            return GiftItemManager.Instance.GetMasterGiftId();
		
		return null;
    }

    private void RePosition(bool nowSetting = false)
    {
        // sorted makes the grid order children by name, which the prefixes set in MakePageButton
        // and MakeInfo rely on.
        uiGrid.sorted = true;
        uiGrid.Reposition();

        if (nowSetting)
        {
            // The saved offset is restored only after Make, and only with seven or more children.
            // Smaller lists start at the top.
            if (uiGrid.transform.childCount >= 7)
            {
                draggablePanel.relativePositionOnReset = m_saveDragPosition;
            }
            else
            {
                draggablePanel.relativePositionOnReset = Vector2.zero;
            }
        }
        draggablePanel.ResetPosition();
    }
}
