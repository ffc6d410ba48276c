/*
 * Drives Tennis matches end to end through the engine host and the in-process game server, and
 * tests the fever gauge on its own. StartTennis logs in and runs the menu's PlayGame path until
 * the match reaches Play. Most tests begin there and steer the match by touch, by OnClick messages
 * to named buttons, or by direct calls on TennisGameSystem and the item manager. Checks compare
 * the shown labels, the client's game state and the server account's stored values. Most tests end
 * by asserting that the engine host logged no exceptions.
 */
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// Logs in to the main menu, then starts a Tennis tournament match as the menu does (StartGame,
	/// then the Tennis scene through Loading), and runs until the match plays.
	/// </summary>
	static TennisMainGame StartTennis()
	{
		TestGame.LogIn();
		// The mode and sport are set on GameData before PlayGame is sent. The waits below allow 10
		// s for the Tennis scene to load and 15 s more for the match to reach Play.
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
		// The first path segment is found in the whole scene, and each later one among the
		// children of the previous one. For example, "uiPopupPanelTournamentResult/labelScore"
		// finds the popup, then its labelScore child. A missing segment leaves t null, so the next
		// access throws and fails the test.
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0]).transform;
		for (int i = 1; i < names.Length; i++)
			t = t.Find(names[i]);
		return t.GetComponent<UILabel>().text;
	}

	static void Tap()
	{
		// The press and the release fall in separate frames. The Tennis tests time a tap by
		// waiting for a ball, not by where the touch lands.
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

		// Escape pauses the match. RemainTime must then stay the same across 2 s of engine time,
		// which shows that the match clock stops while paused.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(GameBase.GameState.Pause, game.CurrentGameState);
		float remain = game.RemainTime;
		EngineHost.RunFor(2f);
		Assert.Equal(remain, game.RemainTime);
		GameObject.Find("btnResume").SendMessage("OnClick");
		EngineHost.Frame();
		Assert.Equal(GameBase.GameState.Play, game.CurrentGameState);

		// The balls are collected once, and the same array is reused by every wait below.
		TennisBall[] balls = GameObject.Find("Balls").GetComponentsInChildren<TennisBall>();
		for (int i = 0; i < 3; i++)
		{
			// Each of the three taps waits for a ball that is playing, is sent to the player and
			// has reached z of -6 or less.
			Assert.True(EngineHost.RunUntil(() => System.Array.Exists(balls, b => b.isPlaying() && b.get_receivetype() == TennisBall.RECEIVE_PLAYER && b._position.z <= -6f), 10f));
			Tap();
		}

		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 70f));
		// The score label is read before Cancel, so it holds the score shown at the final chance.
		// It is compared below with LastGameScore, the result popup, the server's stored best and
		// the client's best.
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

	static TennisBall BallInRing(TennisBall[] balls)
	{
		// Array.Find returns the first ball matching the condition used in the pause test, or null
		// when none matches.
		return System.Array.Find(balls, b => b.isPlaying() && b.get_receivetype() == TennisBall.RECEIVE_PLAYER && b._position.z <= -6f);
	}

	[Fact]
	public void TennisTapInTheRingReturnsTheBallAndScoresAMissDoesNot()
	{
		StartTennis();
		TennisBall[] balls = GameObject.Find("Balls").GetComponentsInChildren<TennisBall>();

		Assert.True(EngineHost.RunUntil(() => BallInRing(balls) != null, 10f));
		TennisBall ball = BallInRing(balls);
		Tap();
		// The receive type is already RECEIVE_ENEMY within the tap's two frames.
		Assert.Equal(TennisBall.RECEIVE_ENEMY, ball.get_receivetype());
		Assert.True(EngineHost.RunUntil(() => TennisGameSystem.Instance.GameScore > 0, 5f));
		float score = TennisGameSystem.Instance.GameScore;
		// One more frame lets scoreLabel catch up with GameScore.
		EngineHost.Frame();
		Assert.Equal("Number " + (int)score, Label("scoreLabel"));
		// A shot timed at the note's end lands in a target zone: a nice shot, the combo starts, the fever gauge fills.
		Assert.Equal(1, TennisGameSystem.Instance.Combo);
		Assert.True(TennisGameSystem.Instance.FeverGauge > 0f);

		// The next ball is let through.
		Assert.True(EngineHost.RunUntil(() => BallInRing(balls) != null, 10f));
		ball = BallInRing(balls);
		// The ball is not tapped. Once it stops playing, the score is unchanged and the combo is
		// back to 0.
		Assert.True(EngineHost.RunUntil(() => !ball.isPlaying(), 5f));
		Assert.Equal(score, TennisGameSystem.Instance.GameScore);
		Assert.Equal(0, TennisGameSystem.Instance.Combo);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void FeverGaugeRisesWithHitsDrainsAndMaxFeverIgnoresHits()
	{
		TestGame.Start("Park");
		FeverSystem fever = new GameObject("fever").AddComponent<FeverSystem>();
		// Each array is indexed by fever level 0 to 3: points per hit, the gauge needed for the
		// level, the drain per second and the score bonus.
		fever.oneAddPoint = new float[] { 10f, 10f, 10f, 10f };
		fever.feverTerm = new float[] { 0f, 30f, 60f, 100f };
		fever.decreaseGaugeInSecond = new float[] { 2f, 3f, 4f, 10f };
		fever.feverBonusScore = new float[] { 1f, 1.2f, 1.5f, 2f };

		// Three hits at 10 points each give 30, which meets level 1's term of 30. The gauge is
		// 0.3, which is 30 out of the top term of 100.
		fever.AddFeverPoints(3);
		Assert.Equal(1, fever.CurrentFever);
		Assert.Equal(0.3f, fever.FeverGauge, 3);
		// Drains at the level's rate from the last hit: 2 s at 3 a second.
		fever.UpdateTime(2f);
		Assert.Equal(24f, fever.CurrentFeverPoint, 3);
		Assert.Equal(1, fever.CurrentFever);

		// Adding 100 reaches the top term, so the match is at max fever and the bonus is
		// feverBonusScore[3], which is 2.
		fever.AddFeverPoint(100f);
		Assert.True(fever.IsMaxFever);
		Assert.Equal(2f, fever.CurrentScoreBonus);
		// A further hit at max fever leaves the points at 100.
		fever.AddFeverPoint();
		Assert.Equal(100f, fever.CurrentFeverPoint, 3);
		// Empty after 10 s at max fever: back to level 0.
		fever.UpdateTime(12.5f);
		Assert.Equal(0, fever.CurrentFever);
		Assert.Equal(0f, fever.FeverGauge);
	}

	[Fact]
	public void ExtraTimeAndFinalChanceAreGivenOnce()
	{
		TennisMainGame game = StartTennis();
		// The account holds an extra-time super item (the stand-in login gives one), used by this match.
		Assert.True(SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Upgrade_LastTimeUp));

		// At time up the super item gives 5 s more, then comes the final chance; each only once.
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 80f));
		// Play must have run to at least 64.9 s, a little slack under the extra time, before the
		// final chance came.
		Assert.True(game.CurrentTime >= 64.9f);
		// Both report spent at this point, so neither can be given a second time.
		Assert.Equal(0f, TennisGameSystem.Instance.GetFinalTimeUp());
		Assert.False(TennisGameSystem.Instance.IsFinalChance());
		// Declining the final chance finishes the match.
		GameObject.Find("btnCancel").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Result, 10f));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void FinalFeverItemsGiveAFeverAtTimeUp()
	{
		// Both final-fever super items are set on the server state before login, so the account
		// starts with them.
		TestGame.Server.State.SuperItems = new[] { (int)CommonDefine.SuperItemType.Normal_FinalFever, (int)CommonDefine.SuperItemType.Upgrade_FinalFever };	// a 0.8 chance
		TennisMainGame game = StartTennis();
		// The fever popup appears while the match is still in Play with time remaining.
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiPopupPanelFinalFever") != null, 80f));
		Assert.True(TennisGameSystem.Instance.IsMaxFever);
		Assert.Equal(GameBase.GameState.Play, game.CurrentGameState);
		Assert.True(game.RemainTime > 0f);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AScoreChangedOutsideTheGameIsZeroed()
	{
		StartTennis();
		TennisGameSystem system = TennisGameSystem.Instance;
		system.AddGetScore(500f, -1, false, false);
		Assert.Equal(500f, system.GameScore);

		// A memory edit of the masked score: the next hit notices it and keeps the score at 0.
		FieldInfo score = typeof(GameSystemBase).GetField("m_score", BindingFlags.NonPublic | BindingFlags.Instance);
		score.SetValue(system, Utility.XOR_EncryptDecrypt("99999", 233u));
		system.AddGetScore(500f, -1, false, false);
		Assert.Equal(0f, system.GameScore);
		// A further hit still leaves the score at 0, so the zeroing lasts beyond the one hit that
		// noticed the edit.
		system.AddGetScore(500f, -1, false, false);
		Assert.Equal(0f, system.GameScore);
	}

	[Fact]
	public void ItemsFromTheBoxAddTimeFeverScoreBonusAndCoins()
	{
		TennisMainGame game = StartTennis();
		TennisGameSystem system = TennisGameSystem.Instance;

		float limit = game.LimitTime;
		game.itemManager.DoItem(CommonDefine.ItemType.TimeUpSec3);
		EngineHost.Frame();
		// The limit grows by exactly 3 s, compared to one decimal place.
		Assert.Equal(limit + 3f, game.LimitTime, 1);
		Assert.True(GameObject.Find("itemInfoTimeUpSec3") != null);

		game.itemManager.DoItem(CommonDefine.ItemType.AddScoreBonus);
		EngineHost.Frame();
		// The score bonus doubles to 2 and is back to 1 within 5.5 s.
		Assert.Equal(2f, system.TotalScoreBonus);
		EngineHost.RunFor(5.5f);
		Assert.Equal(1f, system.TotalScoreBonus);

		game.itemManager.DoItem(CommonDefine.ItemType.AddFeverPoint);
		EngineHost.Frame();
		Assert.True(system.IsMaxFever);

		game.itemManager.DoItem(CommonDefine.ItemType.AddCoin);
		EngineHost.Frame();
		// The first spawned coin is found by its name, coin0. Calling Hit collects it, which
		// counts it and deactivates its object.
		IngameItemCoin coin = GameObject.Find("coin0").GetComponent<IngameItemCoin>();
		coin.Hit();
		Assert.Equal(1, system.CoinCount);
		Assert.False(coin.gameObject.activeSelf);
		// 20 a coin, 10% more with the coin-bonus super item the stand-in login gives.
		Assert.True(SuperItemManager.Instance.IsCurrentItem(CommonDefine.SuperItemType.Normal_CoinBonus));
		Assert.Equal(22, system.GameMoney);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void FinalChanceChecksTheMoney()
	{
		TennisMainGame game = StartTennis();
		string uid = AccountManager.Instance.LoginInfo.UID;

		// The server holds less game money than the client shows: the buy is refused with the shortage message.
		TestGame.Server.State.GetAccount(uid).GameMoney = 500;
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 70f));
		GameObject.Find("btnBuyGameMoney").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiPopupPanelMessageBox") != null, 5f));
		// The message box shows the text key itself.
		Assert.Equal("MessageBox_Error_LackGameMoney", Label("uiPopupPanelMessageBox/labelText"));
		Assert.Equal(GameBase.GameState.FinalChance, game.CurrentGameState);

		// Paid with cash: the extra time.
		GameObject.Find("btnCenterOk").SendMessage("OnClick");
		EngineHost.Frame();
		// Cash is read just before the buy, so the server's cash must drop by exactly
		// FinalMatchItemCash.
		int cash = TestGame.Server.State.GetAccount(uid).Cash;
		GameObject.Find("btnBuyCash").SendMessage("OnClick");
		// Buying with cash returns the match to Play with time remaining.
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 5f));
		Assert.Equal(cash - ServerState.FinalMatchItemCash, TestGame.Server.State.GetAccount(uid).Cash);
		Assert.True(game.RemainTime > 0f);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
