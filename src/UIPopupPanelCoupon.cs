/*
 * Mirrors the typed coupon code every frame into a label, upper-cased with a dash after each group
 * of four characters, and sends the raw input to the server when OK is clicked.
 */
using UnityEngine;

using MiniJSON;

public class UIPopupPanelCoupon : UIPopupPanel
{
    public UILabel m_labelCode;
    public UIInput m_inputCode;

    public GameObject btnOk;

    void Awake()
    {
        UIEventListener.Get(btnOk).onClick += OnClickFunction;
    }

    protected override void OnUpdate()
    {
        CorrectionCouponCode();

        if (InputHelper.IsPressedBackButton == true)
        {
            UIPopupPanelManager.OutPopup(this);
        }
    }

    protected void SendCouponCode()
    {
        if (string.IsNullOrEmpty(m_inputCode.text))
        {
            return;
        }
        CSApi.Instance.SendCouponCode(m_inputCode.text, CouponCallback);
        // The field is cleared as soon as the request is issued, before the callback reports the
        // result.
        m_inputCode.text = string.Empty;
    }

    void CouponCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("Label_KeyValue_IdentifyMailboxAcquisitionPresent"));
    }

    void OnClickFunction(GameObject go)
    {
        if (go == btnOk)
        {
            SendCouponCode();
        }
    }

    void CorrectionCouponCode()
    {
        if (m_inputCode.text.Length == 0)
        {
            return;
        }

        string code = m_inputCode.text;
        // Each insert shifts later positions by one, so dashes land at 4, 9, 14; twelve characters
        // give ABCD-EFGH-IJKL, while eight stop at ABCD-EFGH with no trailing dash.
        for (int len = code.Length, i = 0; (4 + i * 5) < (len + i); i++)
        {
            code = code.Insert(4 + i * 5, "-");
        }

        m_labelCode.text = code.ToUpper();
    }
}
