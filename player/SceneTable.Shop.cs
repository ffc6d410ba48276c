using UnityEngine;

/// <summary>
/// The shop's part of the main menu scene: the cash shop popup with its three tabs (three product
/// slots each), the invite popup, the stamina-cap popup, the gift popups (the friend list with its slot and page
/// button templates, the gift cash shop), the billing popup, CashShopManager, and the hot-deal
/// popups that Mainmenu holds.
/// </summary>
public static partial class SceneTable
{
	const int ShopSlotCount = 3;

	/// <summary>
	/// Builds the shop and hands Mainmenu its invite and hot-deal popups. The one invite popup (its
	/// friend list with the slot template) opens from the navigation bar, the stamina popup and the shop.
	/// </summary>
	static void Shop(Mainmenu menu)
	{
		UIPopupPanelInvite invite = Root<UIPopupPanelInvite>("uiPopupPanelInvite");
		invite.uiGrid = Child("uiGrid", invite.transform, Vector3.zero).AddComponent<UIGrid>();
		invite.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		invite.friendOriginalObject = Template<InviteFriendOneSlot>("friendOriginalObject", invite.uiGrid.transform);
		menu.uiPopupPanelInvite = invite;
		((UIPopupPanelNavi)menu.uiPopupPanelTopMenu).uiPopupPanelInvite = invite;
		menu.uiPopupPanelStaminaDetail.uiPopupPanelInvite = invite;
		UIPopupPanelZalvanor billing = Root<UIPopupPanelZalvanor>("uiPopupPanelBilling");
		UIPopupPanelCashShop shop = Root<UIPopupPanelCashShop>("uiPopupPanelCashShop");
		shop.uiPopupPanelBilling = billing;
		shop.uiPopupPanelInvite = invite;
		shop.uiPopupPanelStaminaInfo = Root<UIPopupPanelStaminaInfo>("uiPopupPanelStaminaInfo");

		shop.cashShopGameMoney = Child("cashShopGameMoney", shop.transform, Vector3.zero).AddComponent<CashShopGameMoney>();
		shop.cashShopGameMoney.uiPopupPanelCashShop = shop;
		shop.cashShopGameMoney.cashShopItemSlot = ShopSlots("GameMoney", shop.cashShopGameMoney.transform);

		shop.cashShopCash = Child("cashShopCash", shop.transform, Vector3.zero).AddComponent<CashShopCash>();
		shop.cashShopCash.uiPopupPanelCashShop = shop;
		shop.cashShopCash.cashShopItemSlot = ShopSlots("Cash", shop.cashShopCash.transform);

		shop.cashShopStamina = Child("cashShopStamina", shop.transform, Vector3.zero).AddComponent<CashShopStamina>();
		shop.cashShopStamina.uiPopupPanelCashShop = shop;
		shop.cashShopStamina.cashShopItemSlot = ShopSlots("Stamina", shop.cashShopStamina.transform);
		shop.cashShopStamina.cashShopItemMaxStamina = Child("cashShopItemMaxStamina", shop.cashShopStamina.transform, Vector3.zero).AddComponent<CashShopItemMaxStamina>();
		shop.cashShopStamina.cashShopItemMaxStamina.uiPopupPanelCashShop = shop;

		UIPopupPanelGiftCashShop giftCashShop = Root<UIPopupPanelGiftCashShop>("uiPopupPanelGiftCashShop");
		giftCashShop.uiPopupPanelBilling = billing;
		giftCashShop.cashShopItemSlot = ShopSlots("Gift", giftCashShop.transform);

		UIPopupPanelGiftFriend giftFriend = Root<UIPopupPanelGiftFriend>("uiPopupPanelGiftFriend");
		giftFriend.uiPopupPanelGiftCashShop = giftCashShop;
		giftFriend.uiGrid = Child("uiGrid", giftFriend.transform, Vector3.zero).AddComponent<UIGrid>();
		giftFriend.uiGrid.arrangement = UIGrid.Arrangement.Vertical;
		giftFriend.friendOriginalObject = Template<GiftFriendOneSlot>("friendOriginalObject", giftFriend.uiGrid.transform);
		giftFriend.friendPageButtonObject = Template<GiftFriendPageButton>("friendPageButtonObject", giftFriend.uiGrid.transform);
		shop.uiPopupPanelGiftFrined = giftFriend;

		CashShopManager manager = Root<CashShopManager>("CashShopManager");
		manager.uiPopupPanelCashShop = shop;
		manager.uiPopupPanelBilling = billing;

		UIPopupPanelShopHotDeal hotDeal = Root<UIPopupPanelShopHotDeal>("uiPopupPanelHotDeal");
		hotDeal.uiPopupPanelBilling = billing;
		hotDeal.shopHotDealSignal = Child("shopHotDealSignal", hotDeal.transform, Vector3.zero).AddComponent<ShopHotDealItemInfo>();
		hotDeal.shopHotDealSignal.uiPopUpPanelShopHotDeal = hotDeal;
		hotDeal.shopHotDealPackage = Child("shopHotDealPackage", hotDeal.transform, Vector3.zero).AddComponent<ShopHotDealItemInfo>();
		hotDeal.shopHotDealPackage.uiPopUpPanelShopHotDeal = hotDeal;
		menu.uiPopupPanelHotDeal = hotDeal;
		menu.uiPopupPanelHotDealFirst = Root<UIPopupPanelShopHotDealFirst>("uiPopupPanelHotDealFirst");
		menu.uiPopupPanelHotDealPassive = Root<UIPopupPanelShopHotDealPassive>("uiPopupPanelHotDealPassive");
		Root<UIPopupPanelShopHotDealPackage>("uiPopupPanelHotDealPackage");
	}

	/// <summary>
	/// A tab's product slots, named after the tab (e.g. Stamina0 with its button Stamina0btnBuy).
	/// </summary>
	static CashShopItemSlot[] ShopSlots(string tab, Transform parent)
	{
		CashShopItemSlot[] slots = new CashShopItemSlot[ShopSlotCount];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = Child(tab + i, parent, Vector3.zero).AddComponent<CashShopItemSlot>();
			slots[i].btnBuy = Child(tab + i + "btnBuy", slots[i].transform, Vector3.zero);
		}
		return slots;
	}

	/// <summary>
	/// A list template: switched off, as the scenes save them; the list popup copies it.
	/// </summary>
	static GameObject Template<T>(string name, Transform parent) where T : Component
	{
		GameObject template = Child(name, parent, Vector3.zero);
		template.AddComponent<T>();
		template.SetActive(false);
		return template;
	}
}
