/*
 * Shows a two-part touch guide while the game is playing. Each press flips the visibility of left
 * and right, plays the matching clip when isPlay is set, and keeps the visible part's guide
 * animation running. Play shows the guide with left lit, and Stop hides it.
 */
using UnityEngine;

public class ShortTrackTouchGuide : MonoBehaviour
{
	public GameObject left;
	public GameObject right;

	public AudioClip[] audioClip;

	/// <summary>
	/// Turns the sounds on; IsPlay, by contrast, reports whether the guide is active.
	/// </summary>
	public bool isPlay;

	public bool IsPlay { get { return gameObject.activeSelf; } }

	private void Awake()
	{
		left.SetActive(false);
		right.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{
		if(ShortTrackGameSystem.Instance.IsPlaying == false)
		{
			return;
		}

		if(gameObject.activeSelf == true)
		{
			if (InputHelper.IsPressed)
			{
                // Play lights only left, so flipping both makes the two parts alternate.
                left.SetActive(!left.activeSelf);
                right.SetActive(!right.activeSelf);

				if(isPlay == true)
				{
					//Type1
					if(left.activeSelf == true)
					{
						AudioManager.Instance.PlayAudioClip(audioClip[0]);
					}

					//Type2
					if(right.activeSelf == true)
					{
						AudioManager.Instance.PlayAudioClip(audioClip[1]);
					}
				}
			}

			if(left.activeSelf == true)
			{
				left.animation.Play("PlayGuide_Type1");
			}

			if(right.activeSelf == true)
			{
				right.animation.Play("PlayGuide_Type1");
			}
		}
	}

	public void Play()
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		left.SetActive(true);
	}

	public void Stop()
	{
		if(gameObject.activeSelf == true)
		{
			gameObject.SetActive(false);
		}

		if(left.activeSelf == true)
		{
			left.SetActive(false);
		}

		if(right.activeSelf == true)
		{
			right.SetActive(false);
		}
	}
}
