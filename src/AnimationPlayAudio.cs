/*
 * Lets an animation event hand an AudioClip to the shared AudioManager, ignoring null clips.
 */
using UnityEngine;

public class AnimationPlayAudio : MonoBehaviour 
{
	public void PlayAudioClip (AudioClip audioClip) 
	{
		if (audioClip != null) 
		{
			AudioManager.Instance.PlayAudioClip (audioClip);
		}
	}
}
