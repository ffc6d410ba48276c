/*
 * Shows a score popup: it writes the score to every score label, either "N Combo" or empty text to
 * every combo label, and restarts the animation named for the current fever level. The widget
 * activates itself if it is hidden.
 */
using UnityEngine;

public class BoxingUIScoreCombo : MonoBehaviour 
{
	public UILabel[] scoreLabels;
	public UILabel[] comboLabels;
	public string[] feverAnimations;

	public void Play(int score, int combo, int fever )
	{
		if( gameObject.activeSelf == false )
		{
			gameObject.SetActive(true);
		}

		string scoreText = score.ToString();
		foreach(UILabel label in scoreLabels)
		{
			label.text = scoreText;
		}

		string comboText = ComboText(combo);
		foreach(UILabel label in comboLabels)
		{
			label.text = comboText;
		}

		PlayAnimation(fever);
	}

	public void Play(int score, int fever)
	{
		if( gameObject.activeSelf == false )
		{
			gameObject.SetActive(true);
		}

		string scoreText = score.ToString();
		foreach(UILabel label in scoreLabels)
		{
			label.text = scoreText;
		}

		string comboText = string.Empty;
		foreach(UILabel label in comboLabels)
		{
			label.text = comboText;
		}

		PlayAnimation(fever);
	}

	void PlayAnimation(int fever)
	{
		animation.Stop();
		// fever indexes feverAnimations directly, so it must be below the array's length.
		animation.Play(feverAnimations[fever]);
	}

	string ComboText(int combo)
	{
		return combo.ToString() + " Combo";
	}
}
