/*
 * Shows a reusable message box with one of three button layouts and a head style, and relays the
 * pressed button to the callback the caller supplied. PlayPopup stores the callbacks, sets the
 * text, layout and head, then hands the panel to UIPopupPanelManager; every tap and the back
 * button go through OnClickFunction.
 */
using UnityEngine;

public class UIPopupPanelMessageBox : UIPopupPanel
{
	public delegate void OnOK();
	public delegate void OnCancel();
	public delegate void OnSend();
	
	public GameObject btnOk = null;
	public GameObject btnCenterOk = null;
	public GameObject btnSend = null;
	public GameObject btnCancel = null;
	public UILabel labelText = null;
	public MessageBoxHead messageBoxHead = null;
	
	OnOK m_onOK = null;
	OnCancel m_onCancel = null;
	OnSend m_onSend = null;
	
	private void Awake()
	{
		UIEventListener.Get(btnOk).onClick += OnClickFunction;
		UIEventListener.Get(btnCenterOk).onClick += OnClickFunction;
		UIEventListener.Get(btnSend).onClick += OnClickFunction;
		UIEventListener.Get(btnCancel).onClick += OnClickFunction;
	}
	
	protected override void OnUpdate()
	{
		if(InputHelper.IsPressedBackButton)
		{
			UIButtonSound uis = null;
			
			// The back button acts on the first active button in the order cancel, OK, centred OK,
			// send, so dialogs with cancel treat back as cancel; with none active nothing is
			// clicked or played.
			if(btnCancel != null && btnCancel.activeSelf == true)
			{
				uis = btnCancel.GetComponent<UIButtonSound>();
				OnClickFunction(btnCancel);
			}
			else if(btnOk != null && btnOk.activeSelf == true)
			{
				uis = btnOk.GetComponent<UIButtonSound>();
				OnClickFunction(btnOk);
			}
			else if(btnCenterOk != null && btnCenterOk.activeSelf == true)
			{
				uis = btnCenterOk.GetComponent<UIButtonSound>();
				OnClickFunction(btnCenterOk);
			}
			else if(btnSend != null && btnSend.activeSelf == true)
			{
				uis = btnSend.GetComponent<UIButtonSound>();
				OnClickFunction(btnSend);
			}
			
			
			if(uis != null && uis.audioClip != null)
				AudioManager.Instance.PlayAudioClip(uis.audioClip, false, true);
		}
	}
	
	public void PlayPopup(MessageBoxManager.ButtonType buttonType, MessageBoxManager.HeadType headType, string msg, OnOK onOK, OnCancel onCancel, OnSend onSend)
	{
		this.m_onOK = onOK;
		this.m_onCancel = onCancel;
		this.m_onSend = onSend;
		
		this.labelText.text = msg;
		
		UpdateButton(buttonType);
		UpdateHead(headType);
		
		UIPopupPanelManager.PlayPopup(this);
	}
	
	/// <summary>
	/// OK uses only the centred button, while OKCancel and SendCancel show two; an unlisted type
	/// leaves the buttons as they were from the last popup.
	/// </summary>
	private void UpdateButton(MessageBoxManager.ButtonType buttonType)
	{
		switch(buttonType)
		{
			case MessageBoxManager.ButtonType.OK:
				btnOk.SetActive(false);
				btnCenterOk.SetActive(true);
				btnSend.SetActive(false);
				btnCancel.SetActive(false);
			break;
			case MessageBoxManager.ButtonType.OKCancel:
				btnOk.SetActive(true);
				btnCenterOk.SetActive(false);
				btnSend.SetActive(false);
				btnCancel.SetActive(true);
			break;
			case MessageBoxManager.ButtonType.SendCancel:
				btnOk.SetActive(false);
				btnCenterOk.SetActive(false);
				btnSend.SetActive(true);
				btnCancel.SetActive(true);
			break;
		}
	}
	
	private void UpdateHead(MessageBoxManager.HeadType headType)
	{
		messageBoxHead.Play(headType);
	}
	
	private void OnClickFunction(GameObject go)
	{
		// Out is called before the callback, so anything the callback opens comes after this
		// panel's Out.
		Out();
		
		// Both OK buttons share the OK callback; a null callback just leaves the Out call.
		if(go == btnCenterOk || go == btnOk)
		{
			if(m_onOK != null)
				m_onOK();
		}
		else if(go == btnCancel)
		{
			if(m_onCancel != null)
				m_onCancel();
		}
		else if(go == btnSend)
		{
			if(m_onSend != null)
				m_onSend();
		}		
	}
}
