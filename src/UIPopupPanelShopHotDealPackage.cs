/*
 * Shows a hot-deal package popup with the package image, its price and a single shop button that
 * buys the package through an in-app purchase. OnIn fills the price label and image from the
 * current hot-deal shop type and index in CashShopInfoManager, and OnOut clears that hot-deal
 * state. The shop button opens a confirmation popup. Its OK handler calls BuyCash(), which reads
 * the product id from the made hot-deal info and starts the purchase. BuyCashCallback then
 * unsubscribes, applies the rewards, cash and purchase count from the JSON response, and closes
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelShopHotDealPackage : UIPopupPanel
{
	#region - Exposed to Editor-
		public UILabel labelPrice;
		public UITexture texPackageImg;
		public GameObject btnShop;
		public AudioClip paidAudioClip;
	#endregion
		
	#region - Build-in -
		/// <summary>
		/// Registers the single shop-button listener; OnClickFunc ignores clicks from any other
		/// object.
		/// </summary>
		void Awake()
		{
			UIEventListener.Get(btnShop).onClick += OnClickFunc;
		}
	#endregion
	
	#region - Implementation -
		protected override void OnIn(bool isFirstCall)
		{
			PriceInfo();
			UpdatePackageImage();
		}
		
		protected override void OnOut()
		{
			CashShopInfoManager.Instance.ClearHotDealInfo();
		}
		
		/// <summary>
		/// Looks up the package id through the hot-deal entry. If no texture is found, the image
		/// widget is hidden instead of showing a stale texture.
		/// </summary>
		void UpdatePackageImage()
		{
			CommonDefine.CashShopType hotDealShopType = CashShopInfoManager.Instance.GetHotDealShopType();
			int hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
			int packageId = CashShopInfoManager.Instance.GetShopPackageItemId(hotDealShopType, hotDealIndex);
			
			Texture2D image = CashShopInfoManager.Instance.GetPackageImageTexture(packageId);
			if(null != image)
			{
				texPackageImg.gameObject.SetActive(true);
				texPackageImg.mainTexture = image;
			}
			else
			{
				texPackageImg.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Formats the price with the currency-specific key. For any other price type the label is
		/// left unchanged.
		/// </summary>
		void PriceInfo()
		{
			CommonDefine.CashShopType hotDealShopType = CashShopInfoManager.Instance.GetHotDealShopType();
			int hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
			
			float price = CashShopInfoManager.Instance.GetShopCashPrice(hotDealShopType, hotDealIndex);
			
			CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
			switch(priceType)
			{
			case CommonDefine.CashShopPriceType.Won:
				labelPrice.text = Localization.instance.Get("CashShopPriceWon", price);
				break;
			case CommonDefine.CashShopPriceType.Dollor:
				labelPrice.text = Localization.instance.Get("CashShopPriceDollor", price);
				break;
			}
		}
		
		/// <summary>
		/// Without a Google login, the method shows a message and starts no purchase. Otherwise it
		/// starts the purchase, shows a loading indicator with no timeout, and subscribes
		/// BuyCashCallback, which unsubscribes itself when it runs.
		/// </summary>
		void BuyCash(string productId, float price)
		{
			if(FacebookManager.Instance.IsGoogleLogin == false)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Google_Login"));
				return;
			}
			InAppManager.Instance.ConsumPurchase(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID,productId,price,CommonDefine.PurchaseType.Me,string.Empty,CommonDefine.Game.None,CommonDefine.PassiveBuffType.None);
			
			NetworkLoading.PlayIgnoreTimeout();
			
			InAppManager.PurchaseCompleteEvent += BuyCashCallback;
		}
		
		/// <summary>
		/// Unsubscribes first so later purchases do not reach this panel. On failure, the method
		/// shows a message and keeps the panel open.
		/// </summary>
		void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
		{
			NetworkLoading.Stop();
			InAppManager.PurchaseCompleteEvent -= BuyCashCallback;
			
			if(isSuccess == false)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashFail"));
				return;
			}
			
			// Keys a75 and b81 must be present; a missing key throws from the Dictionary indexer
			// before any state changes.
			Dictionary<string, object> json = (Dictionary<string, object>) MiniJSON.Json.Deserialize(responseData);
			
			int cash = System.Convert.ToInt32(json["a75"]);
			int buyCashCount = System.Convert.ToInt32(json["b81"]);
			
			// Each entry of the optional x23 list is applied by its b72 gift type, and gift types
			// not listed here are skipped.
			if(json.ContainsKey("x23"))
			{
				List<object> items = (List<object>)json["x23"];
				foreach(object item in items)
				{
					Dictionary<string, object> rewardInfo = (Dictionary<string, object>) item;
					CommonDefine.GiftItemID itemId = (CommonDefine.GiftItemID)System.Convert.ToInt32(rewardInfo["b72"]);
					
					if(itemId == CommonDefine.GiftItemID.Stamina)
					{
						int staminaAmount = System.Convert.ToInt32(rewardInfo["b73"]);
						AccountManager.Instance.LoginInfo.AddStamina(staminaAmount);
					}
					else if(itemId == CommonDefine.GiftItemID.GameMoney)
					{
						int addGameMoney = System.Convert.ToInt32(rewardInfo["b69"]);
						AccountManager.Instance.LoginInfo.AddGameMoney(addGameMoney);
					}
					else if(itemId == CommonDefine.GiftItemID.Char)
					{
						// 추가된 아이템
						int characterId = System.Convert.ToInt32(rewardInfo["a40"]);
						int addCount = System.Convert.ToInt32(rewardInfo["b02"]);
						
						GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
						if(charInfo != null)
						{
							// An owned character is levelled up by addCount; otherwise it is added
							// with that count. Ids without character info are skipped.
							GameCharacter charData = GameCharacterManager.Instance.GetCharacter(charInfo.GameType, characterId);
							if(charData != null)
							{
								charData.LevelUp(addCount);
							}
							else
							{
								GameCharacterManager.Instance.AddCharacter(charInfo.GameType, characterId, addCount);
							}
						}
					}
					else if(itemId == CommonDefine.GiftItemID.Equip)
					{
						// 추가된 아이템
						CommonDefine.Game gameType = (CommonDefine.Game)System.Convert.ToInt32(rewardInfo["SportsType"]);
						int equipmentId = System.Convert.ToInt32(rewardInfo["a49"]);
						int addCount = System.Convert.ToInt32(rewardInfo["b03"]);
						int durability = System.Convert.ToInt32(rewardInfo["a50"]);
						
						// Durability from key a50 is used only when the equipment is newly added;
						// an owned item is only levelled up.
						Equipment equipmentInfo = EquipmentManager.Instance.GetEquipment(gameType, equipmentId);
						if(equipmentInfo != null)
						{
							equipmentInfo.LevelUp(addCount);
						}
						else
						{
							EquipmentManager.Instance.AddEquipment(gameType, equipmentId, addCount, durability);
						}
					}
					else if (itemId == CommonDefine.GiftItemID.GachaCharFree)
					{
						// Ticket counts overwrite the current value instead of adding to it.
						int ticketCount = System.Convert.ToInt32(rewardInfo["b13"]);
						AccountManager.Instance.SetGachaCharTicket(ticketCount);
					}
					else if (itemId == CommonDefine.GiftItemID.GachaEquipFree)
					{
						int ticketCount = System.Convert.ToInt32(rewardInfo["b13"]);
						AccountManager.Instance.SetGachaEquipTicket(ticketCount);
					}
					
				}
			}
			
			// The server's totals replace the local cash and purchase count once the rewards are
			// applied.
			AccountManager.Instance.LoginInfo.ChangeCash(cash);
			AccountManager.Instance.LoginInfo.ChangeBuyCashCount(buyCashCount);
			
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashSuccess"));
			
			AudioManager.Instance.PlayAudioClip(paidAudioClip);
			
			this.Out();
		}
		
		/// <summary>
		/// Runs as the OK handler of the confirmation popup, so the price is read again at that
		/// moment. The product id comes from the made hot-deal info.
		/// </summary>
		void BuyCash()
		{
			CommonDefine.CashShopType type = CashShopInfoManager.Instance.GetHotDealShopType();
			int index = CashShopInfoManager.Instance.GetHotDealIndex();
			float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);
			string productId = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeProductId;
			
			BuyCash(productId, price);
		}
		
		/// <summary>
		/// Builds the confirmation text with the MessageBox_Buy_Package key. For a price type other
		/// than Won or Dollor, the price text is empty.
		/// </summary>
		void OnClickFunc(GameObject go)
		{
			CommonDefine.CashShopType type = CashShopInfoManager.Instance.GetHotDealShopType();
			int index = CashShopInfoManager.Instance.GetHotDealIndex();
			int cnt = CashShopInfoManager.Instance.GetShopItemCnt(type, index);
			int salePercent = CashShopInfoManager.Instance.GetDiscountRate(type, index);
			float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);

			CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
			
			if(go == btnShop)
			{
				string priceString = string.Empty;
				switch(priceType)
				{
				case CommonDefine.CashShopPriceType.Won:
					priceString = Localization.instance.Get("CashShopPriceWon", price);
					break;
				case CommonDefine.CashShopPriceType.Dollor:
					priceString = Localization.instance.Get("CashShopPriceDollor", price);
					break;
				}
				
				string message = Localization.instance.Get("MessageBox_Buy_Package", priceString);
				MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyCash, null);
			}
		}
	#endregion
}
