/*
 * Shows a first-purchase hot-deal popup with two offers and runs the in-app purchase for whichever
 * one the player confirms. The first offer is the current hot-deal shop entry, previewed by a
 * character and an equipment item. The second is the Cash-shop entry keyed by
 * GetNonBuHotDealPackage. OnIn reads the pending hot-deal state from CashShopInfoManager to fill
 * the preview widgets and both price labels, and OnOut clears that state. Each buy button opens a
 * confirmation popup whose OK handler calls BuyCash(productId, price), which starts the purchase
 * and subscribes BuyCashCallback to InAppManager.PurchaseCompleteEvent. The callback unsubscribes,
 * applies the server's rewards and cash totals, and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelShopHotDealFirst : UIPopupPanel
{
	#region - Exposed to Editor-
		public UITexture texChar;
		public UITexture texEquip;
		public UILabel labelChar;
		public UILabel labelEquip;
		public UISprite spriteGradeChar;
		public UISprite spriteGradeEquip;
		public UILabel labelCharPrice;
		public UILabel labelDiamondPrice;
		public GameObject btnBuyChar;
		public GameObject btnBuyDiamond;
		public GameObject btnClose;
		public AudioClip paidAudioClip;
	#endregion
	
	#region - Member Variable -
		/// <summary>
		/// Local position of texChar captured once in Awake; SetCharacter restores it before adding
		/// an offset, so opening the panel again does not stack offsets.
		/// </summary>
		Vector3 m_savePosition;
		/// <summary>
		/// Holds the price passed to the most recent BuyCash call.
		/// </summary>
		float m_price;
		
		/// <summary>
		/// Character ids whose image is shifted by type0_offset. CheckCharOffset parses each entry
		/// and stops scanning at the first entry larger than the id, so a match is only found while
		/// the list stays in ascending order.
		/// </summary>
		string[] charType0 = new string[]{"10019", "10020", "10021", "10028", "10029", "10032", "10040", "10041", "10042", "10049", "10051", "10052"};
		string[] charType1 = new string[]{"10022", "10023", "10024", "10025", "10026", "10027", "10030", "10031", "10033", "10034", "10035", "10036", "10037", "10038", "10039", "10027", "10043", "10044", "10045", "10046", "10047", "10048", "10050", "10053", "10054", "10055", "10056", "10057", "10058", "10061", "10062", "10067", "10068"};
		/// <summary>
		/// Added to the saved texChar position by SetCharacter, raising the character image by 18
		/// or 44 units on y for ids in charType0 or charType1.
		/// </summary>
		Vector2 type0_offset = new Vector2(0, 18);
		Vector2 type1_offset = new Vector2(0, 44);
		
		/// <summary>
		/// Lets OnIn run Awake itself if OnIn comes first, while keeping the click listeners from
		/// being added twice, which would make each click fire twice.
		/// </summary>
		bool m_isAwake;
	#endregion
		
	#region - Build-in -
		void Awake()
		{
			if(m_isAwake == false)
			{
				UIEventListener.Get(btnBuyChar).onClick += OnClickFunc;
				UIEventListener.Get(btnBuyDiamond).onClick += OnClickFunc;
				UIEventListener.Get(btnClose).onClick += OnClickFunc;
				
				m_savePosition = texChar.transform.localPosition;
				
				m_isAwake = true;
			}
		}
	#endregion
		
	#region - Implementation -
		/// <summary>
		/// Fills the panel from the shared hot-deal state each time it opens; the price labels are
		/// set whether or not a hot deal was made.
		/// </summary>
		protected override void OnIn(bool isFirstCall)
		{
			if(m_isAwake == false)
			{
				this.Awake();
			}
			
			// HotDeal type 로딩 실패시 닫기
			if(!CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal || CashShopInfoManager.Instance.GetHotDealIndex() == -1)
			{
				this.Out();
			}
			
			CommonDefine.HotDealType hotDealType = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType;
			CommonDefine.HotDealConditionType hotDealConditionType = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealConditionType;
			// Package contents are only inspected when a hot deal was made; otherwise only the two
			// price labels below are filled.
			if(CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal)
			{
				CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
				CommonDefine.CashShopType type = CashShopInfoManager.Instance.GetHotDealShopType();
				int index = CashShopInfoManager.Instance.GetHotDealIndex();
				int packageId = CashShopInfoManager.Instance.GetShopPackageItemId(type, index);
				float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);
				
				// Each package entry whose gift id is Char or Equip uses its amount as the
				// character or equipment id to preview; other gift types are ignored, and a later
				// Char or Equip entry overwrites an earlier one.
				PackageHotDealInfo.PackageItemInfo[] infos = CashShopInfoManager.Instance.GetPackageInfos(packageId);
				if (infos != null) {
					foreach (PackageHotDealInfo.PackageItemInfo info in infos) {
						if (info.giftItemId == CommonDefine.GiftItemID.Char) {
							Vector2 offset = CheckCharOffset(info.amount);
							SetCharacter(info.amount, offset);
						}
						else if (info.giftItemId == CommonDefine.GiftItemID.Equip) {
							SetEquipment(info.amount);
						}
					}
				}
				else {
					// A null package lookup is reported as a resource version error, and the panel
					// is closed.
					string message = "[HotDeal]\n" + Localization.instance.Get("MessageBox_Error_LowResourceVersion");
					MessageBoxManager.Instance.PlayOkPopup(message);
					Out();
				}
			}
			
			CommonDefine.CashShopPriceType shopPriceType = CashShopInfoManager.Instance.GetCashShopPriceType();
			// Top price label shows the hot-deal entry at the current hot-deal shop type and
			// index.
			SetPrice(shopPriceType, CashShopInfoManager.Instance.GetHotDealShopType(), CashShopInfoManager.Instance.GetHotDealIndex(), labelCharPrice);
			
			// The second offer is found by looking up the non-Bu package string in the Cash shop;
			// BuyDiamond and BuyCashDiamond repeat this lookup.
			int buIndex = CashShopInfoManager.Instance.GetHotDealIndex(CommonDefine.CashShopType.Cash, CashShopInfoManager.Instance.GetNonBuHotDealPackage());
			SetPrice(shopPriceType, CommonDefine.CashShopType.Cash, buIndex, labelDiamondPrice);
		}
		
		/// <summary>
		/// Clearing the shared hot-deal info on close means a later OnIn with no new hot deal finds
		/// isMakeHotDeal false or index -1.
		/// </summary>
		protected override void OnOut()
		{
			CashShopInfoManager.Instance.ClearHotDealInfo();
		}
		
		protected override void OnUpdate()
		{
			// The back button acts only when this panel is the one the popup manager would close.
			// It routes through the same close confirmation as btnClose, and plays that button's
			// click sound by hand.
			if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this) == true)
			{
				this.OnClickFunc(btnClose);
				
				UIButtonSound btnSound = btnClose.GetComponent<UIButtonSound>();
				
				if(null != btnSound && null != btnSound.audioClip)
				{
					AudioManager.Instance.PlayAudioClip(btnSound.audioClip, false, true);
				}
			}
		}
		
		/// <summary>
		/// The position is reset first, but the offset is added only when both the character info
		/// and its full-size texture exist. Otherwise the image stays at the saved position and the
		/// label and grade keep their previous content.
		/// </summary>
		void SetCharacter(int characterId, Vector2 offset)
		{
			texChar.transform.localPosition = m_savePosition;
			GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
			if (characterInfo != null) {
				Texture2D image = GameCharacterResources.Instance.GetFullSizeTexture(characterInfo.AssetID);
				if (null != image) {
					texChar.mainTexture = image;
					labelChar.text = characterInfo.Name;
					spriteGradeChar.spriteName = CommonSpriteName.GetCharacterGrade(characterInfo.Grade);
					texChar.transform.localPosition = texChar.transform.localPosition + new Vector3(offset.x, offset.y, 0);
				}
			}
		}
		
		/// <summary>
		/// Fills the equipment preview only when both the info and its image are found; the grade
		/// sprite is chosen from EquipType.
		/// </summary>
		void SetEquipment(int equipmentId)
		{
			EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
			if (equipmentInfo != null) {
				Texture2D image = EquipmentResources.Instance.GetImageTexture(equipmentInfo.AssetID);
				if (null != image) {
					texEquip.mainTexture = image;
					labelEquip.text = equipmentInfo.Name;
					spriteGradeEquip.spriteName = CommonSpriteName.GetEquipGrade(equipmentInfo.EquipType);
				}
			}
		}
		
		/// <summary>
		/// Writes the price through the plain Number localization key, so the label carries no
		/// currency text; the Won or Dollor keys appear only in the confirmation messages.
		/// </summary>
		void SetPrice(CommonDefine.CashShopPriceType priceType, CommonDefine.CashShopType cashShopType, int index, UILabel label)
		{			
			float price = CashShopInfoManager.Instance.GetShopCashPrice(cashShopType, index);
			label.text = Localization.instance.Get("Number", price);
		}
		
		/// <summary>
		/// Returns type0_offset or type1_offset by list membership, else zero. Example: for 10022,
		/// the charType0 scan passes 10019, 10020 and 10021, then breaks at 10028 because 10022 is
		/// smaller. The charType1 scan matches its first entry and returns (0, 44). For 10000, both
		/// scans break at their first entry and the result is Vector2.zero.
		/// </summary>
		Vector2 CheckCharOffset(int charId)
		{
			foreach (string id in charType0) {
				if (charId == int.Parse(id)) {
					return type0_offset;
				}
				else if (charId < int.Parse(id)) {
					break;
				}
			}
			foreach (string id in charType1) {
				if (charId == int.Parse(id)) {
					return type1_offset;
				}
				else if (charId < int.Parse(id)) {
					break;
				}
			}
			return Vector2.zero;
		}
		
		void HotDealCloseOk()
		{
			this.Out();
		}
		
		/// <summary>
		/// Builds the confirmation text from the hot-deal price. For a price type other than Won or
		/// Dollor, priceString stays empty. BuyCash runs only if the player presses OK.
		/// </summary>
		public void BuyChar()
		{
			CommonDefine.CashShopType hotDealShopType = CashShopInfoManager.Instance.GetHotDealShopType();
			int hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
			
			CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
			float price = CashShopInfoManager.Instance.GetShopCashPrice(hotDealShopType, hotDealIndex);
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
		 	
			string message = Localization.instance.Get("MessageBox_HotDeal_Buy", priceString);
			
			MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyCash, null);
		}
		
		/// <summary>
		/// Re-reads the shop type, index and price when OK is pressed. The product id comes from
		/// the made hot-deal info, not from the shop entry.
		/// </summary>
		void BuyCash()
		{
			CommonDefine.CashShopType shopType = CashShopInfoManager.Instance.GetHotDealShopType();
			int index = CashShopInfoManager.Instance.GetHotDealIndex();
			
			float price = CashShopInfoManager.Instance.GetShopCashPrice(shopType, index);
			
			string productId = CashShopInfoManager.Instance.GetMakeHotDealInfo().makeProductId;
			
			BuyCash(productId, price);
		}
		
		/// <summary>
		/// Same confirmation as BuyChar, but priced from the Cash-shop entry of the non-Bu package.
		/// </summary>
		public void BuyDiamond()
		{
			CommonDefine.CashShopType type = CommonDefine.CashShopType.Cash;
			int index = CashShopInfoManager.Instance.GetHotDealIndex(type, CashShopInfoManager.Instance.GetNonBuHotDealPackage());
			CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
			float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);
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
			string message = Localization.instance.Get("MessageBox_HotDeal_Buy", priceString);
			
			MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyCashDiamond, null);
		}
		
		/// <summary>
		/// The non-Bu package string serves both as the key for finding the shop index and as the
		/// product id sent to the store.
		/// </summary>
		void BuyCashDiamond()
		{
			CommonDefine.CashShopType type = CommonDefine.CashShopType.Cash;
			int index = CashShopInfoManager.Instance.GetHotDealIndex(type, CashShopInfoManager.Instance.GetNonBuHotDealPackage());
			float price = CashShopInfoManager.Instance.GetShopCashPrice(type, index);
			string productId = CashShopInfoManager.Instance.GetNonBuHotDealPackage();
			BuyCash(productId, price);
		}
		
		/// <summary>
		/// Without a Google login, the method shows a message and starts no purchase. Otherwise it
		/// starts the purchase, shows a loading indicator with no timeout, and waits for
		/// PurchaseCompleteEvent. BuyCashCallback removes itself when that event arrives.
		/// </summary>
		void BuyCash(string productId, float price)
		{
			m_price = price;
			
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
		/// Stops the loading indicator and unsubscribes before anything else, so later purchases
		/// made from other panels do not reach this one. On failure, the method shows a message and
		/// leaves the panel open.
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
			
			// The response must be a JSON object holding keys a75 and b81. A missing key makes the
			// Dictionary indexer throw KeyNotFoundException before any reward is applied.
			Dictionary<string, object> json = (Dictionary<string, object>) MiniJSON.Json.Deserialize(responseData);
			
			int cash = System.Convert.ToInt32(json["a75"]);
			int buyCashCount = System.Convert.ToInt32(json["b81"]);
			
			// The x23 list is optional. Each element is an object whose b72 value selects a gift
			// type. Unhandled gift types are skipped.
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
							// with addCount. Unknown character ids are skipped.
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
						
						// Equipment already owned is levelled up by addCount; the durability value
						// is used only when the item is newly added.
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
						int ticketCount = System.Convert.ToInt32(rewardInfo["b13"]);
						// Ticket counts are set to the received value, not added to the current
						// count.
						AccountManager.Instance.SetGachaCharTicket(ticketCount);
					}
					else if (itemId == CommonDefine.GiftItemID.GachaEquipFree)
					{
						int ticketCount = System.Convert.ToInt32(rewardInfo["b13"]);
						AccountManager.Instance.SetGachaEquipTicket(ticketCount);
					}
					
				}
			}
			
			// Cash and the purchase count are replaced with the server's values after the rewards
			// are applied.
			AccountManager.Instance.LoginInfo.ChangeCash(cash);
			AccountManager.Instance.LoginInfo.ChangeBuyCashCount(buyCashCount);
			
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashSuccess"));
			
			AudioManager.Instance.PlayAudioClip(paidAudioClip);
			
			this.Out();
		}
		
		/// <summary>
		/// Routes the three button clicks. Closing goes through an OK/Cancel popup, and only OK
		/// calls HotDealCloseOk, which closes the panel.
		/// </summary>
		void OnClickFunc(GameObject go)
		{
			if(go == btnBuyChar)
			{
				BuyChar();
			}
			else if(go == btnBuyDiamond)
			{
				BuyDiamond();
			}
			else if(go == btnClose)
			{
				MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_hotDeal_First_Cancel"), HotDealCloseOk, null);
			}
		}
	#endregion
}
