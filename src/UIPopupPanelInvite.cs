using UnityEngine;

/// <summary>
/// The friend invite popup, opened from the navigation bar, the stamina popup and the shop.
/// </summary>
public class UIPopupPanelInvite : UIPopupPanel
{
	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
