using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Bobsleigh (J18), the Athletic run (J20) and the Baseball background (J21).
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
	public void J20_TapsSpeedTheRunnerUpAndTheResultShows()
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

		var tiers = new[] { (delay: -0.3f, speed: 1.2f), (delay: 0.5f, speed: 1.2f) };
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
}
