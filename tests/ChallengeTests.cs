using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
	const string Me = "100000000000100", Robin = "100000000000101", Casey = "100000000000102", Jordan = "100000000000103";

	static ServerState State { get { return TestGame.Server.State; } }

	static void Login(bool closePopups = true)
	{
		TestGame.LogIn();
		// The menu's entry popups (the first login's) close with their own button.
		while (closePopups && UIPopupPanelManager.CurrentLevel > 0)
		{
			Click("btnClose");
			EngineHost.RunFor(0.5f);
		}
	}

	static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
		EngineHost.Frame();
	}

	static T Find<T>() where T : Component
	{
		return EngineHost.AllObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	/// <summary>Runs until the message box shows and gives its text (null when it does not show), then closes it.</summary>
	static string AwaitMessage()
	{
		UIPopupPanelMessageBox box = Find<UIPopupPanelMessageBox>();
		if (!EngineHost.RunUntil(() => box._activeSelf, 10f)) return null;
		string text = box.labelText.text;
		box.btnCenterOk.SendMessage("OnClick");
		EngineHost.RunFor(1f);
		return text;
	}

	/// <summary>From the ready screen of a challenge: the items, StartGame, the Tennis match (the VS screen first, then score points scored) to its result.</summary>
	static UIPopupPanelChallengeResult PlayChallengeMatch(float score = 0f)
	{
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("btnConsumerItemStartChallenge") != null, 5f));
		Click("btnConsumerItemStartChallenge");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("btnGameStartChallenge") != null, 5f));
		Click("btnGameStartChallenge");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Tennis", 10f));
		UIPopupPanelChallengeStart vs = Find<UIPopupPanelChallengeStart>();
		Assert.True(EngineHost.RunUntil(() => vs._activeSelf, 5f));
		TennisMainGame game = (TennisMainGame)UnityEngine.Object.FindObjectOfType(typeof(TennisMainGame));
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.Play, 15f));
		TennisGameSystem.Instance.AddGetScore(score, -1, false, false);
		Assert.True(EngineHost.RunUntil(() => game.CurrentGameState == GameBase.GameState.FinalChance, 90f));
		Click("btnCancel");
		UIPopupPanelChallengeResult result = Find<UIPopupPanelChallengeResult>();
		Assert.True(EngineHost.RunUntil(() => result._activeSelf, 10f));
		return result;
	}

	/// <summary>Sets up the server's accounts before the login (today's attendance paid: no daily reward popup in front of the menu).</summary>
	static void WithServer(Action<ServerState> setup, Action test)
	{
		State.CreateAccount(Me, "Sam Player", null);
		setup(State);
		State.GetAccount(Me).LastAttendance = State.Now().Date;
		test();
	}

	static Challenge Ended(string to, int sport, int myScore, int friendScore)
	{
		return new Challenge { Id = State.NextChallengeId(), FromUid = Me, ToUid = to, Sport = sport, FromScore = myScore, ToScore = friendScore, Ended = true, Sent = DateTime.UtcNow, Expires = DateTime.UtcNow.AddDays(3) };
	}

	// A challenge to a friend: the sport, the match in Challenge mode (Tennis, after the VS screen), the
	// challenge kept by the server with the score; the result screen sends it to the friend (push, Facebook message).
	[Fact]
	public void ChallengeSentToAFriendPlaysTennisAndReachesTheServer()
	{
		WithServer(s => { }, () =>
		{
			Login();
			Click("btnChallenge_" + Robin);
			UIPopupPanelSportSelect sports = Find<UIPopupPanelSportSelect>();
			Assert.True(EngineHost.RunUntil(() => sports._activeSelf, 5f));
			sports.SelectGame(CommonDefine.Game.Tennis);
			UIPopupPanelChallengeResult result = PlayChallengeMatch();

			Assert.Equal((GameData.GameMode.Challenge, CommonDefine.Game.Tennis), (GameData.Instance.CurrentGameMode, GameData.Instance.CurrentGame));
			Challenge sent;
			lock (State) sent = State.Challenges.Single();
			Assert.Equal((Me, Robin, (int)CommonDefine.Game.Tennis, (int)GameData.Instance.LastGameScore, false), (sent.FromUid, sent.ToUid, sent.Sport, sent.FromScore, sent.Ended));
			Assert.True(result.btnChallengeSend.activeSelf && result.defaultTitle.activeSelf);

			System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
			EngineHost.Log = s => log.Add(s);
			Click("btnChallengeSend");
			Assert.True(EngineHost.RunUntil(() => result.uiPopupPanelChallengeMsg._activeSelf, 5f));
			Click("btnSend");
			EngineHost.RunFor(1f);
			EngineHost.Log = Console.WriteLine;
			Assert.Contains(log, s => s.StartsWith("GCMManager: push is off") && s.EndsWith(Robin));
			Assert.Contains(log, s => s.StartsWith("FB: notification to " + Robin + " sent"));
			Assert.False(result.uiPopupPanelChallengeMsg._activeSelf);
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// Accepting a friend's challenge: the match's result screen compares the two scores (here equal: a draw, with the
	// revenge button), and the server ends the challenge with the same outcome.
	[Fact]
	public void AcceptedChallengeEndsInTheOutcomeOfTheTwoScores()
	{
		Challenge received = null;
		int draws = 0;
		WithServer(s =>
		{
			received = new Challenge { Id = s.NextChallengeId(), FromUid = Robin, ToUid = Me, Sport = (int)CommonDefine.Game.Tennis, FromScore = 0, FromCharId = 601, FromEquipId = 601, Sent = DateTime.UtcNow, Expires = DateTime.UtcNow.AddDays(3) };
			s.Challenges.Add(received);
			draws = s.GetAccount(Me).Draw;
		}, () =>
		{
			Login();
			Click("btnAccept_" + received.Id);
			UIPopupPanelChallengeResult result = PlayChallengeMatch();
			Assert.Equal("Robin Hale", Find<UIPopupPanelChallengeStart>().labelFriendName.text);

			Assert.Equal(0, (int)GameData.Instance.LastGameScore);
			Assert.Equal(new[] { false, true, false }, new[] { result.winTitle.activeSelf, result.drawTitle.activeSelf, result.loseTitle.activeSelf });
			Assert.True(result.btnRevenge.activeSelf && !result.btnShare.activeSelf);
			lock (State) Assert.Equal((true, 0, draws + 1), (received.Ended, received.ToScore, State.GetAccount(Me).Draw));
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// A challenge won with a new weekly best: the result shows the win with the new-record stamp and its sound.
	[Fact]
	public void ChallengeWonWithANewRecordShowsTheWinAndTheRecord()
	{
		Challenge received = null;
		WithServer(s =>
		{
			received = new Challenge { Id = s.NextChallengeId(), FromUid = Robin, ToUid = Me, Sport = (int)CommonDefine.Game.Tennis, FromScore = 100, FromCharId = 601, FromEquipId = 601, Sent = DateTime.UtcNow, Expires = DateTime.UtcNow.AddDays(3) };
			s.Challenges.Add(received);
		}, () =>
		{
			Login();
			Click("btnAccept_" + received.Id);
			UIPopupPanelChallengeResult result = PlayChallengeMatch(500f);

			Assert.True(AccountManager.Instance.IsLastGameSportWeeklyBestScoreNewRecord(CommonDefine.Game.Tennis));
			Assert.True(result.winTitle.activeSelf && result.newRecordStamp.activeSelf && result.btnShare.activeSelf);
			Assert.Contains(result.newRecordAudioClip, c => AudioManager.Instance.IsPlaying(c));
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// A friend who takes no challenges is refused with its message; nothing is chosen to play.
	[Fact]
	public void ChallengeToAFriendWhoRefusesIsRefusedWithItsMessage()
	{
		WithServer(s => s.GetAccount(Robin).ReceiveChallenge = false, () =>
		{
			Login();
			Click("btnChallenge_" + Robin);
			Assert.Equal("MessageBox_Challenge_ReceiveOff", AwaitMessage());
			Assert.Contains("CheckReceiveChallengeOnOff", State.CallLog);
			Assert.Equal(CommonDefine.ChallengeType.None, ChallengeManager.Instance.PlayChallengeType);
			Assert.Equal(GameData.GameMode.Default, GameData.Instance.CurrentGameMode);
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// The main menu's result of a challenge the friend played: win, draw or loss from the two scores.
	[Fact]
	public void ChallengeResultIsWinDrawOrLossFromTheTwoScores()
	{
		int tennis = (int)CommonDefine.Game.Tennis;
		Challenge[] ended = null;
		WithServer(s => { ended = new[] { Ended(Robin, tennis, 5000, 3000), Ended(Casey, tennis, 4000, 4000), Ended(Jordan, tennis, 2000, 6000) }; s.Challenges.AddRange(ended); }, () =>
		{
			Login();
			UIPopupPanelChallengeMainMenuResult popup = Find<UIPopupPanelChallengeMainMenuResult>();
			foreach (Challenge c in ended)
			{
				Click("btnResult_" + c.Id);
				Assert.True(EngineHost.RunUntil(() => popup._activeSelf, 5f));
				Assert.Equal(new[] { c.FromScore > c.ToScore, c.FromScore == c.ToScore, c.FromScore < c.ToScore },
					new[] { popup.titleWin.activeSelf, popup.titleDraw.activeSelf, popup.titleLose.activeSelf });
				popup.Out();
				EngineHost.RunFor(1f);
			}
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// Re-challenge after a loss: refused while the player or the friend takes no challenges; else it is
	// chosen (ReChallenge to that friend in that sport) and the menu goes to the sport's ready screen.
	[Fact]
	public void ReChallengeNeedsBothPlayersToTakeChallenges()
	{
		int tennis = (int)CommonDefine.Game.Tennis;
		Challenge lost = null;
		WithServer(s => { lost = Ended(Jordan, tennis, 2000, 6000); s.Challenges.Add(lost); s.GetAccount(Me).ReceiveChallenge = false; }, () =>
		{
			Login();
			UIPopupPanelChallengeMainMenuResult popup = Find<UIPopupPanelChallengeMainMenuResult>();
			Click("btnResult_" + lost.Id);
			Assert.True(EngineHost.RunUntil(() => popup._activeSelf, 5f));
			Click("btnSpecial");
			Assert.Equal("MessageBox_Challenge_ReceiveOff", AwaitMessage());
			Assert.DoesNotContain("CheckReceiveChallengeOnOff", State.CallLog.Skip(State.CallLog.LastIndexOf("GameLogin")));

			AccountManager.Instance.LoginInfo.ChangeReceiveChallenge(true);
			lock (State) State.GetAccount(Jordan).ReceiveChallenge = false;
			Click("btnSpecial");
			Assert.Equal("MessageBox_Challenge_ReceiveOff", AwaitMessage());
			Assert.Equal(CommonDefine.ChallengeType.None, ChallengeManager.Instance.PlayChallengeType);
			Assert.Equal(GameData.GameMode.Default, GameData.Instance.CurrentGameMode);

			EngineHost.RunFor(3f);
			lock (State) State.GetAccount(Jordan).ReceiveChallenge = true;
			Click("btnSpecial");
			Assert.True(EngineHost.RunUntil(() => Find<UIPopupPanelCharacterReady>()._activeSelf, 5f));
			Assert.False(popup._activeSelf);
			Assert.Equal((CommonDefine.ChallengeType.ReChallenge, Jordan, CommonDefine.Game.Tennis), (ChallengeManager.Instance.PlayChallengeType, ChallengeManager.Instance.SelectChallengeUID, GameData.Instance.CurrentGame));
			Assert.Equal(GameData.GameMode.Challenge, GameData.Instance.CurrentGameMode);
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}

	// The first login after the week shows last week's ranking; each row shows the reward of its rank.
	[Fact]
	public void LastWeekRankShowsTheRewardOfEachRank()
	{
		// A Wednesday in a week no other test reaches, then the next week.
		DateTime week = DateTime.UtcNow.Date.AddDays(70 + ((int)DayOfWeek.Wednesday - (int)DateTime.UtcNow.DayOfWeek + 7) % 7);
		WithServer(s =>
		{
			s.Now = () => week;
			int[] scores = { 5000, 9000, 7000, 1000 };
			string[] uids = { Me, Robin, Casey, Jordan };
			for (int i = 0; i < uids.Length; i++)
			{
				Account a = s.GetAccount(uids[i]);
				s.Refresh(a);
				foreach (SportRecord r in a.Sports.Values) r.WeeklyBest = 0;
				a.Sport((int)CommonDefine.Game.Tennis).WeeklyBest = scores[i];
			}
			s.Now = () => week.AddDays(7);
		}, () =>
		{
			Login(closePopups: false);
			UIPopupPanelLastWeekRank2 popup = Find<UIPopupPanelLastWeekRank2>();
			Assert.True(EngineHost.RunUntil(() => popup._activeSelf, 5f));
			Assert.Equal(("Rank 3", "Number 10000"), (popup.myWeekRankInfo.labelRank.text, popup.myWeekRankInfo.labelReward.text));
			string[] rows = popup.uiGrid.GetComponentsInChildren<LastWeekRankSlot>().Where(x => x.gameObject.activeSelf)
				.Select(x => x.labelRank.text + " " + x.labelName.text + " " + x.labelReward.text).ToArray();
			Assert.Equal(new[] { "Rank 1 Robin Hale Number 35000", "Rank 2 Casey Lund Number 25000", "Rank 4 Jordan Reyes " }, rows);
			Assert.Equal(0, EngineHost.ExceptionCount);
		});
	}
}
