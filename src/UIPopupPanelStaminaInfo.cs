/*
 * Offers to raise the maximum stamina for cash, asking for confirmation before calling the server.
 * On failure it sends the player to the shop for the missing currency and closes the popup; on
 * success it copies the returned maximum stamina, stamina, cash and gift points into the account
 * and shows a success message with a sound. The back button closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelStaminaInfo : UIPopupPanel
{
    public GameObject btnBuy;

    public AudioClip paidAudioClip;

    protected override void OnUpdate()
    {
        if (InputHelper.IsPressedBackButton)
        {
            UIPopupPanelManager.OutPopup(this);
        }
    }

    private void Awake()
    {
        UIEventListener.Get(btnBuy).onClick += OnClickFunc;
    }

    private void Destroy()
    {
        // Removes the click handler added in Awake.
        UIEventListener.Get(btnBuy).onClick -= OnClickFunc;
    }

    private void Buy()
    {
        CSApi.Instance.BuyMaxStamina(BuyMaxStaminaCallback);
    }

    private void BuyMaxStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (false == isSuccess)
        {
            // Only the two lack-of-currency codes open a shop; every failure closes the popup.
            if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney)
            {
                CashShopManager.Instance.PlayShopGameMoney();
            }
            else if (errorCode == (int)DaltaRio.eErrorCode.LackCash)
            {
                CashShopManager.Instance.PlayShopCash();
            }

            Out();
        }
        else
        {
            // The response is a JSON object whose four fields are read by key and converted to
            // int; a missing key throws.
            Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(responseData);

            int MaxStamina = System.Convert.ToInt32(dic["a06"]);
            int stamina = System.Convert.ToInt32(dic["b09"]);
            int cash = System.Convert.ToInt32(dic["a75"]);
            int giftPoint = System.Convert.ToInt32(dic["a76"]);

            AccountManager.Instance.LoginInfo.ChangeMaxStaminaCount(MaxStamina);
            AccountManager.Instance.LoginInfo.ChangeStamina(stamina);
            AccountManager.Instance.LoginInfo.ChangeCash(cash);

            AccountManager.Instance.ChangeGiftPoint(giftPoint);

            MessageBoxManager.Instance.PlayOkPopup
            (
                MessageBoxManager.HeadType.None,
                Localization.instance.Get("MessageBox_BuyMaxStaminaSuccess"),
                null
            );

            // On success the popup stays open.
            AudioManager.Instance.PlayAudioClip(paidAudioClip);
        }
    }

    private void OnClickFunc(GameObject go)
    {
        if (go == btnBuy)
        {
            // The cost shown comes from a fixed constant; Buy runs only when the player confirms,
            // and cancel does nothing.
            string message = Localization.instance.Get("MessageBox_BuyMaxStamina", CommonDefine.ContentsDefine.IncreaseStaminaMaxCashCost);

            MessageBoxManager.Instance.PlayOkCancelPopup(
                MessageBoxManager.HeadType.None,    // 처리 방식
                message,
                Buy,    // 확인 콜백
                null    // 취소 콜백
                );
        }
    }
}
