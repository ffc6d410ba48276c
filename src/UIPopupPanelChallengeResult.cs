/*
 * Shows the result of a challenge game once play ends, using the challenge held in
 * ChallengeManager.Instance.PlayChallenge. OnIn records a one-time Tapjoy action, then fills the
 * two player columns, pictures, rewards and the title and buttons, and finally the new-record
 * animation, sound, particle and stamp. InitTitleAndButton stores the outcome in m_resultType, and
 * OnClickFunction reads it later to decide whether the OK buttons send a push message. All five
 * buttons are wired in Awake to OnClickFunction, which leads to the end-game scene, the challenge
 * message popup or a Facebook win post. When PlayChallenge is null, fixed values such as "Unknown"
 * and id 1000 are shown, and the challenge type is drawn at random.
 */
using System;
using UnityEngine;
using Facebook;

/// <summary>
/// 도전장 결과 창
/// </summary>
public class UIPopupPanelChallengeResult : UIPopupPanel
{
    /// <summary>
    /// 갖고 있는 결과 값
    /// </summary>
    private CommonDefine.ChallengeResult m_resultType = CommonDefine.ChallengeResult.None;

    /// <summary>
    /// 3D 게임 시스템
    /// </summary>
    public GameSystemBase gameSystemBase;

    /// <summary>
    /// 도전장 메세지 창
    /// </summary>
    public UIPopupPanelChallengeMsg uiPopupPanelChallengeMsg;

    /// <summary>
    /// 신기록 달성 시 애니메이션
    /// </summary>
    public Animation newRecordAnimationObject;

    /// <summary>
    /// 기본 스위치
    /// </summary>
    public string defaultAnimation;

    /// <summary>
    /// 신기록 스위치
    /// </summary>
    public string newRecordAnimation;

    /// <summary>
    /// 도전장 보내기 - BtnChallengeSend
    /// </summary>
    public GameObject btnChallengeSend;

    /// <summary>
    /// 확인 - BtnOk
    /// </summary>
    public GameObject btnOkCenter;

    /// <summary>
    /// 확인 - BtnRestartAndOk
    /// </summary>
    public GameObject btnOkLeft;

    /// <summary>
    /// 다시 도전 - BtnRevenge
    /// </summary>
    public GameObject btnRevenge;

    /// <summary>
    /// 기록 공개 - btnShare
    /// </summary>
    public GameObject btnShare;

    /// <summary>
    /// 신기록 파티클처리
    /// </summary>
    public GameObject newRecordParticle;

    /// <summary>
    /// 새로운 기록이라는 스템프
    /// </summary>
    public GameObject newRecordStamp;

    /// <summary>
    /// LabelTitleBase
    /// </summary>
    public GameObject defaultTitle;

    /// <summary>
    /// LabelTitleWin
    /// </summary>
    public GameObject winTitle;

    /// <summary>
    /// LabelTitleDraw
    /// </summary>
    public GameObject drawTitle;

    /// <summary>
    /// LabelTitleLose
    /// </summary>
    public GameObject loseTitle;

    /// <summary>
    /// LabelPlayerName
    /// </summary>
    public UILabel labelPlayerName;

    /// <summary>
    /// LabelPlayerScore
    /// </summary>
    public UILabel labelPlayerScore;

    /// <summary>
    /// 플레이어 스코어 보너스
    /// </summary>
    public UILabel labelPlayerScoreBonus;

    /// <summary>
    /// TexturePlayerPhoto
    /// </summary>
    public UITexture texPlayerPhoto;

    /// <summary>
    /// 플레이어 캐릭터 이미지
    /// </summary>
    public UITexture texPlayerCharacter;

    /// <summary>
    /// 플레이어 장비 이미지
    /// </summary>
    public UITexture texPlayerEquipment;

    /// <summary>
    /// labelFriendName
    /// </summary>
    public UILabel labelFriendName;

    /// <summary>
    /// labelFriendScore
    /// </summary>
    public UILabel labelFriendScore;

    /// <summary>
    /// 친구의 스코어 보너스
    /// </summary>
    public UILabel labelFriendScoreBonus;

    /// <summary>
    /// labelFriendWaiting
    /// </summary>
    public UILabel labelFriendWaiting;

    /// <summary>
    /// textureFriendPhoto
    /// </summary>
    public UITexture texFriendPhoto;

    /// <summary>
    /// 친구 캐릭터 이미지
    /// </summary>
    public UITexture texFriendCharacter;

    /// <summary>
    /// 친구 장비 이미지
    /// </summary>
    public UITexture texFriendEquipment;

    /// <summary>
    /// 경험치
    /// </summary>
    public TournamentResultRewardExp resultRewardExp;

    /// <summary>
    /// 게임 머니
    /// </summary>
    public TournamentResultRewardGameMoney resultRewardGameMoney;

    /// <summary>
    /// 신기록 시 켜지는 사운드
    /// </summary>
    public PanelActiveAudio newRecordActiveAudio;

    /// <summary>
    /// 연주 시작 사운드
    /// </summary>
    public AudioClip inAudioClip;

    /// <summary>
    /// 신기록 달성 사운드
    /// </summary>
    public AudioClip[] newRecordAudioClip;

    /// <summary>
    /// 패배시 확인 보이스
    /// </summary>
    public AudioClip audioloseOkVoice;

    /// <summary>
    /// 승리시 확인 보이스
    /// </summary>
    public AudioClip winAudioClip;

    /// <summary>
    /// 인스펙터에서 오브젝트 파의 연결 상태가 되었을 때 호출된다
    /// </summary>
    private void Awake()
    {
        // All five buttons share one handler, and OnClickFunction tells them apart by comparing
        // the clicked object with each field.
        UIEventListener.Get(btnChallengeSend).onClick += OnClickFunction;
        UIEventListener.Get(btnOkCenter).onClick += OnClickFunction;
        UIEventListener.Get(btnOkLeft).onClick += OnClickFunction;
        UIEventListener.Get(btnRevenge).onClick += OnClickFunction;
        UIEventListener.Get(btnShare).onClick += OnClickFunction;
    }

    /// <summary>
    /// 패널 시스템에서 Play 불렸을 때 호출된다
    /// </summary>
    /// <param name="isFirstCall">처음 재생 여부</param>
    protected override void OnIn(bool isFirstCall)
    {
        // The Tapjoy check runs on every entry, but after its first run it returns at once because
        // of the stored PlayerPrefs flag.
        TapJoyReward();

        // Each Init step reads PlayChallenge on its own, so a null challenge sends every one of
        // them down its fixed-value branch. InitTitleAndButton runs last and is the step that
        // resets and sets m_resultType.
        InitPlayers(ChallengeManager.Instance.PlayChallenge);
        InitCharacterAndEquip(ChallengeManager.Instance.PlayChallenge);
        InitRewardAndLevel(ChallengeManager.Instance.PlayChallenge);
        InitTitleAndButton(ChallengeManager.Instance.PlayChallenge);

        // 기록 갱신 여부
        bool updateBestRecord = AccountManager.Instance.IsLastGameSportWeeklyBestScoreNewRecord(GameData.Instance.CurrentGame);
        // With no challenge, the new-record effects are always shown, whatever the weekly
        // best-score check returned.
        if (ChallengeManager.Instance.PlayChallenge == null)
        {
            updateBestRecord = true;
        }

        // An empty clip name for the chosen state skips Animation.Play, so either state can be
        // left without an animation.
        string clipName = updateBestRecord ? newRecordAnimation : defaultAnimation;
        if (!string.IsNullOrEmpty(clipName))
        {
            newRecordAnimationObject.Play(clipName);
        }

        // The sound, the particle and the stamp all follow the same flag, so they appear or hide
        // together.
        newRecordActiveAudio.enabled = updateBestRecord;
        newRecordParticle.SetActive(updateBestRecord);
        newRecordStamp.SetActive(updateBestRecord);
        AudioManager.Instance.PlayAudioClip(inAudioClip, false, false);

        // 신기록 달성 음악
        if (updateBestRecord)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Length - 1. With three clips, for example, it picks 0, 1 or 2.
            int randomSelectNumber = UnityEngine.Random.Range(0, newRecordAudioClip.Length);
            AudioManager.Instance.PlayAudioClip(newRecordAudioClip[randomSelectNumber]);
        }
    }

    /// <summary>
    /// 탭조이 보상
    /// </summary>
    private void TapJoyReward()
    {
        // A stored 0, or a missing key, means the action has not been recorded yet on this device.
        int tapjoy = PlayerPrefs.GetInt("TAPJOY", 0);

        if (tapjoy != 0)
        {
            return;
        }

        // The flag is written before the action is reported, so later entries return early, even
        // in a later session.
        PlayerPrefs.SetInt("TAPJOY", 1);
        TapjoyPlugin.ActionComplete("YOUR_TAPJOY_ACTION_ID");
    }

    /// <summary>
    /// 타이틀 및 버튼 초기화
    /// </summary>
    /// <param name="challengeInfo">도전장 정보</param>
    private void InitTitleAndButton(ReceiveChallengeInfo challengeInfo)
    {
        // m_resultType is reset on every entry because the popup is reused. New and re-challenges
        // keep None, which shows the default title.
        m_resultType = CommonDefine.ChallengeResult.None;
        CommonDefine.ChallengeType type = CommonDefine.ChallengeType.NewChallenge;
        float playerScore = GameData.Instance.LastGameScore;
        float friendScore = 0f;

        if (challengeInfo != null)
        {
            type = challengeInfo.Type;
            friendScore = challengeInfo.FromScore;
        }
        else
        {
            // With no challenge, the type is cast from 1, 2 or 3, because the int overload of
            // Random.Range excludes 4.
            type = (CommonDefine.ChallengeType)UnityEngine.Random.Range(1, 4);
            if (type == CommonDefine.ChallengeType.Accept)
            {
                // Only a random Accept also gets a random result, cast from 0, 1 or 2. Note that
                // the default branch below still overwrites it, because friendScore stays 0 and is
                // compared with the real score.
                m_resultType = (CommonDefine.ChallengeResult)UnityEngine.Random.Range(0, 3);
            }
        }

        // New and re-challenges only offer to send the challenge. Every other type is settled by
        // comparing the two scores.
        switch (type)
        {
            case CommonDefine.ChallengeType.NewChallenge:
            case CommonDefine.ChallengeType.ReChallenge:
                {
                    btnChallengeSend.SetActive(true);
                    btnOkCenter.SetActive(false);
                    btnOkLeft.SetActive(false);
                    btnRevenge.SetActive(false);
                    btnShare.SetActive(false);

                    SetTitle(m_resultType);
                }
                break;
            default:
                {
                    btnChallengeSend.SetActive(false);
                    btnOkCenter.SetActive(false);
                    btnOkLeft.SetActive(false);
                    btnRevenge.SetActive(false);
                    btnShare.SetActive(false);

                    // Example: a player score of 1200 against a friend score of 1000 gives Win,
                    // with the left OK and share buttons. With 1000 against 1000 the result is
                    // Draw, which offers revenge just like a loss.
                    if (playerScore > friendScore)
                    {
                        m_resultType = CommonDefine.ChallengeResult.Win;
                        btnOkLeft.SetActive(true);
                        btnShare.SetActive(true);

						// The win voice clip is optional and is skipped when it is not assigned.
						if (winAudioClip != null)
						{
							AudioManager.Instance.PlayAudioClip(winAudioClip);
						}
                    }
                    else if (playerScore < friendScore)
                    {
                        m_resultType = CommonDefine.ChallengeResult.Lose;
                        btnOkLeft.SetActive(true);
                        btnRevenge.SetActive(true);
                    }
                    else
                    {
                        m_resultType = CommonDefine.ChallengeResult.Draw;
                        btnOkLeft.SetActive(true);
                        btnRevenge.SetActive(true);
                    }

                    SetTitle(m_resultType);
                }
                break;
        }
    }

    /// <summary>
    /// 플레이어 초기화
    /// </summary>
    /// <param name="challengeInfo">정보</param>
    private void InitPlayers(ReceiveChallengeInfo challengeInfo)
    {
        // 점수 보너스 계산
        float gameScore = GameData.Instance.LastGameScore;
        // The bonus fraction is scaled to a per-mille value. Example: 0.15 becomes about 150,
        // which may come out as 149.99998 in float.
        float gameBonusScore = GameData.Instance.LastGameScoreBonus * 1000f;
        // Adding 0.1 before flooring keeps float error from dropping a whole unit. Example:
        // 149.99998 + 0.1 floors to 150, not 149.
        int bonusPerMille = Mathf.FloorToInt(gameBonusScore + 0.1f);
        // The per-mille integer is turned into tenths of a percent. Example: 150 becomes 15.0.
        gameBonusScore = bonusPerMille * 0.1f;
        if (challengeInfo != null)
        {
            // 플레이어 이름, 점수, 점수 보너스
            labelPlayerName.text = AccountManager.Instance.LoginInfo.Name;
            // A negative score is shown as 0.
            labelPlayerScore.text = Localization.instance.Get("Number", Mathf.Max(0f, gameScore));
            labelPlayerScoreBonus.text = Localization.instance.Get("CharacterReady_ScoreBonusName", gameBonusScore);

            CommonDefine.ChallengeType challengeType = challengeInfo.Type;

            GameFriendInfo gameFriend = FriendManager.Instance.GetGameFriend(challengeInfo.PlayerUID);
            // Only an accepted challenge carries the friend's score and bonus. Other types show
            // the friend's name with a waiting text instead. FromScoreBonus is multiplied by 0.1
            // here, the same last step used on the player's per-mille bonus.
            if (challengeType == CommonDefine.ChallengeType.Accept)
            {
                // 친구 이름
                labelFriendName.text = gameFriend.Name;
                // 친구 점수
                labelFriendScore.text = Localization.instance.Get("Number", Mathf.Max(0, challengeInfo.FromScore));
                // 친구 점수 보너스
                labelFriendScoreBonus.text = Localization.instance.Get("CharacterReady_ScoreBonusName", challengeInfo.FromScoreBonus * 0.1f);
                labelFriendWaiting.text = string.Empty;
            }
            else
            {
                // 친구 이름
                labelFriendName.text = gameFriend.Name;
                // 친구 점수
                labelFriendScore.text = string.Empty;
                // 친구 점수보너스
                labelFriendScoreBonus.text = string.Empty;
                labelFriendWaiting.text = Localization.instance.Get("Label_KeyValue_Challenge_Waiting");
            }
        }
        else
        {
            // The fixed branch leaves labelFriendWaiting as it was.
            labelPlayerName.text = "Unknown";
            labelPlayerScore.text = Localization.instance.Get("Number", 0);
            labelPlayerScoreBonus.text = Localization.instance.Get("CharacterReady_ScoreBonusName", 0);

            labelFriendName.text = "Unknown";
            labelFriendScore.text = Localization.instance.Get("Number", 0);
            labelFriendScoreBonus.text = Localization.instance.Get("CharacterReady_ScoreBonusName", 0);
        }
    }

    /// <summary>
    /// init characters
    /// </summary>
    /// <param name="challengeInfo"></param>
    private void InitCharacterAndEquip(ReceiveChallengeInfo challengeInfo)
    {
        // -1 is passed on when there is no current character or equipment. SetCharImage and
        // SetEquipImage hide their texture when no info is found for the id they get.
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
        Equipment gameEquipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        int characterId = gameCharacter == null ? -1 : gameCharacter.CharacterID;
        int equipId = gameEquipment == null ? -1 : gameEquipment.EquipmentID;
        if (challengeInfo != null)
        {
            // 플레이어 사진
            SetPhoto(texPlayerPhoto, AccountManager.Instance.LoginInfo.UID);
            // 플레이어 캐릭터텍스쳐
            SetCharImage(texPlayerCharacter, characterId);
            // 플레이어 장비
            SetEquipImage(texPlayerEquipment, equipId);
            // 친구 사진
            SetPhoto(texFriendPhoto, challengeInfo.PlayerUID);
            // 친구 캐릭터텍스쳐
            SetCharImage(texFriendCharacter, challengeInfo.FromCharId);
            // 친구 장비
            SetEquipImage(texFriendEquipment, challengeInfo.FromEquipId);
        }
        else
        {
            // 플레이어 사진
            SetPhoto(texPlayerPhoto, "unknown");
            // 플레이어 캐릭터텍스쳐
            SetCharImage(texPlayerCharacter, 1000);
            // 플레이어 장비
            SetEquipImage(texPlayerEquipment, 1000);
            // 친구 사진
            SetPhoto(texFriendPhoto, "unknown");
            // 친구 캐릭터텍스쳐
            SetCharImage(texFriendCharacter, 1000);
            // 친구 장비
            SetEquipImage(texFriendEquipment, 1000);
        }
    }

    /// <summary>
    /// 보상 & 경험치 초기화
    /// </summary>
    /// <param name="challengeInfo"></param>
    private void InitRewardAndLevel(ReceiveChallengeInfo challengeInfo)
    {
        // The same current character and equipment lookup as in InitCharacterAndEquip is repeated
        // here.
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
        Equipment gameEquipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        int characterId = gameCharacter == null ? -1 : gameCharacter.CharacterID;
        int equipId = gameEquipment == null ? -1 : gameEquipment.EquipmentID;

        // 코인 증가
        bool useCoin = false;

        // 경험치 증가
        bool useExp = false;

        // 코인 아이템
        if (SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Normal_CoinBonus) ||
        SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Upgrade_CoinBonus) ||
        SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Unique_CoinBonus))
        {
            // Any one of the three coin bonus items marks the game money reward as boosted.
            useCoin = true;
        }

        // 경험치 아이템
        if (SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Normal_Exp) ||
            SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Unique_Exp))
        {
            // Either of the two experience items marks the experience reward as boosted.
            useExp = true;
        }

        // The real branch passes the game system's total money and the account's level and Exp01.
        // The fixed branch uses constant values instead.
        if (challengeInfo != null)
        {
            // 보상
            resultRewardGameMoney.Play(gameSystemBase.TotalGameMoney, characterId, equipId, useCoin);
            // 경험치
            resultRewardExp.Play(AccountManager.Instance.LoginInfo.Level, AccountManager.Instance.LoginInfo.Exp01, characterId, equipId, useExp);
        }
        else
        {
            // 보상
            resultRewardGameMoney.Play(300, 1000, 1000, false);
            // 경험치
            resultRewardExp.Play(99, 0.5f, 1000, 1000, false);
        }
    }

    /// <summary>
    /// 다음 상태에 따른 버튼 정보 초기화
    /// </summary>
    /// <param name="isRevenge"></param>
    private void NextStateButton(bool isRevenge)
    {
        // Revenge swaps the left OK and revenge buttons for the center OK and leaves share and
        // send as they are. The other path also hides share and send.
        if (isRevenge)
        {
            btnOkCenter.SetActive(true);
            btnOkLeft.SetActive(false);
            btnRevenge.SetActive(false);
        }
        else
        {
            btnShare.SetActive(false);
            btnChallengeSend.SetActive(false);
            btnOkLeft.SetActive(false);
            btnOkCenter.SetActive(true);
        }
    }

    /// <summary>
    /// 타이틀 활성화
    /// </summary>
    /// <param name="type">타입</param>
    private void SetTitle(CommonDefine.ChallengeResult type)
    {
        // The four comparisons exclude one another, so for any of these four values exactly one
        // title is active.
        defaultTitle.SetActive(type == CommonDefine.ChallengeResult.None);
        winTitle.SetActive(type == CommonDefine.ChallengeResult.Win);
        drawTitle.SetActive(type == CommonDefine.ChallengeResult.Draw);
        loseTitle.SetActive(type == CommonDefine.ChallengeResult.Lose);
    }

    /// <summary>
    /// 이미지 설정
    /// </summary>
    /// <param name="texture">UITexture</param>
    /// <param name="uid">UID</param>
    private void SetPhoto(UITexture texture, string uid)
    {
        if (texture == null)
        {
            return;
        }
        // A missing profile picture hides the texture instead of showing an empty frame.
        texture.mainTexture = FacebookManager.Instance.GetProfileTexture(uid);
        if (texture.mainTexture != null)
        {
            texture.enabled = true;
        }
        else
        {
            texture.enabled = false;
        }
    }

    /// <summary>
    /// 캐릭터 이미지 설정
    /// </summary>
    /// <param name="texture">UITexture</param>
    /// <param name="id">캐릭터 ID</param>
    private void SetCharImage(UITexture texture, int id)
    {
        if (texture == null)
        {
            return;
        }
        // When no info is found, the texture is only disabled, and its previous mainTexture stays
        // assigned.
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(id);
        if (charInfo != null)
        {
            texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(charInfo.AssetID);
            texture.enabled = true;
        }
        else
        {
            texture.enabled = false;
        }
    }

    /// <summary>
    /// 장비 이미지 설정
    /// </summary>
    /// <param name="texture">UITexture</param>
    /// <param name="id">장비 ID</param>
    private void SetEquipImage(UITexture texture, int id)
    {
        if (texture == null)
        {
            return;
        }
        // Same pattern as SetCharImage, using the equipment tables.
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(id);
        if (equipInfo != null)
        {
            texture.mainTexture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
            texture.enabled = true;
        }
        else
        {
            texture.enabled = false;
        }
    }

    /// <summary>
    /// 도전장 푸쉬 메세지 보내기
    /// </summary>
    /// <param name="isWin">승리 여부</param>
    private void SendChallengePushMsg(bool isWin)
    {
        string msgTitle = Localization.instance.Get("Label_Push_Challenge_Title");
        // The general title and message are the default, and isWin swaps in the win versions. Both
        // messages are formatted with the player's login name.
        string msgMessage = Localization.instance.Get("Label_Push_Cahllenge_Message", AccountManager.Instance.LoginInfo.Name);

        if (isWin)
        {
            msgTitle = Localization.instance.Get("Label_Push_Challenge_Title_Win");
            msgMessage = Localization.instance.Get("Label_Push_Cahllenge_Message_Win", AccountManager.Instance.LoginInfo.Name);
        }

        ReceiveChallengeInfo info = ChallengeManager.Instance.PlayChallenge;
        // A push is sent only to the PlayerUID of the current challenge. Without a challenge,
        // nothing is sent.
        if (info != null)
        {
            GCMManager.PushToPeerSetup(info.PlayerUID, msgTitle, msgMessage, CommonDefine.GCMPushType.Challenge);
        }
    }

    /// <summary>
    /// 다음 상태로 넘어가기 위한 씬 이동
    /// </summary>
    /// <param name="isRestart">게임을 다시 시작하는 지 여부</param>
    private void NextState(bool isRestart)
    {
        // A restart only sets the menu that Mainmenu opens next. Both paths then load the EndGame
        // scene.
        if (isRestart)
        {
            Mainmenu.NextMenuType = Mainmenu.MenuType.Character;
        }

        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
    }

    /// <summary>
    /// 도전장 우승 포스포 보낸 직후에 콜백
    /// </summary>
    void PostChallengeWinCallback(FBResult result)
    {
        // 에러 찍힌 경우
        if (!string.IsNullOrEmpty(result.Error))
        {
            // A non-empty Error ends the callback without changing any buttons.
            return;
        }

        if (FacebookManager.Instance.IsOk(result.Text))
        {
            // Only a post that FacebookManager.IsOk accepts moves the buttons to the single center
            // OK, which hides share so the win is not posted twice.
            NextStateButton(false);
        }
    }

    /// <summary>
    /// 버튼 클릭 함수
    /// </summary>
    /// <param name="go">버튼 오브젝트</param>
    private void OnClickFunction(GameObject go)
    {
        // Both OK buttons leave for the EndGame scene. Before that, they send a push with isWin
        // true when the result is None or Lose.
        if (btnOkCenter == go || btnOkLeft == go)
        {
            if (m_resultType == CommonDefine.ChallengeResult.None ||
                m_resultType == CommonDefine.ChallengeResult.Lose)
            {
                SendChallengePushMsg(true);
                // The lose voice plays only for the left OK button, which is the one shown next to
                // revenge after a loss.
                if (btnOkLeft == go && audioloseOkVoice != null)
                {
                    AudioManager.Instance.PlayAudioClip(audioloseOkVoice);
                }
            }

            SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
        }
        else if (btnChallengeSend == go)
        {
            // "UnKnown" is passed when there is no challenge, so the message popup always gets a
            // non-null uid.
            string playerUId = ChallengeManager.Instance.PlayChallenge != null ? ChallengeManager.Instance.PlayChallenge.PlayerUID : "UnKnown";
            uiPopupPanelChallengeMsg.Play(playerUId);
            UIPopupPanelManager.PlayPopup(uiPopupPanelChallengeMsg);
            // The center OK is shown as soon as the popup opens, before the Facebook post in
            // UIPopupPanelChallengeMsg has finished. A push with isWin false is sent to the friend
            // at the same time.
            NextStateButton(false);
            SendChallengePushMsg(false);
        }
        else if (btnRevenge == go)
        {
            string playerUId = ChallengeManager.Instance.PlayChallenge != null ? ChallengeManager.Instance.PlayChallenge.PlayerUID : "UnKnown";
            uiPopupPanelChallengeMsg.Play(playerUId);
            UIPopupPanelManager.PlayPopup(uiPopupPanelChallengeMsg);
            // Revenge opens the same message popup but sends no push here.
            NextStateButton(true);
        }
		else if (btnShare == go)
		{
			// Sharing needs the friend's uid, so it does nothing without a challenge.
			if (ChallengeManager.Instance.PlayChallenge != null)
			{
				string friendUid = ChallengeManager.Instance.PlayChallenge.PlayerUID;
	            FacebookManager.Instance.PostChallengeWin(friendUid, PostChallengeWinCallback);
			}
		}
    }
}
