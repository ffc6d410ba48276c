/*
 * Drives the main menu through its UI against the in-process game server, checking panels shown,
 * server account state and the loaded scene. Login starts each test and fills stamina on both
 * sides. Click, ChooseSport and ToItemPanel build on one another to reach deeper panels. Game time
 * passes only through EngineHost.Frame, RunFor and RunUntil, so each click is followed by enough
 * run time for its panel change to finish before the asserts.
 */
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Server account id that the tests read and change right after logging in.
	/// </summary>
	const string Uid = "100000000000100";

	/// <summary>
	/// The main menu of a fresh stand-in account with full stamina, its entry popups closed.
	/// </summary>
	static string Login(bool closePopups = true, string data = null)
	{
		// LogIn returns the data location it used; Login hands it back so a second login can reuse
		// the same saved files, as the option test does.
		data = TestGame.LogIn(data);
		Account account = TestGame.Server.State.GetAccount(Uid);
		// Stamina is set on the server account and then copied into the client's LoginInfo,
		// because the client keeps its own count; GameStartSpendsStaminaAndLoadsTheGame checks
		// both.
		account.Stamina = account.MaxStamina;
		AccountManager.Instance.LoginInfo.ChangeStamina(account.Stamina);
		// One second lets the menu and its entry popups come up before the loop below looks at the
		// popup level.
		EngineHost.RunFor(1f);
		// Each close lowers CurrentLevel until it reaches 0. A popup with neither button makes
		// Click fail on the null Find result.
		while (closePopups && UIPopupPanelManager.CurrentLevel > 0)
		{
			Click(GameObject.Find("btnClose") != null ? "btnClose" : "btnCancel");
			EngineHost.RunFor(0.5f);
		}
		return data;
	}

	static void Click(string name)
	{
		// GameObject.Find sees only active objects and accepts hierarchy paths such as
		// "gachaSlot/btnBuy", so clicking a hidden button throws here. The extra frame lets the
		// OnClick handler's changes land before the caller checks them.
		GameObject.Find(name).SendMessage("OnClick");
		EngineHost.Frame();
	}

	static bool Shown(string panel)
	{
		GameObject go = GameObject.Find(panel);
		// activeInHierarchy is also false when a parent is inactive, so a panel under a hidden
		// parent counts as not shown.
		return go != null && go.activeInHierarchy;
	}

	static SportSelectSportButton SportButton(CommonDefine.Game game)
	{
		// First throws when no active tile has that sport, for example Soccer, which is not
		// listed.
		return Object.FindObjectsOfType(typeof(SportSelectSportButton)).Cast<SportSelectSportButton>().First(b => b.gameObject.activeInHierarchy && b.GameType == game);
	}

	static void ChooseSport(CommonDefine.Game game)
	{
		// Each step gets half a second so the panel transition completes before the next Find.
		Click("btnTournament");
		EngineHost.RunFor(0.5f);
		SportButton(game).gameObject.SendMessage("OnClick");
		EngineHost.RunFor(0.5f);
	}

	/// <summary>To the Item panel: the empty-equipment question is answered Cancel.</summary>
	static void ToItemPanel(CommonDefine.Game game)
	{
		ChooseSport(game);
		// The question appears only sometimes, so Cancel is pressed only when the box is up.
		if (Shown("uiPopupPanelMessageBox")) Click("btnCancel");
		Click("btnConsumerItemStart");
		EngineHost.RunFor(0.5f);
	}

	[Fact]
	public void PanelsChangeOnTheirButtonsAndBack()
	{
		Login();
		Assert.True(Shown("uiPopupPanelRank"));
		Assert.True(Shown("uiPopupPanelNavi"));

		Click("btnTournament");
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelSportSelect"));
		Assert.False(Shown("uiPopupPanelRank"));

		SportButton(CommonDefine.Game.Tennis).gameObject.SendMessage("OnClick");
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelCharacterReady"));
		Assert.Equal(CommonDefine.Game.Tennis, GameData.Instance.CurrentGame);
		Assert.Equal("Tennis", GameObject.Find("labelSportName").GetComponent<UILabel>().text);

		// Any message box is dismissed first, as in ToItemPanel, before going back.
		if (Shown("uiPopupPanelMessageBox")) Click("btnCancel");
		Click("btnBack");
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelSportSelect"));

		// Escape from sport select goes back to the main menu, where the rank panel shows again.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelRank"));
		// ExceptionCount counts engine exceptions raised during the run; zero means no handler
		// failed along the path.
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void GameStartSpendsStaminaAndLoadsTheGame()
	{
		Login();
		// The server's count is read before starting, so the checks below need exactly one point
		// spent. For example, 5 becomes 4 on the server and in LoginInfo.
		int stamina = TestGame.Server.State.CurrentStamina(Uid);
		ToItemPanel(CommonDefine.Game.Golf);
		Click("btnGameStart");

		// RunUntil returns false if Golf has not loaded within 10 seconds of game time.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Golf", 10f));
		Assert.Equal(stamina - 1, TestGame.Server.State.CurrentStamina(Uid));
		Assert.Equal(stamina - 1, AccountManager.Instance.LoginInfo.CurrentStaminaCount);
		Assert.Equal(1, GameData.Instance.PlayGameCount);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void NoStaminaOpensTheStaminaPopup()
	{
		Login();
		Account account = TestGame.Server.State.GetAccount(Uid);
		account.Stamina = 0;
		// Anchoring to the server's present time keeps any elapsed time from counting toward
		// stamina, so the start is refused.
		account.StaminaAnchor = TestGame.Server.State.Now();
		ToItemPanel(CommonDefine.Game.Golf);
		Click("btnGameStart");

		Assert.True(EngineHost.RunUntil(() => Shown("uiPopupPanelStaminaDetail"), 5f));
		Assert.Equal("Mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void ChallengeErrorsShowTheirMessageAndReturnToRank()
	{
		Login();
		Mainmenu menu = Object.FindObjectOfType(typeof(Mainmenu)) as Mainmenu;
		// PlayGameCallback is private, so reflection calls it with a success flag, an error code
		// and a null third argument, imitating a server reply without a request.
		MethodInfo callback = typeof(Mainmenu).GetMethod("PlayGameCallback", BindingFlags.Instance | BindingFlags.NonPublic);
		ChooseSport(CommonDefine.Game.Golf);
		if (Shown("uiPopupPanelMessageBox")) Click("btnCancel");

		callback.Invoke(menu, new object[] { false, (int)DaltaRio.eErrorCode.AlreadyChallenging, null });
		EngineHost.Frame();
		Assert.Equal("MessageBox_Challenge_AlreadyChallenging", GameObject.Find("labelText").GetComponent<UILabel>().text);
		Click("btnCenterOk");
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelRank"));

		// An error the menu does not know leaves it as it is.
		callback.Invoke(menu, new object[] { false, 999, null });
		// Code 999 is not one the menu handles: no popup opens and the rank panel stays.
		EngineHost.RunFor(0.5f);
		Assert.Equal(0, UIPopupPanelManager.CurrentLevel);
		Assert.True(Shown("uiPopupPanelRank"));
	}

	[Fact]
	public void OnlySportsInServiceAreListedChosenOrPicked()
	{
		Login();
		Click("btnTournament");
		EngineHost.RunFor(0.5f);
		// Only active tiles count, because inactive ones are not listed to the player.
		SportSelectSportButton[] buttons = Object.FindObjectsOfType(typeof(SportSelectSportButton)).Cast<SportSelectSportButton>().Where(b => b.gameObject.activeInHierarchy).ToArray();
		Assert.DoesNotContain(buttons, b => b.GameType == CommonDefine.Game.Soccer);
		Assert.Contains(buttons, b => b.GameType == CommonDefine.Game.Random);

		// Soccer is only "Ready" on the stand-in server: choosing it does nothing.
		UIPopupPanelSportSelect sportSelect = Object.FindObjectOfType(typeof(UIPopupPanelSportSelect)) as UIPopupPanelSportSelect;
		// SelectGame is called directly because no Soccer tile exists to click.
		sportSelect.SelectGame(CommonDefine.Game.Soccer);
		EngineHost.RunFor(0.5f);
		Assert.True(Shown("uiPopupPanelSportSelect"));
		Assert.False(Shown("uiPopupPanelCharacterReady"));

		// The random tile picks a sport in service, other than its last pick.
		CommonDefine.Game last = CommonDefine.Game.None;
		// Four picks in a row, each compared with the previous one; the first is compared with
		// None.
		for (int i = 0; i < 4; i++)
		{
			SportButton(CommonDefine.Game.Random).gameObject.SendMessage("OnClick");
			EngineHost.RunFor(0.5f);
			CommonDefine.Game picked = GameData.Instance.CurrentGame;
			// ServicedSports holds ints, so the picked sport is cast for the lookup.
			Assert.True(TestGame.Server.State.ServicedSports.Contains((int)picked), picked + " is not in service");
			Assert.NotEqual(last, picked);
			last = picked;
			if (Shown("uiPopupPanelMessageBox")) Click("btnCancel");
			Click("btnBack");
			EngineHost.RunFor(0.5f);
		}
	}

	[Fact]
	public void TriathlonAsksThenLoadsItsFirstGame()
	{
		Login();
		// Games are queued in order: the first start loads Tennis and NextGame then loads Golf.
		TriathlonManager.Instance.AddGame(SceneManager.Scene.Tennis);
		TriathlonManager.Instance.AddGame(SceneManager.Scene.Golf);
		TriathlonManager.Instance.AddGame(SceneManager.Scene.Archery);

		Click("btnTriathlonStart");
		Assert.Equal("MessageBox_Start_Triathlon", GameObject.Find("labelText").GetComponent<UILabel>().text);
		Click("btnCancel");
		// After Cancel and a second of run time the menu scene is still loaded.
		EngineHost.RunFor(1f);
		Assert.Equal("Mainmenu", Application.loadedLevelName);

		Click("btnTriathlonStart");
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Tennis", 5f));
		Assert.True(TriathlonManager.Instance.IsEventOn);

		TriathlonManager.Instance.NextGame();
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Golf", 5f));
	}

	[Fact]
	public void DailyRewardAndTheReviewEveryThirdGame()
	{
		// Entry popups stay open so the daily reward panel can be checked.
		Login(closePopups: false);
		Assert.True(Shown("uiPopupPanelDailyReward"));
		Assert.False(AccountManager.Instance.IsShowDailyReward);
		// The rewards the server sent, a label a day; the first attendance marks day 1.
		string[] labels = Enumerable.Range(1, 3).Select(d => GameObject.Find("Day" + d + "/labelReward").GetComponent<UILabel>().text).ToArray();
		Assert.Equal(new[] { "DailyReward_GameMoney 500", "DailyReward_GameMoney 1000", "DailyReward_Cash 2" }, labels);
		Assert.True(Shown("Day1/objToday"));
		Assert.False(Shown("Day2/objToday"));
		Click("btnClose");
		EngineHost.RunFor(0.5f);

		// Back to the menu after the third game: the review is asked for (once a run); OK pays the reward.
		TestGame.Server.State.GetAccount(Uid).Reviewed = false;
		// The do-while always plays at least once and stops on a multiple of 3. From 0 it plays
		// three games, and from 3 it plays three more to reach 6.
		do GameData.Instance.PlayGame(0); while (GameData.Instance.PlayGameCount % 3 != 0);
		// Cash is read before the menu loads, so the wait below sees the review reward arrive.
		int cash = TestGame.Server.State.GetAccount(Uid).Cash;
		SceneManager.Instance.ChangeScene(SceneManager.Scene.Mainmenu);
		EngineHost.RunFor(0.5f);
		Assert.Equal("MessageBox_WriteReview", GameObject.Find("labelText").GetComponent<UILabel>().text);
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => TestGame.Server.State.GetAccount(Uid).Cash > cash, 5f));
		Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("market://"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// The navigation bar's gacha draws a character for 30 cash; the gold gacha's 10000 game money is more than a
	// new account holds: refused, the game-money shop opens. Each closes with its close button.
	[Fact]
	public void GachaFromTheNavigationBar()
	{
		// The account is created before login with exactly 30 cash, the diamond draw's price, so
		// after the draw it holds 0.
		TestGame.Server.State.CreateAccount(Uid, "Sam Player", null).Cash = 30;
		Login();
		Account account = TestGame.Server.State.GetAccount(Uid);
		int chars = account.Chars.Count;
		Click("btnGacha");
		Assert.Equal("Number 30", GameObject.Find("gachaSlot/labelPrice").GetComponent<UILabel>().text);
		Click("gachaSlot/btnBuy");
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => Shown("btnCenterOk"), 5f));
		Assert.StartsWith("MessageBox_Gacha_Success", GameObject.Find("labelText").GetComponent<UILabel>().text);
		Assert.Equal((0, chars + 1), (account.Cash, account.Chars.Count));
		Click("btnCenterOk");
		Click("uiPopupPanelGachaDiamond/btnClose");
		EngineHost.RunFor(0.5f);
		Assert.Equal(0, UIPopupPanelManager.CurrentLevel);

		// Setting CurrentGacha to Gold makes btnGacha open the gold panel instead of the diamond
		// one.
		UIPopupPanelManager.CurrentGacha = UIPopupPanelManager.EUIPopupGacha.Gold;
		Click("btnGacha");
		Assert.False(Shown("uiPopupPanelGachaDiamond"));
		int money = account.GameMoney;
		Click("uiPopupPanelGachaGold/gachaSlot/btnBuy");
		Assert.Equal("MessageBox_Gacha_GameMoney 10000", GameObject.Find("labelText").GetComponent<UILabel>().text);
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => Shown("cashShopGameMoney"), 5f));
		// A refused draw leaves game money and the character count as they were after the first
		// draw.
		Assert.Equal((money, chars + 1), (account.GameMoney, account.Chars.Count));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Music switched off in the option popup is off after the game is started again on the same data folder;
	// the coupon button shows only while the server's coupon event is on. The popup closes with the back key.
	[Fact]
	public void OptionSwitchedInThePopupOutlastsARestart()
	{
		// The returned data location lets the second Login read the saved option file.
		string data = Login();
		Click("btnOption");
		Assert.True(Shown("btnCoupon"));
		Click("btnBgm");
		Assert.Equal("Option_Off", GameObject.Find("labelBgm").GetComponent<UILabel>().text);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(0.5f);
		Assert.Equal(0, UIPopupPanelManager.CurrentLevel);

		Login(data: data);
		// The coupon flag is cleared before the popup opens, so btnCoupon stays hidden.
		OptionManager.Instance.IsShowCoupon = false;
		Click("btnOption");
		Assert.False(OptionManager.Instance.IsBgm);
		Assert.Equal("Option_Off", GameObject.Find("labelBgm").GetComponent<UILabel>().text);
		Assert.False(Shown("btnCoupon"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
