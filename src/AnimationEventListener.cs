/*
 * Forwards an animation event to a named method on another script, invoked with zero delay.
 */
using UnityEngine;

public class AnimationEventListener : MonoBehaviour {

	public MonoBehaviour script;
	public string invokeFunction;

	private void DoEvent()
	{
		if( script != null)
		{
			script.Invoke(invokeFunction, 0);
		}
	}
}
