using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Facebook;

/// <summary>
/// 메인메뉴 씬에서 도전하기 결과 팝업창
/// </summary>
public class UIPopupPanelChallengeMainMenuResult : UIPopupPanel
{
    /// <summary>
    /// The three outcomes, picked in Play by comparing the player's score with the friend's; equal
    /// scores give Draw.
    /// </summary>
    public enum State
    {
        Win, Draw, Lose,
    }

    /// <summary>
    /// 랭킹 팝업창
    /// </summary>
    public UIPopupPanelRank uiPopupPanelRank;

    /// <summary>
    /// 시작 사운드
    /// </summary>
    public AudioClip inAudioClip;

    /// <summary>
    /// 이긴 타이틀
    /// </summary>
    public GameObject titleWin;

    /// <summary>
    /// 비긴 타이틀
    /// </summary>
    public GameObject titleDraw;

    /// <summary>
    /// 진 타이틀
    /// </summary>
    public GameObject titleLose;

    /// <summary>
    /// 내가 이겼을 때 정보
    /// </summary>
    public ChallengeResultInfo InfoWin;

    /// <summary>
    /// 점수가 동점일 때 정보
    /// </summary>
    public ChallengeResultInfo InfoDraw;

    /// <summary>
    /// 내가 졌을 때 정보
    /// </summary>
    public ChallengeResultInfo InfoLose;

    /// <summary>
    /// 도전장 ID 값
    /// </summary>
    private int m_ChallengeId;

    /// <summary>
    /// 도전하는 상대의 ID 값
    /// </summary>
    private string m_TargetUId;

    /// <summary>
    /// 게임 종류
    /// </summary>
    private CommonDefine.Game m_SportType;

    /// <summary>
    /// 플레이어 점수
    /// </summary>
    private int m_iMyScore;

    /// <summary>
    /// 상대방 이름
    /// </summary>
    private string m_FriendName;

    /// <summary>
    /// 상대방 점수
    /// </summary>
    private int m_iFriendScore;

    /// <summary>
    /// 메인메뉴 씬에서 도전하기 결과 상태
    /// </summary>
    private State m_state;

    /// <summary>
    /// 테스트 재생 여부
    /// </summary>
    private bool m_isTest;

    /// <summary>
    /// 인스펙터에서 오브젝트 파의 연결 상태가 되었을 때 호출된다
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// 패널 시스템에서 Play 불렸을 때 호출된다
    /// </summary>
    /// <param name="isFirstCall">처음 재생 여부</param>
    protected override void OnIn(bool isFirstCall)
    {
        // Reads the state stored by Play or TestPlay, so one of those must run before the panel is
        // shown.
        InitPlayerInfo();
    }

    /// <summary>
    /// 재생
    /// </summary>
    /// <param name="challengeId">도전장 ID</param>
    /// <param name="targetUId">상대방 UID</param>
    /// <param name="myScore">내 점수</param>
    /// <param name="targetName">상대방 이름</param>
    /// <param name="targetScore">상대방 점수</param>
    /// <param name="sportType">게임 종류</param>
    public void Play(int challengeId, string targetUId, int myScore, string targetName, int targetScore, CommonDefine.Game sportType)
    {
        m_ChallengeId = challengeId;
        m_TargetUId = targetUId;
        m_SportType = sportType;
        m_iMyScore = myScore;
        m_FriendName = targetName;
        m_iFriendScore = targetScore;
        // Example: my score 1200 against 1500 gives Lose, and 1500 against 1500 gives Draw.
        if (myScore > targetScore)
		{
			m_state = State.Win;
		}
		else if (myScore < targetScore)
		{
			m_state = State.Lose;
		}
        else
        {
            m_state = State.Draw;
        }

        // Cleared here so a real Play after TestPlay shows real player data again.
        m_isTest = false;
    }

    /// <summary>
    /// Play
    /// </summary>
    public void TestPlay()
    {
        Play(0, "Unknown", 0, "Unknown", 0, CommonDefine.Game.All);
        // Set after Play, because Play clears the flag; reversing the two lines would lose it.
        m_isTest = true;
    }

    /// <summary>
    /// 결과 정보 초기화
    /// </summary>
    private void InitPlayerInfo()
    {
        // Exactly one title and one info block stay active, matching m_state.
        titleWin.SetActive(m_state == State.Win);
        titleDraw.SetActive(m_state == State.Draw);
        titleLose.SetActive(m_state == State.Lose);

        InfoWin.SetActive(m_state == State.Win);
        InfoDraw.SetActive(m_state == State.Draw);
        InfoLose.SetActive(m_state == State.Lose);
        ChallengeResultInfo info = null;
        switch (m_state)
        {
            case State.Win:
                info = InfoWin;
                break;
            case State.Draw:
                info = InfoDraw;
                break;
            case State.Lose:
                info = InfoLose;
                break;
        }

        // The test path uses fixed placeholder ids and zero scores and touches none of the
        // managers below.
        if (m_isTest)
        {
            info.Play("Unknown", "Unknown", 1000, 1000, 0);
            info.PlayFriend("Unknown", "Unknown", 1000, 1000, 0);
            return;
        }

        int playerCharId = GameCharacterManager.Instance.GetCurrentCharacterID(m_SportType);
        int playerEquipId = EquipmentManager.Instance.GetCurrentEquipmentID(m_SportType);
        info.Play(AccountManager.Instance.LoginInfo.UID, AccountManager.Instance.LoginInfo.Name, playerCharId, playerEquipId, m_iMyScore);

        // Assumes the challenged friend is in the friend list and has info for this sport; neither
        // lookup result is checked before use.
        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_TargetUId);
        GameFriendInfo.SportInfo sportInfo = friendInfo.GetSportInfo(m_SportType);
        int friendCharId = sportInfo.characterID;
        int friendEquipId = sportInfo.equipID;
        info.PlayFriend(m_TargetUId, m_FriendName, friendCharId, friendEquipId, m_iFriendScore);
    }

    /// <summary>
    /// 도전받은 사람이 거절 하는지 체크
    /// </summary>
    /// <param name="uId">도전받을 사람의 UID</param>
    public void CheckReceiveChallengeOnOff(string uId)
    {
        CSApi.Instance.CheckReceiveChallengeOnOff(uId, CheckReceiveChallengeOnOffCallback);
    }

    /// <summary>
    /// 도전받은 사람이 거절 하는지 체크 콜백
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="errorCode"></param>
    /// <param name="responseData"></param>
    public void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
    {
        // On failure nothing changes, and the rank popup is not restarted either.
        if (!isSuccess)
        {
            return;
        }
        // The response must be a JSON object holding the key "v11", whose value is read as a
        // boolean.
        Dictionary<string, object> challangeInfoDataDic = (Dictionary<string, object>)Json.Deserialize(responseData);

        // 도전가능 상태
        bool on = System.Convert.ToBoolean(challangeInfoDataDic["v11"]);

        // 도전 가능하다면
        if (on)
        {
            // Only when the friend accepts challenges is the re-challenge registered, this popup
            // closed and the challenge game restarted.
            ChallengeManager.Instance.SetChallenge(CommonDefine.ChallengeType.ReChallenge, m_ChallengeId, m_TargetUId, m_SportType);
            Out();
            uiPopupPanelRank.ReStartChallengeGame();
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_ReceiveOff"));
        }
    }
}
