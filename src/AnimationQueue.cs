/*
 * Plays a list of clips back to back: the first starts at once and the rest are queued behind it,
 * by default each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GALNEVEX/UTIL/Animation Queue")]
public class AnimationQueue : MonoBehaviour
{
	public Animation animationObject;

	public string[] animations;

	public bool PlayAutomatically = true;

	private void Awake()
	{
		if( animationObject == null)
		{
			animationObject = animation;
		}
	}

	private void OnEnable()
	{
		if( PlayAutomatically )
		{
			Play ();
		}
	}

	public void Play () 
	{
		if( animationObject != null && animations.Length > 0)
		{
			animationObject.Play(animations[0]);

			for( int i=1; i<animations.Length; i++)
			{
				animationObject.PlayQueued(animations[i]);
			}
		}
	}
}
