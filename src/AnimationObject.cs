/*
 * Restarts an Animation from its beginning on demand, activating the object first, and can switch
 * the object off once that animation stops playing.
 */
using UnityEngine;

public class AnimationObject : MonoBehaviourObject
{
	public bool deactiveWhenAnimationEnd;

	public Animation animationObject;
	private bool m_isInitAnimation;

	void Update()
	{
		if( deactiveWhenAnimationEnd && animationObject != null && animationObject.isPlaying == false )
		{
			SetActive(false);
		}
	}

	public void PlayAnimation()
	{
		if( m_isInitAnimation == false )
		{
			InitAnimation();
		}

		if( animationObject != null )
		{
			if( _activeSelf == false )
			{
				SetActive (true);
			}

			animationObject.Stop();
			animationObject.Play ();
		}
	}

	private void InitAnimation()
	{
		if( animationObject == null )
		{
			// The fallback to the inherited _animation runs only once, on the first PlayAnimation
			// call.
			animationObject = _animation;
		}

		m_isInitAnimation = true;
	}
}
