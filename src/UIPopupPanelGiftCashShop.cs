/*
 * Lets the player buy a cash package as a gift for one friend. Play must set the friend's uid
 * before the popup opens, because OnIn and GiftItem both look that friend up and read its Name. A
 * click on any slot's buy button is mapped to that slot's Index and confirmed through an OK/Cancel
 * box. On OK it becomes a store purchase of type Gift. The result comes later through the static
 * InAppManager.PurchaseCompleteEvent, which is subscribed when the purchase starts and left either
 * in the callback or when the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelGiftCashShop : UIPopupPanel
{
	public CashShopItemSlot[] cashShopItemSlot;
	public UIPopupPanelZalvanor uiPopupPanelBilling;
	public UILabel labelNickName;

	public AudioClip paidAudioClip;

	/// <summary>
	/// Set once a purchase has subscribed to PurchaseCompleteEvent; removing a handler that is not
	/// attached is a no-op for C# events.
	/// </summary>
	protected bool m_addCallback = false;

	/// <summary>
	/// Shop position chosen in GiftItem and read again by BuyGift when the player confirms.
	/// </summary>
	private int m_index;
	private int m_giftItemCnt;
	/// <summary>
	/// Recipient uid from Play; it must be set before OnIn runs.
	/// </summary>
	private string m_friendUId;

	void Awake()
	{
		for(int i=0; i<cashShopItemSlot.Length; i++)
		{
			// All buy buttons share one handler, which tells the slots apart by comparing the
			// clicked object.
			UIEventListener.Get(cashShopItemSlot[i].btnBuy).onClick += OnClickFunction;
		}
	}

	protected override void OnIn(bool isFirstCall)
	{
		if(isFirstCall)
		{
			// Slots are filled only on the first open, each with the Cash shop type and its array
			// position.
			MakeInfo();
		}
		GameFriendInfo _info = FriendManager.Instance.GetGameFriend(m_friendUId);
		// The name is refreshed on every open, since the recipient can change between opens.
		labelNickName.text = Localization.instance.Get("Gift_FriendNickName", _info.Name);
	}

	protected override void OnOut()
	{
		if(m_addCallback)
		{
			// Detaches the purchase handler so a result arriving after the popup closed is not
			// handled here.
			InAppManager.PurchaseCompleteEvent -= BuyGiftItemCallBack;
		}
	}

	protected override void OnUpdate()
	{
		if(InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}

	/// <summary>
	/// 선물하기
	/// </summary>
	/// <param name="toUId">친구 Uid</param>
	public void Play(string toUId)
	{
		m_friendUId = toUId;
	}

	public void GiftItem(int itemIndex)
	{
		m_index = itemIndex;

		CommonDefine.CashShopPriceType _type = CashShopInfoManager.Instance.GetCashShopPriceType();
		// Price and count are read here only for the confirmation text; BuyGift reads the price
		// again together with the product id.
		float _price = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, itemIndex);
		int _itemCount = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Cash, itemIndex);
		string _item = Localization.instance.Get("CashShop_Cash", _itemCount);
		string _priceStr = string.Empty;
		// If the price type is neither Won nor Dollor, _priceStr stays empty and the message shows
		// no price.
		if(_type == CommonDefine.CashShopPriceType.Won)
		{
			_priceStr = Localization.instance.Get("CashShopPriceWon", _price);
		}
		else if(_type == CommonDefine.CashShopPriceType.Dollor)
		{
			_priceStr = Localization.instance.Get("CashShopPriceDollor", _price);
		}
		
		GameFriendInfo _info = FriendManager.Instance.GetGameFriend(m_friendUId);
		string _message = Localization.instance.Get("MessageBox_Gift_Cash", _info.Name, _item, _priceStr);
		// BuyGift runs only when the player presses OK; Cancel does nothing.
		MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, _message, BuyGift, null);
	}

	private void MakeInfo()
	{
		for(int i=0; i<cashShopItemSlot.Length; i++)
		{
			cashShopItemSlot[i].Play(CommonDefine.CashShopType.Cash, i);
		}
	}

	private void BuyGift()
	{
		float _price = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, m_index);
		string _productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, m_index);
		m_giftItemCnt = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Cash, m_index);

		// Without a Google login no purchase starts and no handler is attached.
		if(FacebookManager.Instance.IsGoogleLogin == false)
		{
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Google_Login"));
			return;
		}
		InAppManager.Instance.ConsumPurchase(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID, _productId, _price, CommonDefine.PurchaseType.Gift, m_friendUId, CommonDefine.Game.None, CommonDefine.PassiveBuffType.None);
		NetworkLoading.PlayIgnoreTimeout();
		InAppManager.PurchaseCompleteEvent += BuyGiftItemCallBack;

		m_addCallback = true;
	}

	private void BuyGiftItemCallBack(bool isSuccess, int errorCode, string responseData)
	{
		NetworkLoading.Stop();

		// Unsubscribing first means a completed purchase is handled once, even on failure.
		if (m_addCallback)
		{
			InAppManager.PurchaseCompleteEvent -= BuyGiftItemCallBack;
		}

		if (!isSuccess)
		{
			MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_CashShop_CashFail"));
			return;
		}

		// On success the a75 and b81 values are passed to ChangeCash and ChangeBuyCashCount.
		var _result = Json.Deserialize (responseData) as Dictionary<string, object>;
		int _cash = System.Convert.ToInt32 (_result["a75"]);
		int _buyCashCount = System.Convert.ToInt32 (_result["b81"]);

		AccountManager.Instance.LoginInfo.ChangeCash (_cash);
		AccountManager.Instance.LoginInfo.ChangeBuyCashCount (_buyCashCount);
		MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_CashShop_CashSuccess"));

		AudioManager.Instance.PlayAudioClip(paidAudioClip);
	}

	private void CheckReceiveStaminaOnOff()
	{
		CSApi.Instance.CheckReceiveStaminaOnOff (m_friendUId, CheckReceiveStaminaOnOffCallback);
	}
	
	/// <summary>
	/// Failures return silently; on success the v04 flag chooses between posting a Facebook feed
	/// entry and showing the denied-stamina message.
	/// </summary>
	private void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(isSuccess == false)
		{
			return;
		}

		var _result = Json.Deserialize (responseData) as Dictionary<string, object>;
		bool _showStaminaFaceBookInvite = System.Convert.ToBoolean (_result["v04"]);

		if(_showStaminaFaceBookInvite)
		{
			FacebookManager.Instance.Feed (AccountManager.Instance.LoginInfo.UID, Localization.instance.Get("FaceBook_Stamina_Name"), Localization.instance.Get("GameTitle"), Localization.instance.Get("FaceBook_Stamina_Descrition"), "http://sports-game.example/SportsTW/StaminaIcon.png", null);
		}
		else
		{
			MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_Error_DeniedReceiveStamina"));
		}
	}

	private void OnClickFunction(GameObject go)
	{
		for(int i=0; i<cashShopItemSlot.Length; i++)
		{
			if(go == cashShopItemSlot[i].btnBuy)
			{
				// Buttons are matched by reference, and the slot's Index is passed on rather than
				// the loop position.
				GiftItem(cashShopItemSlot[i].Index);
			}
		}
	}
}
