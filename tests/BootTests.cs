/*
 * xUnit tests that boot the game from its first scene next to the server held by TestGame and
 * drive it through EngineHost, checking the title flow: the terms, Facebook and guest login,
 * resource patching, server errors, maintenance, scene changes and the back key. Every test boots
 * through Boot, presses buttons by sending OnClick to named objects, and advances simulated time
 * with RunFor or RunUntil, which reports whether its condition held before the time limit. Twelve
 * of the thirteen tests end by asserting that EngineHost.ExceptionCount is zero, so an exception
 * anywhere in the run fails them. Popups are reached through Find, which also sees inactive
 * objects, and private manager state is read by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// The UID that FacebookLoginReachesTheMainMenu looks up in the server state and expects in the
	/// client's LoginInfo after the login.
	/// </summary>
	const string StandInUid = "100000000000100";

	/// <summary>
	/// Starts the game as a new process does (the game's singletons and statics as at start, the
	/// server's settings at their defaults) from the first scene, which hands on to Title.
	/// </summary>
	static string Boot(string data = null)
	{
		// Tests read the cache through the folder returned here; passing it back in, as the second
		// start in FacebookLoginReachesTheMainMenu does, reuses its saved session and files.
		data = TestGame.Start("Initialize", withServer: true, data: data);
		// One frame lets the first scene hand on to Title, so every test starts there.
		EngineHost.Frame();
		return data;
	}

	static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
		// One frame after the click gives whatever the handler started a chance to act before the
		// test checks it.
		EngineHost.Frame();
	}

	/// <summary>Runs the intro, then OK on the terms (both boxes are checked when they open).</summary>
	static void AcceptTerms()
	{
		// Five simulated seconds are the time these tests allow for the intro to end and the terms
		// popup to open.
		EngineHost.RunFor(5f);
		Click("btnOk");
	}

	/// <summary>The scene's component of that type, on an active object or not (popups wait switched off).</summary>
	static T Find<T>() where T : Component
	{
		// First throws when no object has the component, so a missing popup fails the test at
		// once.
		return EngineHost.AllObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	static UIPopupPanelMessageBox MessageBox { get { return Find<UIPopupPanelMessageBox>(); } }

	/// <summary>The scenes loaded while act runs and then for a second.</summary>
	static List<string> Levels(Action act)
	{
		// The list starts with the current level, so it shows where the change began.
		List<string> levels = new List<string> { Application.loadedLevelName };
		// Log lines starting with "Scene not found" are added in order alongside level names, so
		// an attempt to load a scene the host has no data for shows up too.
		EngineHost.Log = s => { if (s.StartsWith("Scene not found")) levels.Add(s); Console.WriteLine(s); };
		act();
		// The condition always returns false, so RunUntil runs the whole second; a level is added
		// only when it differs from the last entry, so a level held for many frames appears once.
		EngineHost.RunUntil(() => { if (levels.Last() != Application.loadedLevelName) levels.Add(Application.loadedLevelName); return false; }, 1f);
		EngineHost.Log = Console.WriteLine;
		return levels;
	}

	/// <summary>Runs until the message box shows, and gives its text (null when it does not show within 10 s).</summary>
	static string AwaitMessage()
	{
		return EngineHost.RunUntil(() => MessageBox._activeSelf, 10f) ? MessageBox.labelText.text : null;
	}

	static void ClickMessageOk()
	{
		// Runs no frame, unlike Click, so a check right after it sees only what the OK handler did
		// at once, such as the quit request in MaintenanceShowsItsPopupAndQuits.
		MessageBox.btnCenterOk.SendMessage("OnClick");
	}

	static string CacheFile(string data, string name) { return Path.Combine(data, "cache", name); }

	/// <summary>The entries of a manager's private per-sport dictionary (the managers have no reader for them yet).</summary>
	static int HeldCount(object manager, string field)
	{
		// A renamed or missing field makes GetField return null and the cast or GetValue throw, so
		// the test fails rather than passing.
		IDictionary perSport = (IDictionary)manager.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
		// Each value is a collection; their counts are summed over all sports, e.g. 3 sports
		// holding one entry each give 3.
		return perSport.Values.Cast<ICollection>().Sum(c => c.Count);
	}

	[Fact]
	public void FacebookLoginReachesTheMainMenu()
	{
		string data = Boot();
		Title title = Find<Title>();
		List<string> steps = new List<string>();
		Func<bool> mainmenu = () =>
		{
			// Adds a label only when it differs from the last one recorded, so repeats are
			// collapsed only when consecutive; the title check stops reading once Title no longer
			// counts as alive.
			if (title && steps.LastOrDefault() != title.labelStateText.text) steps.Add(title.labelStateText.text);
			return Application.loadedLevelName == "Mainmenu";
		};
		// Runs until the terms popup is up; Mainmenu is not expected yet, so the result is
		// ignored.
		EngineHost.RunUntil(mainmenu, 5f);
		Click("btnOk");
		// Samples the label once more between the two clicks, so a state shown only then is not
		// missed.
		mainmenu();
		Click("loginButton");
		Assert.True(EngineHost.RunUntil(mainmenu, 30f));

		Assert.Equal(new[] { "", "Title_BandList", "Title_VersionCheck", "Title_Patch1 0", "Title_VersionCheck", "Title_RankEventBanner", "Title_Login", "Title_GameLogin",
			"Title_ServiceData", "Title_Friend", "Title_Sports", "Title_PictorialBook", "Title_FreeList", "Title_InAppRestore", "" }, steps);
		Account account = TestGame.Server.State.GetAccount(StandInUid);
		var info = AccountManager.Instance.LoginInfo;
		Assert.Equal(StandInUid, info.UID);
		// One tuple comparison reports every differing field together.
		Assert.Equal((account.Level, account.GameMoney, account.Cash, account.Stamina, account.MaxStamina), (info.Level, info.GameMoney, info.Cash, info.CurrentStaminaCount, info.MaxStaminaCount));
		Assert.Equal(CommonDefine.Game.Tennis, GameCharacterInfoManager.Instance.GetCharacterInfo(601).GameType);
		Assert.Equal(account.Sports.Count, HeldCount(GameCharacterManager.Instance, "m_dictCharacter"));
		Assert.Equal(account.Sports.Count, HeldCount(EquipmentManager.Instance, "m_dictEquipment"));
		// The res file holds the resource version as text.
		Assert.Equal("1", File.ReadAllText(CacheFile(data, "res")));
		Assert.True(File.Exists(CacheFile(data, "CharacterInfo.xts")) && File.Exists(CacheFile(data, "equip601.ab")));
		Assert.Equal(0, EngineHost.ExceptionCount);

		// A second start with the same data folder keeps the Facebook session (no terms, no login click) and
		// has the server's version already: no patch.
		File.Delete(CacheFile(data, "sound_bgm.ab"));
		Boot(data);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		Assert.False(File.Exists(CacheFile(data, "sound_bgm.ab")));
		Assert.Equal(account.Sports.Count, HeldCount(GameCharacterManager.Instance, "m_dictCharacter"));
		Assert.Equal(0, EngineHost.ExceptionCount);

		// After a Facebook logout the next start asks for the terms again.
		FacebookManager.Instance.Logout();
		Boot(data);
		EngineHost.RunFor(5f);
		Assert.True(Find<UIPopupPanelAgreement>()._activeSelf);
	}

	[Fact]
	public void GuestPlaysARandomGameInGuestMode()
	{
		Boot();
		Assert.False(Find<Title>().guestLoginButton.activeInHierarchy);	// offered with the Facebook login popup, after the terms
		AcceptTerms();
		Click("guestLoginButton");
		Assert.Equal("MessageBox_GuestLogin 1 5", AwaitMessage());
		List<string> levels = Levels(ClickMessageOk);

		string game = GameData.Instance.CurrentGame.ToString();
		Assert.Contains(game, new[] { "Baseball", "Soccer", "ClayShooting", "Bowling", "Basketball", "Tennis", "Dart", "Golf" });
		// After Loading, the chosen game scene is first reported missing by the host and then
		// becomes the loaded level.
		Assert.Equal(new[] { "Title", "Loading", "Scene not found: " + game, game }, levels);
		Assert.Equal(GameData.GameMode.Guest, GameData.Instance.CurrentGameMode);
		// One of the five daily guest plays is used, leaving 4.
		Assert.Equal(4, GuestLoginManager.Instance.RemainCount);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Five plays within 24 hours; the sixth goes back to Title; the first play leaves the window 24 hours after it.
	[Fact]
	public void GuestPlaysCountForOneDay()
	{
		Boot();
		DateTime start = new DateTime(2014, 3, 1, 12, 0, 0, DateTimeKind.Utc);
		for (int i = 0; i < 5; i++)
		{
			// The lambda captures the shared loop variable, so after the loop the clock stays at
			// start plus 5 minutes, still inside the day when the guest button is clicked below.
			Utility.UtcNow = () => start.AddMinutes(i);
			Assert.NotEqual(CommonDefine.Game.None, GuestLoginManager.Instance.PlayGame());
		}
		AcceptTerms();
		Click("guestLoginButton");
		Assert.Equal("MessageBox_GuestLoginFail", AwaitMessage());
		Assert.Equal(new[] { "Title", "Loading", "Title" }, Levels(ClickMessageOk));
		Assert.Equal(0, EngineHost.ExceptionCount);

		// The plays are kept in the data folder.
		Utility.UtcNow = () => start.AddDays(1).AddSeconds(-1);
		Assert.Equal(0, GuestLoginManager.Instance.RemainCount);
		Utility.UtcNow = () => start.AddDays(1);
		Assert.Equal(1, GuestLoginManager.Instance.RemainCount);
		// Clearing m_instance makes Instance build a fresh manager, which must read the plays back
		// from the data folder to give 1 again.
		typeof(GuestLoginManager).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Assert.Equal(1, GuestLoginManager.Instance.RemainCount);
	}

	[Fact]
	public void NewerResourceVersionIsDownloadedAndUnzipped()
	{
		// A fresh folder whose res already says 1, so version 2 on the server is newer.
		string data = Path.Combine(Path.GetTempPath(), "gametest-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(data, "cache"));
		File.WriteAllText(CacheFile(data, "res"), "1");
		Boot(data);
		// Set after Boot, since Boot puts the server's settings back to their defaults.
		TestGame.Server.State.ResourceVersion = 2;
		AcceptTerms();
		Click("loginButton");

		bool messageShown = false;
		// messageShown stays true once the box was open on any frame, not just the last.
		Assert.True(EngineHost.RunUntil(() => { messageShown |= MessageBox._activeSelf; return ResourceManager.Instance.ResourceVersion == 2; }, 10f));
		Assert.False(ResourceManager.Instance.IsPatching);
		Assert.Equal("2", File.ReadAllText(CacheFile(data, "res")));
		Assert.All(StandInServer.PatchFiles(), f => Assert.Equal(f.Value, File.ReadAllBytes(CacheFile(data, f.Key))));
		Assert.False(messageShown);	// the server's "old resource version" answer is the patch, not an error
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void PatchWritesOnlyInsideTheDataFolder()
	{
		string data = Boot();
		// One ordinary entry and one whose "../" points out of the cache folder; the test expects
		// the first under cache and nothing written one level up, in the data folder itself.
		string zip = Path.Combine(data, "patch.zip");
		using (var z = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zip)))
			foreach (string name in new[] { "Sound/bgm.ab", "../escape.ab" })
			{
				z.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
				z.Write(new byte[] { 1 }, 0, 1);
			}
		ResourceManager.Instance.ProcessPatch(2, new[] { new Uri(zip).AbsoluteUri });
		Assert.True(EngineHost.RunUntil(() => ResourceManager.Instance.ResourceVersion == 2, 10f));
		Assert.True(File.Exists(CacheFile(data, Path.Combine("Sound", "bgm.ab"))));
		Assert.False(File.Exists(Path.Combine(data, "escape.ab")));
	}

	[Fact]
	public void OldClientIsSentToTheStore()
	{
		Boot();
		// One above the client's own version, so the client counts as too old.
		TestGame.Server.State.MinClientVersion = StoreInformation.Instance.Version + 1;
		AcceptTerms();
		Click("loginButton");
		Assert.Equal("MessageBox_Error_LowClientVersion", AwaitMessage());
		Assert.Empty(EngineHost.OpenedUrls);
		ClickMessageOk();

		Assert.Equal(new[] { "http://store.example/SportsTW/version.htm" }, EngineHost.OpenedUrls);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void MaintenanceShowsItsPopupAndQuits()
	{
		Boot();
		TestGame.Server.State.Maintenance = true;
		AcceptTerms();
		Click("loginButton");
		Assert.Equal("MessageBox_Error_ServerOperation_Examine", AwaitMessage());
		Assert.False(EngineHost.QuitRequested);
		ClickMessageOk();

		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void UnknownErrorOnTitleOffersToQuit()
	{
		Boot();
		CSApi.Instance.GameLogin(null);	// before any login: the server answers Unknow
		Assert.Equal("MessageBox_Error_Unknow", AwaitMessage());
		ClickMessageOk();
		// OK on the unknown error leads to a second box; quitting is requested only on its OK.
		Assert.Equal("MessageBox_Error_ExitGame", AwaitMessage());
		Assert.False(EngineHost.QuitRequested);
		ClickMessageOk();
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ExpiredTokenGoesBackToTitle()
	{
		Boot();
		// The server holds the token "current" while the client logs in with "expired", so the
		// game login is refused.
		TestGame.Server.State.CreateAccount("100000000000199", "Token Test", null).PlatformToken = "current";
		AccountManager.Instance.LoginPlatform(true, "expired", "100000000000199", "Token Test", string.Empty, true);
		CSApi.Instance.GameLogin(null);
		Assert.Equal("MessageBox_Error_InvalidToken", AwaitMessage());
		Assert.Equal(new[] { "Title", "Loading", "Title" }, Levels(ClickMessageOk));
		Assert.False(EngineHost.QuitRequested);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void UnreachableServerShowsTheConnectionError()
	{
		Boot();
		// Every request goes through a proxy on the local machine's port 1, so the login request
		// fails before reaching the server.
		EngineHost.Http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { Proxy = new System.Net.WebProxy("http://127.0.0.1:1"), UseProxy = true });
		AcceptTerms();
		Click("loginButton");
		Assert.Equal("MessageBox_WWWError", AwaitMessage());
		Assert.False(EngineHost.QuitRequested);
		Assert.Empty(EngineHost.OpenedUrls);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ScenesChangeDirectlyAndThroughLoading()
	{
		Boot();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Equal(SceneManager.Scene.Title, SceneManager.Instance.CurrentScene);

		SceneManager.Instance.ChangeScene(SceneManager.Scene.Mainmenu);
		// ChangeScene switches without Loading, so one frame is enough.
		EngineHost.Frame();
		Assert.Equal("Mainmenu", Application.loadedLevelName);

		Assert.Equal(new[] { "Mainmenu", "Loading", "Title" }, Levels(() => SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title)));
		// PrevScene is the scene left, Mainmenu, not Loading.
		Assert.Equal(SceneManager.Scene.Mainmenu, SceneManager.Instance.PrevScene);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void BackOnTitleAsksBeforeQuitting()
	{
		Boot();
		AcceptTerms();
		// In Unity, Escape is what Android's back key reports.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		UIPopupPanelMsgBoxQuit quit = Find<UIPopupPanelMsgBoxQuit>();
		Assert.True(EngineHost.RunUntil(() => quit._activeSelf, 1f));
		Assert.False(EngineHost.QuitRequested);
		quit.btnOk.SendMessage("OnClick");
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TermsNeedBothBoxes()
	{
		Boot();
		EngineHost.RunFor(5f);
		UIPopupPanelAgreement terms = Find<UIPopupPanelAgreement>();
		Assert.True(terms._activeSelf);

		// Each detail button opens one terms page; the second after Close lets the popup's closing
		// finish before the next click.
		Click("btnDetail1");
		Assert.Equal(new[] { "http://www.gamestudio.example/eula/sports_game_eula_band.html" }, EngineHost.OpenedUrls);
		Click("btnClose");
		EngineHost.RunFor(1f);
		Click("btnDetail2");
		Assert.Equal("http://www.gamestudio.example/eula/sports_personal_eula_band.html", EngineHost.OpenedUrls.Last());
		Click("btnClose");
		EngineHost.RunFor(1f);

		Click("checkBoxAgree2");
		Assert.False(terms.btnOk.activeSelf);
		// With a box unchecked only the disabled button shows, and clicking it must leave the
		// terms open.
		terms.btnOkDisable.SendMessage("OnClick");
		EngineHost.RunFor(1f);
		Assert.True(terms._activeSelf);

		Click("checkBoxAgree2");
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => !terms._activeSelf, 2f));
		Click("loginButton");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
