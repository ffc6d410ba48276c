/*
 * Draws one sport tile in the sport-select list and reports clicks back to the owning popup. Play
 * stores the game and, only for a served game, fills the rank and score area, the icon, the badge,
 * the background colour and the training-complete mark; the Random tile hides all per-game parts.
 * Tapping the tile hands either the stored game or a randomly drawn served one to
 * UIPopupPanelSportSelect.SelectGame. The rank button opens that popup's rank view for the stored
 * game.
 */
using UnityEngine;
using System;

public class SportSelectSportButton : MonoBehaviourObject
{
    public UIPopupPanelSportSelect uiPopupPanelSportSelect;

    public GameObject btnRank;
    public GameObject noScoreObj;
    public GameObject scoreObj;
    public GameObject inclusionScoreObj;
    public GameObject trainingCompleteObj;

    public UILabel labelRank;
    public UILabel labelScore;

    public UISprite spriteMedal;
    public UISprite spriteGameIcon;
    public UISprite spriteIconEtc;
    public UISprite spriteBack;

    /// <summary>
    /// Ranks above this are displayed as this value, e.g. rank 1500 shows as 999.
    /// </summary>
    private const int viewrankmax = 999;

    CommonDefine.Game m_game = CommonDefine.Game.None;
    /// <summary>
    /// Game chosen by the previous random draw on this tile; the next draw skips it, so two random
    /// picks in a row differ.
    /// </summary>
    CommonDefine.Game m_lastGame = CommonDefine.Game.None;

    private void Awake()
    {
        // Only the rank button is hooked here; the tile's own click is handled by OnClick.
        UIEventListener.Get(btnRank).onClick += OnClickFunc;
    }

    public void Play(CommonDefine.Game game, int rank, int score, bool isInclusionScore, CommonDefine.SportsServiceType serviceType)
    {
        // Stored even when the service type is not Service, so GameType and later clicks still see
        // this game though the visuals are left untouched.
        m_game = game;
        if (serviceType == CommonDefine.SportsServiceType.Service)
        {
            SetPlayInfo(rank, score, isInclusionScore);
            SetGameInfo(game);
            SetTrainingInfo(game);
        }
    }

    // 플레이 관련 정보 세팅
    private void SetPlayInfo(int rank, int score, bool isInclusionScore)
    {
        if (m_game == CommonDefine.Game.Random)
        {
            btnRank.SetActive(false);
            scoreObj.SetActive(false);
            noScoreObj.SetActive(false);
            inclusionScoreObj.SetActive(false);

            labelRank.enabled = false;
            spriteMedal.enabled = false;
        }
        else
        {
            // A negative score means no score has been recorded, which shows the no-score object
            // instead of the rank and score.
            bool isScore = score >= 0;

            btnRank.SetActive(true);
            noScoreObj.SetActive(!isScore);
            scoreObj.SetActive(isScore);
            inclusionScoreObj.SetActive(isInclusionScore);

            if (isScore)
            {
                // An empty or null name means the rank has no medal, so the text label shows the
                // rank instead; exactly one of label and medal is enabled.
                string rankIconName = CommonSpriteName.GetRankMedalIcon(rank);
                bool isRankIcon = !string.IsNullOrEmpty(rankIconName);

                labelRank.enabled = !isRankIcon;
                spriteMedal.enabled = isRankIcon;


                if (isRankIcon)
                {
                    spriteMedal.spriteName = rankIconName;
                }
                else
                {
                    labelRank.text = Localization.instance.Get("Rank", Mathf.Min(rank, viewrankmax));
                }

                labelScore.text = Localization.instance.Get("Number", Mathf.Max(0, score));
            }
        }
    }

    // 게임 세팅
    private void SetGameInfo(CommonDefine.Game game)
    {
        CommonDefine.GameBadgeType badgeType = GameSportManager.Instance.GetGameBadgeType(game);

        spriteGameIcon.spriteName = CommonSpriteName.GetSportMainIcon(game);
        spriteBack.color = GetSportBackColor(game);

        if (m_game == CommonDefine.Game.Random)
        {
            spriteIconEtc.gameObject.SetActive(false);
        }
        else
        {
            // The extra badge icon is shown only when the game's badge type is not No, and its
            // sprite is set only in that case.
            spriteIconEtc.gameObject.SetActive(CommonDefine.GameBadgeType.No == badgeType ? false : true);

            // 추가 표시 타입이 있을때
            if (CommonDefine.GameBadgeType.No != badgeType)
            {
                spriteIconEtc.spriteName = CommonSpriteName.GetSportBadge(badgeType);
            }
        }
    }

    // 트레이닝 관련 정보 세팅
    private void SetTrainingInfo(CommonDefine.Game game)
    {
        if (m_game == CommonDefine.Game.Random)
        {
            trainingCompleteObj.SetActive(false);
        }
        else
        {
            // The mark shows when either the character or the equipment training system reports
            // the game complete.
            bool charIstraining = GameCharacterManager.Instance.TrainingSystem.IsTrainingCompleteGame(game);
            bool equipIstraining = EquipmentManager.Instance.TrainingSystem.IsTrainingCompleteGame(game);

            if (charIstraining || equipIstraining)
            {
                trainingCompleteObj.SetActive(true);
            }
            else
            {
                trainingCompleteObj.SetActive(false);
            }
        }
    }

    // 종목의 테마색
    private Color GetSportBackColor(CommonDefine.Game game)
    {
        // Each case builds a colour from 0-255 channel values divided by 255, e.g. 220/255 ≈ 0.86;
        // any game without a case, including Random, falls back to the Baseball colour.
        switch(game)
        {
            case CommonDefine.Game.Baseball:
                return new Color(220.0f / 255.0f, 136.0f / 255.0f, 38.0f / 255.0f);
            case CommonDefine.Game.Soccer:
                return new Color(149.0f / 255.0f, 196.0f / 255.0f, 11.0f / 255.0f);
            case CommonDefine.Game.ClayShooting:
                return new Color(205.0f / 255.0f, 175.0f / 255.0f, 53.0f / 255.0f);
            case CommonDefine.Game.Bowling:
                return new Color(191.0f / 255.0f, 91.0f / 255.0f, 212.0f / 255.0f);
            case CommonDefine.Game.Basketball:
                return new Color(93.0f / 255.0f, 120.0f / 255.0f, 219.0f / 255.0f);
            case CommonDefine.Game.Tennis:
                return new Color(60.0f / 255.0f, 159.0f / 255.0f, 183.0f / 255.0f);
            case CommonDefine.Game.Dart:
                return new Color(106.0f / 255.0f, 173.0f / 255.0f, 248.0f / 255.0f);
            case CommonDefine.Game.Golf:
                return new Color(150.0f / 255.0f, 196.0f / 255.0f, 12.0f / 255.0f);
            case CommonDefine.Game.PocketBall:
                return new Color(234.0f / 255.0f, 96.0f / 255.0f, 168.0f / 255.0f);
            case CommonDefine.Game.Park:
                return new Color(218.0f / 255.0f, 203.0f / 255.0f, 38.0f / 255.0f);
        }

        return new Color(220.0f / 255.0f, 136.0f / 255.0f, 38.0f / 255.0f);
    }

    // 종목 선택
    private void OnClick()
    {
        if (m_game == CommonDefine.Game.Random)
        {
            CommonDefine.Game game = CommonDefine.Game.Baseball;
            // 랜덤 선택
            while (true)
            {
                // Range with int arguments excludes the upper bound, so this draws 1 to 18; the
                // loop repeats until the draw is neither Random nor the last pick and the game is
                // served.
                game = (CommonDefine.Game)UnityEngine.Random.Range(1, 19);

                // 랜덤 항목과 마지막 했던 게임은 제외
                if (game == CommonDefine.Game.Random || game == m_lastGame)
                    continue;

                CommonDefine.SportsServiceType serviceType = GameSportManager.Instance.GetServiceType(game);

                if (serviceType == CommonDefine.SportsServiceType.Service)
                    break;
            }
            // 마지막 게임 설정
            m_lastGame = game;

            uiPopupPanelSportSelect.SelectGame(game);
        }
        else
        {
            uiPopupPanelSportSelect.SelectGame(m_game);
        }
    }

    private void OnClickFunc(GameObject go)
    {
        // Clicks from any object other than btnRank are ignored.
        if (go == btnRank)
        {
            uiPopupPanelSportSelect.OpenSportRankPopup(m_game);
        }
    }

    public CommonDefine.Game GameType
    {
        get { return m_game; }
    }
}
