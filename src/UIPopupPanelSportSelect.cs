/*
 * Builds and drives the sport-select popup. On first open it destroys the table's active rows,
 * sorts the served games by sport index, groups them two per row by cloning a template slot under
 * the table, then sorts and repositions the table; later opens only refresh each existing row's
 * data. The header shows total rank and weekly best score, or the challenged friend's record in
 * challenge mode. Tiles report clicks through SelectGame, which calls the registered callback only
 * for served games, and OnUpdate enlarges the scroll area once on tall screens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs an Animation component with the clip name to play on it during the popup's in and out
/// effects.
/// </summary>
[Serializable()]
public class SportSelectAnimation
{
    public Animation animation;
    public string animationName;
}

public class UIPopupPanelSportSelect : UIPopupPanel
{
    public UIPopupPanelSportRank uiPopupPanelSportRank;

    public UIPanel uiPanelSport;
    public UIDraggablePanel uiDraggableSportPanel;
    public UITable uiTable;

    public GameObject miniGameOriginObject;
    public GameObject gameOriginObject;

    public SportSelectTotalRank totalRank;
    public SportSelectChallenge challenge;

    public UISprite spriteBackBg;

    public Transform scrollDefaultTop;
    public Transform scrollDefaultBottom;
    public Transform scrollTop;
    public Transform scrollBottom;

    public SportSelectAnimation[] inSportSelectAnimation;
    public SportSelectAnimation[] outSportSelectAnimation;

    public delegate void OnSelectGame(CommonDefine.Game game);

    private OnSelectGame m_onSelectGame;

    /// <summary>
    /// Set by the first InitPanelSize call, so the resize is applied only once per popup instance.
    /// </summary>
    private bool m_isResize = false;

    #region Mono

    private void Awake()
    {
        // The templates stay hidden and serve only as sources for Instantiate.
        gameOriginObject.SetActive(false);
        miniGameOriginObject.SetActive(false);
    }

    void Start()
    {
        {
            // Both header blocks are moved to local y -50, keeping their x and z.
            Vector3 pos = totalRank.transform.localPosition;
            totalRank.transform.localPosition = new Vector3(pos.x, -50.0f, pos.z);
        }
        {
            Vector3 pos = challenge.transform.localPosition;
            challenge.transform.localPosition = new Vector3(pos.x, -50.0f, pos.z);
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        // The header is rebuilt on every open, before the rows, so a switch between challenge and
        // normal mode takes effect each time.
        InitInfo();

        if (isFirstCall)
        {
            AllDelete();
            MakeGameInfos();
        }
        else
        {
            Refresh();
        }
    }

    protected override void OnUpdate()
    {
        InitPanelSize();
    }

    #endregion

    public void SetSelectGameFunc(OnSelectGame onSelectGame)
    {
        m_onSelectGame = onSelectGame;
    }

    public void SelectGame(CommonDefine.Game game)
    {
        // Games not in service are dropped here, so a tile cannot start one even if it forwards
        // it.
        if (GameSportManager.Instance.GetServiceType(game) == CommonDefine.SportsServiceType.Service)
        {
            if (null != m_onSelectGame)
            {
                m_onSelectGame(game);
            }
        }
    }

    public void OpenSportRankPopup(CommonDefine.Game game)
    {
        // The rank popup is told the sport before it is played, so it opens on that sport.
        uiPopupPanelSportRank.SetNextViewSport(game);

        // 팝업을 연다
        UIPopupPanelManager.PlayPopup(uiPopupPanelSportRank);
    }

    #region Animation

    private void InAnimationStart()
    {
        PlayInAnimation(true);
    }

    private void OutAnimationStart()
    {
        PlayOutAnimation(true);
    }

    private void InReverseAnimationStart()
    {
        PlayInAnimation(false);
    }

    private void OutReverseAnimationStart()
    {
        PlayOutAnimation(false);
    }

    private void PlayInAnimation(bool isForward)
    {
        for (int i = 0; i < inSportSelectAnimation.Length; ++i)
        {
            if (null == inSportSelectAnimation[i])
                continue;

            // isForward true is cast to -1 and false to 1; entries with no component or an empty
            // clip name are skipped.
            AnimationOrTween.Direction direction = (AnimationOrTween.Direction)(!isForward ? 1 : -1);

            if (null != inSportSelectAnimation[i].animation && !string.IsNullOrEmpty(inSportSelectAnimation[i].animationName))
            {
                ActiveAnimation.Play(inSportSelectAnimation[i].animation, inSportSelectAnimation[i].animationName, direction);
            }
        }
    }

    private void PlayOutAnimation(bool isForward)
    {
        for (int i = 0; i < outSportSelectAnimation.Length; ++i)
        {
            if (null == outSportSelectAnimation[i])
                continue;

            AnimationOrTween.Direction direction = (AnimationOrTween.Direction)(!isForward ? 1 : -1);

            if (null != outSportSelectAnimation[i].animation && !string.IsNullOrEmpty(outSportSelectAnimation[i].animationName))
            {
                ActiveAnimation.Play(outSportSelectAnimation[i].animation, outSportSelectAnimation[i].animationName, direction);
            }
        }
    }

    #endregion

    private void InitInfo()
    {
        // 친구 모드일땐 토탈 스탯 숨기고 도전장보이기
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            totalRank.SetActive(false);
            challenge.SetActive(true);
            // The selected challenge UID is expected to resolve to a friend, whose win, draw and
            // loss counts fill the record text.
            GameFriendInfo gameFriendInfo = FriendManager.Instance.GetGameFriend(ChallengeManager.Instance.SelectChallengeUID);
            
            string record = Localization.instance.Get("CharacterReady_Record", gameFriendInfo.ChallengeWin, gameFriendInfo.ChallengeDraw, gameFriendInfo.ChallengeLose);
            challenge.Play(gameFriendInfo.Name, gameFriendInfo.Level, record, FacebookManager.Instance.GetProfileTexture(gameFriendInfo.UID));
        }
        else
        {
            challenge.SetActive(false);
            totalRank.SetActive(true);

            // The weekly best score is cast to int, and a negative value makes totalRank show its
            // no-score state.
            totalRank.Play(RankManager.Instance.GetMyTotalRank(), (int)AccountManager.Instance.LoginInfo.WeeklyBestScore);
        }
    }

    private void MakeGameInfos()
    {
        // 종목을 두개 씩 묶어 데이터 가공
        List<CommonDefine.Game> makeList = new List<CommonDefine.Game>();
        List<CommonDefine.Game> gamesList = new List<CommonDefine.Game>();
        
        // 정렬을 위해 리스트에 넣는다.
        gamesList.AddRange(GameSportManager.Instance.GetGames());

        // 정렬 방법
        gamesList.Sort
        (
            (CommonDefine.Game game1, CommonDefine.Game game2) =>
            {
                // Ascending by sport index: a negative difference puts game1 first.
                int index1 = GameSportManager.Instance.GetSportIndex(game1);
                int index2 = GameSportManager.Instance.GetSportIndex(game2);

                return index1 - index2;
            }
        );

        // Row numbers start at 1 and become the suffix of each row's name.
        int groupIdx = 1;

        foreach (CommonDefine.Game game in gamesList)
        {
            CommonDefine.SportsServiceType serviceType = GameSportManager.Instance.GetServiceType(game);

            if (serviceType == CommonDefine.SportsServiceType.Service)
            {
                int index = GameSportManager.Instance.GetSportIndex(game);

                makeList.Add(game);
                // Served games are grouped in pairs; e.g. five served games make rows 1 and 2 with
                // two games each, and row 3 with the leftover one, added after the loop.
                if (makeList.Count == 2)
                {
                    MakeGame(makeList.ToArray(), groupIdx);

                    makeList.Clear();
                    ++groupIdx;
                }
            }
        }

        if (makeList.Count != 0)
        {
            MakeGame(makeList.ToArray(), groupIdx);
        }

        makeList.Clear();

        Reposition(true);
    }

    private void MakeMiniGame()
    {
        GameObject rankingGameObject = (GameObject)GameObject.Instantiate(miniGameOriginObject);
        rankingGameObject.transform.parent = uiTable.transform;
        rankingGameObject.transform.localPosition = gameOriginObject.transform.localPosition;
        rankingGameObject.transform.localScale = gameOriginObject.transform.localScale;
        rankingGameObject.transform.localRotation = gameOriginObject.transform.localRotation;

        rankingGameObject.SetActive(true);

        // The 1_ prefix sorts this row ahead of every 2_ main-game row when the table sorts by
        // name.
        rankingGameObject.name = string.Format("1_{0}", "MiniGame");
    }

    private void MakeGame(CommonDefine.Game[] games, int index)
    {
        GameObject rankingGameObject = (GameObject)GameObject.Instantiate(gameOriginObject);
        rankingGameObject.transform.parent = uiTable.transform;
        rankingGameObject.transform.localPosition = gameOriginObject.transform.localPosition;
        rankingGameObject.transform.localScale = gameOriginObject.transform.localScale;
        rankingGameObject.transform.localRotation = gameOriginObject.transform.localRotation;

        rankingGameObject.SetActive(true);

        // The {1:00} format pads the row number to two digits, e.g. 2_MainGame_09 before
        // 2_MainGame_10, so name sorting keeps numeric order up to 99 rows.
        rankingGameObject.name = string.Format("2_{0}_{1:00}", "MainGame", index);

        // The template must carry a SportSelectSportSlot component.
        SportSelectSportSlot sportSlot = rankingGameObject.GetComponent<SportSelectSportSlot>();

        sportSlot.MakeInfo(games);
    }

    private void Refresh()
    {
        List<GameObject> objects = new List<GameObject>();

        for (int i = 0; i < uiTable.transform.childCount; ++i)
        {
            Transform tran = uiTable.transform.GetChild(i);

            // Inactive children and children without a slot component are skipped.
            if (tran.gameObject.activeSelf)
            {
                SportSelectSportSlot slot = tran.gameObject.GetComponent<SportSelectSportSlot>();

                if (null != slot)
                {
                    slot.Refresh();
                }
            }
        }
    }

    private void Reposition(bool isSort)
    {
        // With sorting on, the table orders its children by name before laying them out;
        // ResetPosition then returns the scroll view to its start.
        uiTable.sorted = isSort;        // 정렬 여부
        uiTable.Reposition();
        uiDraggableSportPanel.ResetPosition();
    }

    private void InitPanelSize()
    {
        if (m_isResize)
            return;

        // Height over width: a 1080x1920 portrait screen gives about 1.78, which passes the 1.5
        // threshold; wider screens skip the resize but are still marked as done.
        float ratio = (float)Screen.height / (float)Screen.width;

        if (1.5f <= ratio)
        {
            float defaultScrollSpan = Vector3.Distance(scrollDefaultTop.position, scrollDefaultBottom.position);
            float distance = Vector3.Distance(scrollTop.position, scrollBottom.position);
            // The clip height grows in proportion to the real scroll span against the default
            // span; e.g. height 600 with span 500 against 400 gives 750, so 150 is added to the
            // clip height and to the background's y scale while the clip centre stays put.
            float changeSizeY = uiPanelSport.clipRange.w * (distance / defaultScrollSpan);
            float addSizeY = changeSizeY - uiPanelSport.clipRange.w;
            float addPositionY = uiPanelSport.clipRange.y;

            uiPanelSport.clipRange = new Vector4(uiPanelSport.clipRange.x, addPositionY, uiPanelSport.clipRange.z, uiPanelSport.clipRange.w + addSizeY);

            Vector3 bgScale = spriteBackBg.transform.localScale;

            spriteBackBg.transform.localScale = new Vector3(bgScale.x, bgScale.y + addSizeY, bgScale.z);
        }

        m_isResize = true;

        uiDraggableSportPanel.ResetPosition();
    }

    private void AllDelete()
    {
        List<GameObject> objects = new List<GameObject>();

        for (int i = 0; i < uiTable.transform.childCount; ++i)
        {
            Transform tran = uiTable.transform.GetChild(i);

            // Only active children are collected, so inactive children are kept; they are gathered
            // first because removing while iterating would shift the child indices.
            if (tran.gameObject.activeSelf)
            {
                objects.Add(tran.gameObject);
            }
        }

        foreach (GameObject go in objects)
        {
            // Destroy takes effect later in the frame, so detaching first removes the row from the
            // table right away, before the new rows are laid out.
            go.transform.parent = null;
            GameObject.Destroy(go);
        }
    }

}
