/*
 * Handles the purchase that raises the stamina cap, and has a detail button that opens the stamina
 * info popup. Play shows the cost and switches between the buy view and the bought view. A buy
 * click asks for confirmation, and on OK the shop panel carries out the purchase.
 */
using UnityEngine;

public class CashShopItemMaxStamina : MonoBehaviourObject
{
	public UIPopupPanelCashShop uiPopupPanelCashShop;
	public GameObject btnBuy, btnBought, btnSeeDetail;
	public GameObject BuyObject, BoughtObject;
    public UILabel labelPrice;
	
	private void Awake()
    {
		UIEventListener.Get(btnBuy).onClick += OnBtnClick;
        UIEventListener.Get(btnSeeDetail).onClick += OnBtnClick;
    }

    private void Destroy()
    {
		UIEventListener.Get(btnBuy).onClick -= OnBtnClick;
        UIEventListener.Get(btnSeeDetail).onClick -= OnBtnClick;
    }
	
	public void Play()
	{
        labelPrice.text = Localization.instance.Get("Number", CommonDefine.ContentsDefine.IncreaseStaminaMaxCashCost);

        // The item counts as bought only when the account's max stamina count equals the
        // configured maximum. Any other value, higher or lower, shows the buy view.
        bool isBoughtState = (CommonDefine.ContentsDefine.MaxStaminaCount == AccountManager.Instance.LoginInfo.MaxStaminaCount);
        BuyObject.SetActive(!isBoughtState);
        BoughtObject.SetActive(isBoughtState);
    }

    private void Buy()
    {
		uiPopupPanelCashShop.BuyMaxStamina();
	}
	
	private void OnBtnClick(GameObject go)
	{
		if(btnBuy == go)
		{
			string message = Localization.instance.Get("MessageBox_BuyMaxStamina", CommonDefine.ContentsDefine.IncreaseStaminaMaxCashCost);
			MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, message, Buy, null);
		}
        else if(btnSeeDetail == go)
        {
            uiPopupPanelCashShop.PlayStaminaPopup();
        }
	}
}
