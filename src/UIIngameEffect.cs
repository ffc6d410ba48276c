/*
 * Activates the object and plays one named animation from a list, with an optional sound. Both
 * Play overloads activate the object first. The two-argument form lets the caller skip the audio
 * clip.
 */
using UnityEngine;

public class UIIngameEffect : MonoBehaviour
{
	public AudioClip audioClip;
	public string[] animations;

	public void Play(int index=0)
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		PlayAnimation (index);

		if(audioClip != null)
		{
			AudioManager.Instance.PlayAudioClip(audioClip);
		}
	}

	public void Play(int index,bool playAudio)
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
		
		PlayAnimation (index);

		if(audioClip != null && playAudio)
		{
			AudioManager.Instance.PlayAudioClip(audioClip);
		}
	}

	private void PlayAnimation(int index)
	{
		// Out-of-range indexes are clamped, so -1 plays the first name and an index past the end
		// plays the last.
		index = Mathf.Clamp (index, 0, animations.Length-1);
		animation.Stop ();
		animation.Play (animations[index]);
	}
}
