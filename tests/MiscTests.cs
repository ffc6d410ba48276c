using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Options, the background service, asset bundles and the helper components.
/// </summary>
public class MiscTests : IDisposable
{
	readonly List<string> m_log = new List<string>();

	public MiscTests()
	{
		EngineHost.Log = line => { m_log.Add(line); };
	}

	public void Dispose()
	{
		EngineHost.Log = Console.WriteLine;
	}

	static void Fresh()
	{
		// The managers that read their file (options, resource version) once a run.
		foreach (Type manager in new[] { typeof(OptionManager), typeof(ResourceManager) })
			manager.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Utility.UtcNow = () => DateTime.UtcNow;
		// The terms are shown once a run.
		Title.isShowAgreement = false;
	}

	static string CachePath(string data)
	{
		return Path.Combine(data, "cache");
	}

	[Fact]
	public void OptionChangedIsReadBackAfterARestart()
	{
		string data = TestGame.Start("Components");
		EngineHost.RunFor(0.5f);
		OptionManager.Instance.SetBgm(false);
		OptionManager.Instance.SetTilt(OptionManager.OptionTiltType.Low);
		Assert.Contains("\"bgm\":false", File.ReadAllText(Path.Combine(CachePath(data), "option")));

		TestGame.Start("Components", data: data);
		EngineHost.RunFor(0.5f);

		Assert.False(OptionManager.Instance.IsBgm);
		Assert.Equal(OptionManager.OptionTiltType.Low, OptionManager.Instance.TiltType);
		// The music player of the scene stays silent with the music off.
		Assert.False(AudioManager.Instance.IsPlaying(GameObject.Find("BGAPlayer").GetComponent<BGAPlayer>().bgaAudioClip));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void OptionFileKeepsTutorialPlaysAndFillsWhatItLacks()
	{
		string data = TestGame.Start("Components");
		// No file: everything on, tilt high; a tutorial play is saved, and two are enough.
		Assert.True(OptionManager.Instance.IsBgm && OptionManager.Instance.IsEffect && OptionManager.Instance.IsPush);
		Assert.Equal(OptionManager.OptionTiltType.High, OptionManager.Instance.TiltType);
		OptionManager.Instance.PlayTutorial(CommonDefine.Game.Tennis);

		Fresh();
		Assert.Equal(1, OptionManager.Instance.GetPlayTutorialCount(CommonDefine.Game.Tennis));
		OptionManager.Instance.PlayTutorial(CommonDefine.Game.Tennis);
		Assert.False(OptionManager.Instance.IsPlayTutorial(CommonDefine.Game.Tennis));

		// A file missing keys and with a short tutorial list: the keys default on, the list is padded.
		File.WriteAllText(Path.Combine(CachePath(data), "option"), "{\"effect\":false,\"tutorial\":[3]}");
		Fresh();
		Assert.True(OptionManager.Instance.IsBgm && OptionManager.Instance.IsPush);
		Assert.False(OptionManager.Instance.IsEffect);
		Assert.Equal(3, OptionManager.Instance.GetPlayTutorialCount((CommonDefine.Game)0));
		Assert.True(OptionManager.Instance.IsPlayTutorial((CommonDefine.Game)19));

		// An empty file, as an interrupted save leaves it: the defaults, as with no file.
		File.WriteAllText(Path.Combine(CachePath(data), "option"), "");
		Fresh();
		Assert.True(OptionManager.Instance.IsBgm && OptionManager.Instance.IsEffect && OptionManager.Instance.IsPush);
		Assert.True(OptionManager.Instance.IsPlayTutorial(CommonDefine.Game.Tennis));
	}

	List<int[]> Alarms()
	{
		List<int[]> alarms = new List<int[]>();
		foreach (string line in m_log.Where(l => l.Contains(".Alarm(")))
		{
			string[] args = line.Substring(line.IndexOf('(') + 1).TrimEnd(')').Split(", ");
			alarms.Add(new int[] { int.Parse(args[0]), int.Parse(args[3]) });
		}
		return alarms;
	}

	[Fact]
	public void PauseInTheMenuSchedulesTheAlarmsSoonestFirst()
	{
		TestGame.LogIn();
		AccountManager.Instance.LoginInfo.ChangeStaminaTime(2, 100f);
		EquipmentManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Equip, CommonDefine.Game.Tennis, 901, 2, 500);
		EquipmentManager.Instance.TrainingSystem.SetTrainingInfo(TrainingInfo.TrainingType.Equip, CommonDefine.Game.Tennis, 902, 2, 0);
		float tournament = RankManager.Instance.TournamentRemainTime;

		EngineHost.Broadcast("OnApplicationPause", true);

		// Equipment training in 500 s (the finished one makes none), stamina full in 2 * 600 + 100 s,
		// the tournament's end plus 8 to 9 hours.
		List<int[]> alarms = Alarms();
		Assert.Equal(new[] { BackGroundService.pushid_equip_training, BackGroundService.pushid_stamina, BackGroundService.pushid_tournament }, alarms.Select(a => a[1]));
		Assert.InRange(alarms[0][0], 499, 500);
		Assert.InRange(alarms[1][0], 1299, 1300);
		Assert.InRange(alarms[2][0], tournament + 28800 - 1, tournament + 32400);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ReturnAfterMoreThanHalfAnHourShowsTitle()
	{
		TestGame.LogIn();
		DateTime left = DateTime.UtcNow;
		Utility.UtcNow = () => left;
		OptionManager.Instance.SetPush(false);

		// Push off: no alarm, and the return cancels them; 30 minutes away keeps the menu.
		EngineHost.Broadcast("OnApplicationPause", true);
		Assert.Empty(Alarms());
		Utility.UtcNow = () => left.AddSeconds(BackGroundService.max_background_time);
		EngineHost.Broadcast("OnApplicationPause", false);
		EngineHost.Frame();
		Assert.Contains(m_log, l => l.EndsWith(".cancelNotification()"));
		Assert.Equal("Mainmenu", Application.loadedLevelName);

		EngineHost.Broadcast("OnApplicationPause", true);
		Utility.UtcNow = () => left.AddSeconds(2 * BackGroundService.max_background_time + 1);
		EngineHost.Broadcast("OnApplicationPause", false);
		EngineHost.Frame();
		Assert.Equal("Title", Application.loadedLevelName);

		// In Title the service neither schedules nor returns.
		m_log.Clear();
		OptionManager.Instance.SetPush(true);
		EngineHost.Broadcast("OnApplicationPause", true);
		Assert.Empty(Alarms());
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void PatchedBundlesGiveCharacterEquipmentAndMusic()
	{
		TestGame.LogIn();
		int id = GameServer.ServerState.StarterCharId(1);

		Assert.NotNull(GameCharacterResources.Instance.GetFullSizeTexture(id));
		Assert.NotNull(GameCharacterResources.Instance.GetHeadSizeTexture(id));
		Assert.NotNull(EquipmentResources.Instance.GetImageTexture(GameServer.ServerState.StarterEquipId(1)));
		Assert.IsType<GameObject>(EquipmentResources.Instance.GetAssetObject(GameServer.ServerState.StarterEquipId(1), EquipmentResources.ball_resource));
		Assert.Null(GameCharacterResources.Instance.GetFullSizeTexture(99999));

		// The music player of a scene plays the clip its name loads from the music bundle.
		EngineHost.LoadScene("Components");
		EngineHost.Frame();
		AudioClip clip = GameObject.Find("BGAPlayer").GetComponent<BGAPlayer>().bgaAudioClip;
		Assert.Equal("BGM_Mainmenu", clip.name);
		Assert.True(AudioManager.Instance.IsPlaying(clip));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ComponentsSceneRunsTheHelpers()
	{
		TestGame.Start("Components");
		EngineHost.Frame();
		GameObject.Find("NGUIButtonParticle").SendMessage("OnClick");
		EngineHost.TouchDown(100f, 100f);
		EngineHost.Frame();
		EngineHost.TouchMove(400f, 300f);
		EngineHost.RunFor(0.5f);
		EngineHost.TouchUp();
		EngineHost.RunFor(1f);

		Assert.True(GameObject.Find("AnimationLoop").GetComponent<Animation>().IsPlaying("Loop"));
		Assert.True(GameObject.Find("NGUIButtonParticle/Particle").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(0.5f, GameObject.Find("NGUIFilledSpriteFillAmountAnimation").GetComponent<UISprite>().fillAmount);
		Assert.NotEqual(Vector3.zero, GameObject.Find("DragLineRenderer").transform.position);
		ButtonActivate button = GameObject.Find("ButtonActivate").GetComponent<ButtonActivate>();
		button.Deactivate();
		Assert.False(button.IsActivate);
		button.Activate();
		Assert.True(button.IsActivate);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
