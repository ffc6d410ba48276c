using UnityEngine;

/// <summary>
/// The main menu scene: the menu's panels (Rank, Sports, Character, Item), the navigation bar, the
/// shop entry and the popups the menu opens. The engine fills the rest of the inspector fields.
/// </summary>
public static partial class SceneTable
{
	static void BuildMainmenu()
	{
		Popups();

		Mainmenu menu = Root<Mainmenu>("Mainmenu");
		menu.uiPopupPanelRank = MenuPanel<UIPopupPanelRank>(menu, "uiPopupPanelRank");
		menu.uiPopupPanelSportSelect = SportSelect(menu);
		menu.uiPopupPanelCharacterReady = MenuPanel<UIPopupPanelCharacterReady>(menu, "uiPopupPanelCharacterReady");
		RosterContents(menu.uiPopupPanelCharacterReady);
		menu.uiPopupPanelItemSelect = MenuPanel<UIPopupPanel>(menu, "uiPopupPanelItemSelect");
		// The navigation bar is the top menu; the character the player holds for the sport stands behind every screen.
		UIPopupPanelNavi navi = MenuPanel<UIPopupPanelNavi>(menu, "uiPopupPanelNavi");
		navi.uiPopupPanelGachas = GachaPopups(menu.uiPopupPanelCharacterReady.uiPopupPanelContentsSelect);
		menu.uiPopupPanelTopMenu = navi;
		menu.uiPopupPanelBack = MenuPanel<UIPopupPanelPlayerManager3D>(menu, "uiPopupPanelPlayerManager3D");
		// The sport's flag comes in as the eyecatch on the way to the ready screen; one texture slot a sport.
		UIPopupPanelCharacterReadyFlag flag = MenuPanel<UIPopupPanelCharacterReadyFlag>(menu, "uiPopupPanelCharacterReadyFlag");
		flag.sportsTexture = new Texture2D[(int)CommonDefine.Game.Game_Count];
		menu.uiPopupPanelEyecatch = flag;

		// Each button lives on the panel that shows it, so it can be clicked only while that panel is up.
		menu.btnTournament = Child("btnTournament", menu.uiPopupPanelRank.transform, Vector3.zero);
		menu.btnTriathlonStart = Child("btnTriathlonStart", menu.uiPopupPanelRank.transform, Vector3.zero);
		menu.btnConsumerItemStart = Child("btnConsumerItemStart", menu.uiPopupPanelCharacterReady.transform, Vector3.zero);
		menu.btnConsumerItemStartChallenge = Child("btnConsumerItemStartChallenge", menu.uiPopupPanelCharacterReady.transform, Vector3.zero);
		menu.btnGameStart = Child("btnGameStart", menu.uiPopupPanelItemSelect.transform, Vector3.zero);
		menu.btnGameStartChallenge = Child("btnGameStartChallenge", menu.uiPopupPanelItemSelect.transform, Vector3.zero);
		menu.btnBack = Child("btnBack", menu.uiPopupPanelBack.transform, Vector3.zero);

		// The menu's entry popups and the stamina popup close with their own close button.
		menu.uiPopupPanelMsgBoxQuit = MenuPanel<UIPopupPanelMsgBoxQuit>(menu, "uiPopupPanelMsgBoxQuit");
		menu.uiPopupPanelDailyReward = DailyReward(menu);
		menu.uiPopupPanelFirstLogin = Closable(MenuPanel<UIPopupPanel>(menu, "uiPopupPanelFirstLogin"));
		menu.uiPopupPanelLastWeekRank = Closable(MenuPanel<UIPopupPanel>(menu, "uiPopupPanelLastWeekRank"));
		menu.uiPopupPanelStaminaDetail = Closable(MenuPanel<UIPopupPanelStaminaDetail>(menu, "uiPopupPanelStaminaDetail"));
		Shop(menu);
		SocialPopups(menu);
		ChallengePopups(menu);
	}

	/// <summary>
	/// The daily reward popup: a day slot (Day1, Day2...) a day of the attendance cycle the server sends (the stand-in's
	/// three days), each with its reward label and today's mark.
	/// </summary>
	static UIPopupPanelDailyReward DailyReward(Mainmenu menu)
	{
		const int days = 3;
		UIPopupPanelDailyReward dailyReward = Closable(MenuPanel<UIPopupPanelDailyReward>(menu, "uiPopupPanelDailyReward"));
		dailyReward.labelRewards = new UILabel[days];
		dailyReward.objTodays = new GameObject[days];
		for (int i = 0; i < days; i++)
		{
			Transform day = Child("Day" + (i + 1), dailyReward.transform, Vector3.zero).transform;
			dailyReward.labelRewards[i] = Child("labelReward", day, Vector3.zero).AddComponent<UILabel>();
			dailyReward.objTodays[i] = Child("objToday", day, Vector3.zero);
		}
		return dailyReward;
	}

	static T Closable<T>(T popup) where T : UIPopupPanel
	{
		Child("btnClose", popup.transform, Vector3.zero).AddComponent<UIPopupPanelOutFromButton>().outPopupPanel = popup;
		return popup;
	}

	static T MenuPanel<T>(Mainmenu menu, string name) where T : Component
	{
		T panel = new GameObject(name).AddComponent<T>();
		panel.transform.parent = menu.transform;
		return panel;
	}

	/// <summary>
	/// The sport list: its row template holds two sport buttons (SportButton0 and SportButton1) that report to the list.
	/// </summary>
	static UIPopupPanelSportSelect SportSelect(Mainmenu menu)
	{
		UIPopupPanelSportSelect sportSelect = MenuPanel<UIPopupPanelSportSelect>(menu, "uiPopupPanelSportSelect");
		GameObject row = Child("gameOriginObject", sportSelect.transform, Vector3.zero);
		SportSelectSportSlot slot = row.AddComponent<SportSelectSportSlot>();
		slot.sportSelectButton = new SportSelectSportButton[2];
		for (int i = 0; i < slot.sportSelectButton.Length; i++)
		{
			slot.sportSelectButton[i] = Child("SportButton" + i, row.transform, Vector3.zero).AddComponent<SportSelectSportButton>();
			slot.sportSelectButton[i].uiPopupPanelSportSelect = sportSelect;
		}
		sportSelect.gameOriginObject = row;
		return sportSelect;
	}
}
