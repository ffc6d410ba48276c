/*
 * Shows an animated popup and, once its animation is no longer playing, tells TriathlonManager to
 * move to the next game.
 */
using UnityEngine;

public class UIPopupPanelNextGame : UIPopupPanel
{	
	public void Show()
	{
		gameObject.SetActive(true);
		animation.Play();
	}
	
	public void Hide()
	{
		animation.Stop();
		gameObject.SetActive(false);
	}
	
	// 팝업 애니메이션이 끝나면 게임 시작
	void Update()
	{
		if(animation.isPlaying == false)
			TriathlonManager.Instance.NextGame();
	}
}
