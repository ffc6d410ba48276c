using UnityEngine;

/// <summary>
/// The billing popup of the Zalvanor store (CommonDefine.StoreType.Zalvanor) that the shops hold
/// beside their own panels. This build buys through Google Play (InAppManager), so nothing plays
/// it; like every popup it closes on the back button.
/// </summary>
public class UIPopupPanelZalvanor : UIPopupPanel
{
	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
