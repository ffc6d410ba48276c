using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Boxing, Short Track and Clay shooting, each started from the main menu as a player does, played
/// by touch and finished; and the rules their scores rest on.
/// </summary>
public class FightTests
{
	const string Uid = "100000000000100";

	/// <summary>
	/// Logs in (as a joined player whose day's attendance is paid: no entry popups), chooses the
	/// sport in the sport list, goes past the ready screen and presses btnGameStart; a new account's
	/// best is 0, so the finish alone sets it. Returns once the match plays.
	/// </summary>
	static T StartFromMenu<T>(CommonDefine.Game sport, string scene) where T : GameBase
	{
		ServerState state = TestGame.Server.State;
		Account account = state.CreateAccount(Uid, null, null);
		account.IsJoined = account.Reviewed = true;
		account.LastAttendance = state.Now().Date;
		TestGame.LogIn();

		Click("btnTournament");
		EngineHost.RunFor(0.5f);
		Object.FindObjectsOfType(typeof(SportSelectSportButton)).Cast<SportSelectSportButton>()
			.First(b => b.gameObject.activeInHierarchy && b.GameType == sport).gameObject.SendMessage("OnClick");
		EngineHost.RunFor(0.5f);
		if (GameObject.Find("uiPopupPanelMessageBox") != null) Click("btnCancel");
		Click("btnConsumerItemStart");
		EngineHost.RunFor(0.5f);
		Click("btnGameStart");

		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == scene, 10f));
		T game = (T)Object.FindObjectOfType(typeof(T));
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		return game;
	}

	/// <summary>
	/// Plays on to the time up, declines the final chance and checks that the finish request
	/// carried the final score: the server records it as the sport's best.
	/// </summary>
	static void FinishCarriesTheScore(GameBase game, CommonDefine.Game sport)
	{
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 90f));
		string shown = Label("scoreLabel");
		Click("btnCancel");
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Result, 10f));
		int score = (int)GameData.Instance.LastGameScore;
		Assert.Equal("Number " + score, shown);
		Assert.Equal(score, TestGame.Server.State.GetAccount(Uid).Sport((int)sport).Best);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
		EngineHost.Frame();
	}

	static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	static void Tap(float x, float y)
	{
		EngineHost.TouchDown(x, y);
		EngineHost.Frame();
		EngineHost.TouchUp();
		EngineHost.Frame();
	}

	/// <summary>
	/// A punch on the side of the opponent's lane: lane 0 takes a left punch, lane 2 a right one.
	/// </summary>
	static void Punch(BoxingEnemy mob)
	{
		Tap(mob.get_currentweaving() == 2 ? 980f : 300f, 360f);
	}

	[Fact]
	public void Boxing_RobotKnockOutScores_WomanPunchLocksAndRestartsTheCombo()
	{
		BoxingMainGame game = StartFromMenu<BoxingMainGame>(CommonDefine.Game.Boxing, "Boxing");
		BoxingEnemy mob = null;
		int knockOuts = 0;
		bool womanPunched = false;
		while (!womanPunched)
		{
			Assert.True(EngineHost.RunUntil(() => (mob = game.m_mobs.FirstOrDefault(m => m.is_enalbe())) != null, 10f));
			string before = Label("scoreLabel");
			if (mob.m_iswoman == 0)
			{
				// Each punch on a robot scores; the third knocks it out.
				for (int i = 0; i < 3; i++)
				{
					Punch(mob);
					Assert.NotEqual(before, Label("scoreLabel"));
					before = Label("scoreLabel");
				}
				Assert.False(mob.is_enalbe());
				Assert.Equal(++knockOuts + " Combo", Label("labelPunchCombo"));
			}
			else
			{
				// A woman punched scores nothing, locks the punches for 3 s and ends the combo.
				Assert.True(knockOuts > 0);
				Punch(mob);
				EngineHost.RunFor(0.5f);
				Assert.Equal(before, Label("scoreLabel"));
				Assert.NotNull(GameObject.Find("m_fireLock_woman"));
				womanPunched = true;
			}
		}

		Assert.True(EngineHost.RunUntil(() => GameObject.Find("m_fireLock_woman") == null && (mob = game.m_mobs.FirstOrDefault(m => m.is_enalbe() && m.m_iswoman == 0)) != null, 10f));
		for (int i = 0; i < 3; i++) Punch(mob);
		Assert.Equal("1 Combo", Label("labelPunchCombo"));

		FinishCarriesTheScore(game, CommonDefine.Game.Boxing);
	}

	[Fact]
	public void ShortTrack_TapsSpeedUpAndTheFasterSkaterOvertakes()
	{
		ShortTrackMainGame game = StartFromMenu<ShortTrackMainGame>(CommonDefine.Game.ShortTrack, "ShortTrack");
		ShortTrackSkater player = ShortTrackGameSystem.Instance.Player;

		// Each tap raises the top speed; the player catches the rivals up and passes them.
		Assert.True(EngineHost.RunUntil(() =>
		{
			Tap(640f, 360f);
			return Label("scoreLabel") != "Number 0";
		}, 20f));
		Assert.True(player.Speed > ShortTrackDefine.GetMinSpeed() * 1.5f);
		Assert.True(ShortTrackGameSystem.Instance.Combo > 0);

		FinishCarriesTheScore(game, CommonDefine.Game.ShortTrack);
	}

	/// <summary>
	/// Starts a Short Track match and, six seconds into the play, leaves one rival on the track with
	/// the player.
	/// </summary>
	static ShortTrackSkater OneRival()
	{
		StartFromMenu<ShortTrackMainGame>(CommonDefine.Game.ShortTrack, "ShortTrack");
		ShortTrackSkater player = ShortTrackGameSystem.Instance.Player;
		Assert.True(EngineHost.RunUntil(() => player.CurrentState == ShortTrackDefine.SkaterState.Play, 20f));
		EngineHost.RunFor(6f);
		ShortTrackSkater[] skaters = Object.FindObjectsOfType(typeof(ShortTrackSkater)).Cast<ShortTrackSkater>()
			.Where(s => !s.isPlayer && s.gameObject.activeInHierarchy).ToArray();
		foreach (ShortTrackSkater s in skaters) s.gameObject.SetActive(false);
		ShortTrackSkater rival = skaters.First(s => !s.isFriend && !s.isNPCFever);
		rival.gameObject.SetActive(true);
		return rival;
	}

	/// <summary>
	/// One rival on the track with the player: passing it from behind scores a take-out (1000 and
	/// the first combo's 100, times the score bonus) once; in max fever, running into it scores a
	/// crash (500 and the next combo's 200) and knocks it over.
	/// </summary>
	[Fact]
	public void ShortTrack_OvertakeAndFeverCrashPoints()
	{
		ShortTrackSkater rival = OneRival();
		ShortTrackGameSystem system = ShortTrackGameSystem.Instance;
		ShortTrackSkater player = system.Player;
		EngineHost.RunFor(6f);
		Assert.Equal(0, system.Combo);

		float before = system.GameScore;
		float bonus = system.TotalScoreBonus;
		rival.SetPosition(player.RealPosition.x + 3f, 6f, ShortTrackDefine.GetMinSpeed(), true);
		system.AddSpeed(ShortTrackDefine.GetMaxSpeed());
		Assert.True(EngineHost.RunUntil(() => system.GameScore != before, 10f));
		Assert.Equal((1000f + 100f) * bonus, system.GameScore - before, 1);
		EngineHost.RunFor(1f);
		Assert.Equal(1, system.Combo);

		system.feverSystem.SetFever(3, 100f);
		EngineHost.Frame();
		Assert.True(player.IsFever);
		before = system.GameScore;
		rival.SetPosition(player.RealPosition.x + 0.5f, player.RealPosition.y, ShortTrackDefine.GetMinSpeed(), true);
		EngineHost.RunFor(0.5f);
		Assert.True(rival.IsCrash);
		Assert.Equal((500f + 200f) * system.TotalScoreBonus, system.GameScore - before, 1);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// A coin bonus drops a coin on the rival just ahead of the player, which goes after ten seconds;
	/// the next item box then goes to that rival, not to the player.
	/// </summary>
	[Fact]
	public void ShortTrack_DropsGoToTheRivalAheadAndCoinsLastTenSeconds()
	{
		ShortTrackSkater rival = OneRival();
		ShortTrackGameSystem system = ShortTrackGameSystem.Instance;
		ShortTrackSkater player = system.Player;
		rival.RemoveHurdle();
		rival.SetPosition(player.RealPosition.x + 20f, 6f, ShortTrackDefine.GetMaxSpeed(), true);

		system.IsCoinBonus = 1;
		EngineHost.Frame();
		Assert.Equal(ShortTrackDefine.HurdleType.Coin, rival.CurrentHurdleType);
		EngineHost.RunFor(10.5f);
		Assert.NotEqual(ShortTrackDefine.HurdleType.Coin, rival.CurrentHurdleType);

		system.IsItemBox = true;
		EngineHost.Frame();
		Assert.Equal(ShortTrackDefine.HurdleType.ItemBox, rival.CurrentHurdleType);
		Assert.Equal(ShortTrackDefine.HurdleType.None, player.CurrentHurdleType);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>
	/// Where a target shows on the screen, from the game camera.
	/// </summary>
	static Vector3 OnScreen(ClayTarget target)
	{
		Vector3 p = GameObject.Find("MainCamera").GetComponent<Camera>().WorldToScreenPoint(target._position);
		p.z = 0f;
		return p;
	}

	static ClayTarget[] Flying()
	{
		return Object.FindObjectsOfType(typeof(ClayTarget)).Cast<ClayTarget>().Where(t => t.IsPlaying).ToArray();
	}

	/// <summary>
	/// A tap on a flying clay breaks it and scores; a tap on empty sky scores nothing and breaks
	/// the combo.
	/// </summary>
	[Fact]
	public void ClayShooting_TapOnAClayScores_TapOnTheSkyBreaksTheCombo()
	{
		ClayMaingame game = StartFromMenu<ClayMaingame>(CommonDefine.Game.ClayShooting, "ClayShooting");
		float reach = ClayDefine.ShotCheckDistance;
		ClayTarget clay = null;
		Assert.True(EngineHost.RunUntil(() =>
		{
			ClayTarget[] flying = Flying();
			clay = flying.FirstOrDefault(t => t.targetType == ClayDefine.TargetType.Default && OnScreen(t).x > 0f && OnScreen(t).x < Screen.width
				&& OnScreen(t).y > 0f && OnScreen(t).y < Screen.height && flying.All(o => o == t || Vector3.Distance(OnScreen(o), OnScreen(t)) > 2f * reach));
			return clay != null;
		}, 20f));
		string before = Label("scoreLabel");
		Vector3 aim = OnScreen(clay);
		Tap(aim.x, aim.y);
		Assert.False(clay.IsPlaying);
		Assert.NotEqual(before, Label("scoreLabel"));
		Assert.Equal(1, ClayGameSystem.Instance.Combo);

		before = Label("scoreLabel");
		Vector3 sky = new Vector3(40f, Screen.height - 40f, 0f);
		Assert.True(EngineHost.RunUntil(() => Flying().All(t => Vector3.Distance(OnScreen(t), sky) > reach), 5f));
		Tap(sky.x, sky.y);
		Assert.Equal(before, Label("scoreLabel"));
		Assert.Equal(0, ClayGameSystem.Instance.Combo);

		FinishCarriesTheScore(game, CommonDefine.Game.ClayShooting);
	}

	/// <summary>
	/// Each clay of a round rolls its kind at the scene's chances (difficulty 0: plain 0.6, double
	/// 0.2, balloon 0.25, bomb the rest): a plain clay up to 0.6, a double clay up to 0.8, and past
	/// that the balloon chance is held against the roll less the plain chance only, so balloons
	/// come 5 in 100 and bombs 15.
	/// </summary>
	[Fact]
	public void ClayShooting_TargetTypeRoll()
	{
		StartFromMenu<ClayMaingame>(CommonDefine.Game.ClayShooting, "ClayShooting");
		Assert.Equal(0, ClayGameSystem.Instance.Difficulty);
		int[] counts = new int[(int)ClayDefine.TargetType.type_count];
		for (int i = 0; i < 4000; i++) counts[(int)ClayGameSystem.Instance.MakeTargetType()]++;
		Assert.InRange(counts[(int)ClayDefine.TargetType.Default], 2300, 2500);
		Assert.InRange(counts[(int)ClayDefine.TargetType.Double], 720, 880);
		Assert.InRange(counts[(int)ClayDefine.TargetType.Balloon], 140, 260);
		Assert.InRange(counts[(int)ClayDefine.TargetType.Bomb], 520, 680);
		Assert.Equal(4000, counts.Sum());
	}
}
