/*
 * Lists the cash products and buys one after the player confirms a price prompt. Play gives each
 * slot its array position as index. A click on a slot's buy button stores that slot's Index in
 * m_index, then builds an OK/Cancel popup from the localized price, the discount rate and the item
 * count. Confirming runs BuyCash, which reads m_index to get the product id and price and passes
 * them to the shop panel. The gift button opens the friend gift popup instead.
 */
using UnityEngine;
using MiniJSON;
using System;


public class CashShopCash : MonoBehaviourObject
{
	public UIPopupPanelCashShop uiPopupPanelCashShop;
	public CashShopItemSlot[] cashShopItemSlot;
	public GameObject btnGift;
    private int m_index;
	
	private void Awake()
	{
		for(int i = 0; i < cashShopItemSlot.Length; ++i)
			UIEventListener.Get(cashShopItemSlot[i].btnBuy).onClick += OnClickFunction;
		
		UIEventListener.Get(btnGift).onClick += OnClickFunction;
	}
	
	public void Play()
	{
        m_index = -1;
		CommonDefine.StoreType storeType = CommonDefine.GetStoreType();
		for(int i = 0; i < cashShopItemSlot.Length; ++i)
			cashShopItemSlot[i].Play(CommonDefine.CashShopType.Cash, i);
	}
	
	private void BuyCash()
	{
		float price = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, m_index);
		string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, m_index);
		
		uiPopupPanelCashShop.BuyCash(productId, price);
	}
	
	private void OnClickFunction(GameObject go)
	{
        // Each click first clears the selection, so a click that matches no slot leaves m_index at
        // -1.
        m_index = -1;
		if(btnGift == go)
		{
			uiPopupPanelCashShop.PlayGiftFriendPopup();
		}
		else
		{
			for(int i = 0; i < cashShopItemSlot.Length; ++i)
			{
				if(go == cashShopItemSlot[i].btnBuy)
				{
					// Index equals i here because Play passes each slot its array position, so the
					// lookups below by i and the later BuyCash lookup by m_index find the same
					// product.
					m_index = cashShopItemSlot[i].Index;
		
					int count = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Cash, i);
					float price = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, i);
					int discountRate = CashShopInfoManager.Instance.GetDiscountRate(CommonDefine.CashShopType.Cash, i);
					
					CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
					string priceMessage = string.Empty;
					// Only the Won and Dollor price types produce a formatted price; any other
					// type leaves priceMessage empty inside the message.
					if(priceType == CommonDefine.CashShopPriceType.Won)
					{
						priceMessage = Localization.instance.Get("CashShopPriceWon", price);
					}
					else if(priceType == CommonDefine.CashShopPriceType.Dollor)
					{
						priceMessage = Localization.instance.Get("CashShopPriceDollor", price);
					}
		
					string message = string.Empty;
					message = Localization.instance.Get("MessageBox_CashShop_Cash", priceMessage, discountRate, count);
					MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyCash, null);
					
					break;
				}
			}
		}
	}
}
