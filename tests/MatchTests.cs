using System.Collections.Generic;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

public class MatchTests : System.IDisposable
{
	/// <summary>
	/// The terms are asked once a process (a static of Title): the next test that logs in sees them again.
	/// </summary>
	public void Dispose()
	{
		Title.isShowAgreement = false;
	}

	/// <summary>
	/// Logs in to the main menu, then starts a Tennis tournament match as the menu does (StartGame,
	/// then the Tennis scene through Loading), and runs until the match plays.
	/// </summary>
	static TennisMainGame StartTennis()
	{
		Title.isShowAgreement = false;
		string data = TestGame.Start("Title", withServer: true);
		// ResourceManager keeps the patch version of the first data folder of the process, so a later
		// test gets the patch files (the racket bundle) as the boot would have unzipped them.
		string cache = Path.Combine(data, "cache");
		Directory.CreateDirectory(cache);
		foreach (KeyValuePair<string, byte[]> file in StandInServer.PatchFiles())
			File.WriteAllBytes(Path.Combine(cache, file.Key), file.Value);
		EngineHost.RunFor(5f);
		GameObject.Find("btnOk").SendMessage("OnClick");
		EngineHost.Frame();
		GameObject.Find("loginButton").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));

		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		GameData.Instance.CurrentGame = CommonDefine.Game.Tennis;
		GameObject.Find("Mainmenu").SendMessage("PlayGame");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Tennis", 10f));
		TennisMainGame game = Object.FindObjectOfType(typeof(TennisMainGame)) as TennisMainGame;
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		return game;
	}

	static string Label(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		for (int i = 1; i < names.Length; i++)
			t = t.Find(names[i]);
		return t.GetComponent<UILabel>().text;
	}

	static void Tap()
	{
		EngineHost.TouchDown(100f, 100f);
		EngineHost.Frame();
		EngineHost.TouchUp();
		EngineHost.Frame();
	}

	[Fact]
	public void MatchPausesResumesAndFinishesWithTheShownScore()
	{
		TennisMainGame game = StartTennis();
		string uid = AccountManager.Instance.LoginInfo.UID;

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(GameBase.GameState.Pause, game.CurrentGameState);
		float remain = game.RemainTime;
		EngineHost.RunFor(2f);
		Assert.Equal(remain, game.RemainTime);
		GameObject.Find("btnResume").SendMessage("OnClick");
		EngineHost.Frame();
		Assert.Equal(GameBase.GameState.Play, game.CurrentGameState);

		TennisBall[] balls = GameObject.Find("Balls").GetComponentsInChildren<TennisBall>();
		for (int i = 0; i < 3; i++)
		{
			Assert.True(EngineHost.RunUntil(() => System.Array.Exists(balls, b => b.isPlaying() && b.get_receivetype() == TennisBall.RECEIVE_PLAYER && b._position.z <= -6f), 10f));
			Tap();
		}

		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 70f));
		string shown = Label("scoreLabel");
		GameObject.Find("btnCancel").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiPopupPanelTournamentResult") != null, 10f));
		Assert.Equal(GameBase.GameState.Result, game.CurrentGameState);

		int score = (int)GameData.Instance.LastGameScore;
		Assert.True(score > 0);
		Assert.Equal("Number " + score, shown);
		Assert.Equal("Number " + score, Label("uiPopupPanelTournamentResult/labelScore"));
		Assert.Equal(score, TestGame.Server.State.GetAccount(uid).Sport((int)CommonDefine.Game.Tennis).Best);
		Assert.Equal(score, (int)AccountManager.Instance.GetSportBestScore(CommonDefine.Game.Tennis));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
