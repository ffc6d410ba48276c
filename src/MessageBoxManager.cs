using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows messages in the scene's message box. The box shows one message at a time: a message asked
/// for while it is open waits until it has closed.
/// </summary>
public class MessageBoxManager : MonoBehaviour
{
	public enum HeadType
	{
		None = 0,
		Shop,
	}

	public enum ButtonType
	{
		OK,
		OKCancel,
		SendCancel,
	}

	private class MessageInfo
	{
		public ButtonType buttonType;
		public HeadType headType;
		public string msg;
		public UIPopupPanelMessageBox.OnOK onOK;
		public UIPopupPanelMessageBox.OnCancel onCancel;
		public UIPopupPanelMessageBox.OnSend onSend;
	}

	#region Member Variables
	public UIPopupPanelMessageBox uiPopupPanelMessageBox;

	private Queue<MessageInfo> m_qMessages = new Queue<MessageInfo>();
	private bool m_isPlaying = false;

	private static MessageBoxManager m_instance = null;
	#endregion

	/// <summary>
	/// The scene's manager; one made here has no message box and only logs the messages.
	/// </summary>
	public static MessageBoxManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
				if (m_instance == null)
				{
					GameObject go = new GameObject("_MessageBoxManager");
					m_instance = go.AddComponent<MessageBoxManager>();
				}
			}
			return m_instance;
		}
	}

	private void Update()
	{
		if (0 < m_qMessages.Count && !IsBusy)
		{
			PlayNext();
		}
	}

	#region Public
	public void PlayOkPopup(string msg)
	{
		PlayOkPopup(msg, null);
	}

	public void PlayOkPopup(string msg, UIPopupPanelMessageBox.OnOK onOK)
	{
		Play(ButtonType.OK, HeadType.None, msg, onOK, null, null);
	}
	#endregion

	#region Private
	private void Play(ButtonType buttonType, HeadType headType, string msg, UIPopupPanelMessageBox.OnOK onOK, UIPopupPanelMessageBox.OnCancel onCancel, UIPopupPanelMessageBox.OnSend onSend)
	{
		if (uiPopupPanelMessageBox == null)
		{
			Debug.LogWarning("MessageBoxManager: no message box in this scene: " + msg);
			return;
		}

		MessageInfo info = new MessageInfo();
		info.buttonType = buttonType;
		info.headType = headType;
		info.msg = msg;
		info.onOK = onOK;
		info.onCancel = onCancel;
		info.onSend = onSend;
		m_qMessages.Enqueue(info);

		if (!IsBusy)
		{
			PlayNext();
		}
	}

	private void PlayNext()
	{
		MessageInfo info = m_qMessages.Dequeue();
		m_isPlaying = true;
		uiPopupPanelMessageBox.PlayPopup(info.buttonType, info.headType, info.msg, info.onOK, info.onCancel, info.onSend);
	}

	// The box is busy from the time a message is shown until the box has been hidden again.
	private bool IsBusy
	{
		get { return m_isPlaying && uiPopupPanelMessageBox._activeSelf; }
	}
	#endregion

	public void PlayOkPopup(HeadType headType, string msg, UIPopupPanelMessageBox.OnOK onOK)
	{
		Play(ButtonType.OK, headType, msg, onOK, null, null);
	}

	public void PlayOkCancelPopup(string msg, UIPopupPanelMessageBox.OnOK onOK, UIPopupPanelMessageBox.OnCancel onCancel)
	{
		PlayOkCancelPopup(HeadType.None, msg, onOK, onCancel);
	}

	public void PlayOkCancelPopup(HeadType headType, string msg, UIPopupPanelMessageBox.OnOK onOK, UIPopupPanelMessageBox.OnCancel onCancel)
	{
		Play(ButtonType.OKCancel, headType, msg, onOK, onCancel, null);
	}
}
