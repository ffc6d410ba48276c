/*
 * Shows one of four nice-shot badges chosen by score tier, with the score, and restarts the
 * animation.
 */
using UnityEngine;

public class TennisUINiceShot : MonoBehaviour
{
    public GameObject[] niceShot;
    public UILabel[] niceText;

    public void Play(int score)
    {
        gameObject.SetActive(true);

        // All badges are hidden first, so only the chosen one shows.
        foreach (GameObject go in niceShot)
        {
            go.SetActive(false);
        }

        // Tiers come from the level table: 200 or more picks badge 3, 150 badge 2, 100 badge 1,
        // less badge 0; a score of 120 shows badge 1.
        if (score >= TennisDefine.GAMELEVEL_SCORE(3))
        {
            niceShot[3].SetActive(true);
            niceText[3].text = score.ToString();
        }
        else if (score >= TennisDefine.GAMELEVEL_SCORE(2))
        {
            niceShot[2].SetActive(true);
            niceText[2].text = score.ToString();
        }
        else if (score >= TennisDefine.GAMELEVEL_SCORE(1))
        {
            niceShot[1].SetActive(true);
            niceText[1].text = score.ToString();
        }
        else
        {
            niceShot[0].SetActive(true);
            niceText[0].text = score.ToString();
        }

        animation.Stop();
        animation.Play();
    }
}
