/*
 * Pause menu that maps its restart, resume and main menu buttons, plus the challenge variants of
 * resume and main menu, to callbacks the owner assigns through the public fields. Every click ends
 * with Out after the callback, and the back button counts as resume.
 */
using UnityEngine;

public class UIPopupPanelPause : UIPopupPanel
{
	public delegate void OnRestart();
	public delegate void OnResume();
	public delegate void OnMainmenu();
	
	public GameObject btnRestart = null;
	public GameObject btnResume = null;
	public GameObject btnMainmenu = null;
	public GameObject btnChallengeResume = null;
	public GameObject btnChallengeMainmenu = null;
	
	public GameObject tournamentObject = null;
	public GameObject challengeObject = null;
	
	public OnRestart onRestart = null;
	public OnResume onResume = null;
	public OnMainmenu onMainmenu = null;
	
	private void Awake()
	{
		UIEventListener.Get(btnRestart).onClick += OnClickFunction;
		UIEventListener.Get(btnResume).onClick += OnClickFunction;
		UIEventListener.Get(btnMainmenu).onClick += OnClickFunction;
		UIEventListener.Get(btnChallengeResume).onClick += OnClickFunction;
		UIEventListener.Get(btnChallengeMainmenu).onClick += OnClickFunction;
	}
	
	protected override void OnIn(bool isFirstCall)
	{
		tournamentObject.SetActive(true); // 현재는 대륙별 대회에서만 사용하므로 항상 true..
	}
	
	protected override void OnUpdate()
	{
		if(InputHelper.IsPressedBackButton)
		{
			// The resume button's clip is played by hand because the simulated click bypasses
			// UIButtonSound.
			UIButtonSound uis = btnResume.GetComponent<UIButtonSound>();
			if(uis != null && uis.audioClip != null)
				AudioManager.Instance.PlayAudioClip(uis.audioClip, false, true);
			
			OnClickFunction(btnResume);
		}
	}
	
	private void OnClickFunction(GameObject go)
	{
		if(go == btnRestart)
		{
			if(onRestart != null)
				onRestart();
		}
		else if(go == btnResume ||	go == btnChallengeResume)
		{
			if(onResume != null)
				onResume();
		}
		else if(go == btnMainmenu || go == btnChallengeMainmenu)
		{
			if(onMainmenu != null)
				onMainmenu();
		}
		
		// Reached after whichever callback ran, and also for an object that matches no button.
		Out();
	}
}
