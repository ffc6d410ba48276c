/*
 * Lists the game-money products and buys one after the player confirms. Play numbers the slots
 * from 0. A buy click stores the slot's Index in m_index and shows an OK/Cancel popup with the
 * price and count. Confirming calls BuyGameMoney, which looks up the product id from m_index and
 * hands it to the shop panel.
 */
using UnityEngine;
using MiniJSON;
using System;


public class CashShopGameMoney : MonoBehaviourObject
{
	public UIPopupPanelCashShop uiPopupPanelCashShop;
	public CashShopItemSlot[] cashShopItemSlot;

    private int m_index;
	
	private void Awake()
	{
		for(int i = 0; i < cashShopItemSlot.Length; ++i)
			UIEventListener.Get(cashShopItemSlot[i].btnBuy).onClick += OnClickFunction;
	}
	
	public void Play()
	{
        m_index = -1;
        for (int i = 0; i < cashShopItemSlot.Length; ++i)
        {
            cashShopItemSlot[i].Play(CommonDefine.CashShopType.GameMoney, i);
        }
    }
	
	private void BuyGameMoney()
	{
		string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.GameMoney, m_index);
		uiPopupPanelCashShop.BuyGameMoney(productId);
	}
	
	private void OnClickFunction(GameObject go)
	{
        m_index = -1;
		for(int i = 0; i < cashShopItemSlot.Length; ++i)
		{
			if(go == cashShopItemSlot[i].btnBuy)
			{
				m_index = cashShopItemSlot[i].Index;
			
				int count = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.GameMoney, i);
				int price = CashShopInfoManager.Instance.GetShopPrice(CommonDefine.CashShopType.GameMoney, i);
				// The price is passed twice, as the first and the third format argument of the
				// localized message.
				string message = Localization.instance.Get("MessageBox_CashShop_GameMoney", price, count, price);
				MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.Shop, message, BuyGameMoney, null);

				break;
			}
		}
	}
}
