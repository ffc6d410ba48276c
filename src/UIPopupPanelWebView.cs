using UnityEngine;

/// <summary>
/// Web page pop-up (terms, notices). There is no embedded browser: coming in hands the URL to
/// Application.OpenURL, and the close button or the back key closes the pop-up.
/// </summary>
public class UIPopupPanelWebView : UIPopupPanel
{
	public GameObject btnClose;

	private string m_url = string.Empty;

	private void Awake()
	{
		UIEventListener.Get(btnClose).onClick += OnClickFunction;
	}

	public void SetUrl(string url)
	{
		m_url = url;
	}

	protected override void OnIn(bool isFirstCall)
	{
		if (!string.IsNullOrEmpty(m_url))
		{
			Application.OpenURL(m_url);
		}
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			// The back key does not pass through the close button's UIButtonSound.
			UIButtonSound sound = btnClose.GetComponent<UIButtonSound>();
			if (sound != null && sound.audioClip != null)
			{
				AudioManager.Instance.PlayAudioClip(sound.audioClip, false, true);
			}

			Out();
		}
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnClose)
		{
			Out();
		}
	}
}
