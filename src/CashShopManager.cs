/*
 * Opens the cash shop popup on a chosen tab: cash, game money or stamina. If the popup is already
 * active only the tab changes; otherwise the shop type is set first and the popup is then shown
 * through the popup manager. The static instance is assigned in Awake, so Instance is null until
 * this component has awakened.
 */
using UnityEngine;

public class CashShopManager : MonoBehaviour
{
    public static CashShopManager Instance { get { return m_instance; } }

    public UIPopupPanelCashShop uiPopupPanelCashShop;
    public UIPopupPanelZalvanor uiPopupPanelBilling;

    private static CashShopManager m_instance;

    void Awake()
    {
        // Each Awake overwrites the static reference, so if two managers exist the one that awoke
        // last is the one Instance returns.
        m_instance = this;
    }

    /// <summary>
    /// Play the cash shop.
    /// </summary>
    public void PlayShopCash()
    {
        // 캐시 구입 페이지 재생
        if (uiPopupPanelCashShop._activeSelf == true)
            uiPopupPanelCashShop.ChangeTap(UIPopupPanelCashShop.CashShopType.Cash);
        else
        {
            // The shop type is set before PlayPopup, so the popup already carries the requested
            // type when it is shown.
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.Cash);
            UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
        }
    }

    /// <summary>
    /// Play the game money shop.
    /// </summary>
    public void PlayShopGameMoney()
    {
        // 게임머니 구입 페이지 재생
        if (uiPopupPanelCashShop._activeSelf == true)
        {
            uiPopupPanelCashShop.ChangeTap(UIPopupPanelCashShop.CashShopType.GameMoney);
        }
        else
        {
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.GameMoney);
            UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
        }
    }

 

    /// <summary>
    /// Plays the shop stamina.
    /// </summary>
    public void PlayShopStamina()
    {
        // 스태미나 구입 페이지 재생
        if (uiPopupPanelCashShop._activeSelf == true)
        {
            uiPopupPanelCashShop.ChangeTap(UIPopupPanelCashShop.CashShopType.Stamina);
        }
        else
        {
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.Stamina);
            UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
        }

    }
}
