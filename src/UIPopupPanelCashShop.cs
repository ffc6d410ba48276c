/*
 * Hosts the shop popup with game money, cash and stamina tabs, and carries out every purchase
 * those tabs start. InitShopType sets the starting tab and OnIn opens it through ChangeTap. For
 * the cash tab, OnIn also fetches bonus info, and its callback refills the bonus list and then
 * redraws the tab. Game money, stamina and max-stamina purchases go through CSApi, while cash goes
 * through InAppManager and its completion event. Each success callback parses the JSON reply,
 * updates AccountManager and plays a popup and sound. Lack-of-funds errors open the matching shop.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System;

public class UIPopupPanelCashShop : UIPopupPanel
{
	/// <summary>
	/// This tab selector is separate from CommonDefine.CashShopType, which the slot lists use.
	/// </summary>
	public enum  CashShopType
	{
		None,
		GameMoney,
		Cash,
        Stamina
	}
	
	public UIPopupPanelStaminaInfo uiPopupPanelStaminaInfo;
	public UIPopupPanelInvite uiPopupPanelInvite;
	public UIPopupPanelGiftFriend uiPopupPanelGiftFrined;
	public UIPopupPanelZalvanor uiPopupPanelBilling;
	public CashShopGameMoney cashShopGameMoney;
	public CashShopCash cashShopCash;
	public CashShopStamina cashShopStamina;
	public GameObject btnGameMoney;
	public GameObject btnCash;
	public GameObject btnStamina;
	public GameObject btnFreeDiamond;
	
	public AudioClip paidAudioClip;

    public GameObject objectFriendDiaGift;
    public GameObject objectPurchaseMessage;

    private Vector3 m_PanelMovePos = new Vector3(10000, 0, 0);
	private Vector3 m_PanelOriginPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Guards the subscriptions so that a repeated Awake call does not attach OnTapClick twice to
    /// the same buttons.
    /// </summary>
    private bool m_isAwake = false;

    private CashShopType m_cashShopType;
    private string m_productID;
    private string m_price;

    private void Awake()
    {
        if (!m_isAwake)
        {
            UIEventListener.Get(btnGameMoney).onClick += OnTapClick;
            UIEventListener.Get(btnCash).onClick += OnTapClick;
            UIEventListener.Get(btnStamina).onClick += OnTapClick;
            UIEventListener.Get(btnFreeDiamond).onClick += OnTapClick;

            objectFriendDiaGift.SetActive(true);
            objectPurchaseMessage.SetActive(false);

            // The free diamond button is shown only if CashShopInfoManager enables it, and this is
            // decided once, in Awake.
            btnFreeDiamond.SetActive(CashShopInfoManager.Instance.IsFreeDiamondButton);

            m_isAwake = true;
        }
    }

    protected override void OnIn(bool isFirstCall)
	{
        // ChangeTap runs first even for the cash tab, so the cash list appears at once and is
        // redrawn by BuyCashInfoCallback after the bonus info arrives.
        ChangeTap(m_cashShopType);
        if (m_cashShopType == CashShopType.Cash)
        {
            BuyCashInfo();
        }
    }
    
    /// <summary>
    /// When the panel regains focus on the stamina tab, the stamina list and the max-stamina item
    /// are rebuilt from current data.
    /// </summary>
    protected override void OnFocus()
    {
        if (m_cashShopType == CashShopType.Stamina)
            cashShopStamina.Play();
    }

    protected override void OnUpdate()
    {
        if (InputHelper.IsPressedBackButton)
        {
            UIPopupPanelManager.OutPopup(this);
        }
    }

    /// <summary>
    /// Only records the type; the tab opens on the next OnIn. A type of None shows no tab at that
    /// point.
    /// </summary>
    public void InitShopType(CashShopType type)
    {
        m_cashShopType = type;
    }

	/// <summary>
	/// Shows the chosen list and hides the other two. It hides the button of the open tab, shows
	/// the other tab buttons, then calls Play on the shown list. For None, no objects change and
	/// only m_cashShopType is set.
	/// </summary>
	public void ChangeTap(CashShopType type)
	{
        if (type == CashShopType.GameMoney)
        {
            cashShopGameMoney.SetActive(true);
            cashShopCash.SetActive(false);
            cashShopStamina.SetActive(false);

            btnGameMoney.SetActive(false);
            btnCash.SetActive(true);
            btnStamina.SetActive(true);

            cashShopGameMoney.Play();
        }
        else if (type == CashShopType.Cash)
        {
            cashShopGameMoney.SetActive(false);
            cashShopCash.SetActive(true);
            cashShopStamina.SetActive(false);

            btnGameMoney.SetActive(true);
            btnCash.SetActive(false);
            btnStamina.SetActive(true);

            cashShopCash.Play();
        }
        else if (type == CashShopType.Stamina)
        {
            cashShopGameMoney.SetActive(false);
            cashShopCash.SetActive(false);
            cashShopStamina.SetActive(true);

            btnGameMoney.SetActive(true);
            btnCash.SetActive(true);
            btnStamina.SetActive(false);

            cashShopStamina.Play();
        }

        // Stored after the switch, so OnIn and OnFocus reopen the tab that was last shown.
        m_cashShopType = type;
	}
	
	public void PlayInvitePopup()
	{
		UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
	}
	
	public void PlayStaminaPopup()
	{
		UIPopupPanelManager.PlayPopup(uiPopupPanelStaminaInfo);
	}
	
	public void PlayGiftFriendPopup()
	{
        UIPopupPanelManager.PlayPopup(uiPopupPanelGiftFrined);
		// The shop closes itself after opening the gift popup, while the invite and stamina popups
		// open on top of it.
		Out();
    }
    
    public void BuyGameMoney(string productId)
    {
        CSApi.Instance.BuyGameMoney(productId, BuyGameMoneyCallback);
    }

    public void BuyGameMoneyCallback(bool isSuccess, int errorCode, string responseData)
    {
        // On failure the account is left as it is. Lack of game money or lack of cash opens that
        // shop, and any other error code returns with no message.
        if (isSuccess == false)
        {
            if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
            {
                CashShopManager.Instance.PlayShopGameMoney();
            }
            else if (errorCode == (int)DaltaRio.eErrorCode.LackCash)
            {
                CashShopManager.Instance.PlayShopCash();
            }

            return;
        }

        // The three values read below are passed straight to the account update methods. A missing
        // key throws before any of them is applied.
        Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
        
        int gameMoney = Convert.ToInt32(dic["a74"]);
        int cash = Convert.ToInt32(dic["a75"]);
        int giftPoint = Convert.ToInt32(dic["a76"]);

        AccountManager.Instance.LoginInfo.ChangeGameMoney(gameMoney);
        AccountManager.Instance.LoginInfo.ChangeCash(cash);
        AccountManager.Instance.ChangeGiftPoint(giftPoint);

        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.Shop, Localization.instance.Get("MessageBox_CashShop_GameMoneySuccess"), null);
        AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }
    
    public void BuyCash(string productId, float price)
    {
        m_productID = productId;
        // Stores the product id and the price as text. If a Google login exists, it starts the
        // in-app consume purchase for the current user and shows the loading indicator without a
        // timeout.
        m_price = Convert.ToString(price);

        // Without a Google login the purchase stops here with a prompt, and neither the loading
        // indicator nor the event subscription is set up.
        if (FacebookManager.Instance.IsGoogleLogin == false)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Google_Login"));
            return;
        }

        InAppManager.Instance.ConsumPurchase(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID, productId, price, CommonDefine.PurchaseType.Me, string.Empty, CommonDefine.Game.None, CommonDefine.PassiveBuffType.None);
        NetworkLoading.PlayIgnoreTimeout();

        // BuyCashCallback removes itself on its first call, so each subscription handles one
        // purchase completion.
        InAppManager.PurchaseCompleteEvent += BuyCashCallback;
    }

    private void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Stops the loading indicator started by BuyCash and detaches the handler before reading
        // the result, on failure as well as on success.
        NetworkLoading.Stop();
        InAppManager.PurchaseCompleteEvent -= BuyCashCallback;

        if (isSuccess == false)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashFail"));
            return;
        }
        
        Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
        int cash = Convert.ToInt32(dic["a75"]);
        int buyCashCount = Convert.ToInt32(dic["b81"]);
        
        AccountManager.Instance.LoginInfo.ChangeCash(cash);
        AccountManager.Instance.LoginInfo.ChangeBuyCashCount(buyCashCount);
        
        MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashSuccess"));
        AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }

    public void BuyStamina(string productId)
    {
        CSApi.Instance.BuyStamina(productId, BuyStaminaCallback);
    }
    
    private void BuyStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Handles errors the same way as game money: lacking game money or cash opens that shop,
        // and other failures return silently.
        if (isSuccess == false)
        {
            if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
            {
                CashShopManager.Instance.PlayShopGameMoney();
            }
            else if (errorCode == (int)DaltaRio.eErrorCode.LackCash)
            {
                CashShopManager.Instance.PlayShopCash();
            }

            return;
        }

        Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
        int stamina = Convert.ToInt32(dic["b09"]);
        int cash = Convert.ToInt32(dic["a75"]);
        int giftPoint = Convert.ToInt32(dic["a76"]);

        AccountManager.Instance.LoginInfo.ChangeStamina(stamina);
        AccountManager.Instance.LoginInfo.ChangeCash(cash);
        AccountManager.Instance.ChangeGiftPoint(giftPoint);

        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.None, Localization.instance.Get("MessageBox_CashShop_StaminaSuccess"), null);
        AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }

    public void BuyMaxStamina()
    {
        CSApi.Instance.BuyMaxStamina(BuyMaxStaminaCallback);
    }
    
    private void BuyMaxStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
            {
                CashShopManager.Instance.PlayShopGameMoney();
            }
            else if (errorCode == (int)DaltaRio.eErrorCode.LackCash)
            {
                CashShopManager.Instance.PlayShopCash();
            }

            return;
        }

        // Besides cash and gift points, this updates both the stamina cap count and the current
        // stamina. CashShopItemMaxStamina compares that cap count to decide whether to show its
        // bought view.
        Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
        int maxStaminaCount = Convert.ToInt32(dic["a06"]);
        int stamina = Convert.ToInt32(dic["b09"]);
        int cash = Convert.ToInt32(dic["a75"]);
        int giftPoint = Convert.ToInt32(dic["a76"]);

        AccountManager.Instance.LoginInfo.ChangeMaxStaminaCount(maxStaminaCount);
        AccountManager.Instance.LoginInfo.ChangeStamina(stamina);
        AccountManager.Instance.LoginInfo.ChangeCash(cash);
        AccountManager.Instance.ChangeGiftPoint(giftPoint);
        
        MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.None, Localization.instance.Get("MessageBox_BuyMaxStaminaSuccess"), null);
        AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }

    private void BuyCashInfo()
    {
        CSApi.Instance.BuyCashInfo(BuyCashInfoCallback);
    }

    private void BuyCashInfoCallback(bool isSuccess, int errorCode, string responseData)
    {
        // The cash tab opens whether or not the request succeeds. On failure the bonus list is
        // cleared, so cash products show without any bonus.
        if (isSuccess == false)
        {
            CashShopInfoManager.Instance.ClearCashShopBonusInfo();
            ChangeTap(CashShopType.Cash);

            return;
        }

        // Cleared before parsing so that bonuses from an earlier fetch do not remain. If the
        // CashShopBonusList key is absent, the list stays empty.
        CashShopInfoManager.Instance.ClearCashShopBonusInfo();

        Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);
        if (dic.ContainsKey("CashShopBonusList"))
        {
            List<object> bonusCashShopList = (List<object>)dic["CashShopBonusList"];
            foreach (object obj in bonusCashShopList)
            {
                Dictionary<string, object> bonusInfo = (Dictionary<string, object>)obj;
                string productId = Convert.ToString(bonusInfo["ProductID"]);
                CommonDefine.GiftItemID shopItemID = (CommonDefine.GiftItemID)Convert.ToInt32(bonusInfo["a56"]);
                int bonusRatio = Convert.ToInt32(bonusInfo["a57"]);
                string strBeginDateTime = Convert.ToString(bonusInfo["BeginDateTime"]);
                string strEndDateTime = Convert.ToString(bonusInfo["EndDateTime"]);

                // The begin and end times are parsed with DateTime.Parse under the current culture
                // and stored with each bonus entry.
                DateTime beginDateTime = DateTime.Parse(strBeginDateTime);
                DateTime endDateTime = DateTime.Parse(strEndDateTime);

                CashShopInfoManager.Instance.AddCashShopBonusInfo(productId, shopItemID, bonusRatio, beginDateTime, endDateTime);
            }
        }
        
        ChangeTap(CashShopType.Cash);
    }
	
	private void OnTapClick(GameObject go)
	{
        if (go == btnGameMoney)
        {
            ChangeTap(CashShopType.GameMoney);
        }
        else if (go == btnCash)
        {
            // The cash tab is not switched here; it opens from BuyCashInfoCallback after the bonus
            // info is fetched.
            BuyCashInfo();
        }
        else if (go == btnStamina)
        {
            ChangeTap(CashShopType.Stamina);
        }
        else if (go == btnFreeDiamond)
        {
            // Opens the offerwall for the logged-in user's UID and leaves the current tab
            // unchanged.
            ADAsiaManager.OpenOfferwall(AccountManager.Instance.LoginInfo.UID);
        }
    }
}
