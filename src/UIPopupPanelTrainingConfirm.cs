using UnityEngine;

/// <summary>
/// Tells the player that the chosen character or equipment is still in training, when the ready
/// screen's start is pressed; OK closes it and the player stays on the ready screen.
/// </summary>
public class UIPopupPanelTrainingConfirm : UIPopupPanel
{
	public GameObject btnOk;

	private void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunc;
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}

	private void OnClickFunc(GameObject go)
	{
		if (go == btnOk)
		{
			UIPopupPanelManager.OutPopup(this);
		}
	}
}
