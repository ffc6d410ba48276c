using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
	const string Me = "100000000000100", Robin = "100000000000101", Casey = "100000000000102", Jordan = "100000000000103";

	static ServerState State { get { return TestGame.Server.State; } }

	static void Login()
	{
		TestGame.Start("Title", withServer: true);
		EngineHost.RunFor(5f);
		Click("btnOk");
		Click("loginButton");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		EngineHost.RunFor(1f);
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

	/// <summary>Sets up the server's accounts (and clears the challenges) before the login, and puts them back after.</summary>
	static void WithServer(Action<ServerState> setup, Action test)
	{
		lock (State)
		{
			State.Challenges.Clear();
			if (State.GetAccount(Me) == null) State.CreateAccount(Me, "Sam Player", null);
			setup(State);
			// Today's attendance is paid already: no daily reward popup in front of the menu.
			State.GetAccount(Me).LastAttendance = State.Now().Date;
		}
		try { test(); }
		finally
		{
			lock (State)
			{
				State.Challenges.Clear();
				State.Now = () => DateTime.UtcNow;
				foreach (Account a in State.Accounts.Values) a.ReceiveChallenge = true;
			}
		}
	}

	static Challenge Ended(string to, int sport, int myScore, int friendScore)
	{
		return new Challenge { Id = State.NextChallengeId(), FromUid = Me, ToUid = to, Sport = sport, FromScore = myScore, ToScore = friendScore, Ended = true, Sent = DateTime.UtcNow, Expires = DateTime.UtcNow.AddDays(3) };
	}

	// J33: a friend who takes no challenges is refused with its message; nothing is chosen to play.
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

	// J34: the first login after the week shows last week's ranking; each row shows the reward of its rank.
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
			Login();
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
