/*
 * Shows a hit's score plus its combo bonus and the combo count, then plays the animation for the
 * current fever level.
 */
using UnityEngine;

public class TennisUIScoreCombo : MonoBehaviour 
{
	public UILabel scoreLabels;
	public UILabel comboLabels;

    public string[] feverAnimations;

	public void Play(int score, int combo, int fever)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

        // Combo -1 adds nothing; combo 2 on a 100-point hit shows 230.
        int totalScore = score + ((combo == -1) ? 0 : TennisDefine.COMBO_SCORE(combo));

		scoreLabels.text = Localization.instance.Get("Number", totalScore);

        string comboStr = string.Empty;

        comboLabels.gameObject.SetActive(combo != -1);
        if (combo != -1)
        {
            // Shown one-based, so combo index 0 reads as 1.
            comboLabels.text = Localization.instance.Get("InGame_Combo", combo + 1);
        }

		PlayAnimation(fever);
	}

    void PlayAnimation(int fever)
    {
        animation.Stop();
        // The fever level indexes feverAnimations directly.
        animation.Play(feverAnimations[fever]);
    }

    string ComboText(int combo)
    {
        return combo.ToString() + " Combo";
    }
}
