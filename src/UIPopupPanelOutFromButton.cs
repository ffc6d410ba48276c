/*
 * Closes a popup panel and its sub panels delayTime seconds after this object is clicked, or at
 * once on the back button while that panel is the manager's top panel.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/UI/PopupPanel Out From Button")]
public class UIPopupPanelOutFromButton : MonoBehaviour
{
	public UIPopupPanel outPopupPanel;
	public UIPopupPanel[] outSubPopupPanel;
	public float delayTime;
	public bool isFirstOut;
	private float m_fOutTime = 0.0f;

	void	Start()
	{
		// With no panel set, the nearest UIPopupPanel among the parents is used.
		if (outPopupPanel == null)
		{
			// 別れていない場合
			outPopupPanel = NGUITools.FindInParents<UIPopupPanel>(gameObject);
			m_fOutTime = 0.0f;
		}
	}

	void Update()
	{
		// An m_fOutTime of 0 means no close is pending; OnClick sets the deadline.
		if (0.0f < m_fOutTime && m_fOutTime <= TimeHelper.time)
		{
			DoOut();
		}
		else if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(outPopupPanel))
		{
			UIButtonSound sound = GetComponent<UIButtonSound>();
			if (sound != null && sound.audioClip != null)
			{
				AudioManager.Instance.PlayAudioClip(sound.audioClip, false, true);
			}

			DoOut();
		}
	}

	void	OnClick()
	{
		m_fOutTime = TimeHelper.time + delayTime;
	}

	private void DoOut()
	{
		if (outPopupPanel != null)
		{
			outPopupPanel.Out(isFirstOut);
		}

		foreach (UIPopupPanel subPopupPanel in outSubPopupPanel)
		{
			if (subPopupPanel != null)
			{
				subPopupPanel.Out();
			}
		}

		// Clearing the deadline stops a second close on later frames.
		m_fOutTime = 0.0f;
	}
}
