/*
 * A quit confirmation popup: OK quits the application and Cancel closes the popup. The back key
 * presses Cancel if it is visible, otherwise OK, and plays that button's click sound.
 */
using UnityEngine;

public class UIPopupPanelMsgBoxQuit : UIPopupPanel {

	public GameObject btnOk;
	public GameObject btnCancel;
	public UILabel labelMsg;

	void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunction;
		UIEventListener.Get(btnCancel).onClick += OnClickFunction;

		labelMsg.text = Localization.instance.Get("MessageBox_ExitGame");
	}

	void OnClickFunction(GameObject go)
	{
		if (go == btnOk)
		{
			Application.Quit();
		}
		else if (go == btnCancel)
		{
			Out();
		}
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton)
		{
			// Acts only when the manager says this popup is the one the back press applies to.
			if (!UIPopupPanelManager.IsOutPopup(this))
			{
				return;
			}

			// The handler is called directly instead of through a click, so the button's sound is
			// played by hand.
			UIButtonSound sound = null;
			if (btnCancel != null && btnCancel.activeSelf)
			{
				sound = btnCancel.GetComponent<UIButtonSound>();
				OnClickFunction(btnCancel);
			}
			else if (btnOk != null && btnOk.activeSelf)
			{
				sound = btnOk.GetComponent<UIButtonSound>();
				OnClickFunction(btnOk);
			}

			if (sound != null && sound.audioClip != null)
			{
				AudioManager.Instance.PlayAudioClip(sound.audioClip, false, true);
			}
		}
	}
}
