using UnityEngine;
using Xunit;

public class RangeTests
{
	/// <summary>
	/// Logs in, starts the sport's match as the menu does and runs until it plays.
	/// </summary>
	static T StartFromMenu<T>(CommonDefine.Game sport, string scene) where T : GameBase
	{
		TestGame.LogIn();

		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		GameData.Instance.CurrentGame = sport;
		GameObject.Find("Mainmenu").SendMessage("PlayGame");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == scene, 10f));
		T game = Object.FindObjectOfType(typeof(T)) as T;
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		return game;
	}

	static string ShownScore()
	{
		UIIngameScore display = Object.FindObjectOfType(typeof(UIIngameScore)) as UIIngameScore;
		return display.scoreLabels[0].text;
	}

	static void Tap()
	{
		EngineHost.TouchDown(640f, 360f);
		EngineHost.Frame();
		EngineHost.TouchUp();
		EngineHost.Frame();
	}

	/// <summary>
	/// Declines the final chance, waits for the result and checks that the server recorded the
	/// score shown.
	/// </summary>
	static void FinishWithShownScore(GameBase game, CommonDefine.Game sport)
	{
		string uid = AccountManager.Instance.LoginInfo.UID;
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 90f));
		string shown = ShownScore();
		GameObject.Find("btnCancel").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Result, 10f));
		EngineHost.RunFor(1f);

		int score = (int)GameData.Instance.LastGameScore;
		Assert.Equal("Number " + score, shown);
		Assert.Equal(score, TestGame.Server.State.GetAccount(uid).Sport((int)sport).Best);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ArcheryDrawAndReleaseScoresTheRingHit()
	{
		ArcheryMainGame game = StartFromMenu<ArcheryMainGame>(CommonDefine.Game.Archery, "Archery");
		ArcheryGameSystem system = ArcheryGameSystem.Instance;
		Assert.Equal(1, system.Round);

		// Hold for a full draw, aim a little right against the wind, release.
		EngineHost.TouchDown(640f, 360f);
		EngineHost.RunFor(1f);
		EngineHost.TouchMove(640f - system.Wind.x * 110f, 360f);
		EngineHost.RunFor(0.2f);
		EngineHost.TouchUp();
		Assert.True(EngineHost.RunUntil(() => system.LastRing >= 0, 5f));

		int ring = system.LastRing;
		Assert.True(ring > 0);
		Assert.Equal(ring * 100f * system.TotalScoreBonus, system.GameScore, 1);
		EngineHost.Frame();
		Assert.Equal("Number " + (int)system.GameScore, ShownScore());

		// The follow camera hands back and the next round mounts the next arrow.
		Assert.True(EngineHost.RunUntil(() => system.Round == 2, 5f));
		FinishWithShownScore(game, CommonDefine.Game.Archery);
	}

	/// <summary>
	/// The centre band of the gauge sends the ball into the cup; an outer band leaves it short,
	/// where a putt stopped in the sink band drops it.
	/// </summary>
	[Fact]
	public void GolfShotsEndAsTheGaugeSaysAndPuttsScore()
	{
		GolfMainGame game = StartFromMenu<GolfMainGame>(CommonDefine.Game.Golf, "Golf");
		GolfGameSystem system = GolfGameSystem.Instance;
		GolfBall ball = game.m_current_ball;

		Assert.True(EngineHost.RunUntil(() => game.m_slider_shot.Value == 0, 5f));
		Tap();
		Assert.True(EngineHost.RunUntil(() => game.m_UIHoleEnd.Count == 1, 10f));
		Assert.False(ball.Arrival);
		Assert.Equal(GolfDefine.TEE_SHOT_HOLE_IN_SCORE * system.TotalScoreBonus, system.GameScore, 1);

		Assert.True(EngineHost.RunUntil(() => game.m_slider_shot.Value == -2, 5f));
		Tap();
		Assert.True(EngineHost.RunUntil(() => ball.Arrival, 10f));
		int term;
		game.get_holepoint(ball._position, out term);
		Assert.True(term > 0);
		float afterTee = GolfDefine.TEE_SHOT_HOLE_IN_SCORE + GolfDefine.TEE_SHOT_SCORE(1, term);
		Assert.True(EngineHost.RunUntil(() => system.GameScore > GolfDefine.TEE_SHOT_HOLE_IN_SCORE * system.TotalScoreBonus + 1f, 1f));
		Assert.Equal(afterTee * system.TotalScoreBonus, system.GameScore, 1);

		Assert.True(EngineHost.RunUntil(() => game.m_slider_shot2.gameObject.activeSelf && Mathf.Abs(game.m_slider_shot2.AccuracyGap()) < 0.5f, 5f));
		Tap();
		Assert.True(EngineHost.RunUntil(() => game.m_UIHoleEnd.Count == 2, 10f));
		float afterPutt = afterTee + GolfDefine.PUTTING_HOLE_IN_SCORE(1) + GolfDefine.SHOT_COUNT_HOLE_IN_SCORE(0);
		Assert.Equal(afterPutt * system.TotalScoreBonus, system.GameScore, 1);

		FinishWithShownScore(game, CommonDefine.Game.Golf);
	}

	/// <summary>
	/// Loads the scene by name, as the player's --scene does, and runs until it plays.
	/// </summary>
	static T StartScene<T>(string scene) where T : GameBase
	{
		TestGame.Start(scene);
		T game = Object.FindObjectOfType(typeof(T)) as T;
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		return game;
	}

	/// <summary>
	/// Rings count down from 10 at the centre; a lucky arrow doubles its ring; a miss scores
	/// nothing; only rings from 8 inward keep the combo.
	/// </summary>
	[Fact]
	public void ArcheryRingsScoreLuckyDoublesAndOuterRingsBreakTheCombo()
	{
		ArcheryMainGame game = StartScene<ArcheryMainGame>("Archery");
		ArcheryGameSystem system = ArcheryGameSystem.Instance;
		Vector3 centre = game.archeryTarget._position;
		Assert.Equal(10, game.archeryTarget.GetRing(centre + Vector3.right * 0.05f));
		Assert.Equal(9, game.archeryTarget.GetRing(centre + Vector3.up * 0.13f));
		Assert.Equal(1, game.archeryTarget.GetRing(centre + Vector3.left * 1.19f));
		Assert.Equal(0, game.archeryTarget.GetRing(centre + Vector3.left * 1.25f));

		int[] rings = { 3, 3, 0, 9, 2 };
		bool[] lucky = { false, true, false, false, false };
		float[] points = { 300f, 600f, 0f, 900f, 200f };
		int[] combos = { 0, 0, 0, 1, 0 };
		for (int i = 0; i < rings.Length; i++)
		{
			float before = system.GameScore, bonus = system.TotalScoreBonus;
			system.HitArrow(rings[i], lucky[i]);
			Assert.Equal(points[i] * bonus, system.GameScore - before, 1);
			Assert.Equal(combos[i], system.Combo);
			Assert.Equal(rings[i], system.LastRing);
		}
	}

	/// <summary>
	/// Each round counts, blows a wind within the limit and takes the next arrow in turn, passing
	/// over one still in the air; max fever rounds have no wind.
	/// </summary>
	[Fact]
	public void ArcheryRoundsTakeArrowsInTurnWithTheirWind()
	{
		ArcheryMainGame game = StartScene<ArcheryMainGame>("Archery");
		ArcheryGameSystem system = ArcheryGameSystem.Instance;
		ArcheryArrowManager manager = game.archeryArrowManager;
		manager.luckyChance = 0f;
		Transform arrows = manager.transform;

		int round = system.Round;
		ArcheryArrow first = manager.NextRound();
		Assert.Equal(round + 1, system.Round);
		Assert.True(Mathf.Abs(system.Wind.x) <= system.maxWind && system.Wind.x != 0f);
		first.Shoot(game.archeryTarget._position, false);
		for (int i = 0; i < 5; i++)
			Assert.NotSame(first, manager.NextRound());
		Assert.Same(arrows.GetChild(2).GetComponent<ArcheryArrow>(), manager.NextRound());
		Assert.False(manager.NextRound().IsLucky);
		manager.luckyChance = 1f;
		Assert.True(manager.NextRound().IsLucky);

		system.feverSystem.AddFeverPoint(1000f);
		manager.NextRound();
		Assert.True(system.IsMaxFever);
		Assert.Equal(0f, system.Wind.x);
	}

	/// <summary>
	/// The landing zone is the ground distance from the cup; a hole-in-one streak is the combo; a
	/// putt stopped far outside the sink band rolls past and scores its new spot's putting points.
	/// </summary>
	[Fact]
	public void GolfZonesStreaksAndMissedPutts()
	{
		GolfMainGame game = StartScene<GolfMainGame>("Golf");
		GolfGameSystem system = GolfGameSystem.Instance;
		Vector3 cup = game.m_holecup.transform.position;
		float[] distances = { 10f, 30f, 60f, 100f, 200f };
		for (int i = 0; i < distances.Length; i++)
		{
			int term;
			Assert.Equal(GolfDefine.TEE_SHOT_SCORE(0, i), game.get_holepoint(cup + new Vector3(0f, 40f, -distances[i]), out term));
			Assert.Equal(i, term);
		}

		game.add_golfscore(GolfDefine.TEE_SHOT_HOLE_IN_SCORE, false, 1);
		game.add_golfscore(GolfDefine.TEE_SHOT_HOLE_IN_SCORE, false, 2);
		Assert.Equal(2, system.Combo);
		game.add_golfscore(GolfDefine.PUTTING_SCORE(0, 1), false);
		Assert.Equal(2, system.Combo);

		Assert.True(EngineHost.RunUntil(() => game.m_slider_shot.Value == 2, 5f));
		Tap();
		GolfBall ball = game.m_current_ball;
		Assert.True(EngineHost.RunUntil(() => ball.Arrival, 10f));
		EngineHost.Frame();
		Vector3 before = ball._position;
		Assert.True(EngineHost.RunUntil(() => game.m_slider_shot2.AccuracyGap() >= 1.9f, 5f));
		Tap();
		Assert.True(EngineHost.RunUntil(() => ball._position != before, 1f));
		float score = system.GameScore;
		Assert.True(EngineHost.RunUntil(() => system.GameScore != score, 5f));
		int term2;
		game.get_holepoint(ball._position, out term2);
		Vector3 past = ball._position - cup;
		Assert.True(Vector3.Dot(past, before - cup) < 0f);
		Assert.Equal(GolfDefine.PUTTING_SCORE(0, term2) * system.TotalScoreBonus, system.GameScore - score, 1);
		Assert.Equal(0, game.m_UIHoleEnd.Count);
	}
}
