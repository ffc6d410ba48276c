/*
 * Shows the current hot deal offer held by CashShopInfoManager and sells it. ShopHotDealItemInfo
 * fills a price label, currency icon and package image and forwards its buy button to the panel.
 * The panel shows either the single-item view or the package view, depending on the deal's
 * condition type. Buying asks for confirmation, starts a store purchase for the deal's product id
 * and waits on InAppManager.PurchaseCompleteEvent. The success handler applies the returned cash,
 * bought-cash count and any bundled rewards to the account and closes the panel, and OnOut clears
 * the hot deal info on every close. A second path buys the product for game money through CSApi.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ShopHotDealItemInfo : MonoBehaviourObject
{
	public UIPopupPanelShopHotDeal uiPopUpPanelShopHotDeal;
	public UILabel labelPrice;
	public UILabel labelPriceIcon;
	public UITexture	texAd;
	public GameObject	btnBuy;

	void Awake()
	{
		UIEventListener.Get(btnBuy).onClick += new UIEventListener.VoidDelegate (OnClickFunc);
	}

	public void Play()
	{
		// The view is activated even when no hot deal is made; its labels and image then keep
		// whatever they held before.
		SetActive(true);

		if(CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal)
		{
			CommonDefine.CashShopPriceType _type = CashShopInfoManager.Instance.GetCashShopPriceType();
			
			CommonDefine.CashShopType _shopType = CashShopInfoManager.Instance.GetHotDealShopType();
			// Price and image both come from the shop entry at the hot deal's shop type and index.
			int _hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
			
			int _packItemId = CashShopInfoManager.Instance.GetShopPackageItemId(_shopType, _hotDealIndex);
			float _price = CashShopInfoManager.Instance.GetShopCashPrice(_shopType, _hotDealIndex);
			
			if(_type == CommonDefine.CashShopPriceType.Won)
			{
				// Both currencies use the same Number format and differ only in the icon label;
				// any other price type leaves both labels unchanged.
				labelPrice.text = Localization.instance.Get("Number", _price);
				labelPriceIcon.text = Localization.instance.Get("CashShopPriceWonIcon");
			}
			else if(_type == CommonDefine.CashShopPriceType.Dollor)
			{
				labelPrice.text = Localization.instance.Get("Number", _price);
				labelPriceIcon.text = Localization.instance.Get("CashShopPriceDollorIcon");
			}
			
			// The image is looked up by that entry's package item id, not by its index.
			texAd.mainTexture = CashShopInfoManager.Instance.GetPackageImageTexture(_packItemId);
			texAd.gameObject.SetActive(true);
		}
	}

	public void Stop()
	{
		SetActive(false);
	}

	void OnClickFunc(GameObject go)
	{
		if(go == btnBuy)
		{
			uiPopUpPanelShopHotDeal.Buy();
		}
	}
}

public class UIPopupPanelShopHotDeal : UIPopupPanel 
{
	/// <summary>
	/// Only one of these two views is shown at a time, chosen in ChangeHotDealInfo.
	/// </summary>
	public ShopHotDealItemInfo shopHotDealSignal;
	public ShopHotDealItemInfo shopHotDealPackage;

	public UIPopupPanelZalvanor uiPopupPanelBilling;

	public GameObject btnCancel;	// 상단 나가는 버튼.

	public AudioClip paidAudioClip;

	/// <summary>
	/// Deal type captured on open and read by the cancel button to decide whether to ask before
	/// closing; reset to None on close.
	/// </summary>
	CommonDefine.HotDealType m_hotDealType;
	private float m_price;

	void Awake()
	{
		UIEventListener.Get(btnCancel).onClick += new UIEventListener.VoidDelegate (OnClickFunc);
	}
	
	protected override void OnIn(bool isFirstCall)
	{
		if(CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal == false || CashShopInfoManager.Instance.GetHotDealIndex() == -1)
		{
			Out();
		}

		// The condition type picks which of the two item views is shown.
		m_hotDealType = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType;
		CommonDefine.HotDealConditionType _condition = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealConditionType;
		ChangeHotDealInfo(_condition);
	}

	protected override void OnOut()
	{
		// Every close clears the hot deal held by CashShopInfoManager.
		CashShopInfoManager.Instance.ClearHotDealInfo();
		m_hotDealType = CommonDefine.HotDealType.None;
	}

	protected override void OnUpdate()
	{
		// The back key acts only when UIPopupPanelManager.IsOutPopup reports true for this panel,
		// and it goes through the cancel handler so one-day deals still ask first.
		if(InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			OnClickFunc(btnCancel);
			UIButtonSound _buttonSound = btnCancel.GetComponent<UIButtonSound>();
			if(_buttonSound != null && _buttonSound.audioClip != null)
			{
				// No real click took place, so the cancel button's UIButtonSound does not fire and
				// its clip is played here instead.
				AudioManager.Instance.PlayAudioClip(_buttonSound.audioClip, false, true);
			}
		}
	}

	public void Buy()
	{
		// The price shown here comes from the same shop entry that the parameterless BuyCash reads
		// again when OK is pressed.
		CommonDefine.CashShopType _shopType = CashShopInfoManager.Instance.GetHotDealShopType();
		int _hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
		CommonDefine.CashShopPriceType _type = CashShopInfoManager.Instance.GetCashShopPriceType();
		
		float _price = CashShopInfoManager.Instance.GetShopCashPrice(_shopType, _hotDealIndex);
		string _priceStr = string.Empty;
		if(_type == CommonDefine.CashShopPriceType.Won)
		{
			_priceStr = Localization.instance.Get("CashShopPriceWon", _price);
		}
		else if(_type == CommonDefine.CashShopPriceType.Dollor)
		{
			_priceStr = Localization.instance.Get("CashShopPriceDollor", _price);
		}
		
		string _message = Localization.instance.Get("MessageBox_HotDeal_Buy", _priceStr);
		// OK calls the parameterless BuyCash, which starts the store purchase; Cancel leaves the
		// panel open.
		MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, _message, BuyCash, null);
	}

	void ChangeHotDealInfo(CommonDefine.HotDealConditionType hotDealConditionType)
	{
		// Any other condition type leaves both views as they were.
		if(hotDealConditionType == CommonDefine.HotDealConditionType.Signal) // 아이템 하나만 있음.
		{
			shopHotDealSignal.Play();
			shopHotDealPackage.Stop();
		}
		else if(hotDealConditionType == CommonDefine.HotDealConditionType.Package) // 아이템 여러개 있음.
		{
			shopHotDealSignal.Stop();
			shopHotDealPackage.Play();
		}
	}

	void	HotDealCloseOk()
	{
		Out();
	}

	private void BuyGameMoney(string productId)
	{
		CSApi.Instance.BuyGameMoney(productId, BuyGameMoneyCallback);
	}

	private void BuyGameMoneyCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(isSuccess == false)
		{
			// 없는 상점 목록이거나 판매하지 않는 상품.
			if(errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
			{
				// Only these two lack errors open another shop; any other failure returns without
				// a message.
				CashShopManager.Instance.PlayShopGameMoney();
			}
			else if(errorCode == (int)DaltaRio.eErrorCode.LackCash)
			{
				CashShopManager.Instance.PlayShopCash();
			}
			return;
		}
		
		// The a74, a75 and a76 values go to the game money, cash and gift point setters before the
		// panel closes.
		var _result = Json.Deserialize (responseData) as Dictionary<string, object>;
		int _gameMoney = System.Convert.ToInt32 (_result["a74"]);
		int _cash = System.Convert.ToInt32 (_result["a75"]);
		int _giftPoint = System.Convert.ToInt32 (_result["a76"]);
		
		AccountManager.Instance.LoginInfo.ChangeGameMoney (_gameMoney);
		AccountManager.Instance.LoginInfo.ChangeCash (_cash);
        AccountManager.Instance.ChangeGiftPoint(_giftPoint);

		MessageBoxManager.Instance.PlayOkPopup (MessageBoxManager.HeadType.Shop, Localization.instance.Get("MessageBox_CashShop_GameMoneySuccess"));
		AudioManager.Instance.PlayAudioClip(paidAudioClip);
		Out();
	}

	private void BuyCash(string productId, float price)
	{
		m_price = price;
		// Without a Google login no purchase starts and no handler is attached, so the panel stays
		// open.
		if(FacebookManager.Instance.IsGoogleLogin == false)
		{
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Google_Login"));
			return;
		}
		// Purchase type Me with an empty target uid buys for this account.
		InAppManager.Instance.ConsumPurchase(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID, productId, price, CommonDefine.PurchaseType.Me, string.Empty, CommonDefine.Game.None, CommonDefine.PassiveBuffType.None);
		NetworkLoading.PlayIgnoreTimeout();
		// Subscribed after the purchase starts; BuyCashCallback removes itself on its first call.
		InAppManager.PurchaseCompleteEvent += BuyCashCallback;
	}

	private void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
	{
		NetworkLoading.Stop();
		
		// Removed before anything else so each result is handled once, even on failure.
		InAppManager.PurchaseCompleteEvent -= BuyCashCallback;
		
		if (!isSuccess)
		{
			MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_CashShop_CashFail"));
			return;
		}
		
		var _result = Json.Deserialize (responseData) as Dictionary<string, object>;
		int _cash = System.Convert.ToInt32 (_result["a75"]);
		int _buyCashCount = System.Convert.ToInt32 (_result["b81"]);

		// The x23 list is optional; each entry names a reward kind under b72 and carries its own
		// value keys, and kinds other than the six below are skipped.
		if (_result.ContainsKey("x23"))
		{
			var _x23List = _result["x23"] as List<object>;
			foreach (var item in _x23List)
			{
				var _x23 = item as Dictionary<string, object>;
				CommonDefine.GiftItemID _giftID = (CommonDefine.GiftItemID)System.Convert.ToInt32(_x23["b72"]);
				
				if(_giftID == CommonDefine.GiftItemID.Stamina)
				{
					int _stamina = System.Convert.ToInt32(_x23["b73"]);
					// Stamina and game money are added to the current amounts, while the gacha
					// ticket counts further down are set to the given values.
					AccountManager.Instance.LoginInfo.AddStamina(_stamina);
				}
				else if(_giftID == CommonDefine.GiftItemID.GameMoney)
				{
					int _gameMoney = System.Convert.ToInt32(_x23["b69"]);
					AccountManager.Instance.LoginInfo.AddGameMoney(_gameMoney);
				}
				else if(_giftID == CommonDefine.GiftItemID.Char)
				{
					int _code = System.Convert.ToInt32(_x23["a40"]);
					int _amount = System.Convert.ToInt32(_x23["b02"]);
					// An unknown character code skips the entry; a character already owned is
					// levelled up by the amount, otherwise it is added with that amount.
					GameCharacterInfo _charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(_code);
					if(_charInfo != null)
					{
						GameCharacter _char = GameCharacterManager.Instance.GetCharacter(_charInfo.GameType, _code);
						
						if(_char != null)
						{
							_char.LevelUp(_amount);
						}
						else
						{
							GameCharacterManager.Instance.AddCharacter(_charInfo.GameType, _code, _amount);
						}
					}
				}
				else if(_giftID == CommonDefine.GiftItemID.Equip)
				{
					CommonDefine.Game _game = (CommonDefine.Game)System.Convert.ToInt32(_x23["SportsType"]);
					int _code = System.Convert.ToInt32(_x23["a49"]);
					int _amount = System.Convert.ToInt32(_x23["b03"]);
					int _durability = System.Convert.ToInt32(_x23["a50"]);
					
					// Owned equipment is levelled up by the amount and the durability value goes
					// unused; new equipment is added with both.
					Equipment _equip = EquipmentManager.Instance.GetEquipment(_game, _code);
					if(_equip != null)
					{
						_equip.LevelUp(_amount);
					}
					else
					{
						EquipmentManager.Instance.AddEquipment(_game, _code, _amount, _durability);
					}

				}
				else if (_giftID == CommonDefine.GiftItemID.GachaCharFree) 
				{
					int ticketCount = System.Convert.ToInt32(_x23["b13"]);
					AccountManager.Instance.SetGachaCharTicket(ticketCount);
				}
				else if (_giftID == CommonDefine.GiftItemID.GachaEquipFree)
				{
					int ticketCount = System.Convert.ToInt32(_x23["b13"]);
					AccountManager.Instance.SetGachaEquipTicket(ticketCount);
				}
			}
		}
		
		// Cash and bought-cash count are applied after all rewards, then the panel closes.
		AccountManager.Instance.LoginInfo.ChangeCash (_cash);
		AccountManager.Instance.LoginInfo.ChangeBuyCashCount (_buyCashCount);
		MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_CashShop_CashSuccess"));
		
		AudioManager.Instance.PlayAudioClip(paidAudioClip);
		Out();
	}

	private void BuyGameMoney()
	{
		// Game-money route for the deal's product id, going through CSApi instead of the store.
		BuyGameMoney(CashShopInfoManager.Instance.GetMakeHotDealInfo().makeProductId);
	}

	private void BuyCash()
	{
		CommonDefine.CashShopType _shopType = CashShopInfoManager.Instance.GetHotDealShopType();
		int _hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
		// The price is read at confirm time from the hot deal entry and passed along with
		// makeProductId.
		float _cashPrice = CashShopInfoManager.Instance.GetShopCashPrice(_shopType, _hotDealIndex);
		BuyCash(CashShopInfoManager.Instance.GetMakeHotDealInfo().makeProductId, _cashPrice);
	}

	void OnClickFunc(GameObject go)
	{
		if(go == btnCancel)
		{
			// One-day deal types ask for confirmation before closing, and OnOut then clears the
			// deal; other types close at once.
			if(CashShopInfoManager.Instance.IsMakeOneDay(m_hotDealType) == true)
			{
				MessageBoxManager.Instance.PlayOkCancelPopup (Localization.instance.Get("MessageBox_HotDeal_Cancel"), HotDealCloseOk, null);
			}
			else
			{
				Out();
			}
		}
	}
}
