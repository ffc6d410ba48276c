/*
 * Drives the title scene through a fixed queue of startup steps: intro, Facebook setup and login,
 * server version and resource checks with patching, the notice view, platform and game server
 * logins, then a series of data loads that fill the game's manager singletons. Each step is a
 * StateInfo whose start function runs once when NextState dequeues it, and whose optional update
 * function Update then polls every frame. A step ends only when its own code or a server or
 * Facebook callback calls NextState, so a callback that returns early on failure leaves the queue
 * parked on that step. Server responses are MiniJSON dictionaries read by short keys and pushed
 * into the managers. The guest button jumps ahead in the queue and ends in a capped guest play
 * session instead of the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene component. The public fields are scene references that the code only reads, and all
/// startup progress lives in the instance fields below, so a reload of the Title scene restarts the
/// sequence from the beginning, apart from the static agreement flag.
/// </summary>
public class Title : MonoBehaviour
{
    // 국가 약관 표시여부
    public static bool isShowAgreement = false;

    public UIPopupPanelTitle uiPopupPanelTitle;
    public UIPopupPanelAgreement uiPopupPanelAgreement;
    public UIPopupPanel uiPopupPanelFaceBookLogin;
    public UIPopupPanelWebView uiPopupPanelWebView;
    public UIPopupPanel uiPopupPanelMsgBoxQuit;
    /// <summary>
    /// Both buttons route to OnClickFunction; the login button only raises m_isLoginButtonDown,
    /// which FacebookLoginUpdate consumes.
    /// </summary>
    public GameObject loginButton;
    public GameObject guestLoginButton;
    public GameObject lodingObject;
    public UISprite spriteLoding;
    /// <summary>
    /// Shows the current step's stateText, and the patch percentage while
    /// ResourceVersionCheckUpdate waits on a patch.
    /// </summary>
    public UILabel labelStateText;
    public UILabel labelLoadPercent;

    public BGAPlayer bgaPlayer;

    /// <summary>
    /// Sports line slot reserved for the Random game entry; SportViewCallback shifts server line
    /// types at or above it up by one so this slot stays free.
    /// </summary>
    int DeployRandomIndex = 16;

    /// <summary>
    /// True from the moment VersionCheckStart runs until a version request is sent;
    /// FacebookProfileCallback reads it to decide whether it must advance the queue itself or leave
    /// the request to VersionCheckStartUpdate.
    /// </summary>
    bool isVersionCheckStart = false;
    /// <summary>
    /// Raised when the Facebook profile has arrived, and again by VersionCheckCallback after
    /// switching to a login server URL; VersionCheckStartUpdate consumes it to send one version
    /// check.
    /// </summary>
    bool isFBGetProfileEnd = false;
    /// <summary>
    /// Set by the guest button; it makes the version check use the identity Guest, keeps the notice
    /// web view from opening, and is cleared by NoticeUpdate just before GuestLogin runs.
    /// </summary>
    bool isGuestLogin = false;
    /// <summary>
    /// Raised by GuestLogin so that NoticeUpdate stops advancing the queue while the guest popups
    /// are up.
    /// </summary>
    bool stopNextState = false;

    /// <summary>
    /// One startup step: startFunction runs once when the step is dequeued, updateFunction (may be
    /// null) runs every frame from Update while the step is current, and stateText is written to
    /// the status label after startFunction returns.
    /// </summary>
    private class StateInfo
    {
        public StateFunction startFunction;
        public StateFunction updateFunction;
        public string stateText;

        public StateInfo(StateFunction _startFunction, StateFunction _updateFunction, string _stateText)
        {
            startFunction = _startFunction;
            updateFunction = _updateFunction;
            stateText = _stateText;
        }
    };

    /// <summary>
    /// Pending steps in run order, filled by InitStateFunction; a step leaves the queue when it
    /// becomes current, so the current step is never still in it.
    /// </summary>
    private Queue<StateInfo> m_qStates = new Queue<StateInfo>();
    private Queue<string> m_qNoticeUrl = new Queue<string>();

    /// <summary>
    /// Step whose update function Update polls; null before the first NextState and after NextState
    /// finds the queue empty.
    /// </summary>
    private StateInfo m_currentStateInfo = null;
    /// <summary>
    /// Set only when ResourceVersionCheckCallback accepted a response; ResourceVersionCheckUpdate
    /// does nothing until it is true.
    /// </summary>
    bool m_isResourceVersionCheckResponse = false;

    // 로그인
    string m_uid = string.Empty;
    /// <summary>
    /// m_uid, m_name and m_profileURL are filled by FacebookProfileCallback and sent by
    /// PlatformLogin; m_uid is also passed to GCMManager.Setup after the game login.
    /// </summary>
    string m_name = string.Empty;
    string m_profileURL = string.Empty;

    /// <summary>
    /// Installed Facebook friends keyed by UID, refilled by FacebookFriend; LoadFriend sends its
    /// keys and LoadFriendCompleteCallback merges each entry's stamina flag.
    /// </summary>
    Dictionary<string, FriendInfo> m_dictPlatformFriend = new Dictionary<string, FriendInfo>();

    /// <summary>
    /// Game server URL from the version check; ResourceVersionCheckUpdate will not advance until it
    /// is non-empty, then makes it the API base URL.
    /// </summary>
    string m_serverURL = string.Empty;
    /// <summary>
    /// Login server URL from the version check; when non-empty it replaces the base URL and the
    /// version check is sent again.
    /// </summary>
    string m_loginServerURL = string.Empty;
    /// <summary>
    /// Set by a login button click; FacebookLoginUpdate clears it and starts one Facebook login per
    /// click.
    /// </summary>
    bool m_isLoginButtonDown = false;
    /// <summary>
    /// Keeps FacebookLoginUpdate running from Update while the FacebookLogin step waits for a
    /// click; FacebookLoginCallback clears it once Facebook reports a login.
    /// </summary>
    bool m_isFacebookLoginUpdate = false;
    /// <summary>
    /// Set true by PlatformLoginCallback just before being passed to AccountManager.LoginPlatform.
    /// </summary>
    bool m_isMessageAllowed = false;

    // 프로필 url
    List<CommonDefine.ProfileInformation> m_profileInformationList = new List<CommonDefine.ProfileInformation>();

    //복구관련
    bool m_isPurchaseRestoring = false;

    /// <summary>
    /// Rank event banner image URL taken from the version check response; LoadRankEventBanner
    /// downloads it.
    /// </summary>
    string m_rankBannerUrl = string.Empty;

    /// <summary>
    /// Signature shared by every step's start and update function.
    /// </summary>
    private delegate void StateFunction();

    /// <summary>
    /// Runs before Start, so the click handlers and the step queue exist before the first
    /// NextState; the queue captures localized status texts here, so Localization must already be
    /// usable at this point.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(loginButton).onClick += OnClickFunction;
        UIEventListener.Get(guestLoginButton).onClick += OnClickFunction;

        InitStateFunction();

        InitStore();

        m_rankBannerUrl = string.Empty;
    }

    /// <summary>
    /// Shows the title panel and enters the first step, TitleIntro.
    /// </summary>
    private void Start()
    {
        UIPopupPanelManager.Play(uiPopupPanelTitle);
        NextState();
    }

    /// <summary>
    /// Per-frame driver, in this order: scene change check, the current step's update function, the
    /// back button, and the Facebook login poll.
    /// </summary>
    private void Update()
    {
        // Checked every frame; while the popup manager reports processed, the main menu scene load
        // is requested.
        if (UIPopupPanelManager.IsProcessed)
        {
            SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Mainmenu);
        }

        if (m_currentStateInfo != null)
        {
            if (m_currentStateInfo.updateFunction != null)
                m_currentStateInfo.updateFunction();
        }

        // A back press opens the quit box only when input defence is off and neither the agreement
        // panel nor the notice web view is open.
        if (InputHelper.IsPressedBackButton && !UIPopupPanelManager.IsActiveInputDefence)
		{
			if(!uiPopupPanelAgreement._activeSelf && !uiPopupPanelWebView._activeSelf)
			{
	            //종료 팝업 오픈
	            UIPopupPanelManager.PlayPopup(uiPopupPanelMsgBoxQuit);
			}

        }

        // Runs apart from the current step's update function, so a login click is picked up while
        // FacebookLogin waits.
        if (m_isFacebookLoginUpdate)
        {
            FacebookLoginUpdate();
        }
    }

    void SetStateText(string text)
    {
        labelStateText.text = text;
    }

    /// <summary>
    /// Rebuilds the queue in run order. Only TitleIntro, VersionCheckStart,
    /// ResourceVersionCheckStart, NoticeStart and InAppRestore carry update functions; every other
    /// step relies on its start function or a callback to call NextState. The order carries data:
    /// the version check supplies m_serverURL that the resource step needs, PlatformLogin precedes
    /// GameLogin, and FacebookFriend fills the map that LoadFriend sends.
    /// </summary>
    private void InitStateFunction()
    {
        m_qStates.Clear();

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.TitleIntro), new StateFunction(this.TitleIntroUpdate), string.Empty));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookInit), null, Localization.instance.Get("Title_BandLogin")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.AgreeStart), null, string.Empty));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookLoginButton), null, Localization.instance.Get("Title_BandList")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookLogin), null, Localization.instance.Get("Title_BandList")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookPublishInstall), null, Localization.instance.Get("Title_BandList")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookProfile), null, Localization.instance.Get("Title_BandList")));

        // When the guest button is clicked during the FacebookLogin wait, NextStateCount(3)
        // discards FacebookPublishInstall and FacebookProfile and starts this step directly.
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.VersionCheckStart), new StateFunction(this.VersionCheckStartUpdate), Localization.instance.Get("Title_VersionCheck")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.ResourceVersionCheckStart), new StateFunction(this.ResourceVersionCheckUpdate), Localization.instance.Get("Title_VersionCheck")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.NoticeStart), new StateFunction(this.NoticeUpdate), Localization.instance.Get("Title_VersionCheck")));

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.LoadRankEventBanner), null, Localization.instance.Get("Title_RankEventBanner")));

        // 페이스북 로그인, 게임서버 로그인 분리
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.PlatformLogin), null, Localization.instance.Get("Title_Login")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.GameLogin), null, Localization.instance.Get("Title_GameLogin")));

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.ServiceData), null, Localization.instance.Get("Title_ServiceData")));

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.FacebookFriend), null, Localization.instance.Get("Title_BandFriend")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.LoadFriend), null, Localization.instance.Get("Title_Friend")));

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.LoadSportsView), null, Localization.instance.Get("Title_Sports")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.LoadCollection), null, Localization.instance.Get("Title_PictorialBook")));
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.LoadFreeList), null, Localization.instance.Get("Title_FreeList")));

		m_qStates.Enqueue(new StateInfo(new StateFunction(this.ChallengeList), null, Localization.instance.Get("Title_FreeList")));

        m_qStates.Enqueue(new StateInfo(new StateFunction(this.ProfileLoad), null, Localization.instance.Get("Title_FreeList")));

		m_qStates.Enqueue(new StateInfo(new StateFunction(this.InAppRestore), new StateFunction(this.InAppRestoreUpdate), Localization.instance.Get("Title_InAppRestore")));

        // Last step; it only closes the title panel and nothing calls NextState after it.
        m_qStates.Enqueue(new StateInfo(new StateFunction(this.StartMainMenu), null, string.Empty));
    }

    private void InitStore()
    {
        // 게스트 로그인 버튼 일단 살린다.
        guestLoginButton.SetActive(true);
    }

    /// <summary>
    /// Clears the login flags and the managers' cached account data so a new login attempt or a
    /// guest session starts empty; it also resets stopNextState, which GuestLogin raises again
    /// right after calling it.
    /// </summary>
    private void InitData()
    {
        isGuestLogin = false;
        stopNextState = false;
        isFBGetProfileEnd = false;
        isVersionCheckStart = false;

        FriendManager.Instance.ClearAll();
        AccountManager.Instance.ClearAll();
        GameCharacterManager.Instance.TrainingSystem.ClearAll();
        EquipmentManager.Instance.TrainingSystem.ClearAll();
        FacebookManager.Instance.ClearAll();
        RankManager.Instance.ClearAll();
    }

    /// <summary>
    /// Dequeues the next step, runs its start function, then shows its status text. When a start
    /// function calls NextState itself, the nested call starts the following step first and this
    /// call writes its own text afterwards, so the label ends with the earlier step's text. On an
    /// empty queue the current step is cleared and nothing runs.
    /// </summary>
    void NextState()
    {
        if (m_qStates.Count == 0)
        {
            m_currentStateInfo = null;
            return;
        }

        m_currentStateInfo = m_qStates.Dequeue();
        m_currentStateInfo.startFunction();

        SetStateText(m_currentStateInfo.stateText);
    }

    /// <summary>
    /// Skips ahead: dequeues jumpCount entries and starts only the last one, so the skipped steps'
    /// start functions never run. With FacebookLogin current, jumpCount 3 discards
    /// FacebookPublishInstall and FacebookProfile and starts VersionCheckStart. Zero or a negative
    /// count behaves like NextState. The empty check covers only the first dequeue; Queue.Dequeue
    /// throws InvalidOperationException if fewer than jumpCount entries remain.
    /// </summary>
    void NextStateCount(int jumpCount = 0)
    {
        if (m_qStates.Count == 0)
        {
            m_currentStateInfo = null;
            return;
        }

        if (jumpCount > 0)
        {
            for (int i = 0; i < jumpCount; i++)
                m_currentStateInfo = m_qStates.Dequeue();
        }
        else
        {
            m_currentStateInfo = m_qStates.Dequeue();
        }

        m_currentStateInfo.startFunction();

        SetStateText(m_currentStateInfo.stateText);
    }

    /// <summary>
    /// Also initializes GameData and enables the background player; the step stays current until
    /// TitleIntroUpdate sees that the title panel has stopped playing.
    /// </summary>
    void TitleIntro()
    {
        // BaseURL 초기화.. UIPopupPanelTtile 보다 빨라야함
        CSApi.Instance.InitBaseUrl();

        GameData.Instance.Initialize();
        uiPopupPanelTitle.Play();
        bgaPlayer.enabled = true;
    }

    void TitleIntroUpdate()
    {
        if (!uiPopupPanelTitle.IsPlaying())
        {
            NextState();
        }
    }

    /// <summary>
    /// For a normal login this only raises isVersionCheckStart and waits; VersionCheckStartUpdate
    /// sends the request once isFBGetProfileEnd is set, and in the usual order
    /// FacebookProfileCallback has already set it, so the request goes out on the next frame. A
    /// guest sends the request at once as Guest and clears the flag.
    /// </summary>
    void VersionCheckStart()
    {
        isVersionCheckStart = true;

        if (isGuestLogin)
        {
            isVersionCheckStart = false;
            CSApi.Instance.VersionCheck(StoreInformation.Instance.Version, "Guest", VersionCheckCallback);
            return;
        }
    }

    /// <summary>
    /// Consuming isFBGetProfileEnd makes each raise send exactly one request; a login server
    /// redirect from VersionCheckCallback raises it again and so resends the check against the new
    /// base URL, for guests as well.
    /// </summary>
    void VersionCheckStartUpdate()
    {
        if (isFBGetProfileEnd)
        {
            isFBGetProfileEnd = false;
            isVersionCheckStart = false;
            CSApi.Instance.VersionCheck(StoreInformation.Instance.Version, isGuestLogin ? "Guest" : AccountManager.Instance.LoginInfo.UID, VersionCheckCallback);
        }
    }

    /// <summary>
    /// Has three outcomes: a login server redirect (the check is resent and the step stays), a
    /// response without a game server URL (the step stays parked), or success, which stores the
    /// game server, banner and notice URLs and advances. Error 6 falls through to parsing so its
    /// response body is still read.
    /// </summary>
    void VersionCheckCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Any other failure just returns with the step still current; only the maintenance code
        // also shows a popup, whose OK quits the application.
        if (isSuccess == false && errorCode != 6) // 6: 게임 버전 오류 (강제 업데이트 URL 있음) 
        {
            if (errorCode == (int)DaltaRio.eErrorCode.ServerOperation_Examine) // 점검중
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Error_ServerOperation_Examine"), EndGame);
            }
            return;
        }

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        // A non-empty login server URL takes priority over the rest of the response: the base URL
        // is switched and isFBGetProfileEnd re-raised, so VersionCheckStartUpdate sends the check
        // again on the next frame against that server.
        if (dictResponse.ContainsKey("loginserverurl") == true)
        {
            m_loginServerURL = Convert.ToString(dictResponse["loginserverurl"]);

            if (string.IsNullOrEmpty(m_loginServerURL) == false)
            {
                CSApi.Instance.SetBaseUrl(m_loginServerURL);
                isFBGetProfileEnd = true;
                return;
            }
        }

        // Without a game server URL nothing here calls NextState, so the step never advances.
        if (dictResponse.ContainsKey("gameserverurl") == false)
        {
            return;
        }

        m_serverURL = Convert.ToString(dictResponse["gameserverurl"]);

        if (dictResponse.ContainsKey("sref_bannerurl"))
        {
            m_rankBannerUrl = Convert.ToString(dictResponse["sref_bannerurl"]);
        }

        // The notice URL is loaded into the web view and also stored as RankManager's banner URL;
        // for a normal login the web view opens now, and NoticeUpdate later waits for it to close.
        if (dictResponse.ContainsKey("sref_noticeurl"))
        {
            string url = Convert.ToString(dictResponse["sref_noticeurl"]);

            uiPopupPanelWebView.SetUrl(url);

            // 게스트일때는 웹뷰 열어주지 않음
            if (isGuestLogin == false)
                UIPopupPanelManager.PlayPopup(uiPopupPanelWebView);

            RankManager.Instance.RankBannerURL = url;
        }

        NextState();
    }

    /// <summary>
    /// Sends the client's resource version; the step then waits in ResourceVersionCheckUpdate.
    /// </summary>
    void ResourceVersionCheckStart()
    {
        CSApi.Instance.ResourceVersionCheck(ResourceManager.Instance.ResourceVersion, ResourceVersionCheckCallback);
    }

    /// <summary>
    /// Accepts success or LowResourceVersion; other failures return without setting the response
    /// flag, which parks the step. When the response has a version under a65 and a non-empty
    /// arrresourcefileurl list, a patch starts with those URLs; a missing or empty list means no
    /// patch. The flag is set in every accepted case, patched or not.
    /// </summary>
    void ResourceVersionCheckCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false && errorCode != (int)DaltaRio.eErrorCode.LowResourceVersion) // 6: 버전 오류 (강제 업데이트 URL 있음)
        {
            return;
        }

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("a65"))
        {
            int resourceVersion = Convert.ToInt32(dictResponse["a65"]);
            if (dictResponse.ContainsKey("arrresourcefileurl"))
            {
                List<System.Object> list = (List<System.Object>)dictResponse["arrresourcefileurl"];
                if (list.Count > 0)
                {
                    string[] urlArray = new string[list.Count];
                    for (int i = 0; i < urlArray.Length; i++)
                    {
                        urlArray[i] = Convert.ToString(list[i]);
                    }
                    ResourceManager.Instance.ProcessPatch(resourceVersion, urlArray);
                }    
            }
        }

        m_isResourceVersionCheckResponse = true;
    }

    /// <summary>
    /// Waits for the response, then for any patch to finish. While patching, the label shows
    /// progress: a PatchProcess of 0.375 becomes 37, because the int cast truncates 37.5. After
    /// that it switches the API base URL to the game server, prepares in-app products and advances.
    /// </summary>
    void ResourceVersionCheckUpdate()
    {
        if (m_isResourceVersionCheckResponse)
        {
            if (ResourceManager.Instance.IsPatching == false)
            {
                // 다음 단계로 넘어가지 않은 경우에 대한 방어로 게임서버 주소가 있을 경우에만 다음 단계로 넘어가도록 수정
                if (string.IsNullOrEmpty(m_serverURL) == false)
                {
                    CSApi.Instance.SetBaseUrl(m_serverURL);

                    InitInApp();
                    NextState();
                }
            }
            else
            {
                string text = Localization.instance.Get("Title_Patch1", (int)(ResourceManager.Instance.PatchProcess * 100));
                SetStateText(text);
            }
        }
    }

    /// <summary>
    /// Nothing to start: the web view was already opened by VersionCheckCallback, so this step only
    /// waits in NoticeUpdate.
    /// </summary>
    void NoticeStart()
    {
    }

    /// <summary>
    /// Acts only while the web view is closed. Clearing isGuestLogin before GuestLogin, and
    /// GuestLogin raising stopNextState, mean later frames take neither branch, so the guest path
    /// never advances past this step.
    /// </summary>
    void NoticeUpdate()
    {
        if (uiPopupPanelWebView._activeSelf == false)
        {
            // 게스트의 경우 WebView가 끝나고 로그인 처리
            if (isGuestLogin == true)
            {
                isGuestLogin = false;
                GuestLogin();
            }
            // 게스트가 아닐경우 바로 다음 스테이트로 넘어가고... GuestLogin등에서 Stop으로 잡는다.
            else if (stopNextState == false)
            {
                NextState();
            }
        }
    }

    /// <summary>
    /// Downloads a posting URL JSON file and hands it to BandPostingListCallback, which advances
    /// the queue whether or not the download worked.
    /// </summary>
    void BandPostingListStart()
    {
        // Before Life 대비 JSON형식설정
        WWWManager.Instance.LoadWWWAsync("http://games.example/BandSports_Notice/Posting/Bandposting.json", BandPostingListCallback);
    }

    /// <summary>
    /// Reads the nested table for the current store type, then checks BandPostingUrlType values 0
    /// through 7 by their enum names and registers each one present; a missing store entry or key
    /// is skipped.
    /// </summary>
    void BandPostingListCallback(WWWManager.WWWObject wwwObject)
    {
        if (WWWManager.IsSuccessWWWObject(wwwObject))
        {
            Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(wwwObject.www.text);
            if (dictResponse.ContainsKey("BandPostingURL") == true)
            {
                CommonDefine.StoreType storeType = CommonDefine.GetStoreType();

                Dictionary<string, System.Object> bandPostingURL = (Dictionary<string, System.Object>)dictResponse["BandPostingURL"];
                
                if (bandPostingURL.ContainsKey(storeType.ToString()) == true)
                {
                    Dictionary<string, System.Object> targetDictionary = (Dictionary<string, System.Object>)bandPostingURL[storeType.ToString()];

                    for (int i = 0; i < 8; i++)
                    {
                        CommonDefine.BandPostingUrlType urlType = (CommonDefine.BandPostingUrlType)i;
                        if (targetDictionary.ContainsKey(urlType.ToString()) == true)
                        {
                            string value = Convert.ToString(targetDictionary[urlType.ToString()]);
                            BandInfoManager.Instance.AddBandPostingUrl(urlType, value);
                        }
                    }
                }
            }
        }

        // Advances even after a failed download or missing keys.
        NextState();
    }


    /// <summary>
    /// Shows the agreement popup only when Facebook is not already logged in and the popup has not
    /// been shown in this run; the popup receives NextState and continues the queue itself, with
    /// its checkbox preset to checked. Otherwise the step passes straight through.
    /// </summary>
    void AgreeStart()
    {
        if (!FacebookManager.Instance.IsLogin && !isShowAgreement)
        {
            isShowAgreement = true;
            UIPopupPanelManager.PlayPopup(uiPopupPanelAgreement);
            uiPopupPanelAgreement.SetNextState(this.NextState);
            uiPopupPanelAgreement.SetAgreeCheckBox(true);
        }
        else
        {
            NextState();
        }
    }

    /// <summary>
    /// When Init returns false its callback is not waited for and the queue moves on here;
    /// otherwise FacebookInitCallback advances.
    /// </summary>
    void FacebookInit()
    {
        if (!FacebookManager.Instance.Init(FacebookInitCallback))
        {
            NextState();
        }
    }

    void FacebookInitCallback()
    {
        NextState();
    }

    /// <summary>
    /// Resets account data, shows the login popup only when not already logged in, and always moves
    /// straight on to FacebookLogin, which does the waiting.
    /// </summary>
    void FacebookLoginButton()
    {
        InitData();

        if (!FacebookManager.Instance.IsLogin)
            UIPopupPanelManager.PlayPopup(uiPopupPanelFaceBookLogin);
        NextState();
    }

    /// <summary>
    /// Already logged in: pass through. Otherwise turn on the per-frame FacebookLoginUpdate poll
    /// and wait for a login click or the guest button.
    /// </summary>
    void FacebookLogin()
    {
        if (FacebookManager.Instance.IsLogin)
        {
            NextState();
        }
        else
        {
            m_isFacebookLoginUpdate = true;
        }
    }

    /// <summary>
    /// Clears the click flag before calling Login, so one click starts one login attempt rather
    /// than one per frame.
    /// </summary>
    void FacebookLoginUpdate()
    {
        if (m_isLoginButtonDown)
        {
            m_isLoginButtonDown = false;
            FacebookManager.Instance.Login(FacebookLoginCallback);
            return;
        }
    }

    /// <summary>
    /// Stops the poll only once Facebook reports a login; on an error or a still-logged-out result
    /// the step stays current and the poll stays on, so the next click tries again. On success the
    /// login popup is closed if shown and the queue advances.
    /// </summary>
    void FacebookLoginCallback(FBResult result)
    {
        if (FacebookManager.Instance.IsLogin)
        {
            m_isFacebookLoginUpdate = false;
        }

        // 캔슬했을 때는 넘어가지 않는다.
        if (result.Error != null)
        {
            return;
        }

        if (FacebookManager.Instance.IsLogin == false)
        {
            return;
        }

        if (uiPopupPanelFaceBookLogin._activeSelf)
        {
            uiPopupPanelFaceBookLogin.Out();
        }

        NextState();
    }

    /// <summary>
    /// Passes no callback and advances at once without waiting for the result.
    /// </summary>
    void FacebookPublishInstall()
    {
        FacebookManager.Instance.PublishInstall(null);
        NextState();
    }

    /// <summary>
    /// Clears isFBGetProfileEnd before the request so only this response can raise it; this method
    /// is also the retry action of the error popup in FacebookProfileCallback.
    /// </summary>
    void FacebookProfile()
    {
        isFBGetProfileEnd = false;

        GoogleAnalyticsManager.Instance.LoginFacebook();
        FacebookManager.Instance.GetProfile(FacebookProfileCallback);
    }

    void FacebookProfileCallback(FBResult result)
    {
        // A failed request is told to the player, and asked again when the message is closed.
        if (result.Error != null)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_WWWError"), FacebookProfile);
            return;
        }

        // The ID, name and picture URL are pulled from the parsed profile into the fields that
        // PlatformLogin sends.
        var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;

        m_uid = FacebookManager.Instance.GetID(ref dict);
        m_name = FacebookManager.Instance.GetName(ref dict);
        m_profileURL = FacebookManager.Instance.GetPictureURL(ref dict);
        isFBGetProfileEnd = true;
        // Advances only if the version check step has not started yet; when it has,
        // VersionCheckStartUpdate picks up isFBGetProfileEnd instead, so the queue is not advanced
        // twice.
        if (isVersionCheckStart == false)
        {
            NextState();
        }
    }

    /// <summary>
    /// Requests service settings from the game server; ServiceDataCallback applies them and
    /// advances.
    /// </summary>
    void ServiceData()
    {
        CSApi.Instance.ServiceData(ServiceDataCallback);
    }

    /// <summary>
    /// On failure returns without advancing, leaving the step current. Entries of ServiceData are
    /// read with the dictionary indexer, so a present ServiceData object must carry ServerVersion,
    /// GachaCostInfo and x19, or KeyNotFoundException is thrown.
    /// </summary>
    void ServiceDataCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("ServiceData") == true)
        {
            Dictionary<string, System.Object> dictServiceData = (Dictionary<string, System.Object>)dictResponse["ServiceData"];

            // Load ContentsDefine
            LoadContentsDefine(dictServiceData);

            string serverVersion = Convert.ToString(dictServiceData["ServerVersion"]);
            AccountManager.Instance.SetServerVersion(serverVersion);

            // GachaCostInfo
            List<System.Object> list = (List<System.Object>)dictServiceData["GachaCostInfo"];
            // Each entry sets one cost for a gacha type and cost type pair, with the enum values
            // cast straight from the numbers in b66 and a78.
            foreach (System.Object gachaCostObject in list)
            {
                Dictionary<string, System.Object> dictGachaInfo = (Dictionary<string, System.Object>)gachaCostObject;

                CommonDefine.GachaType gachaType = (CommonDefine.GachaType)Convert.ToInt32(dictGachaInfo["b66"]);
                CommonDefine.CostType costType = (CommonDefine.CostType)Convert.ToInt32(dictGachaInfo["a78"]);
                int cost = Convert.ToInt32(dictGachaInfo["Cost"]);

                AccountManager.Instance.SetGachaCostInfo(gachaType, costType, cost);
            }

            List<System.Object> listDailyRewardInfo = (List<System.Object>)dictServiceData["x19"];
            // Sized to the entry count and filled by day number rather than arrival order: day 1
            // goes to slot 0, day 7 to slot 6. Days must cover 1 to the entry count; a repeated
            // day overwrites its slot and leaves another null, and a day outside that range throws
            // IndexOutOfRangeException.
            AccountData.DailyRewardInfo[] dailyRewardInfoArray = new AccountData.DailyRewardInfo[listDailyRewardInfo.Count];

            int infoIndex = 0;

            // DailyAttendanceRewardInfo
            foreach (System.Object dailyRewardInfoObject in listDailyRewardInfo)
            {
                Dictionary<string, System.Object> dictDailyRewardInfo = (Dictionary<string, System.Object>)dailyRewardInfoObject;

                int day = Convert.ToInt32(dictDailyRewardInfo["b39"]);
                CommonDefine.DailyAttendanceRewardType rewardType = (CommonDefine.DailyAttendanceRewardType)Convert.ToInt32(dictDailyRewardInfo["b41"]);
                int rewardCount = Convert.ToInt32(dictDailyRewardInfo["a57"]);

                dailyRewardInfoArray[day - 1] = new AccountData.DailyRewardInfo(rewardType, rewardCount);

                infoIndex++;
            }

            AccountManager.Instance.SetDailyRewardInfo(dailyRewardInfoArray);

            // Check Triathlon
            // true일 경우에만 파싱함
            TriathlonManager.Instance.IsEventOn = false;
            //트라이애슬론 진행 여부 (Life에선 파싱되지 않음)
            if (TriathlonManager.Instance.IsEventOn)
            {
                // 종목 3개 등록
                for (int addCount = 0; addCount < 3; addCount++)
                {
                    TriathlonManager.Instance.AddGame(SceneManager.Scene.Baseball);
                }
            }

            // The like-event switch is stored whenever the key is present; the banner details are
            // read only while the switch is on.
            if (dictServiceData.ContainsKey("EventSwitch_LikeFaceBook"))
            {
                Dictionary<string, System.Object> eventBannerInfo = (Dictionary<string, System.Object>)dictServiceData["EventSwitch_LikeFaceBook"];
                bool isOn = Convert.ToBoolean(eventBannerInfo["IsOn"]);
                AccountManager.Instance.EventBannerInfo.SetEventSwitch(isOn);

                if (isOn)
                {
                    bool haveEventBanner = Convert.ToBoolean(eventBannerInfo["HaveEventBanner"]);
                    string eventBannerUrl = Convert.ToString(eventBannerInfo["EventBannerURL"]);

                    AccountManager.Instance.EventBannerInfo.SetEventInfo(haveEventBanner, eventBannerUrl);
                }
            }
        }

        // ev2, ev60, ev63 and LikeFacebook sit at the top level of the response, not inside
        // ServiceData, and each is optional; popup05 is read only when ev2 is true.
        if (dictResponse.ContainsKey("ev2"))
        {
            bool onOff = Convert.ToBoolean(dictResponse["ev2"]);
            AccountManager.Instance.SolteLorEvent.SetEventSwitch(onOff);

            if (onOff)
            {
                bool showMessageBox = Convert.ToBoolean(dictResponse["popup05"]);
                AccountManager.Instance.SolteLorEvent.SetShowEventMessageBox(showMessageBox);
            }
        }

        if (dictResponse.ContainsKey("ev60"))
        {
            bool onOff = Convert.ToBoolean(dictResponse["ev60"]);
            OptionManager.Instance.IsShowCoupon = onOff;
        }

        if (dictResponse.ContainsKey("ev63"))
        {
            bool onOff = Convert.ToBoolean(dictResponse["ev63"]);
            CashShopInfoManager.Instance.IsFreeDiamondButton = onOff;
        }

        if (dictResponse.ContainsKey("LikeFacebook"))
        {
            // Service Data에서 온 값이면 일단 Login Info에 넣어주지만, 추후 발생하는 프로세스에 영향을 줘서는 안됨.
            AccountManager.Instance.LoginInfo.IsLike = Convert.ToBoolean(dictResponse["LikeFacebook"]);
        }

        // Reached on every successful call, even when ServiceData was absent.
        NextState();
    }

    // Guest는 프리뷰까지만
    void GuestLogin()
    {
        // Guest sessions are capped at five, and the number shown is the next session. With
        // CurrentCount 4 the popup shows 5 of 5 and its OK starts a game; with CurrentCount 5 the
        // next number 6 exceeds 5, and the fail popup's OK reloads the Title scene. InitData runs
        // first and resets stopNextState, so the flag is raised only afterwards.
        InitData();
        stopNextState = true;
        int currentCount = GuestLoginManager.Instance.CurrentCount + 1;
        int maxCount = 5;

        if (currentCount <= maxCount)
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_GuestLogin", currentCount, maxCount), GuestLoginOK);
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_GuestLoginFail"), GoTitle);
        }
    }

    /// <summary>
    /// Reloads the Title scene; the instance state starts over, but the static isShowAgreement
    /// stays set.
    /// </summary>
    void GoTitle()
    {
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
    }

    /// <summary>
    /// Asks GuestLoginManager which game to play; None returns without starting anything. Otherwise
    /// the game, guest equipment and guest characters are set up, guest mode is switched on and the
    /// game scene loads directly, leaving the rest of the queue unrun.
    /// </summary>
    void GuestLoginOK()
    {
        CommonDefine.Game playGame = GuestLoginManager.Instance.PlayGame();
        if (playGame == CommonDefine.Game.None)
            return;
        
        GameData.Instance.CurrentGame = playGame;
        EquipmentManager.Instance.PlayGuestGame();
        GameCharacterManager.Instance.PlayGuestGame();
        GameData.Instance.ChangeGameMode(GameData.GameMode.Guest);
        SceneManager.Instance.ChangeGameSceneAsync();
    }

    // 로그인상태 체크 페북! 가끔 URL보다 체크 먼저라서 시간이 걸릴 때도 있어서 다른것보다 맨 나중으로 뺌
    void PlatformLogin()
    {
        // Sends the profile fields gathered by FacebookProfileCallback; PlatformLoginCallback
        // advances.
        CSApi.Instance.PlatformLogin(m_uid, m_name, m_profileURL, PlatformLoginCallback);
    }

    /// <summary>
    /// On failure returns without advancing. The server's profile URL, when present, replaces the
    /// one from Facebook, and the chosen URL is both cached in FacebookManager and passed to
    /// LoginPlatform. isFirstLogin is always true here; LoadGameInfo later derives its own
    /// first-login value from IsJoinedUser.
    /// </summary>
    void PlatformLoginCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }
        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);

        bool isFirstLogin = true;
        string platformToken = Convert.ToString(dictResponse["PlatformToken"]);
        string uid = Convert.ToString(dictResponse["UID"]);
        string name = Convert.ToString(dictResponse["Name"]);
        string profileURL = this.m_profileURL;
        if (dictResponse.ContainsKey("ProfileURL"))
        {
            profileURL = Convert.ToString(dictResponse["ProfileURL"]);
        }

        FacebookManager.Instance.AddProfileURL(new CommonDefine.ProfileInformation(uid, profileURL));

        m_isMessageAllowed = true;
        AccountManager.Instance.LoginPlatform(isFirstLogin, platformToken, uid, name, profileURL, m_isMessageAllowed);

        // Load Friend Tricky
        // LoadFriend에서 다른 지인이 보낸 친구 수락 요청을 기존 기록이 덮어씌우는 문제로 인해 (서버에서 싱글턴 형태로 가지고 있고 클라이언트 로그인시 덮어씌우는 형태)
        // 서버에서 RequestUTCTime을 보내지 않으면 C# 클래스인 RequestFriendTime 데이터를 사용해서 로드하도록 변경함
        // Loaded once the UID is known, as the file is the account's own.
        RequestFriendTime.Instance.Load();

        NextState();
    }

    /// <summary>
    /// Logs into the game server, whose base URL was set by ResourceVersionCheckUpdate; the
    /// callback loads the account snapshot.
    /// </summary>
    void GameLogin()
    {
        CSApi.Instance.GameLogin(GameLoginCallback);
    }

    /// <summary>
    /// Parses the one response into every manager in a fixed order; failure returns without
    /// advancing. LoadCharacter and LoadEquipment clear and refill their managers before LoadSports
    /// selects the current character and equipment for each sport.
    /// </summary>
    void GameLoginCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);

        LoadGameInfo(dictResponse);
        LoadEtc(dictResponse);
        LoadCharacter(dictResponse);
        LoadEquipment(dictResponse);
        LoadSports(dictResponse);
        LoadGiftItem(dictResponse);
        LoadFriendSupporterCoolTime(dictResponse);
        LoadDailyReward(dictResponse);
        LoadCashShopInfo(dictResponse);
        LoadPassiveBuffInfo(dictResponse);

        // Passes the Facebook UID from the profile, not the UID returned by the platform login.
        GCMManager.Setup(m_uid);
        NextState();
    }

    /// <summary>
    /// Copies server tuning values into static CommonDefine.ContentsDefine fields. The three reward
    /// types are replaced only when v15 is true, otherwise the earlier values stay; the four
    /// w-prefixed values are always read and throw KeyNotFoundException if absent.
    /// </summary>
    private void LoadContentsDefine(Dictionary<string, System.Object> dictJson)
    {
        // from v43
        if (true == System.Convert.ToBoolean(dictJson["v15"]))
        {
            CommonDefine.ContentsDefine.OCBScoreEvent_GoalScore_Sports_RewardType = (CommonDefine.GiftItemID)Convert.ToInt32(dictJson["b87"]);
            CommonDefine.ContentsDefine.OCBScoreEvent_GoalScore_TotalSports_RewardType = (CommonDefine.GiftItemID)Convert.ToInt32(dictJson["b89"]);
            CommonDefine.ContentsDefine.OCBScoreEvent_ReNew_TotalSports_RewardType = (CommonDefine.GiftItemID)Convert.ToInt32(dictJson["b91"]);
        }

        // from v106
        CommonDefine.ContentsDefine.i32StaminaRecoverySec = System.Convert.ToInt32(dictJson["w01"]);
        CommonDefine.ContentsDefine.i32SendStaminaDelayTime = System.Convert.ToInt32(dictJson["w02"]);
        CommonDefine.ContentsDefine.EquipDurabilityMax = System.Convert.ToInt32(dictJson["w09"]);
        CommonDefine.ContentsDefine.i32EquipRepairGameMoney = System.Convert.ToInt32(dictJson["w10"]);
    }

    /// <summary>
    /// Reads account totals and stamina settings. Fractional fields are read as double, then
    /// narrowed to float. v11 and v08 are optional and default to true; when present only the value
    /// 1 counts as true, so 0 or 2 both mean false.
    /// </summary>
    private void LoadGameInfo(Dictionary<string, System.Object> dictJson)
    {
        // IsJoinedUser true means a returning account, so the flag is inverted.
        bool isFirstLogin = !Convert.ToBoolean(dictJson["IsJoinedUser"]);
        int diamond = Convert.ToInt32(dictJson["a85"]);
        float addDecoTime = System.Convert.ToSingle(System.Convert.ToDouble(dictJson["a87"]));

        int highScoreBase = Convert.ToInt32(dictJson["a06"]);
        int highScoreExtra = Convert.ToInt32(dictJson["a07"]);
        float highScoreRate = System.Convert.ToSingle(System.Convert.ToDouble(dictJson["a08"]));
        bool isFullStamina = Convert.ToInt32(dictJson["v04"]) == 1;
        int maxStamina = Convert.ToInt32(dictJson["a09"]);
        int currentStamina = Convert.ToInt32(dictJson["a10"]);
        int refillPaidPassCount = Convert.ToInt32(dictJson["b81"]);
        float recoveryPercentRate = System.Convert.ToSingle(System.Convert.ToDouble(dictJson["a12"]));
        float staminaRecoverySec = System.Convert.ToSingle(System.Convert.ToDouble(dictJson["a13"]));
        bool useSmartAllPass = true;
        if (dictJson.ContainsKey("v11"))
        {
            useSmartAllPass = Convert.ToInt32(dictJson["v11"]) == 1;
        }

        // Open Game Sport List All
        bool isOpenGameSportListAll = true;
        if (dictJson.ContainsKey("v08"))
        {
            isOpenGameSportListAll = Convert.ToInt32(dictJson["v08"]) == 1;
        }

        int supporterAddPerformance = Convert.ToInt32(dictJson["b50"]);
        int supporterAddRarity = Convert.ToInt32(dictJson["b49"]);
        int supporterAddStatus = Convert.ToInt32(dictJson["b51"]);

        // The first argument is passed as an empty string.
        AccountManager.Instance.LoginGame(string.Empty, isFirstLogin, addDecoTime, diamond, highScoreBase, highScoreExtra, highScoreRate, isFullStamina, useSmartAllPass, isOpenGameSportListAll,
            maxStamina, currentStamina, refillPaidPassCount, recoveryPercentRate, staminaRecoverySec,
            supporterAddPerformance ,supporterAddRarity ,supporterAddStatus);
    }

    /// <summary>
    /// Loads last week's results, the Halloween event, the weekly tournament timer and the super
    /// items, then the last-week rank lists. The Halloween keys are optional with counts defaulting
    /// to 0; the other keys read here by index are required.
    /// </summary>
    private void LoadEtc(Dictionary<string, System.Object> dictJson)
    {
        int lastWeekRank = Convert.ToInt32(dictJson["a26"]);
        int lastWeekMedal = Convert.ToInt32(dictJson["a76"]);
        bool isRefreshBuyCount = Convert.ToBoolean(dictJson["v07"]);
        bool isFirstTimeBuyer = Convert.ToBoolean(dictJson["IsFirstTimeBuyer"]);
        
        // SetIsHalloween is applied whenever ev62 is present; the pumpkin and candy counts are
        // only set when it is true.
        if (dictJson.ContainsKey("ev62"))
        {
            bool isHalloween = Convert.ToBoolean(dictJson["ev62"]);

            if (isHalloween)
            {
                int pumpkinCount = 0;
                
                if (dictJson.ContainsKey("a71"))
                {
                    pumpkinCount = Convert.ToInt32(dictJson["a71"]);
                    
                }

                int candyCount = 0;
                if (dictJson.ContainsKey("a72"))
                {
                    candyCount = Convert.ToInt32(dictJson["a72"]);
                }

                AccountManager.Instance.SetHalloween(pumpkinCount, candyCount);
            }

            AccountManager.Instance.SetIsHalloween(isHalloween);
        }

        AccountManager.Instance.LoginEtc(lastWeekRank, lastWeekMedal, isRefreshBuyCount, isFirstTimeBuyer);

        int weeklyTournamentTime = Convert.ToInt32(dictJson["w06"]);
        RankManager.Instance.SetWeeklyTournamentRemainTime(weeklyTournamentTime);

        int purchaseCount = Convert.ToInt32(dictJson["SuperItemPurchaseCount"]);

        CommonDefine.SuperItemType firstSuperItemType = (CommonDefine.SuperItemType)Convert.ToInt32(dictJson["FirstSuperItemType"]);
        CommonDefine.SuperItemType secondSuperItemType = (CommonDefine.SuperItemType)Convert.ToInt32(dictJson["SecondSuperItemType"]);

        SuperItemManager.Instance.SetOverlapSaleCnt(purchaseCount);
        SuperItemManager.Instance.AddSuperItems(firstSuperItemType, secondSuperItemType);

        // Load LastWeek Rank
        AccountManager.Instance.SetViewLastWeekRank(dictJson.ContainsKey("a33"));
        // Whether a33 is present, not its value, decides if last-week ranks are shown; the stored
        // list is cleared in either case before any refill.
        AccountManager.Instance.ClearLastWeekRankInfo();
        if (AccountManager.Instance.IsViewLastWeekRank)
        {
            // 서버에서 지난주 랭크 정보인지 판정하여주는 것이 낫지만 서버쪽 일정 문제로 인해 클라 쪽에서 서버에 오늘이 Sunday 이전인지 질의하도록 거쳐감
            if (dictJson.ContainsKey("a67") == false || // MyLastWeekRank
                dictJson.ContainsKey("a68") == false)   // FriendsLastWeekRank
            {
                // Both lists are needed; if either is missing the rank view is switched back off
                // and the medal rewards are left as they were.
                AccountManager.Instance.SetViewLastWeekRank(false);
                return;
            }

            // 메달 보상 정보
            int gold = Convert.ToInt32(dictJson["w39"]);
            int silver = Convert.ToInt32(dictJson["w41"]);
            int bronze = Convert.ToInt32(dictJson["w43"]);
            AccountManager.Instance.SetMedalReward(gold, silver, bronze);

            List<System.Object> listMyLastWeekRank = (List<System.Object>)dictJson["a67"];
            foreach (System.Object myRankInfo in listMyLastWeekRank)
            {
                Dictionary<string, System.Object> dictResult = (Dictionary<string, System.Object>)myRankInfo;

                int rank = Convert.ToInt32(dictResult["a14"]);
                int medal = Convert.ToInt32(dictResult["a15"]);

                // The player's own entries use the logged-in UID and an empty name.
                AccountManager.Instance.SetMyLastWeekRankInfo(new CommonDefine.LastWeekRankInfo(AccountManager.Instance.LoginInfo.UID, rank, medal, string.Empty, true));
            }

            List<System.Object> listFriendLastWeekRank = (List<System.Object>)dictJson["a68"];

            foreach (System.Object friendRankInfo in listFriendLastWeekRank)
            {
                Dictionary<string, System.Object> dictResult = (Dictionary<string, System.Object>)friendRankInfo;

                string uid = Convert.ToString(dictResult["UID"]);
                int rank = Convert.ToInt32(dictResult["a14"]);
                int medal = Convert.ToInt32(dictResult["a15"]);

                AccountManager.Instance.AddLastWeekRankInfo(new CommonDefine.LastWeekRankInfo(uid, rank, medal, string.Empty, true));
            }
        }
    }

    /// <summary>
    /// Rebuilds the owned character list; character IDs with no GameCharacterInfo entry are
    /// skipped, as are training records for such IDs. The game type comes from the character info,
    /// not from the response.
    /// </summary>
    private void LoadCharacter(Dictionary<string, System.Object> dictJson)
    {
        GameCharacterManager.Instance.Clear();

        List<System.Object> listCharacter = (List<System.Object>)dictJson["x04"];


        foreach (System.Object characterObject in listCharacter)
        {
            Dictionary<string, System.Object> dictCharacter = (Dictionary<string, System.Object>)characterObject;

            int characterID = Convert.ToInt32(dictCharacter["a40"]);
            int lv = Convert.ToInt32(dictCharacter["b02"]);
            
            GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterID);
            if (charInfo != null) GameCharacterManager.Instance.AddCharacter(charInfo.GameType, characterID, lv);
        }

        // Training records are optional; the remaining time is passed on as sent.
        if (dictJson.ContainsKey("CharTrainingList"))
        {
            List<System.Object> listChar = (List<System.Object>)dictJson["CharTrainingList"];
            foreach (System.Object character in listChar)
            {
                Dictionary<string, System.Object> dictChar = (Dictionary<string, System.Object>)character;
                int uniqueID = Convert.ToInt32(dictChar["a40"]);
                int nextLevel = Convert.ToInt32(dictChar["TrainingNextLevel"]);
                int remainTime = Convert.ToInt32(dictChar["RemainTainingTime"]);
            
                GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(uniqueID);
                if (charInfo != null)
                    GameCharacterManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Char, charInfo.GameType, uniqueID, nextLevel, remainTime);

            }
        }
    }

    /// <summary>
    /// For each sport: selects the current character and equipment, records the scores, sets the
    /// supporter when its type is not Invalid, and stores the supporter cooldown as an absolute
    /// time.
    /// </summary>
    private void LoadSports(Dictionary<string, System.Object> dictJson)
    {
        List<System.Object> listSportsList = (List<System.Object>)dictJson["x03"];
        foreach (System.Object sportObject in listSportsList)
        {
            Dictionary<string, System.Object> dictSports = (Dictionary<string, System.Object>)sportObject;

            CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32(dictSports["SportsType"]);
            float weeklyBestScore = System.Convert.ToSingle(System.Convert.ToDouble(dictSports["a12"]));
            float bestScore = System.Convert.ToSingle(System.Convert.ToDouble(dictSports["a13"]));
            int equipCharacterID = Convert.ToInt32(dictSports["a37"]);
            int equipEquipID = Convert.ToInt32(dictSports["a38"]);

            GameCharacterManager.Instance.ChangeCurrentCharacter(gameType, equipCharacterID);
            EquipmentManager.Instance.ChangeCurrentEquipment(gameType, equipEquipID);

            AccountManager.Instance.AddSportInfo(gameType, weeklyBestScore, bestScore, false, false);

            CommonDefine.SupporterType suppoterType = (CommonDefine.SupporterType)System.Convert.ToInt32(dictSports["a98"]);
            if (suppoterType != CommonDefine.SupporterType.Invalid)
            {
                string uid = Convert.ToString(dictSports["a97"]);
                string fName = string.Empty; // No name
                string profileURL = string.Empty;

                int charId = Convert.ToInt32(dictSports["a99"]);
                int supAddPer = Convert.ToInt32(dictSports["b04"]);
                int supAddRar = Convert.ToInt32(dictSports["b01"]);
                int supAddStatus = Convert.ToInt32(dictSports["b05"]);
                SupporterManager.Instance.SetCurrentSupporter(gameType, uid, fName, profileURL, charId, supAddPer, supAddRar, supAddStatus, suppoterType);
            }

            // The cooldown arrives as seconds remaining and becomes a realtimeSinceStartup
            // deadline: with the clock at 120 and a35 of 30, the stored value is 150.
            int cooltime = Convert.ToInt32(dictSports["a35"]);
            SupporterManager.Instance.SetCooltime(gameType, TimeHelper.realtimeSinceStartup + (float)cooltime);
        }

        // Called once, after every sport has been added.
        AccountManager.Instance.UpdateInclusionWeeklyBestScore();
    }

    /// <summary>
    /// Clears first, so a response without x06 leaves no equipment. Unknown equipment IDs are
    /// skipped, and training records take the game type from the equipment info.
    /// </summary>
    private void LoadEquipment(Dictionary<string, System.Object> dictJson)
    {
        EquipmentManager.Instance.Clear();

        if (dictJson.ContainsKey("x06") == false)
        {
            return;
        }

        List<System.Object> listequipmentList = (List<System.Object>)dictJson["x06"];
        foreach (System.Object equipmentObject in listequipmentList)
        {
            Dictionary<string, System.Object> dictequipment = (Dictionary<string, System.Object>)equipmentObject;

            CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32(dictequipment["SportsType"]);
            int equipmentID = Convert.ToInt32(dictequipment["a49"]);
            int level = Convert.ToInt32(dictequipment["b03"]);
            int durability = Convert.ToInt32(dictequipment["a50"]);
            EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentID);
            if (equipmentInfo != null) 
                EquipmentManager.Instance.AddEquipment(gameType, equipmentID, level, durability);
        }

        if (dictJson.ContainsKey("EquipTrainingList"))
        {
            List<System.Object> listequipment = (List<System.Object>)dictJson["EquipTrainingList"];
            foreach (System.Object equipment in listequipment)
            {
                Dictionary<string, System.Object> dictequip = (Dictionary<string, System.Object>)equipment;
                int uniqueID = Convert.ToInt32(dictequip["a49"]);
                int nextLevel = Convert.ToInt32(dictequip["TrainingNextLevel"]);
                int remainTime = Convert.ToInt32(dictequip["RemainTainingTime"]);

                EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(uniqueID);
                if (equipInfo != null)
                    EquipmentManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Equip, equipInfo.GameType, uniqueID, nextLevel, remainTime);
            }
        }
    }

    /// <summary>
    /// Same clear-then-fill pattern: a response without x07 leaves the gift box empty.
    /// </summary>
    private void LoadGiftItem(Dictionary<string, System.Object> dictJson)
    {
        GiftItemManager.Instance.Clear();

        if (dictJson.ContainsKey("x07") == false)
        {
            return;
        }

        List<System.Object> listGiftItem = (List<System.Object>)dictJson["x07"];
        foreach (System.Object giftObject in listGiftItem)
        {
            Dictionary<string, System.Object> dictGiftItem = (Dictionary<string, System.Object>)giftObject;

            int giftID = Convert.ToInt32(dictGiftItem["a53"]);
            string giftName = Convert.ToString(dictGiftItem["a55"]);
            string senderName = Convert.ToString(dictGiftItem["a54"]);
            CommonDefine.GiftItemID itemType = (CommonDefine.GiftItemID)Convert.ToInt32(dictGiftItem["a56"]);
            int itemValue = Convert.ToInt32(dictGiftItem["a57"]);
            CommonDefine.GiftDeleteType deleteType = (CommonDefine.GiftDeleteType)Convert.ToInt32(dictGiftItem["a58"]);
            float expireTime = (float)Convert.ToDouble(dictGiftItem["a59"]);
            // AddGiftItem takes the sender name (a54) before the gift name (a55).
            GiftItemManager.Instance.AddGiftItem(giftID, senderName, giftName, itemType, itemValue, deleteType, expireTime);
        }
    }

    /// <summary>
    /// Nothing is cleared first, so entries already in SupporterManager stay when x18 is absent.
    /// Each remaining cooldown in seconds becomes a realtimeSinceStartup deadline, as in
    /// LoadSports.
    /// </summary>
    private void LoadFriendSupporterCoolTime(Dictionary<string, System.Object> dictJson)
    {
        if (dictJson.ContainsKey("x18") == false)
        {
            return;
        }

        List<System.Object> listFriendSupporterCoolTime = (List<System.Object>)dictJson["x18"];
        foreach (System.Object friendSupporterCoolTimeObject in listFriendSupporterCoolTime)
        {
            Dictionary<string, System.Object> dictFriendSupporterCoolTime = (Dictionary<string, System.Object>)friendSupporterCoolTimeObject;

            string friendUID = Convert.ToString(dictFriendSupporterCoolTime["b36"]);
            float coolTime = System.Convert.ToSingle(System.Convert.ToInt32(dictFriendSupporterCoolTime["b37"]));
            
            SupporterManager.Instance.SetFriendCoolTime(friendUID, coolTime + TimeHelper.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// When v09 is false nothing is recorded and b39 is not read; when true, b39 gives the
    /// attendance day passed to SetDailyReward.
    /// </summary>
    private void LoadDailyReward(Dictionary<string, System.Object> dictJson)
    {
        bool isSuccess = Convert.ToBoolean(dictJson["v09"]);

        if (isSuccess == false)
        {
            return;
        }
        int dayNumber = Convert.ToInt32(dictJson["b39"]);
        AccountManager.Instance.SetDailyReward(isSuccess, dayNumber);
    }

    /// <summary>
    /// Each entry updates the count and maximum of one shop type; nothing is cleared, so a missing
    /// x20 leaves the shop info unchanged.
    /// </summary>
    private void LoadCashShopInfo(Dictionary<string, System.Object> dictJson)
    {
        if (dictJson.ContainsKey("x20") == false)
        {
            return;
        }

        List<System.Object> listCashShopInfo = (List<System.Object>)dictJson["x20"];
        foreach (System.Object cashShopInfoObject in listCashShopInfo)
        {
            Dictionary<string, System.Object> dictCashShopInfo = (Dictionary<string, System.Object>)cashShopInfoObject;

            CommonDefine.CashShopType shopType = (CommonDefine.CashShopType)Convert.ToInt32(dictCashShopInfo["b42"]);
            int count = Convert.ToInt32(dictCashShopInfo["b43"]);
            int max = Convert.ToInt32(dictCashShopInfo["b44"]);

            CashShopInfoManager.Instance.ChangeShopInfo(shopType, count, max);
        }
    }

    /// <summary>
    /// Clears all buffs first. The level goes through Convert.ToByte, which throws
    /// OverflowException for values outside 0 to 255.
    /// </summary>
    private void LoadPassiveBuffInfo(Dictionary<string, System.Object> dictJson)
    {
        PassiveBuffManager.Instance.AllClear();

        if (dictJson.ContainsKey("PassiveBuffList") == false)
        {
            return;
        }

        List<System.Object> listPassiveBuff = (List<System.Object>)dictJson["PassiveBuffList"];

        foreach (System.Object passiveBuffObject in listPassiveBuff)
        {
            Dictionary<string, System.Object> dictPassiveBuff = (Dictionary<string, System.Object>)passiveBuffObject;

            CommonDefine.PassiveBuffType passiveBuffID = (CommonDefine.PassiveBuffType)Convert.ToInt32(dictPassiveBuff["PassiveBuffID"]);
            int gameType = Convert.ToInt32(dictPassiveBuff["SportsType"]);
            byte level = Convert.ToByte(dictPassiveBuff["PassiveBuffLevel"]);

            PassiveBuffManager.Instance.SetMyPassiveBuff(passiveBuffID, gameType, level);
        }
    }

    /// <summary>
    /// Empties the friend map before asking Facebook for friends who have the game installed.
    /// </summary>
    void FacebookFriend()
    {
        m_dictPlatformFriend.Clear();
        FacebookManager.Instance.GetInstalledFriends(FacebookFriendCallback);
    }

    void FacebookFriendCallback(FBResult result)
    {
        // 페이스북 친구 목록을 못 가져오면 치명적인 이슈가 생기지 않는 한 넘어가도록 한다.
        if (result.Error != null)
        {
            NextState();
            return;
        }

        // Fills m_dictPlatformFriend through the ref parameter from the response text.
        FacebookManager.Instance.GetInstalledFriendList(result.Text, ref m_dictPlatformFriend);
        NextState();
    }

    /// <summary>
    /// Sends the UIDs from m_dictPlatformFriend; with no platform friends it sends null rather than
    /// an empty array.
    /// </summary>
    void LoadFriend()
    {
        string[] uidArray = null;
        if (m_dictPlatformFriend.Count > 0)
        {
            uidArray = new string[m_dictPlatformFriend.Count];
            int index = 0;
            foreach (string uid in m_dictPlatformFriend.Keys)
            {
                uidArray[index] = uid;
                index++;
            }
        }

        CSApi.Instance.LoadFriendInfo(uidArray, LoadFriendCompleteCallback);
    }

    /// <summary>
    /// Adds each returned friend to FriendManager, skipping the player's own UID. A failure still
    /// rebuilds the total rank and advances, so a failed friend load does not park the queue.
    /// </summary>
    public void LoadFriendCompleteCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            // 실패해도 일단 팩스북 로그인 친구들의 주간 랭킹 Total 리스트를 구성한다.
            RankManager.Instance.UpdateTotalRank();
            NextState();
            return;
        }

        System.Collections.Generic.Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("FriendsInfo"))
        {
            Dictionary<string, System.Object> dictFriendInfo = (Dictionary<string, System.Object>)dictResponse["FriendsInfo"];

            foreach (KeyValuePair<string, System.Object> kvp in dictFriendInfo)
            {
                Dictionary<string, System.Object> dictFriendInfoOnKey = (Dictionary<string, System.Object>)kvp.Value;

                string uid = kvp.Key;

                if (AccountManager.Instance.LoginInfo.UID == uid)
                {
                    continue;
                }

                int diamond = Convert.ToInt32(dictFriendInfoOnKey["a85"]);
                float stamina = System.Convert.ToSingle(System.Convert.ToDouble(dictFriendInfoOnKey["a12"]));
                float maxStamina = System.Convert.ToSingle(System.Convert.ToDouble(dictFriendInfoOnKey["a13"]));
                bool isReceiveStamina = Convert.ToBoolean(dictFriendInfoOnKey["v04"]);
                float requestStaminaUtcTime = System.Convert.ToSingle(System.Convert.ToDouble(dictFriendInfoOnKey["b95"]));
                bool isReceiveFriend = false;
                bool isGeneralFriend = Convert.ToBoolean(dictFriendInfoOnKey["v14"]);
                string fName = Convert.ToString(dictFriendInfoOnKey["Name"]);
                string profileURL = Convert.ToString(dictFriendInfoOnKey["ProfileURL"]);
                isReceiveFriend = Convert.ToBoolean(dictFriendInfoOnKey["v11"]);
                int supporterAddPerformance = Convert.ToInt32(dictFriendInfoOnKey["b50"]);
                int supporterAddRarity = Convert.ToInt32(dictFriendInfoOnKey["b49"]);
                int supporterAddStatus = Convert.ToInt32(dictFriendInfoOnKey["b51"]);

                FacebookManager.Instance.AddProfileURL(new CommonDefine.ProfileInformation(uid, profileURL));

                FriendInfo facebookFriendInfo = null;
                m_dictPlatformFriend.TryGetValue(uid, out facebookFriendInfo);

                if (facebookFriendInfo != null)
                {
                    // Stamina counts as receivable only when both the server and the Facebook
                    // friend entry allow it; a friend missing from the Facebook map keeps the
                    // server value.
                    isReceiveStamina = facebookFriendInfo.IsReceiveStamina && isReceiveStamina;
                }

                // A request time of zero or less means the server sent none. In that case the time
                // already stored in RequestFriendTime is kept, and it was loaded at the platform login.
                if (requestStaminaUtcTime > 0)
                {
                    RequestFriendTime.Instance.Init(uid, requestStaminaUtcTime);
                }

                GameFriendInfo gameFriendInfo = new GameFriendInfo(uid, fName, profileURL, isReceiveStamina, requestStaminaUtcTime, isReceiveFriend, diamond, stamina, maxStamina, -1, -1, supporterAddPerformance, supporterAddRarity, supporterAddStatus, isGeneralFriend);

                // x03 is required for every friend; each sport adds scores together with the
                // character and equipment shown for that friend.
                List<System.Object> listSports = (List<System.Object>)dictFriendInfoOnKey["x03"];
                foreach (System.Object sportsObject in listSports)
                {
                    Dictionary<string, System.Object> dictSports = (Dictionary<string, System.Object>)sportsObject;

                    CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32(dictSports["SportsType"]);
                    float bestScore = System.Convert.ToSingle(System.Convert.ToDouble(dictSports["a12"]));
                    float weeklyBestScore = System.Convert.ToSingle(System.Convert.ToDouble(dictSports["a13"]));
                    int character = Convert.ToInt32(dictSports["a40"]);
                    int characterLevel = Convert.ToInt32(dictSports["b02"]);
                    int equipment = Convert.ToInt32(dictSports["a49"]);
                    int equipmentLevel = Convert.ToInt32(dictSports["b03"]);

                    gameFriendInfo.SetSportInfo(gameType, bestScore, weeklyBestScore, character, characterLevel, equipment, equipmentLevel);
                }

                FriendManager.Instance.AddGameFriend(uid, gameFriendInfo);
            }
        }

        // 플랫폼 로그인 친구들의 주간 랭킹 Total 리스트를 구성한다.
        RankManager.Instance.UpdateTotalRank();

        NextState();
    }

    void LoadSportsView()
    {
        CSApi.Instance.SportsView(SportViewCallback);
    }

    /// <summary>
    /// Registers each sport's slot in the sports list; failure returns without advancing.
    /// </summary>
    void SportViewCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }
        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("SportsView"))
        {
            List<System.Object> listSportsView = (List<System.Object>)dictResponse["SportsView"];
            foreach (System.Object sportsObject in listSportsView)
            {
                Dictionary<string, System.Object> dictSports = (Dictionary<string, System.Object>)sportsObject;

                CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32(dictSports["SportsType"]);
                int lineType = Convert.ToInt32(dictSports["SportsLineType"]);
                CommonDefine.GameBadgeType badgeType = (CommonDefine.GameBadgeType)Convert.ToInt32(dictSports["SportsBadgeType"]);
                bool isSpecialLine = Convert.ToBoolean(dictSports["IsSpecialArea"]);
                CommonDefine.SportsServiceType serviceType = (CommonDefine.SportsServiceType)Convert.ToInt32(dictSports["SportsServiceType"]);


                // 서버측에 데이터의 칸 번호가 짧아서 DeployRandomIndex번을 서치가 불가능 
                if (lineType >= DeployRandomIndex)
                    lineType++;

                // Example: line types 3 and 15 stay as sent, 16 becomes 17 and 20 becomes 21,
                // leaving slot 16 free for the Random entry added after the loop.
                GameSportManager.Instance.AddSportBaseInfo(gameType, lineType, isSpecialLine, badgeType, serviceType);


            }

            // 무조건 16번으로 지역화.
            GameSportManager.Instance.AddSportBaseInfo(CommonDefine.Game.Random, DeployRandomIndex, false, CommonDefine.GameBadgeType.Popular, CommonDefine.SportsServiceType.Service);
        }

        // Advances whether or not SportsView was present; the Random entry is added only when it
        // was.
        NextState();
    }

    void LoadCollection()
    {
        CSApi.Instance.Collection(CollectionCallback);
    }

    /// <summary>
    /// PictoricalBook is reset only after a successful call, then refilled from CollectionData; a
    /// success without that key leaves it empty.
    /// </summary>
    void CollectionCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }
        PictoricalBook.Instance.Init();
        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("CollectionData"))
        {
            List<System.Object> listResult = (List<System.Object>)dictResponse["CollectionData"];
            foreach (System.Object resultObject in listResult)
            {
                Dictionary<string, System.Object> dictResult = (Dictionary<string, System.Object>)resultObject;

                CommonDefine.CollectionType type = (CommonDefine.CollectionType)Convert.ToInt32(dictResult["CollectionType"]);
                int id = Convert.ToInt32(dictResult["CollectionID"]);
                PictoricalBook.Instance.AddPictorialBook(type, id);
            }

        }

        NextState();
    }

    void LoadFreeList()
    {
        CSApi.Instance.FreeList(FreeListCallback);
    }

    /// <summary>
    /// Maps the four gacha free IDs to their ticket counts and ignores any other FreeID. Only IDs
    /// present in the response are set, so a missing one keeps its earlier count.
    /// </summary>
    void FreeListCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("FreeList"))
        {
            List<System.Object> listResult = (List<System.Object>)dictResponse["FreeList"];
            foreach (System.Object resultObject in listResult)
            {
                Dictionary<string, System.Object> dicGeneralInfo = (Dictionary<string, System.Object>)resultObject;

                CommonDefine.FreeID freeID = (CommonDefine.FreeID)Convert.ToInt32(dicGeneralInfo["FreeID"]);
                int count = Convert.ToInt32(dicGeneralInfo["FreeCount"]);
                if(freeID == CommonDefine.FreeID.GachaEquip)
                {
                    AccountManager.Instance.SetGachaEquipTicket(count);
                }
                else if (freeID == CommonDefine.FreeID.GachaChar)
                {
                    AccountManager.Instance.SetGachaCharTicket(count);
                }
                else if (freeID == CommonDefine.FreeID.GachaGoldEquip)
                {
                    AccountManager.Instance.SetGachaGoldEquipTicket(count);
                }
                else if (freeID == CommonDefine.FreeID.GachaGoldChar)
                {
                    AccountManager.Instance.SetGachaGoldCharTicket(count);
                }
            }
        }
        NextState();
    }

	void ChallengeList()
	{
		CSApi.Instance.ChallengeList(ChallengeListCallback);
	}
	
	/// <summary>
	/// Stamps ChallengeManager with the current UTC time and clears both lists before parsing, so
	/// they hold only this response. Sent challenges (x21) and received ones (x22) use different
	/// keys: b53 versus a54 for the name, and only received ones carry a reply wait time and a
	/// challenge count.
	/// </summary>
	void ChallengeListCallback(bool isSuccess, int errorCode, string responseData)
	{
        if (isSuccess == false)
        {
            return;
        }

        ChallengeManager.Instance.UtcTime = Utility.CurrentUtcTime();
        ChallengeManager.Instance.ClearSendChallenge();
        ChallengeManager.Instance.ClearRecvChallenge();

        Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);
        if (dictResponse.ContainsKey("x21"))
        {
            List<System.Object> listResult = (List<System.Object>)dictResponse["x21"];
            foreach (System.Object resultObject in listResult)
            {
                Dictionary<string, System.Object> dicSendChallengeInfo = (Dictionary<string, System.Object>)resultObject;

                int challengeNo = Convert.ToInt32(dicSendChallengeInfo["b65"]);
                string senderName = Convert.ToString(dicSendChallengeInfo["b53"]);
                CommonDefine.ChallengeState challengeState = (CommonDefine.ChallengeState)Convert.ToInt32(dicSendChallengeInfo["b54"]);
                CommonDefine.Game playGame = (CommonDefine.Game)Convert.ToInt32(dicSendChallengeInfo["SportsType"]);
                int myScore = Convert.ToInt32(dicSendChallengeInfo["b55"]);
                int youScore = Convert.ToInt32(dicSendChallengeInfo["b56"]);
                int expireTime = Convert.ToInt32(dicSendChallengeInfo["a59"]);

                ChallengeManager.Instance.AddSendChallenge(challengeNo, senderName, challengeState, playGame, myScore, youScore, expireTime);
            }
        }
        if (dictResponse.ContainsKey("x22"))
        {
            List<System.Object> listResult = (List<System.Object>)dictResponse["x22"];
            foreach (System.Object resultObject in listResult)
            {
                Dictionary<string, System.Object> dicRecvChallengeInfo = (Dictionary<string, System.Object>)resultObject;

                int challengeNo = Convert.ToInt32(dicRecvChallengeInfo["b65"]);
                string senderName = Convert.ToString(dicRecvChallengeInfo["a54"]);
                CommonDefine.Game playGame = (CommonDefine.Game)Convert.ToInt32(dicRecvChallengeInfo["SportsType"]);
                int myScore = Convert.ToInt32(dicRecvChallengeInfo["b58"]);
                int youScore = Convert.ToInt32(dicRecvChallengeInfo["b59"]);
                int replyAwaitTime = Convert.ToInt32(dicRecvChallengeInfo["b60"]);
                int challengeCount = Convert.ToInt32(dicRecvChallengeInfo["b93"]);
                int expireTime = Convert.ToInt32(dicRecvChallengeInfo["a59"]);

                ChallengeManager.Instance.AddRecvChallenge(challengeNo, senderName, playGame, myScore, youScore, replyAwaitTime, challengeCount, expireTime);
            }
        }
        NextState();
    }

    /// <summary>
    /// Starts the profile load without waiting for it and advances.
    /// </summary>
    void ProfileLoad()
    {
        FacebookManager.Instance.LoadProfile();
        NextState();
    }
    /// <summary>
    /// Requests m_rankBannerUrl, which stays empty unless the version check response had
    /// sref_bannerurl.
    /// </summary>
    void LoadRankEventBanner()
    {
        WWWManager.Instance.LoadWWWAsync(m_rankBannerUrl, LoadRankEventBannerCallback);
    }

    /// <summary>
    /// The banner is optional: the texture is set only on success, and the queue advances either
    /// way.
    /// </summary>
    void LoadRankEventBannerCallback(WWWManager.WWWObject wwwObject)
    {
        if (WWWManager.IsSuccessWWWObject(wwwObject))
        {
            RankManager.Instance.RankBanneTextre = wwwObject.Texture;
        }

        NextState();
    }

    /// <summary>
    /// Collects the product IDs of the Cash shop entries CashShopInfoManager holds at this moment,
    /// in index order, and hands them to InAppManager; a count of 0 passes an empty array.
    /// </summary>
    void InitInApp()
    {
        int count = CashShopInfoManager.Instance.GetShopInfoCnt(CommonDefine.CashShopType.Cash);
        string[] ids = new string[count];
        for (int i = 0; i < count; i++)
        {
            string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, i);
            ids[i] = productId;
        }
        InAppManager.Instance.Init(ids);
    }


    /// <summary>
    /// Subscribes to purchase completion before the first restore attempt so that attempt's result
    /// reaches PurchaseCompleteCallback; InAppRestoreUpdate removes the handler when done.
    /// </summary>
    void InAppRestore()
    {
        InAppManager.PurchaseCompleteEvent += PurchaseCompleteCallback;
        m_isPurchaseRestoring = false;
        PlayInAppRestore();
    }

    /// <summary>
    /// Advances only when no restore is in flight and InAppManager reports no failed validation
    /// data; removing the handler here stops later purchase events from reaching this component's
    /// callback.
    /// </summary>
    void InAppRestoreUpdate()
    {
        if (m_isPurchaseRestoring == false
			&& InAppManager.Instance.isValidationFaileData() == false)
        {
            InAppManager.PurchaseCompleteEvent -= PurchaseCompleteCallback;
            NextState();
        }
    }

    /// <summary>
    /// Applies the new cash total and buy count on success, then clears the in-flight flag and
    /// tries again, so restores run one at a time until no failed data remains. A failed result is
    /// retried the same way.
    /// </summary>
    void PurchaseCompleteCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess)
        {
            Dictionary<string, System.Object> dictResponse = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(responseData);

            int remainCash = Convert.ToInt32(dictResponse["a75"]);
            int refreshBuyCashCount = Convert.ToInt32(dictResponse["b81"]);

            AccountManager.Instance.LoginInfo.ChangeCash(remainCash);
            AccountManager.Instance.LoginInfo.ChangeBuyCashCount(refreshBuyCashCount);
        }

        m_isPurchaseRestoring = false;
        PlayInAppRestore();
    }

    /// <summary>
    /// Starts one restore with the account's platform token and UID and marks it in flight; when
    /// there is nothing left to validate it does nothing and the flag stays false.
    /// </summary>
    void PlayInAppRestore()
    {
		if(InAppManager.Instance.isValidationFaileData() == true)
        {
            InAppManager.Instance.RestoreConsumProduct(AccountManager.Instance.LoginInfo.PlatformTOKEN, AccountManager.Instance.LoginInfo.UID);
            m_isPurchaseRestoring = true;
        }
    }


    /// <summary>
    /// OK action of the maintenance popup.
    /// </summary>
    void EndGame()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Closes the title panel; nothing here calls NextState, so this step stays current.
    /// </summary>
    void StartMainMenu()
    {
        uiPopupPanelTitle.Out();
    }

    /// <summary>
    /// Login button: only flags the click for FacebookLoginUpdate. Guest button: marks the session
    /// as guest, closes the Facebook popup if it is shown and jumps three entries ahead.
    /// </summary>
    public void OnClickFunction(GameObject go)
    {
        if (go == loginButton)
        {
            m_isLoginButtonDown = true;
        }
        else if (go == guestLoginButton)
        {
            isGuestLogin = true;
            if (uiPopupPanelFaceBookLogin._activeSelf)
            {
                uiPopupPanelFaceBookLogin.Out();
            }
            // With FacebookLogin current this lands on VersionCheckStart, which sends a Guest
            // version check at once.
            NextStateCount(3);
        }

    }

    /// <summary>
    /// True only after NextState or NextStateCount has found the queue empty; it is false before
    /// Start and while StartMainMenu is the current step.
    /// </summary>
    public bool IsStateDone
    {
        get { return m_currentStateInfo == null && m_qStates.Count == 0; }
    }
}
