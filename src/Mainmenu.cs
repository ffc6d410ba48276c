/*
 * Runs the main menu as a chain of panels: Rank, then Sports, then Character, then Item. Each menu
 * has a PanelSet holding its main panel, a back panel and the menu that Back returns to. Button
 * clicks and the hardware back button go through OnClick and StartBackPanel into StartPanel.
 * StartPanel swaps the panels, and while any popup is open it stores the request so Update can
 * replay it once the popup level is back to zero. Start opens the entry menu that other code chose
 * through a static, then queues one-off popups. Starting a game asks the server through CSApi, and
 * on success the response updates several managers before the scene changes.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class Mainmenu : MonoBehaviour
{
	public GameObject btnTournament;
	public GameObject btnConsumerItemStart;
	public GameObject btnGameStart;
	public GameObject btnConsumerItemStartChallenge;
	public GameObject btnGameStartChallenge;
	public GameObject btnTriathlonStart;
	public GameObject btnBack;
	public GameObject[] btnBonusStartGame;
	public GameObject[] btnBonusRelayGame;
	public GameObject[] btnBonusGet;
	public UIPopupPanelRank uiPopupPanelRank;
	public UIPopupPanelSportSelect uiPopupPanelSportSelect;
	public UIPopupPanelCharacterReady uiPopupPanelCharacterReady;
	public UIPopupPanel uiPopupPanelItemSelect;
	public UIPopupPanel uiPopupPanelBack;
	public UIPopupPanel uiPopupPanelDailyReward;
	public UIPopupPanel uiPopupPanelLastWeekRank;
	public UIPopupPanel uiPopupPanelLastWeekRank2;
	public UIPopupPanel uiPopupPanelHotDeal;
	public UIPopupPanel uiPopupPanelHotDealFirst;
	public UIPopupPanelShopHotDealPassive uiPopupPanelHotDealPassive;
	public UIPopupPanelStaminaDetail uiPopupPanelStaminaDetail;
	public UIPopupPanel uiPopupPanelInvite;
	public UIPopupPanel uiPopupPanelFirstLogin;
	public UIPopupPanelTrainingConfirm uiPopupPanelTrainingConfirm;
	public UIPopupPanelBandRankRewardList uiPopupPanelBandRewardList;

	public UIPopupPanel uiPopupPanelTopMenu;
	public UIPopupPanel uiPopupPanelTopBottom;
	public UIPopupPanel uiPopupPanelMsgBoxQuit;
	public UIPopupPanel uiPopupPanelEyecatch;

	public AudioClip changeMenuTypeAudioClip;
	public AudioClip[] changeSportAudioClips;

	public BGAPlayer bgaPlayer;

	public enum MenuType
	{
		None,
		Rank,
		Sports,
		Character,
		Item,
	}

	delegate void StateFunction();

	/// <summary>
	/// Holds the main panel shown for one menu, the panel played alongside it, and the menu that
	/// StartBackPanel opens from here.
	/// </summary>
	class PanelSet
	{
		public UIPopupPanel mainPanel;
		public UIPopupPanel backPanel;
		public MenuType backMenuType;

		public PanelSet(UIPopupPanel _mainPanel, UIPopupPanel _backPanel, MenuType _backMenuType)
		{
			mainPanel = _mainPanel;
			backPanel = _backPanel;
			backMenuType = _backMenuType;
		}
	}

	class StateInfo
	{
		public StateFunction startFunction;
		public StateFunction updateFunction;

		public StateInfo(StateFunction _startFunction, StateFunction _updateFunction)
		{
			startFunction = _startFunction;
			updateFunction = _updateFunction;
		}
	}

	MenuType m_menuType;
	Dictionary<MenuType, PanelSet> m_dictPanelSet = new Dictionary<MenuType, PanelSet>();

	PanelSet m_currentPanelSet;
	/// <summary>
	/// Holds a menu switch that arrived while a popup was open, with None meaning nothing is
	/// pending. UpdateReserveMenu consumes it together with m_isReserveMenuBack.
	/// </summary>
	MenuType m_reserveMenuType;
	bool m_isReserveMenuBack;

	/// <summary>
	/// These are static, so they keep their values when this object is recreated on a scene reload.
	/// The first-login popup and the review prompt therefore show at most once per process.
	/// </summary>
	static bool m_isFirstPopup = false;
	static bool m_isCheckReview = false;
	/// <summary>
	/// Other code writes this through NextMenuType before the menu loads. Start reads it once and
	/// resets it to None, so the next load defaults to Rank.
	/// </summary>
	static MenuType m_nextMenuType = MenuType.None;
	/// <summary>
	/// Keeps the raw value Start received, including None, before None is turned into Rank.
	/// </summary>
	static MenuType m_lastInMenuType;
	public static MenuType LastInMenuType
	{
		get { return m_lastInMenuType; }
	}
	public static MenuType NextMenuType
	{
		set { m_nextMenuType = value; }
	}

	/// <summary>
	/// Every button shares one OnClick handler, which tells them apart by reference comparison.
	/// </summary>
	void Awake()
	{
		// 콜백함수 설정.
		UIEventListener.Get(btnTournament).onClick += OnClick;
		UIEventListener.Get(btnConsumerItemStart).onClick += OnClick;
		UIEventListener.Get(btnConsumerItemStartChallenge).onClick += OnClick;
		UIEventListener.Get(btnGameStart).onClick += OnClick;
		UIEventListener.Get(btnGameStartChallenge).onClick += OnClick;
		UIEventListener.Get(btnTriathlonStart).onClick += OnClick;
		UIEventListener.Get(btnBack).onClick += OnClick;
		for(int i = 0 ; i < btnBonusStartGame.Length ; ++i)
		{
			UIEventListener.Get(btnBonusStartGame[i]).onClick += OnClick;
			btnBonusStartGame[i].SetActive(false);
		}
		for (int i = 0; i < btnBonusRelayGame.Length; ++i)
		{
			UIEventListener.Get(btnBonusRelayGame[i]).onClick += OnClick;
			btnBonusRelayGame[i].SetActive(false);
		}
		for (int i = 0; i < btnBonusGet.Length; ++i)
		{
			UIEventListener.Get(btnBonusGet[i]).onClick += OnClick;
			btnBonusGet[i].SetActive(false);
		}

		InitPanelSet();

		uiPopupPanelRank.SetStartFunc(new UIPopupPanelRank.OnChallengeStart(StartChallengeGame));
		uiPopupPanelRank.SetReStartFunc(new UIPopupPanelRank.OnChallengeReStart(PlayReChallenge));
		uiPopupPanelSportSelect.SetSelectGameFunc(new UIPopupPanelSportSelect.OnSelectGame(SelectGame));

		// UpdateBgaPlayer turns this back on in the first Update, so it starts only after Start
		// has opened the first panel.
		bgaPlayer.enabled = false;
	}

	void Start()
	{
		// For example, if NextMenuType was set to Character, Character opens; if it was left
		// unset, None becomes Rank.
		MenuType nextMenuType = m_nextMenuType;
		m_lastInMenuType = nextMenuType;

		if (nextMenuType == MenuType.None)
		{
			nextMenuType = MenuType.Rank;
		}

		GameData.Instance.InitGameMode();
		StartPanel(nextMenuType);

		// The first panel is opened before any popup. If a popup opened first, CurrentLevel would
		// be above zero and StartPanel would only store the request.
		PlayMainMenuPopup();

		m_nextMenuType = MenuType.None;
	}

	void Update()
	{
		// Back acts here only when no popup is open and input is not blocked. Open popups handle
		// the back key themselves in their own OnUpdate.
		if (InputHelper.IsPressedBackButton && !UIPopupPanelManager.IsActiveInputDefence && UIPopupPanelManager.CurrentLevel == 0)
		{
			StartBackPanel();
		}

		UpdateReserveMenu();
		UpdateBgaPlayer();
		UpdateCharacterReadyButton();
		UpdateItemSelectButton();

		// The daily reward waits until the last-week rank popup has been created and is hidden, or
		// is not needed at all. PlayDailyReward itself returns early once the reward is shown.
		if (this.uiPopupPanelLastWeekRank.IsCreated == true || AccountManager.Instance.IsViewLastWeekRank == false)
		{
			if (this.uiPopupPanelLastWeekRank._activeSelf == false)
			{
				PlayDailyReward();
			}
		}
	}

	void InitPanelSet()
	{
		// Clear first, because Dictionary.Add throws on a duplicate key if this runs twice.
		m_dictPanelSet.Clear();

		// Rank's back target is None, which StartBackPanel never opens; Back on Rank offers to
		// quit instead. All four sets share uiPopupPanelBack.
		m_dictPanelSet.Add(MenuType.Rank, new PanelSet(uiPopupPanelRank, uiPopupPanelBack, MenuType.None));
		m_dictPanelSet.Add(MenuType.Sports, new PanelSet(uiPopupPanelSportSelect, uiPopupPanelBack, MenuType.Rank));
		m_dictPanelSet.Add(MenuType.Character, new PanelSet(uiPopupPanelCharacterReady, uiPopupPanelBack, MenuType.Sports));
		m_dictPanelSet.Add(MenuType.Item, new PanelSet(uiPopupPanelItemSelect, uiPopupPanelBack, MenuType.Character));
	}

	void UpdateReserveMenu()
	{
		// Runs only at popup level 0, so StartPanel plays the stored menu instead of storing it
		// again.
		if (m_reserveMenuType != MenuType.None && UIPopupPanelManager.CurrentLevel == 0)
		{
			StartPanel(m_reserveMenuType, m_isReserveMenuBack);
			m_reserveMenuType = MenuType.None;
			m_isReserveMenuBack = false;
		}
	}

	void UpdateBgaPlayer()
	{
		if (!bgaPlayer.enabled)
		{
			bgaPlayer.enabled = true;
		}
	}

	/// <summary>
	/// Each frame while the panel is visible, shows the start button that matches the game mode.
	/// SetActive is called only when the state differs, and any other mode leaves both buttons as
	/// they are.
	/// </summary>
	void UpdateCharacterReadyButton()
	{
		if (!uiPopupPanelCharacterReady._activeSelf)
		{
			return;
		}

		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Default)
		{
			if (!btnConsumerItemStart.activeSelf) btnConsumerItemStart.SetActive(true);
			if (btnConsumerItemStartChallenge.activeSelf) btnConsumerItemStartChallenge.SetActive(false);
		}
		else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
		{
			if (btnConsumerItemStart.activeSelf) btnConsumerItemStart.SetActive(false);
			if (!btnConsumerItemStartChallenge.activeSelf) btnConsumerItemStartChallenge.SetActive(true);
		}
	}

	void UpdateItemSelectButton()
	{
		if (!uiPopupPanelItemSelect._activeSelf)
		{
			return;
		}

		if (GameData.Instance.CurrentGameMode == GameData.GameMode.Default)
		{
			if (!btnGameStart.activeSelf) btnGameStart.SetActive(true);
			if (btnGameStartChallenge.activeSelf) btnGameStartChallenge.SetActive(false);
		}
		else if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
		{
			if (btnGameStart.activeSelf) btnGameStart.SetActive(false);
			if (!btnGameStartChallenge.activeSelf) btnGameStartChallenge.SetActive(true);
		}
	}

	void StartChallengeGame(CommonDefine.Game game)
	{
		PlayGameMode(GameData.GameMode.Challenge, game);
	}

	void PlayReChallenge()
	{
		// Without challenge info the game is None, so PlayGameMode falls back to the Sports list
		// with Baseball preselected.
		CommonDefine.Game game = ChallengeManager.Instance.IsChallengeInfo ? ChallengeManager.Instance.SelectChallengeGame : CommonDefine.Game.None;

		StartChallengeGame(game);
	}

	/// <summary>
	/// After the prompt is shown once, the static flag blocks it for the rest of the process.
	/// </summary>
	void PlayWriteReview()
	{
		if (m_isCheckReview)
		{
			return;
		}

		// 3, 6, 9 마다...만 플레이합니다.
		if (GameData.Instance.PlayGameCount != 0 && GameData.Instance.PlayGameCount % 3 == 0
		    && AccountManager.Instance.LoginInfo.Level >= CommonDefine.writereview_level && !AccountManager.Instance.IsWriteReview)
		{
			MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_WriteReview"), WriteReviewOk, null);

			m_isCheckReview = true;
		}
	}

	void PlayLastWeekRank()
	{
		if (AccountManager.Instance.IsViewLastWeekRank)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelLastWeekRank);
		}
	}

	void PlayDailyReward()
	{
		if (AccountManager.Instance.IsShowDailyReward == false || this.uiPopupPanelDailyReward.IsCreated == true)
		{
			return;
		}

		// The show flag is cleared before the popup opens, so the next Update's call returns at
		// the first check.
		AccountManager.Instance.SetDailyReward(false, AccountManager.Instance.DailyRewardAttendanceCnt);
		UIPopupPanelManager.PlayPopup(uiPopupPanelDailyReward);
	}

	void PlayShopHotDeal()
	{
		// A Non_Bu deal shows uiPopupPanelHotDealFirst. None and Passive deals clear the pending
		// info without a popup, and any other type shows uiPopupPanelHotDeal.
		if (CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal)
		{
			if (CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType == CommonDefine.HotDealType.Non_Bu)
			{
				UIPopupPanelManager.PlayPopup(uiPopupPanelHotDealFirst);
			}
			else if (CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType == CommonDefine.HotDealType.None
			         || CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType == CommonDefine.HotDealType.Passive)
			{
				CashShopInfoManager.Instance.ClearHotDealInfo();
			}
			else
			{
				UIPopupPanelManager.PlayPopup(uiPopupPanelHotDeal);
			}
		}
	}

	void PlayFirstLogin()
	{
		if (AccountManager.Instance.LoginInfo.IsFirstLogin && GameData.Instance.PlayGameCount == 0)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelFirstLogin);
		}
	}

	void PlayBandRankRewardList()
	{
		UIPopupPanelManager.PlayPopup(uiPopupPanelBandRewardList);
	}

	void PlayMainMenuPopup()
	{
		if (m_isFirstPopup == false)
		{
			m_isFirstPopup = true;
			PlayFirstLogin();
		}

		PlayShopHotDeal();
		PlayWriteReview();
		PlayLastWeekRank();
	}

	void SelectGame(CommonDefine.Game game)
	{
		// Picking the game already shown on Character does nothing: no sound plays and the panel
		// is not restarted.
		if (m_menuType == MenuType.Character && game == GameData.Instance.CurrentGame)
		{
			return;
		}

		GameData.Instance.CurrentGame = game;
		int index = (int)game;
		// Game values past the end of the clip array switch games silently instead of indexing out
		// of range.
		if (index < changeSportAudioClips.Length)
		{
			AudioManager.Instance.PlayAudioClip(changeSportAudioClips[index]);
		}
		StartPanel(MenuType.Character);
	}

	void ConsumerItemStart()
	{
		// If the current character or equipment is in training, the confirm popup replaces the
		// step to Item.
		if (IsTraining())
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelTrainingConfirm);
		}
		else
		{
			StartPanel(MenuType.Item);
			uiPopupPanelCharacterReady.Out();
		}
	}

	void PlayGame()
	{
		// The result arrives later in PlayGameCallback.
		CSApi.Instance.StartGame(GameData.Instance.CurrentGame, PlayGameCallback);
	}
	void PlayTriathlon()
	{
		TriathlonManager.Instance.NextGame();
	}

	void OnClick(GameObject btn)
	{
		if(btn == btnTournament)
		{
			PlayGameMode(GameData.GameMode.Default, CommonDefine.Game.None);
		}
		else if (btn == btnConsumerItemStart || btn == btnConsumerItemStartChallenge)
		{
			ConsumerItemStart();
		}
		else if(btn == btnGameStart || btn == btnGameStartChallenge)
		{
			PlayGame();
		}
		else if (btn == btnTriathlonStart)
		{
			MessageBoxManager.Instance.PlayOkCancelPopup(Localization.instance.Get("MessageBox_Start_Triathlon"), PlayTriathlon, null);
		}
		else if (btn == btnBack)
		{
			StartBackPanel();
		}
	}

	void StartPanel(MenuType type)
	{
		StartPanel(type, false);
	}

	/// <summary>
	/// isBack picks the reverse transitions: BackOut and PlayBack instead of Out and Play.
	/// </summary>
	void StartPanel(MenuType type, bool isBack)
	{
		// 팝업이 열려 있을 때는 팝업이 닫힐 때 메뉴를 연다.
		if (UIPopupPanelManager.CurrentLevel > 0)
		{
			m_reserveMenuType = type;
			m_isReserveMenuBack = isBack;

			return;
		}

		// Panels played together with the new main panel. The very first call adds the top menu
		// and the bottom bar.
		List<UIPopupPanel> commonPanels = new List<UIPopupPanel>();

		if (m_currentPanelSet == null)
		{
			commonPanels.Add(uiPopupPanelTopMenu);
			commonPanels.Add(uiPopupPanelTopBottom);
		}
		else
		{
			if (isBack)
			{
				m_currentPanelSet.mainPanel.BackOut(true);
			}
			else
			{
				m_currentPanelSet.mainPanel.Out(true);
			}
		}

		// For a type without a PanelSet, such as None, the current main panel has already been
		// sent out at this point. m_currentPanelSet and m_menuType keep their old values.
		if (!m_dictPanelSet.ContainsKey(type))
		{
			return;
		}

		PanelSet ps = m_dictPanelSet[type];

		// The back panel is replayed on the first call, when a different non-null back panel is
		// needed, or when moving forward into Character. For example, Sports→Character forward
		// replays it, while Item→Character going back does not.
		if (m_currentPanelSet == null || (m_currentPanelSet.backPanel != ps.backPanel && ps.backPanel != null)
		    || (type == MenuType.Character && !isBack))
		{
			commonPanels.Add(ps.backPanel);

			if (m_currentPanelSet != null)
			{
				if (isBack)
				{
					m_currentPanelSet.backPanel.BackOut(true);
				}
				else
				{
					m_currentPanelSet.backPanel.Out(true);
				}
			}
		}

		if (isBack)
		{
			UIPopupPanelManager.PlayBack(ps.mainPanel, commonPanels.ToArray());
		}
		else
		{
			UIPopupPanelManager.Play(ps.mainPanel, commonPanels.ToArray());
		}

		// No switch sound plays for the very first panel.
		if (m_currentPanelSet != null)
		{
			AudioManager.Instance.PlayAudioClip(changeMenuTypeAudioClip);
		}

		// m_menuType still holds the previous menu here. That is why it and m_currentPanelSet are
		// assigned only at the end.
		if (!isBack && m_currentPanelSet != null && type == MenuType.Character)
		{
			uiPopupPanelEyecatch.In();
		}
		else if (m_menuType == MenuType.Character)
		{
			if (type == MenuType.Sports || type == MenuType.Rank)
			{
				uiPopupPanelEyecatch.BackIn();
			}
		}

		m_currentPanelSet = ps;
		m_menuType = type;
	}

	void StartBackPanel()
	{
		if (m_currentPanelSet == null)
		{
			return;
		}

		// On Rank, which is the root menu, Back offers to quit.
		if (m_menuType == MenuType.None || m_menuType == MenuType.Rank)
		{
			PlayExitGame();
		}
		else if (m_menuType == MenuType.Character && GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge && ChallengeManager.Instance.IsChallengeInfo)
		{
			StartPanel(MenuType.Rank, true);
		}
		else
		{
			StartPanel(m_currentPanelSet.backMenuType, true);
		}
	}

	void PlayGameMode(GameData.GameMode gameMode, CommonDefine.Game game)
	{
		ChangeGameMode(gameMode);

		// None opens the Sports list with Baseball preselected. A given game goes straight to
		// Character through SelectGame.
		if (game == CommonDefine.Game.None)
		{
			GameData.Instance.CurrentGame = CommonDefine.Game.Baseball;
			StartPanel(MenuType.Sports);
		}
		else
		{
			SelectGame(game);
		}
	}

	void PlayExitGame()
	{
		UIPopupPanelManager.PlayPopup(uiPopupPanelMsgBoxQuit);
	}

	void StartPanelRank()
	{
		StartPanel(MenuType.Rank, true);
	}

	void WriteReviewOk()
	{
		CSApi.Instance.Review(ReviewCallback);
		Application.OpenURL("market://details?id=com.example.sportsapp");
	}

	void PlayGameCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			// A stamina shortage opens the stamina panel, and the three challenge errors show a
			// message, then return to Rank with the back transition. Any other code is ignored,
			// and the menu stays where it is.
			switch (errorCode)
			{
				case (int)DaltaRio.eErrorCode.LackStamina:
				{
					UIPopupPanelManager.PlayPopup(uiPopupPanelStaminaDetail);
					break;
				}
				case (int)DaltaRio.eErrorCode.DailyRequestOver:
				{
					MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_DailyRequestOver"), StartPanelRank);
					break;
				}
				case (int)DaltaRio.eErrorCode.AlreadyChallenging:
				{
					MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_AlreadyChallenging"), StartPanelRank);
					break;
				}
				case (int)DaltaRio.eErrorCode.RequestOutLimit:
				{
					MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Challenge_RequestOutLimit"), StartPanelRank);
					break;
				}
				default:
				{
					// 알 수 없는 에러.
					break;
				}
			}

			return;
		}

		// The fields are read with the dictionary indexer, which throws if a key is absent. Only
		// the challenge key is checked first, and it defaults to -1.
		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(responseData);
		int gameNo = System.Convert.ToInt32(data["b33"]);
		int currentStamina = System.Convert.ToInt32(data["a07"]);
		float staminaRecoveryTime = (float)System.Convert.ToDouble(data["a08"]);
		AccountManager.Instance.LoginInfo.ChangeStaminaTime(currentStamina, staminaRecoveryTime);
		SuperItemManager.Instance.PlayGame();
		EquipmentManager.Instance.PlayGame(GameData.Instance.CurrentGame);
		int currentEquipSeq = System.Convert.ToInt32(data["a38"]);
		int equipmentDurability = System.Convert.ToInt32(data["a50"]);
		Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
		// The durability goes to the equipment the manager returns before ChangeCurrentEquipment
		// switches to the server's sequence.
		if (equipment != null) { equipment.SetDurability(equipmentDurability); }
		EquipmentManager.Instance.ChangeCurrentEquipment(GameData.Instance.CurrentGame, currentEquipSeq);
		int coolTime = System.Convert.ToInt32(data["a35"]);
		// Gives an absolute time on TimeHelper's clock. For example, a clock of 100 plus a cool
		// time of 30 gives 130.
		float requredTime = TimeHelper.realtimeSinceStartup + coolTime;

		// 응원단 관련
		CommonDefine.SupporterType supporterType = (CommonDefine.SupporterType)System.Convert.ToInt32(data["a98"]);
		string friendUID = System.Convert.ToString(data["a97"]);
		if (supporterType == CommonDefine.SupporterType.Friend)
		{
			SupporterManager.Instance.PlayGameWithFriend(GameData.Instance.CurrentGame, friendUID, requredTime);
		}
		else
		{
			SupporterManager.Instance.PlayGame(GameData.Instance.CurrentGame, requredTime);
		}

		GameCharacterManager.Instance.PlayGame(GameData.Instance.CurrentGame);
		GameData.Instance.PlayGame(gameNo);

		int challengeKey = -1;
		if (data.ContainsKey("b94"))
		{
			challengeKey = System.Convert.ToInt32(data["b94"]);
		}
		ChallengeManager.Instance.PlayChallengeGame(GameData.Instance.CurrentGame, challengeKey);

		GoogleAnalyticsManager.Instance.StartGame();

		// The scene changes last, after every manager has taken its part of the response.
		SceneManager.Instance.ChangeGameSceneAsync();
	}

	void ReviewCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(responseData);
		// The server's cash value replaces the stored amount; it is not added to it.
		int cash = System.Convert.ToInt32(data["a75"]);
		AccountManager.Instance.LoginInfo.ChangeCash(cash);
		
		MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_WriteReview_End"));
	}

	void ChangeGameMode(GameData.GameMode gameMode)
	{
		GameData.Instance.ChangeGameMode(gameMode);
	}

	/// <summary>
	/// Returns true if either the current game's character or its equipment has a training entry,
	/// and checks the character first.
	/// </summary>
	bool IsTraining()
	{
		int currentCharacterID = GameCharacterManager.Instance.GetCurrentCharacterID(GameData.Instance.CurrentGame);
		TrainingInfo characterTrainingInfo = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(currentCharacterID);
		if (characterTrainingInfo != null)
		{
			return true;
		}

		int currentEquipmentID = EquipmentManager.Instance.GetCurrentEquipmentID(GameData.Instance.CurrentGame);
		TrainingInfo equipmentTrainingInfo = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(currentEquipmentID);
		if (equipmentTrainingInfo != null)
		{
			return true;
		}

		return false;
	}
}
