/*
 * Shows gift mail in two tabs, Friend and Master, each backed by a MailBoxInfo list. Opening the
 * panel fetches the gift list, rebuilds GiftItemManager from the JSON reply and only then plays
 * the popup. Claiming a gift sends a receive request, applies the reply to the account, removes
 * the gift from both boxes and the manager, and refreshes counters and the tab. Claim-all queues
 * eligible gifts from the current page and sends them one at a time, each request issued from the
 * previous one's callback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;

public class UIPopupPanelMailBox : UIPopupPanel
{
    /// <summary>
    /// Cap for the numbers shown on the tab badges; larger counts display as 999.
    /// </summary>
    public readonly int maxMailCount = 999;

    public MailBoxInfo mailBoxFriendBox;
    public MailBoxInfo mailBoxMasterBox;

    public GameObject btnFriendMailBox;
    public GameObject btnMasterMailBox;
    
    public GameObject btnAllReceiveGift;
    public GameObject disableAllReceiveGift;

    public GameObject friendAlramObject;
    public GameObject masterAlramObject;

    public UILabel labelFriendGiftNum;
    public UILabel labelMasterGiftNum;

    public AudioClip audioOverStarmina;

    public enum MailType
    {
        Friend = 0,
        Master,
    }

    /// <summary>
    /// Set once the first list has arrived and the popup has played; cleared in OnOut so the next
    /// opening fetches again.
    /// </summary>
    bool m_isInit = false;
    string m_giftSenderUId;
    /// <summary>
    /// Kept across refreshes so ChangeTap(m_curTap) restores the same tab after every claim.
    /// </summary>
    MailType m_curTap;

    /// <summary>
    /// Gift ids still to be claimed by claim-all, consumed one per server round trip.
    /// </summary>
    Queue<int> m_qAllReceiveItem = new Queue<int>();

    void Awake()
    {
        // The tab buttons and the claim-all button share one handler, which tells them apart by the clicked object.
        UIEventListener.Get(btnFriendMailBox).onClick += OnClickFunc;
		UIEventListener.Get(btnMasterMailBox).onClick += OnClickFunc;
        UIEventListener.Get(btnAllReceiveGift).onClick += OnClickFunc;
    }

    /// <summary>
    /// Until the list arrives the panel stays hidden and the tab resets to Friend; calls while
    /// m_isInit is true do nothing.
    /// </summary>
    protected override void OnIn(bool isFirstCall)
    {
        if (m_isInit == false)
        {
            SetActive(false);
            m_curTap = MailType.Friend;

            GiftBoxList();
        }
    }

    protected override void OnOut()
    {
        m_isInit = false;
    }

    protected override void OnUpdate()
    {
        if (InputHelper.IsPressedBackButton == true)
        {
            UIPopupPanelManager.OutPopup(this);
        }
    }

    /// <summary>
    /// Only GiftCash is handled; any other id passes through with no effect.
    /// </summary>
    void SetGiftUserGift(CommonDefine.GiftItemID itemId, int giftId, int amount)
    {
        if (itemId == CommonDefine.GiftItemID.GiftCash)
        {
            AccountManager.Instance.LoginInfo.AddCash(amount);

            ShowGiftCashMsg(giftId, amount);
        }
    }

    /// <summary>
    /// Types outside the switch are ignored; characters, equipment and GiftCash are routed
    /// elsewhere by ReceiveGiftItem.
    /// </summary>
    void SetGiftItem(CommonDefine.GiftItemID itemId, int amount)
    {
        switch (itemId)
        {
            case CommonDefine.GiftItemID.Stamina:
                AccountManager.Instance.LoginInfo.AddStamina(amount);
                break;
            case CommonDefine.GiftItemID.GameMoney:
                AccountManager.Instance.LoginInfo.AddGameMoney(amount);
                break;
            case CommonDefine.GiftItemID.Cash:
                AccountManager.Instance.LoginInfo.AddCash(amount);
                break;
            case CommonDefine.GiftItemID.GiftPoint:
                AccountManager.Instance.AddGiftPoint(amount);
                break;
            // 가챠 보상 아이템 더해 줌
            case CommonDefine.GiftItemID.GachaCharFree:
                AccountManager.Instance.AddGachaCharTicket(amount);
                break;
            case CommonDefine.GiftItemID.GachaEquipFree:
                AccountManager.Instance.AddGachaEquipTicket(amount);
                break;
            case CommonDefine.GiftItemID.GachaGoldCharFree:
                AccountManager.Instance.AddGachaGoldCharTicket(amount);
                break;
            case CommonDefine.GiftItemID.GachaGoldEquipFree:
                AccountManager.Instance.AddGachaGoldEquipTicket(amount);
                break;
        }
    }

    /// <summary>
    /// An owned character gets LevelUp with the gifted level, a new one is added at that level, and
    /// an id unknown to GameCharacterInfoManager is ignored.
    /// </summary>
    void SetGiftChar(int charId, int lev)
    {
        // 캐릭터 
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
        if (charInfo != null)
        {
            GameCharacter character = GameCharacterManager.Instance.GetCharacter(charInfo.GameType, charId);
            if (character != null)
            {
                character.LevelUp(lev);
            }
            else
            {
                GameCharacterManager.Instance.AddCharacter(charInfo.GameType, charId, lev);
            }
        }
    }

    /// <summary>
    /// Same pattern as SetGiftChar; durability is used only when the equipment is new.
    /// </summary>
    void SetGiftEquip(int equipId, int lev, int durability)
    {
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);
        if (equipInfo != null)
        {
            Equipment equipment = EquipmentManager.Instance.GetEquipment(equipInfo.GameType, equipId);
            if (equipment != null)
            {
                equipment.LevelUp(lev);
            }
            else
            {
                EquipmentManager.Instance.AddEquipment(equipInfo.GameType, equipId, lev, durability);
            }
        }
    }

    void ShowGiftCashMsg(int giftId, int amount)
    {
        string senderUid = GiftItemManager.Instance.GetGiftFromUID(giftId);
        // 주는 사람 알고  버튼이 true면 보이기
        m_giftSenderUId = senderUid;
        GameFriendInfo friend = FriendManager.Instance.GetGameFriend(senderUid);
        if (friend == null)
        {
            // btnMasterMailBox is active only while the Friend tab is shown (see ChangeTap), so a
            // gift from a non-friend is announced only on that tab.
            if(btnMasterMailBox.activeSelf == true)
            {
                string cash = Localization.instance.Get("CashShop_Cash", amount);
                string msg = Localization.instance.Get("MessageBox_Gift_GetGift_Unknown", cash);
                MessageBoxManager.Instance.PlayOkPopup(msg);
            }
        }
        else
        {
            string cash = Localization.instance.Get("CashShop_Cash", amount);
            string msg = Localization.instance.Get("MessageBox_Gift_GetGift", friend.Name, cash);
            MessageBoxManager.Instance.PlayOkPopup(msg);
        }
    }

    void ReMailCount()
    {
        int friendGiftCount = GiftItemManager.Instance.GetFriendGiftCount();
        int masterGiftCount = GiftItemManager.Instance.GetMasterGiftCount();
        int totalCount = GiftItemManager.Instance.Count();
        
        // Badges show when a box holds at least one gift; labels are clamped, so 1200 friend gifts
        // read 999.
        friendAlramObject.SetActive(0 < friendGiftCount);
        masterAlramObject.SetActive(0 < masterGiftCount);
        labelFriendGiftNum.text = Localization.instance.Get("Number", Mathf.Min(friendGiftCount, maxMailCount));
        labelMasterGiftNum.text = Localization.instance.Get("Number", Mathf.Min(masterGiftCount, maxMailCount));
    }

    void AllReceiveGift()
    {
        // 선물 수령
        m_qAllReceiveItem.Clear();
        int[] arrayGiftId = null;
        if ((m_curTap == MailType.Friend))
        {
            arrayGiftId = mailBoxFriendBox.GetCurrentPageGiftId();
        }
        else if (m_curTap == MailType.Master)
        {
            arrayGiftId = mailBoxMasterBox.GetCurrentPageGiftId();
        }

        if (arrayGiftId == null)
        {
            return;
        }

        // Only the visible page of the active tab is scanned; with ids 10, 11, 12 where 11 is
        // equipment, 10 and 12 are queued and 11 stays in the box.
        foreach (int giftId in arrayGiftId)
        {
            if (IsAllReceiveGift(giftId) == true)
            {
                m_qAllReceiveItem.Enqueue(giftId);
            }
        }
        NextReceiveGiftItem();
    }

    /// <summary>
    /// Characters, equipment and GiftCash are excluded and must be claimed one by one; on the
    /// Friend tab nothing qualifies while stamina is full.
    /// </summary>
    bool IsAllReceiveGift(int id)
    {
        CommonDefine.GiftItemID itemId = GiftItemManager.Instance.GetGiftItemId(id);
        if ((itemId == CommonDefine.GiftItemID.Char) ||
            (itemId == CommonDefine.GiftItemID.Equip) ||
            (itemId == CommonDefine.GiftItemID.GiftCash))
        {
            return false;
        }

        // 지정우편함 에서 스테미너 꽉차 있을 경우
        if (m_curTap == MailType.Friend && AccountManager.Instance.LoginInfo.IsMaxStamina)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts the chosen box, stops the other, and hides the active tab's button, so the visible
    /// button always switches to the other tab.
    /// </summary>
    void ChangeTap(MailType tap)
    {
        switch (tap)
        {
            case MailType.Friend:
                mailBoxFriendBox.Play();
                mailBoxMasterBox.Stop();

                btnFriendMailBox.SetActive(false);
                btnMasterMailBox.SetActive(true);
                break;
            case MailType.Master:
                mailBoxFriendBox.Stop();
                mailBoxMasterBox.Play();

                btnFriendMailBox.SetActive(true);
                btnMasterMailBox.SetActive(false);
                break;
        }

        m_curTap = tap;
    }

    void GiftBoxList()
    {
        CSApi.Instance.GiftBoxList(GiftBoxListCallback);
    }

    /// <summary>
    /// On failure the panel closes itself.
    /// </summary>
    void GiftBoxListCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            Out();
            return;
        }

        if (m_isInit == false)
        {
            m_isInit = true;

            UIPopupPanelManager.PlayPopup(this);
        }

        // The manager is refilled from x07 on every reply, so it mirrors the latest server list; a
        // reply without x07 leaves it empty.
        GiftItemManager.Instance.Clear();

        // MiniJSON returns objects as Dictionary<string, object> and arrays as List<object>, which
        // these casts rely on.
        Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(responseData);
        /*
            x07	List		50	리스트
                a53	Integer	4	선물아이템ID
                a55	String	20	보낸사람
                a54	String	20	보낸날자
                a56	Integer	4	선물아이템종류(자료표2.3.1참고)
                a57	Interger	4	선물개수
                a58	Integer	4	선물수령여부
                a59	Interger	4	선물유효시간
        */
        
        if (dictJson.ContainsKey("x07"))
        {
            List<object> listGift = (List<object>)dictJson["x07"];
            foreach (object objGift in listGift)
            {
                Dictionary<string, object> objGift2 = (Dictionary<string, object>)objGift;
                
                int giftId = Convert.ToInt32(objGift2["a53"]);                         // 선물 아이템Id
                string sender = Convert.ToString(objGift2["a55"]);                     // 보낸 사람
                string senderTime = Convert.ToString(objGift2["a54"]);                 // 보낸 날짜
                CommonDefine.GiftItemID type = (CommonDefine.GiftItemID)Convert.ToInt32(objGift2["a56"]);     // 선물 타입
                int amount = Convert.ToInt32(objGift2["a57"]);                         // 선물 개수
                CommonDefine.GiftDeleteType deleteType = (CommonDefine.GiftDeleteType)Convert.ToInt32(objGift2["a58"]);  // 선물 수신여부
                float lifeTime = (float)Convert.ToDouble(objGift2["a59"]);                                          // 선물 표시 시간

                GiftItemManager.Instance.AddGiftItem(giftId, senderTime, sender, type, amount, deleteType, lifeTime);
            }
        }

        ReMailCount();
        ChangeTap(m_curTap);

        GoogleAnalyticsManager.Instance.OpenMailBox();
    }

    void NextReceiveGiftItem()
    {
        // An empty queue ends the chain here without a refresh, so claim-all with nothing eligible
        // changes nothing.
        if (0 < m_qAllReceiveItem.Count)
        {
            int giftid = m_qAllReceiveItem.Dequeue();
            CSApi.Instance.ReceiveGift(giftid, AllReceiveGiftCallback);
        }
    }

    public void ReceiveGift(int giftId)
    {
        CSApi.Instance.ReceiveGift(giftId, ReceiveGiftCallback);
    }

    /// <summary>
    /// A failure ends the chain with no refresh and leaves the remaining ids queued. Otherwise the
    /// next id is sent, and the refresh runs once after the last one: three queued ids give three
    /// sequential requests and one ReMailCount and ChangeTap.
    /// </summary>
    void AllReceiveGiftCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }
        
        Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(responseData);
        ReceiveGiftItem(dictJson);

        if (m_qAllReceiveItem.Count <= 0)
        {
            ReMailCount();
            ChangeTap(m_curTap);
        }
        else
        {
            NextReceiveGiftItem();
        }
    }

    /// <summary>
    /// Failed claims are not applied; for the stamina range error a warning clip plays unless it is
    /// already playing, so repeated taps don't stack it.
    /// </summary>
    void ReceiveGiftCallback(bool isSuccess, int errorCode, string responseData)
    {
        /*
      	 * 오류 코드 : 202 - Star Over
         */
        if(isSuccess == false)
        {
            // 스타민너 Over
            if (errorCode == (int)DaltaRio.eErrorCode.Mail_DeviatePermissibleRange_ReceiveStamina)
            {
                if (AudioManager.Instance.IsPlaying(audioOverStarmina) == false)
                {
                    AudioManager.Instance.PlayAudioClip(audioOverStarmina);
                }
            }
            return;
        }

        Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(responseData);
        ReceiveGiftItem(dictJson);

        ReMailCount();
        ChangeTap(m_curTap);
    }

    /// <summary>
    /// A reply without ReceiveGift changes nothing; the a56 type selects the fields read: a40 and
    /// b02 for characters, a49, b03 and a50 for equipment, a57 amount otherwise.
    /// </summary>
    void ReceiveGiftItem(Dictionary<string, object> dictJson)
    {
        if (dictJson.ContainsKey("ReceiveGift"))
        {
            Dictionary<string, object> giftInfo = (Dictionary<string, object>)dictJson["ReceiveGift"];
                
            int giftId = Convert.ToInt32(giftInfo["a53"]);
            CommonDefine.GiftItemID itemId = (CommonDefine.GiftItemID)Convert.ToInt32(giftInfo["a56"]);

            if (itemId == CommonDefine.GiftItemID.Char)
            {
                int charId = Convert.ToInt32(giftInfo["a40"]);
                int lev = Convert.ToInt32(giftInfo["b02"]);
                SetGiftChar(charId, lev);
            }
            else if (itemId == CommonDefine.GiftItemID.Equip)
            {
                int equipId = Convert.ToInt32(giftInfo["a49"]);
                int lev = Convert.ToInt32(giftInfo["b03"]);
                int durability = Convert.ToInt32(giftInfo["a50"]);
                SetGiftEquip(equipId, lev, durability);
            }
            else if (itemId == CommonDefine.GiftItemID.GiftCash)
            {
                int amount = Convert.ToInt32(giftInfo["a57"]);
                SetGiftUserGift(itemId, giftId, amount);
            }
            else
            {
                int amount = Convert.ToInt32(giftInfo["a57"]);
                SetGiftItem(itemId, amount);
            }           
            
            // The id is deleted from both boxes because the gift's tab is not tracked here.
            mailBoxFriendBox.Delete(giftId);
            mailBoxMasterBox.Delete(giftId);

            GiftItemManager.Instance.DeleteGiftItem(giftId);
        }
    }

    /// <summary>
    /// Posts a feed story for the current UID with the localized stamina name, game title and
    /// description plus an image.
    /// </summary>
    void SendFacebookMessage()
    {
        FacebookManager.Instance.Feed(
            AccountManager.Instance.LoginInfo.UID,
            Localization.instance.Get("FaceBook_Stamina_Name"),
            Localization.instance.Get("GameTitle"),
            Localization.instance.Get("FaceBook_Stamina_Descrition"),
            "http://game-studio.example/StaminaIcon.png",
            null);
    }

    void OnClickFunc(GameObject go)
    {
        if (go == btnFriendMailBox)
        {
            ChangeTap(MailType.Friend);
        }
        else if (go == btnMasterMailBox)
        {
            ChangeTap(MailType.Master);
        }
        else if (go == btnAllReceiveGift)
        {
            AllReceiveGift();
        }
    }
}
