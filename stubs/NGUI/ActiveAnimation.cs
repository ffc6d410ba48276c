// Stand-in for NGUI 2.x: ActiveAnimation. Written for this project from the game's calls; not NGUI's code.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
	public delegate void OnFinished(ActiveAnimation anim);

	// Called once, from Update, when the animation started by Play is no longer playing.
	public OnFinished onFinished;

	Animation mAnim;
	bool mRunning;

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		return Play(anim, null, playDirection);
	}

	// Plays the clip (the default one when clipName is empty) and returns the ActiveAnimation on the animation's object.
	// The stand-in engine's clips hold no frames, so the direction changes nothing visible: every clip runs forwards.
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
	{
		if (anim == null) return null;
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.mRunning = true;
		aa.enabled = true;
		if (string.IsNullOrEmpty(clipName)) anim.Play();
		else anim.Play(clipName);
		return aa;
	}

	void Update()
	{
		if (!mRunning || (mAnim != null && mAnim.isPlaying)) return;
		mRunning = false;
		enabled = false;
		// A handler may call Play again, which starts a new run on this same component.
		if (onFinished != null) onFinished(this);
	}
}
