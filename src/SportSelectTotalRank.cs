/*
 * Shows the player's total score and rank, swapping the rank label for a medal sprite when the
 * rank has a medal icon.
 */
using UnityEngine;

public class SportSelectTotalRank : MonoBehaviourObject
{
    public GameObject totalRank;
    public GameObject noScoreObj;
    public GameObject medalObj;

    public UILabel labelScore;
    public UILabel labelRank;
    public UILabel labelMedalRank;

    public UISprite spriteMedal;

    // 전체 점수와 랭킹 표시
    public void Play(int rank, int score)
    {
        // A negative score shows only the no-score object and leaves the labels unchanged.
        bool isScore = score >= 0;

        noScoreObj.SetActive(!isScore);
        totalRank.SetActive(isScore);

        if (isScore)
        {
            labelRank.text = Localization.instance.Get("SportSelect_TotalRank", rank);
            labelMedalRank.text = Localization.instance.Get("SportSelect_TotalRank", rank);
            labelScore.text = Localization.instance.Get("Number", score);

            string rankIconName = CommonSpriteName.GetRankMedalIcon(rank);
            bool isRankIcon = !string.IsNullOrEmpty(rankIconName);

            // The rank text goes to both labels; which one is visible depends on whether a medal
            // name came back, and MakePixelPerfect then sizes the sprite to its assigned image.
            medalObj.SetActive(isRankIcon);
            labelRank.gameObject.SetActive(!isRankIcon);
            spriteMedal.spriteName = rankIconName;

            spriteMedal.MakePixelPerfect();
        }
    }
}
