/*
 * Plays a one-off loading animation and a looping one when the panel starts; the loop restarts
 * itself from its own finish event.
 */
using UnityEngine;

public class UIPopupPanelNetworkLoading : UIPopupPanel
{
	public Animation loadingAnimation = null;
	public Animation loopAnimation = null;
	
	private void Start()
	{
		PlayLoadingAnimation();
		PlayLoopAnimation();
	}
	
	private void PlayLoadingAnimation()
	{
		ActiveAnimation.Play(loadingAnimation, AnimationOrTween.Direction.Forward);
	}
	
	private void PlayLoopAnimation()
	{
		ActiveAnimation updateAni = ActiveAnimation.Play(loopAnimation, AnimationOrTween.Direction.Forward);
		updateAni.onFinished += OnFinishedLoopAnimation;
	}	
	
	private void OnFinishedLoopAnimation(ActiveAnimation anim)
	{
		// Unsubscribing first keeps handlers from piling up if Play returns the same
		// ActiveAnimation each round.
		anim.onFinished -= OnFinishedLoopAnimation;
		PlayLoopAnimation();
	}
}
