using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Bobsleigh, the Athletic run and the Baseball background.
/// </summary>
public class SlopeTests
{
	const string Uid = "100000000000100";

	static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
		EngineHost.Frame();
	}

	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	/// <summary>
	/// The Bobsleigh scene by name, run until the sled is on its way.
	/// </summary>
	static BobsleighMainGame StartBobsleigh()
	{
		TestGame.Start("Bobsleigh");
		BobsleighMainGame game = Find<BobsleighMainGame>();
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		return game;
	}

	/// <summary>
	/// The Athletic run scene by name, run until the race starts.
	/// </summary>
	static AthleticRunGameSystem StartRace()
	{
		TestGame.Start("AthleticRun");
		Assert.True(EngineHost.RunUntil(() => AthleticRunGameSystem.Instance.IsPlaying, 5f));
		return AthleticRunGameSystem.Instance;
	}

	static void Tap()
	{
		EngineHost.TouchDown(640f, 360f);
		EngineHost.Frame();
		EngineHost.TouchUp();
		EngineHost.Frame();
	}

	[Fact]
	public void BobsleighFromTheMenuScoresAndSendsTheScore()
	{
		TestGame.LogIn();
		// The sport chosen and the game started as the menu's ready screen does.
		GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
		GameData.Instance.CurrentGame = CommonDefine.Game.Bobsleigh;
		GameObject.Find("Mainmenu").SendMessage("PlayGame");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Bobsleigh", 10f));

		BobsleighMainGame game = Find<BobsleighMainGame>();
		// The final chance (offered once at the end) is declined.
		Assert.True(EngineHost.RunUntil(() =>
		{
			if (game.CurrentGameState == GameBase.GameState.FinalChance) game.uiPopupPanelFinalChance.btnCancel.SendMessage("OnClick");
			return game.CurrentGameState == GameBase.GameState.Result;
		}, 120f));
		BobsleighGameSystem system = BobsleighGameSystem.Instance;
		Assert.True(system.AvoidCount > 0);
		Assert.True(system.GameScore > 0);
		Assert.True(system.Player.IsFinish);
		int score = (int)GameData.Instance.LastGameScore;
		Assert.Equal((int)system.ResultScore, score);
		Assert.Equal(score, TestGame.Server.State.GetAccount(Uid).BestScore((int)CommonDefine.Game.Bobsleigh));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// The pattern lays straights through step 0, then side lines and, from step 2, corners that run
	/// Begin, two 30-degree pieces and End the same way; bombs come only from step 1.
	/// </summary>
	[Fact]
	public void RailPatternStepsLayCornersAndBombs()
	{
		StartBobsleigh();
		BobsleighGameSystem system = BobsleighGameSystem.Instance;
		BobsleighPattern pattern = system.Pattern;
		var rails = new Dictionary<int, List<BobsleighDefine.RailType>>();
		var bombs = new Dictionary<int, int>();
		for (int step = 0; step <= 3; step++)
		{
			system.CurrentGameStep = step;
			rails[step] = new List<BobsleighDefine.RailType>();
			bombs[step] = 0;
			BobsleighDefine.RailType prev = BobsleighDefine.RailType.Rail_S_Center;
			for (int i = 0; i < 400; i++)
			{
				BobsleighDefine.RailType rail = pattern.getRail();
				rails[step].Add(rail);
				bombs[step] += pattern.getDeploy(prev, rail, 0.5f).Count(h => h == BobsleighDefine.HurdleType.Bomb);
				prev = rail;
			}
		}

		Assert.All(rails[0], r => Assert.Equal(BobsleighDefine.RailType.Rail_S_Center, r));
		Assert.Equal(0, bombs[0]);
		Assert.DoesNotContain(rails[1], r => r == BobsleighDefine.RailType.Rail_L_Begin || r == BobsleighDefine.RailType.Rail_R_Begin);
		Assert.Contains(BobsleighDefine.RailType.Rail_S_Begin, rails[1]);
		Assert.True(bombs[1] > 0 && bombs[2] > bombs[1] && bombs[3] > bombs[2]);
		foreach (int step in new[] { 2, 3 })
		{
			List<BobsleighDefine.RailType> list = rails[step];
			int begins = 0;
			for (int i = 0; i + 3 < list.Count; i++)
			{
				if (list[i] != BobsleighDefine.RailType.Rail_L_Begin && list[i] != BobsleighDefine.RailType.Rail_R_Begin) continue;
				begins++;
				bool left = list[i] == BobsleighDefine.RailType.Rail_L_Begin;
				Assert.Equal(left ? BobsleighDefine.RailType.Rail_L_Center_30 : BobsleighDefine.RailType.Rail_R_Center_30, list[i + 1]);
				Assert.Equal(list[i + 1], list[i + 2]);
				Assert.Equal(left ? BobsleighDefine.RailType.Rail_L_End : BobsleighDefine.RailType.Rail_R_End, list[i + 3]);
			}
			Assert.True(begins > 0);
		}
	}

	/// <summary>
	/// Every m_distance metres outside fever scores a Bonus (1000 times the score bonus); none while
	/// fever lasts.
	/// </summary>
	[Fact]
	public void DistanceBonusEveryHundredMetresOutsideFever()
	{
		StartBobsleigh();
		BobsleighGameSystem system = BobsleighGameSystem.Instance;
		Find<BobsleighDistanceBonus>().m_distance = 20f;
		float distance = 0f;
		int bonuses = 0;
		float score = system.GameScore;
		for (float t = 0f; t < 8f; t += Time.deltaTime)
		{
			EngineHost.Frame();
			distance += system.Player.Speed * Time.deltaTime;
			if (system.GameScore - score >= 1000f) bonuses++;
			score = system.GameScore;
		}
		Assert.True(distance > 40f);
		Assert.Equal((int)(distance / 20f), bonuses);

		system.feverSystem.SetFever(system.feverSystem.MaxFever, system.feverSystem.MaxFeverGauge);
		system.feverSystem.SetFeverGageHold(true);
		for (float t = 0f; t < 4f; t += Time.deltaTime)
		{
			EngineHost.Frame();
			Assert.True(system.GameScore - score < 1000f * system.TotalScoreBonus);
			score = system.GameScore;
		}
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TapsSpeedTheRunnerUpAndTheResultShows()
	{
		AthleticRunGameSystem system = StartRace();
		AthleticRunCharacter runner = system.AthleticChar[0];
		EngineHost.RunFor(2f);
		float idle = runner.RunSpeed;
		for (int i = 0; i < 15; i++) Tap();
		Assert.True(runner.RunSpeed > idle + 5f);

		Assert.True(EngineHost.RunUntil(() => GameObject.Find("resultLabel") != null, 70f));
		Assert.StartsWith("Rank ", GameObject.Find("resultLabel").GetComponent<UILabel>().text);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// The runners are ranked by the distance they ran: with no taps the rivals run away and the player is
	/// last; tapping ten times a second the player finishes first.
	/// </summary>
	[Fact]
	public void TheRaceRanksByDistance()
	{
		AthleticRunGameSystem system = StartRace();
		Assert.True(EngineHost.RunUntil(() => !system.IsPlaying, 65f));
		Assert.StartsWith("Rank 5 ", system.resultLabel.text);
		Assert.All(system.AthleticChar.Skip(1), r => Assert.True(r.RealPostion.x > system.AthleticChar[0].RealPostion.x));

		system = StartRace();
		while (system.IsPlaying)
		{
			Tap();
			EngineHost.RunFor(0.07f);
		}
		Assert.StartsWith("Rank 1 ", system.resultLabel.text);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// Twenty taps start fever and the hit mark runs in; a tap on it more than 0.6 s after the mark
	/// arrived gives 1.5 times speed, one between 0.1 and 0.6 s after gives 1.2, an earlier one nothing.
	/// </summary>
	[Fact]
	public void FeverHitTiers()
	{
		AthleticRunGameSystem system = StartRace();
		for (int i = 0; i < 30 && !system.IsMaxFever; i++) Tap();
		Assert.True(system.IsMaxFever);
		Assert.NotNull(GameObject.Find("FeverHit"));
		AthleticRunHitPos hitPos = Find<AthleticRunHitPos>();
		GameObject feverHit = GameObject.Find("FeverHit");

		Assert.True(EngineHost.RunUntil(() => hitPos.delayTime < -0.7f, 3f));
		Click("FeverHit");
		Assert.Equal(1.5f, system.GetFeverSpeed);
		Assert.Equal(AthleticRunGameSystem.FeverCamera.Perfect, system.GetFeverCameraType);
		Assert.Null(GameObject.Find("FeverHit"));

		// An early tap leaves the Perfect speed; a late one in the second window gives 1.2.
		var tiers = new[] { (delay: 0.5f, speed: 1.5f), (delay: -0.3f, speed: 1.2f) };
		foreach (var tier in tiers)
		{
			feverHit.SetActive(true);
			hitPos.delayTime = tier.delay;
			feverHit.SendMessage("OnClick");
			Assert.Equal(tier.speed, system.GetFeverSpeed);
		}
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// While the player runs ahead of a rival's mark the rivals speed up past the player's top speed
	/// to catch up; once the player stops tapping and falls behind, they wait at 20 m/s.
	/// </summary>
	[Fact]
	public void RivalsCatchUpWithAPlayerAheadAndWaitForOneBehind()
	{
		AthleticRunGameSystem system = StartRace();
		AthleticRunCharacter[] rivals = system.AthleticChar.Skip(1).ToArray();
		float fastest = 0f;
		for (int i = 0; i < 200; i++)
		{
			Tap();
			fastest = Mathf.Max(fastest, rivals.Max(r => r.RunSpeed));
		}
		Assert.True(fastest > AthleticRunDefine.GetMaxSpeed() + 2f);

		EngineHost.RunFor(8f);
		Assert.True(system.AthleticChar[0].RunSpeed < 5f);
		Assert.All(rivals, r => Assert.Equal(20f, r.RunSpeed, 1));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void BaseballBackgroundReactsToHitsAndFever()
	{
		TestGame.Start("Baseball");
		EngineHost.Frame();
		BaseballGameSystem system = BaseballGameSystem.Instance;
		BaseballBackground background = Find<BaseballBackground>();
		ParticleSystem hit = background.hitParticle;
		Assert.False(hit.isPlaying);

		system.HitCount++;
		EngineHost.Frame();
		Assert.True(hit.isPlaying);

		system.feverSystem.SetFever(2, system.feverSystem.feverTerm[2]);
		system.feverSystem.SetFeverGageHold(true);
		EngineHost.Frame();
		Assert.True(background.effects[2].activeSelf);
		Assert.False(background.effects[0].activeSelf);
		Assert.True(background.feverAnimation.IsPlaying("fever2"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
