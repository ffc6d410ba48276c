/*
 * Shows a hot-deal popup that sells a passive buff for the current game and runs its in-app
 * purchase. OnIn turns the hot-deal passive shop index into a position in three parallel arrays
 * (skill sprite, sale text, localization key) by subtracting SORT_VALUE. It also stores the price.
 * Buying passes the current game and a buff type derived from that position to the store. On
 * success, the buff named in the response is set to MAXIMUM_LEVEL for the game in the response.
 * OnOut clears the shared hot-deal state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelShopHotDealPassive : UIPopupPanel
{
	#region - Exposed to Editor -

		public UISprite spriteGame;
		public UISprite spriteSkill;
		public UILabel labelGame;
		public UILabel labelSkillMessage;
		public UILabel labelHotDealMessage;
		public UILabel labelPrice;
		public UILabel labelSale;
		public GameObject btnBuy;
		public GameObject btnClose;
		public AudioClip paidAudioClip;
		
	#endregion
	
	#region - Member Variable -
		
		/// <summary>
		/// Subtracted from the shop index to get the array position. Example: index 26 gives 1, so
		/// OnIn picks ItemSelect_Item21, sale text 70% and key HotDeal_PassiveItem1, and BuyCash
		/// sends buff type 2.
		/// </summary>
		const int SORT_VALUE = 25;
		/// <summary>
		/// Level given to the purchased buff in BuyCashCallback, independent of any level in the
		/// response.
		/// </summary>
		const int MAXIMUM_LEVEL = 10;
		
		/// <summary>
		/// Indexed by the numeric value of GameData.Instance.CurrentGame, with an empty entry at 0.
		/// </summary>
		static readonly string[] m_spriteSportIcon = new string[]
		{ 
			string.Empty, "Profile_SportImgBaseBall", "Profile_SportImgSoccer" 
			, "Profile_SportImgClay", "Profile_SportImgBowling", "Profile_SportImgBasketBall"
			, "Profile_SportImgTennis", "Profile_SportImgDart", "Profile_SportImgGolf" 
			, "Profile_SportImgPocketBall", "Profile_SportImgPark", "Profile_SportImgTableTennis"
			, "Profile_SportImgHurdle", "Profile_SportImgAFootball", "Profile_SportImgArchery"
			, "Profile_SportImgBoxing", "Profile_SportImgBobsleigh", "Profile_SportImgFigure"
        };
		
		/// <summary>
		/// Has three entries, as does m_salePercent, so the passive shop index must lie between
		/// SORT_VALUE and SORT_VALUE + 2.
		/// </summary>
		readonly string[] m_passiveItemSpriteName = new string[]
		  { "ItemSelect_Item3", "ItemSelect_Item21", "ItemSelect_Item22" };
		
		readonly string[] m_salePercent = new string[] { "60%", "70%", "51%" };
		
		int m_passiveIndex;
		float m_passivePrice;
		
	#endregion
	
	#region - Build-in -
		void Awake()
		{
			UIEventListener.Get(btnBuy).onClick += OnClickFunc;
			UIEventListener.Get(btnClose).onClick += OnClickFunc;
		}
	#endregion
	
	#region - Implementation -
		protected override void OnIn(bool isFirstCall)
		{
			CommonDefine.Game type = GameData.Instance.CurrentGame;
			m_passiveIndex = CashShopInfoManager.Instance.GetHotDealPassiveIndex();
			
			// The price is read with the unshifted shop index before it is reduced to an array
			// position.
			m_passivePrice = CashShopInfoManager.Instance.GetShopCashPrice(CashShopInfoManager.Instance.GetHotDealPassiveShopType(), m_passiveIndex);
			m_passiveIndex = m_passiveIndex - SORT_VALUE;
			
			// The chosen icon name passes through Localization before it becomes the sprite name.
			spriteGame.spriteName = Localization.instance.Get(m_spriteSportIcon[(int)type]);
			spriteSkill.spriteName = m_passiveItemSpriteName[m_passiveIndex];
			labelGame.text = Localization.instance.Get(type.ToString());
			labelSkillMessage.text = Localization.instance.Get("HotDeal_PassiveItem" + m_passiveIndex.ToString());
			labelHotDealMessage.text = Localization.instance.Get("Label_KeyValue_HotDealPassiveMessage2", m_passivePrice);
			// Shows the raw float with no currency formatting; the confirmation message uses the
			// Won or Dollor key.
			labelPrice.text = m_passivePrice.ToString();
			labelSale.text = m_salePercent[m_passiveIndex];
		}
		protected override void OnOut()
		{
			CashShopInfoManager.Instance.ClearHotDealInfo();	
		}
		/// <summary>
		/// The back button acts only when this panel is the one the popup manager would close. It
		/// goes through the close confirmation and plays btnClose's click sound by hand.
		/// </summary>
		protected override void OnUpdate()
		{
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
		/// Uses the price stored by OnIn instead of reading it again. The product id comes from the
		/// made passive hot-deal info.
		/// </summary>
		void BuyCashPopup()
		{
			int index = CashShopInfoManager.Instance.GetHotDealIndex();
			
			string productId = CashShopInfoManager.Instance.GetMakeHotDealPassiveInfo().makeProductId;
			
			BuyCash(productId, m_passivePrice);
		}
		
		void BuyCash(string productId, float price)
		{
			if(FacebookManager.Instance.IsGoogleLogin == false)
			{
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Google_Login"));
				return;
			}
			// The buff type sent is the array position plus one, so position 0 becomes buff type
			// 1.
			InAppManager.Instance.ConsumPurchase(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID,productId, price, 
				CommonDefine.PurchaseType.Me, string.Empty, GameData.Instance.CurrentGame, (CommonDefine.PassiveBuffType)(m_passiveIndex + 1));
			
			NetworkLoading.PlayIgnoreTimeout();
			
			InAppManager.PurchaseCompleteEvent += BuyCashCallback;
		}
		
		/// <summary>
		/// Unsubscribes first. On failure the method returns with no message and the panel stays
		/// open.
		/// </summary>
		void BuyCashCallback(bool isSuccess, int errorCode, string responseData)
		{
			NetworkLoading.Stop();
			InAppManager.PurchaseCompleteEvent -= BuyCashCallback;
			
			if(isSuccess == false)
			{
				return;
			}
			
			Dictionary<string, object> json = (Dictionary<string, object>) MiniJSON.Json.Deserialize(responseData);
			
			int cash = System.Convert.ToInt32(json["a75"]);
			int buyCashCount = System.Convert.ToInt32(json["b81"]);
			
			// The gift type is read from b72 at the top level of the response. Only Passive is
			// applied, using the game and buff id from the same response.
			if(json.ContainsKey("b72"))
			{
				CommonDefine.GiftItemID id = (CommonDefine.GiftItemID)System.Convert.ToInt32(json["b72"]);
				
				if(id == CommonDefine.GiftItemID.Passive)
				{
					CommonDefine.Game gameType = (CommonDefine.Game)System.Convert.ToInt32(json["SportsType"]);
					CommonDefine.PassiveBuffType passiveIndex = (CommonDefine.PassiveBuffType)System.Convert.ToInt32(json["PassiveBuffID"]);
					PassiveBuffManager.Instance.SetMyPassiveBuff(passiveIndex, (int)gameType, MAXIMUM_LEVEL);
				}
			}
			
			// The server's cash and purchase-count totals replace the local values.
			AccountManager.Instance.LoginInfo.ChangeCash(cash);
			AccountManager.Instance.LoginInfo.ChangeBuyCashCount(buyCashCount);
			
			MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_CashShop_CashSuccess"));
			
			AudioManager.Instance.PlayAudioClip(paidAudioClip);
			
			this.Out();
		}
		
		void HotDealCloseOk()
		{
			this.Out();
		}
		
		/// <summary>
		/// The buy confirmation uses the price stored by OnIn. Closing asks first, and only OK
		/// calls HotDealCloseOk.
		/// </summary>
		void OnClickFunc(GameObject go)
		{
			if(btnBuy == go)
			{
				CommonDefine.CashShopType hotDealShopType = CashShopInfoManager.Instance.GetHotDealShopType();
				int hotDealIndex = CashShopInfoManager.Instance.GetHotDealIndex();
				CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
				
				string priceString = string.Empty;
				switch(priceType)
				{
				case CommonDefine.CashShopPriceType.Won:
					priceString = Localization.instance.Get("CashShopPriceWon", m_passivePrice);
					break;
				case CommonDefine.CashShopPriceType.Dollor:
					priceString = Localization.instance.Get("CashShopPriceDollor", m_passivePrice);
					break;
				}
			 	
				string message = Localization.instance.Get("MessageBox_HotDeal_Buy", priceString);
				
				MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyCashPopup, null);
			}
			else if(go == btnClose)
			{
				MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_hotDeal_First_Cancel"), HotDealCloseOk, null);
			}
		}
	#endregion
}
