using UnityEngine;

/// <summary>
/// The list of the band ranking rewards, shown from the main menu.
/// </summary>
public class UIPopupPanelBandRankRewardList : UIPopupPanel
{
	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
