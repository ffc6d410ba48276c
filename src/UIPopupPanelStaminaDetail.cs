/*
 * Shows the stamina details popup with buttons to buy stamina or invite friends. Both stamina
 * buttons open the stamina shop, and the invite button opens the invite popup.
 */
using UnityEngine;

public class UIPopupPanelStaminaDetail : UIPopupPanel
{
    public UIPopupPanelInvite uiPopupPanelInvite;

    public GameObject buttonInfoAndroid;
    public GameObject buttonInfoIOS;

    public GameObject btnSingleStamina;
    public GameObject btnStamina;
    public GameObject btnInvite;

    private void Awake()
    {
        // The Android info button is shown and the iOS one hidden, whatever the platform.
        buttonInfoAndroid.SetActive(true);
        buttonInfoIOS.SetActive(false);

        UIEventListener.Get(btnSingleStamina).onClick += OnClickFunc;
        UIEventListener.Get(btnStamina).onClick += OnClickFunc;
        UIEventListener.Get(btnInvite).onClick += OnClickFunc;
    }

    /// <summary>
    /// 팝업이 열릴때 무엇을 해야할까
    /// </summary>
    protected override void OnIn(bool isFirstCall)
    {
        PlayExperience();
    }

    /// <summary>
    /// 스테미나 상점으로 넘어감
    /// </summary>
    private void BuyStamina()
    {
        CashShopManager.Instance.PlayShopStamina();
    }

    private void Invite()
    {
        UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
    }

    private void PlayExperience()
    {
    }

    private void OnClickFunc(GameObject go)
    {
        // Either stamina button leads to the same shop call.
        if (go == btnStamina || go == btnSingleStamina)
        {
            BuyStamina();
        }
        else if (go == btnInvite)
        {
            Invite();
        }
    }
}
