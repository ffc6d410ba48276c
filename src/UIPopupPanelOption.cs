using UnityEngine;

/// <summary>
/// The options popup that the navigation bar's option button opens: a button each switches the
/// music, the effects, the push alarms and the tilt (Low/High) through OptionManager, which saves
/// it at once, and the label beside it shows the state. The coupon button shows only while the
/// server has the coupon event on.
/// </summary>
public class UIPopupPanelOption : UIPopupPanel
{
	public GameObject btnBgm;
	public GameObject btnEffect;
	public GameObject btnPush;
	public GameObject btnTilt;
	public GameObject btnCoupon;

	public UILabel labelBgm;
	public UILabel labelEffect;
	public UILabel labelPush;
	public UILabel labelTilt;

	public UIPopupPanel uiPopupPanelCoupon;

	private void Awake()
	{
		UIEventListener.Get(btnBgm).onClick += OnClickFunction;
		UIEventListener.Get(btnEffect).onClick += OnClickFunction;
		UIEventListener.Get(btnPush).onClick += OnClickFunction;
		UIEventListener.Get(btnTilt).onClick += OnClickFunction;
		UIEventListener.Get(btnCoupon).onClick += OnClickFunction;
	}

	protected override void OnIn(bool isFirstCall)
	{
		btnCoupon.SetActive(OptionManager.Instance.IsShowCoupon);
		Refresh();
	}

	private void Refresh()
	{
		labelBgm.text = OnOffText(OptionManager.Instance.IsBgm);
		labelEffect.text = OnOffText(OptionManager.Instance.IsEffect);
		labelPush.text = OnOffText(OptionManager.Instance.IsPush);
		labelTilt.text = Localization.instance.Get("Option_Tilt_" + OptionManager.Instance.TiltType.ToString());
	}

	private string OnOffText(bool isOn)
	{
		return Localization.instance.Get(isOn ? "Option_On" : "Option_Off");
	}

	private void OnClickFunction(GameObject go)
	{
		OptionManager option = OptionManager.Instance;
		if (go == btnBgm)
		{
			option.SetBgm(!option.IsBgm);
		}
		else if (go == btnEffect)
		{
			option.SetEffect(!option.IsEffect);
		}
		else if (go == btnPush)
		{
			option.SetPush(!option.IsPush);
		}
		else if (go == btnTilt)
		{
			option.SetTilt(option.TiltType == OptionManager.OptionTiltType.High ? OptionManager.OptionTiltType.Low : OptionManager.OptionTiltType.High);
		}
		else if (go == btnCoupon)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelCoupon);
		}
		Refresh();
	}
}
