using UnityEngine;

/// <summary>
/// The options popup that the navigation bar's option button opens: a checkbox each for the
/// music, the effects, the push alarms and the high tilt. A changed checkbox is saved at once
/// through OptionManager.
/// </summary>
public class UIPopupPanelOption : UIPopupPanel
{
	public UICheckbox checkBgm;
	public UICheckbox checkEffect;
	public UICheckbox checkPush;
	public UICheckbox checkTilt;

	protected override void OnIn(bool isFirstCall)
	{
		checkBgm.isChecked = OptionManager.Instance.IsBgm;
		checkEffect.isChecked = OptionManager.Instance.IsEffect;
		checkPush.isChecked = OptionManager.Instance.IsPush;
		checkTilt.isChecked = OptionManager.Instance.TiltType == OptionManager.OptionTiltType.High;
	}

	protected override void OnUpdate()
	{
		if (checkBgm.isChecked != OptionManager.Instance.IsBgm)
		{
			OptionManager.Instance.SetBgm(checkBgm.isChecked);
		}
		if (checkEffect.isChecked != OptionManager.Instance.IsEffect)
		{
			OptionManager.Instance.SetEffect(checkEffect.isChecked);
		}
		if (checkPush.isChecked != OptionManager.Instance.IsPush)
		{
			OptionManager.Instance.SetPush(checkPush.isChecked);
		}
		bool isTiltHigh = OptionManager.Instance.TiltType == OptionManager.OptionTiltType.High;
		if (checkTilt.isChecked != isTiltHigh)
		{
			OptionManager.Instance.SetTilt(checkTilt.isChecked ? OptionManager.OptionTiltType.High : OptionManager.OptionTiltType.Low);
		}

		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
