/*
 * Shows the master gift list as pages of 50 mail slots in a scrollable NGUI grid, with page
 * buttons and per-gift removal. Play clears the grid and runs Make. Make clones the mail template
 * for each id on page m_page, records each clone in m_giftSlots under its gift id, adds up and
 * down page buttons, and re-lays the grid. ChangePage moves m_page and rebuilds, and Deleate uses
 * m_giftSlots to find which slot belongs to a gift.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailBoxMasterBox : MonoBehaviourObject 
{
    //  Const Value ---------------------------
    private const int maxMailCount = 50;

    //  Properties ----------------------------
    public UIDraggablePanel draggablePanel = null;
    public UIGrid uiGrid = null;
    public GameObject mailOriginObject = null;
    public GameObject mailPageButtonOriginObject = null;

    //  Field ---------------------------------
    private int m_page = 0;
    /// <summary>
    /// Maps each gift id to the slot built for it on the current page. MakeInfo fills it and
    /// AllDelete clears it.
    /// </summary>
    private Dictionary<int, GameObject> m_giftSlots = new Dictionary<int, GameObject>();

    //  Public Functions ----------------------
    public void Play()
    {
        SetActive(true);
        // m_page is not reset, so Play reopens the last page viewed.
        AllDelete();
        Make();
    }

    public void Stop()
    {
        SetActive(false);
    }

    public void Deleate(int giftId)
    {
        for (int i = 0; i < uiGrid.transform.childCount; ++i)
        {
            Transform trans = uiGrid.transform.GetChild(i);
            if (false == trans.gameObject.activeSelf) { continue; }
            MailBoxSlot mailBoxInfo = trans.gameObject.GetComponent<MailBoxSlot>();
            // Removes the active slot that was made for giftId.
            GameObject giftSlot = null;
            // A child is removed only if it is the very object stored for giftId. An id absent
            // from m_giftSlots removes nothing, and only RePosition runs.
            if (null != mailBoxInfo && m_giftSlots.TryGetValue(giftId, out giftSlot) && giftSlot == trans.gameObject)
            {
                m_giftSlots.Remove(giftId);
                // Detached before Destroy because destruction waits until the end of the frame,
                // and RePosition would otherwise still lay out this slot.
                trans.parent = null;
                Destroy(trans.gameObject);
                break;
            }
        }

        RePosition();
    }

    public void AllDelete()
    {
        // Collected first and then destroyed, because detaching during the index loop would shift
        // later children and skip some.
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
        // Cleared together with the slots so m_giftSlots never points at destroyed objects.
        m_giftSlots.Clear();

        RePosition();
    }

    //  Private Functions ---------------------
    private void Make()
    {
        int currentShowCount = 0;
        int[] allGiftId = GiftItemManager.Instance.GetMasterGiftId();
        foreach (int id in allGiftId)
        {
            // Page p covers list positions 50p to 50p+49. With 70 master gifts, page 1 shows
            // positions 50 to 69 and the loop ends at 70.
            if (maxMailCount * m_page <= currentShowCount && currentShowCount < maxMailCount * (m_page + 1))
            {
                string              senderUId = GiftItemManager.Instance.GetGiftFromUID(id);
                string              profileUrl = string.Empty;
                CommonDefine.GiftDeleteType deleteType = GiftItemManager.Instance.GetGiftDeleteType(id);
                CommonDefine.GiftItemID giftItemId = GiftItemManager.Instance.GetGiftItemId(id);
                int                 giftValue = GiftItemManager.Instance.GetGiftItemAmount(id);
                
                GameFriendInfo gameFriend = FriendManager.Instance.GetGameFriend(senderUId);
                if (null != gameFriend)
                {
                    profileUrl = gameFriend.ProfileURL;
                }

                MakeInfo(id, senderUId, profileUrl, deleteType, giftItemId, giftValue);
            }
            currentShowCount++;
            if (currentShowCount >= maxMailCount * (m_page + 1))
            {
                break;
            }
        }

        // In that trace, page 1 gets an up button and, since 70 is not above 70, no down button.
        if (0 < m_page) { MakePageButton(true);  }
        if (allGiftId.Length > currentShowCount) { MakePageButton(false);  }

        RePosition();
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
            // The 1_ and 3_ prefixes put the up button before the slots and the down button after
            // them when the grid sorts by name. This class's RePosition does not itself set
            // sorted.
            newObject.name = "1_mailPageButton"; 
        }
        else 
        { 
            newObject.name = "3_mailPageButton"; 
        }

        newObject.SetActive(true);
    }

    private void MakeInfo(int giftId, string senderUId, string profileUrl, 
        CommonDefine.GiftDeleteType deleteType, CommonDefine.GiftItemID giftItemId, int giftValue)
    {
        GameObject newObject = (GameObject)Instantiate(mailOriginObject);
        newObject.transform.parent = uiGrid.transform;
        newObject.transform.localPosition = mailOriginObject.transform.localPosition;
        newObject.transform.localScale = mailOriginObject.transform.localScale;
        newObject.transform.localRotation = mailOriginObject.transform.localRotation;
        newObject.name = "2_mailInfo";
        // A duplicate id overwrites the earlier entry, so only the last slot built for that id can
        // be found by Deleate.
        m_giftSlots[giftId] = newObject;

        MailBoxSlot mailInfo = newObject.GetComponent<MailBoxSlot>();
        // isMaster is always true here, and the reward text is fetched per gift rather than passed
        // in.
        mailInfo.Play(giftId, true, senderUId, profileUrl, deleteType, giftItemId, giftValue, GiftItemManager.Instance.GetGiftRewardText(giftId));
        newObject.SetActive(true);
    }

    private void ChangePage(bool isUp)
    {
        bool returnCall = false;

        if (isUp)
        {
            if (m_page - 1 >= 0)
            {
                m_page--;
                returnCall = true;
            }
        }
        else
        {
            // Advances only if a gift lies past the current page. With 70 gifts, page 0 may
            // advance since 50 < 70, but page 1 may not since 100 >= 70.
            if ((m_page + 1) * maxMailCount < GiftItemManager.Instance.GetMasterGiftId().Length)
            {
                m_page++;
                returnCall = true;
            }
        }

        // Rebuilds only when m_page changed: downloads stop, the old page is cleared, then the new
        // page is built.
        if (returnCall)
        {
            WWWManager.Instance.StopAllLoadWWW(); //Image Download를 멈춘다.
            AllDelete();
            Make();
        }
    }

    private void RePosition()
    {
        // No sorted flag or saved scroll offset is used here, so the panel always resets to its
        // default position.
        uiGrid.Reposition();
        draggablePanel.ResetPosition();
    }
}
