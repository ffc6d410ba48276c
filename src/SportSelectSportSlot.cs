/*
 * Fills a row of sport tiles from a list of games and later refreshes them with current data.
 * MakeInfo pairs tile i with games[i], loads rank, weekly best score, inclusion flag and service
 * type from the managers, and hides tiles past the end of the list; Refresh reloads the same data
 * for the game each tile already holds.
 */
using UnityEngine;

public class SportSelectSportSlot : MonoBehaviourObject
{
    public SportSelectSportButton[] sportSelectButton;

    public void MakeInfo(CommonDefine.Game[] games)
    {
        // Null entries in the tile array are skipped; games must not be null, since its Length is
        // read.
        for (int i = 0; i < sportSelectButton.Length; ++i)
        {
            if (null != sportSelectButton[i])
            {
                if (i < games.Length)
                {
                    CommonDefine.Game game = games[i];
                    int rank = RankManager.Instance.GetMySportRank(game);
                    // The weekly best score is truncated to int before being passed on.
                    int score = (int)AccountManager.Instance.GetSportWeeklyBestScore(game);
                    bool isInclusionScore = AccountManager.Instance.IsInclusionWeeklyBestScore(game);
                    CommonDefine.SportsServiceType serviceType = GameSportManager.Instance.GetServiceType(game);
                    
                    sportSelectButton[i].Play(game, rank, score, isInclusionScore, serviceType);
                    sportSelectButton[i].SetActive(true);
                }
                else
                {
                    sportSelectButton[i].SetActive(false);
                }
            }
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < sportSelectButton.Length; ++i)
        {
            if (null != sportSelectButton[i])
            {
                CommonDefine.Game game = sportSelectButton[i].GameType;
                int rank = RankManager.Instance.GetMySportRank(game);
                int score = (int)AccountManager.Instance.GetSportWeeklyBestScore(game);
                bool isInclusionScore = AccountManager.Instance.IsInclusionWeeklyBestScore(game);
                CommonDefine.SportsServiceType serviceType = GameSportManager.Instance.GetServiceType(game);

                // Tiles whose game is not served are left as they are, neither replayed nor
                // hidden.
                if (serviceType == CommonDefine.SportsServiceType.Service)
                {
                    sportSelectButton[i].Play(game, rank, score, isInclusionScore, serviceType);
                    sportSelectButton[i].SetActive(true);
                }
            }
        }
    }
}
