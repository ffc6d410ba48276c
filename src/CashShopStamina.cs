/*
 * Lists the stamina products, the max-stamina item and a friend-invite button. Awake sets the
 * invite button's icon and label, then connects every slot's buy button and the invite button to
 * one click handler. Play resets the selection, refreshes the max-stamina item and numbers the
 * slots from 0. A buy click stores the slot's Index and opens an OK/Cancel popup. On OK,
 * BuyStamina looks up the product id from m_index and passes it to the shop panel.
 */
using UnityEngine;
using MiniJSON;

public class CashShopStamina : MonoBehaviourObject
{
	public UIPopupPanelCashShop uiPopupPanelCashShop;
	public CashShopItemMaxStamina cashShopItemMaxStamina;
	public GameObject btnInvite;
	public CashShopItemSlot[] cashShopItemSlot;	
    public GameObject spriteAndroidIcon;
    public GameObject spriteIOS;
    public UILabel labelText;

    private int m_index;

    private void Awake()
    {
        spriteIOS.SetActive(false);
        spriteAndroidIcon.SetActive(true);
        labelText.text = Localization.instance.Get("Label_KeyValue_Button_FriendInvitationStaminaAccept_Shop");

        for (int i = 0; i < cashShopItemSlot.Length; ++i)
            UIEventListener.Get(cashShopItemSlot[i].btnBuy).onClick += OnClickFunction;

        UIEventListener.Get(btnInvite).onClick += OnClickFunction;
    }
	
	public void Play()
	{
        m_index = -1;
		cashShopItemMaxStamina.Play();
		for(int i = 0; i < cashShopItemSlot.Length; ++i)
			cashShopItemSlot[i].Play(CommonDefine.CashShopType.Stamina, i);
	}
	
	private void BuyStamina()
	{
		string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Stamina, m_index);
		uiPopupPanelCashShop.BuyStamina(productId);
	}
	
    private void OnClickFunction(GameObject  go)
    {
        if (go == btnInvite)
        {
            uiPopupPanelCashShop.PlayInvitePopup();
        }
        else
        {
            for (int i = 0; i < cashShopItemSlot.Length; ++i)
            {
                if (go == cashShopItemSlot[i].btnBuy)
                {
                    // Index equals i because Play passes each slot its array position, so the
                    // count and price shown come from the same product that BuyStamina later buys.
                    m_index = cashShopItemSlot[i].Index;

                    int count = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Stamina, i);
                    int price = CashShopInfoManager.Instance.GetShopPrice(CommonDefine.CashShopType.Stamina, i);
                    string message = Localization.instance.Get("MessageBox_CashShop_Stamina", price, count, price);
                    
                    MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, BuyStamina, null);
                    break;
                }
            }
        }
    }
}
