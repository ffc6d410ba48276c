/*
 * Agreement popup with two terms entries: each detail button opens the web-view popup on its
 * document, and the OK button is shown only while both checkboxes are ticked, its disabled
 * counterpart shown otherwise. Confirming by OK or by the back button closes the popup and runs
 * the callback set through SetNextState.
 */
using UnityEngine;

public class UIPopupPanelAgreement : UIPopupPanel
{
	public UILabel labelMini1;
	public UILabel labelMini2;
	public UILabel labelAgree1;
	public UILabel labelAgree2;
	public UICheckbox checkBoxAgree1;
	public UICheckbox checkBoxAgree2;

	public GameObject btnDetail1;
	public GameObject btnDetail2;

	public GameObject btnOk;
	public GameObject btnOkDisable;

	public UIPopupPanelWebView uiPopupPanelWebView;

	private System.Action onComplete;

	private void Awake()
	{
		UIEventListener.Get (btnDetail1).onClick += OnClickFunction;
		UIEventListener.Get (btnDetail2).onClick += OnClickFunction;
		UIEventListener.Get (btnOk).onClick += OnClickFunction;
	}

	private bool m_isCheckAll = false;
	protected override void OnIn (bool isFirstCall)
	{
		// Resetting the cached flag to false while ticking both boxes makes the next OnUpdate see
		// a change, so OK appears on the first update after opening.
		m_isCheckAll = false;

		checkBoxAgree1.isChecked = true;
		checkBoxAgree2.isChecked = true;

		labelMini1.text = Localization.instance.Get("EULA_1");
		labelMini2.text = Localization.instance.Get("EULA_2");

		UpdateOkButton (false);
	}

	protected override void OnUpdate ()
	{
		bool isCheckAll = checkBoxAgree1.isChecked && checkBoxAgree2.isChecked;
		if (m_isCheckAll != isCheckAll) {
			UpdateOkButton(isCheckAll);
			m_isCheckAll = isCheckAll;
		}

		// The back button confirms only while OK is visible, playing OK's click sound by hand
		// because no click takes place.
		if( btnOk.activeSelf && InputHelper.IsPressedBackButton )
		{
			UIButtonSound uiButtonSound = btnOk.GetComponent<UIButtonSound>();
			if( uiButtonSound != null && uiButtonSound.audioClip != null )
			{
				AudioManager.Instance.PlayAudioClip(uiButtonSound.audioClip, false, true);
			}

			UIPopupPanelManager.OutPopup(this);
			if( onComplete != null )
			{
				onComplete();
			}
		}
	}

	private void UpdateOkButton( bool isCheckAll )
	{
		btnOk.SetActive (isCheckAll);
		btnOkDisable.SetActive (!isCheckAll);
	}

	public void SetNextState( System.Action nextState )
	{
		onComplete = nextState;
	}

	/// <summary>
	/// Hiding the checkboxes leaves their isChecked values in place, and OnUpdate still reads them
	/// to decide the OK button.
	/// </summary>
	public void SetAgreeCheckBox( bool isShow)
	{
		labelAgree1.enabled = isShow;
		labelAgree2.enabled = isShow;

		checkBoxAgree1.gameObject.SetActive(isShow);
		checkBoxAgree2.gameObject.SetActive(isShow);
	}

	private void OnClickFunction( GameObject go)
	{
		if( btnDetail1 == go)
		{
			uiPopupPanelWebView.SetUrl("http://www.gamestudio.example/eula/sports_game_eula_band.html");
			UIPopupPanelManager.PlayPopup( uiPopupPanelWebView );
		}
		else if( btnDetail2 == go)
		{
			uiPopupPanelWebView.SetUrl("http://www.gamestudio.example/eula/sports_personal_eula_band.html");
			UIPopupPanelManager.PlayPopup( uiPopupPanelWebView );
		}
		else if( btnOk == go)
		{
			Out();
			
			if( onComplete != null )
			{
				onComplete();
			}
		}
	}
}
