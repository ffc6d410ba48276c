/*
 * Activates the object and writes the score, formatted by the localized "Number" entry, into every
 * score label.
 */
using UnityEngine;

public class UIIngameScore : MonoBehaviour
{
	public UILabel[] scoreLabels;

	public void Play(int score)
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		string scoreText = Localization.instance.Get("Number",score);

		for (int i = 0; i < scoreLabels.Length; ++i)
		{
			scoreLabels[i].text = scoreText;
		}
	}
}
