/*
 * Calls Play on the named clip every late frame while the animation component is active.
 */
using UnityEngine;

public class AnimationLoop : MonoBehaviour {

	public string animationName;

	private void LateUpdate()
	{
		if (animation != null && animation.active) {
			animation.Play(animationName);		
		}
	}
}
