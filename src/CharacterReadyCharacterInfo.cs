/*
 * Shows score and coin bonuses that arrive as fractions and are multiplied by 100 into percents. A
 * coin bonus of 0 or less hides its label. The score shows 0 when it is exactly zero and otherwise
 * one decimal, so 0.125 shows as 12.5.
 */
using UnityEngine;

public class CharacterReadyCharacterInfo : MonoBehaviourObject
{
    public UILabel labelScoreBonus;
    public UILabel labelCoinBonus;

    public void Play(float scorePercent01, float coinPercent01)
    {
        float scorePercent = scorePercent01 * 100f;
        float coinPercent = coinPercent01 * 100f;

        if (coinPercent <= 0)
        {
            labelCoinBonus.gameObject.SetActive(false);
            labelScoreBonus.text = scorePercent == 0 ? string.Format("{0}", 0) : string.Format("{0:F1}", scorePercent);
        }
        else
        {
            labelCoinBonus.gameObject.SetActive(true);
            labelCoinBonus.text = string.Format("{0}", coinPercent);
            labelScoreBonus.text = scorePercent == 0 ? string.Format("{0}", 0) : string.Format("{0:F1}", scorePercent);
        }

    }


}
