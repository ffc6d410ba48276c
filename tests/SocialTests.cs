using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	const string Robin = "100000000000101", Casey = "100000000000102";

	static void Click(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
		EngineHost.Frame();
	}

	/// <summary>Logs the stand-in Facebook user in and waits in the main menu.</summary>
	static GameServer.Account Login()
	{
		// A fresh account: the server keeps the last test's.
		lock (TestGame.Server.State) TestGame.Server.State.Accounts.Remove("100000000000100");
		TestGame.Start("Title", withServer: true);
		EngineHost.RunFor(5f);
		// The terms are asked once a run (Title.isShowAgreement).
		if (GameObject.Find("btnOk") != null) Click("btnOk");
		Click("loginButton");
		bool reached = EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f);
		Assert.True(reached);
		EngineHost.RunFor(2f);
		GameServer.Account account = TestGame.Server.State.GetAccount(AccountManager.Instance.LoginInfo.UID);
		Assert.True(account != null, "no account for '" + AccountManager.Instance.LoginInfo.UID + "' in " + Application.loadedLevelName);
		return account;
	}

	[Fact]
	public void MailboxListsClaimsOneAndClaimsTheRest()
	{
		GameServer.Account account = Login();
		int held = account.Gifts.Count;
		Assert.Equal(held, GiftItemManager.Instance.Count());

		Click("btnMail");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiPopupPanelMailBox") != null, 5f));
		Click("btnMasterMailBox");
		int money = account.GameMoney;
		GameObject row = GameObject.Find("2_mailInfo_000000");
		row.GetComponent<MailBoxSlot>().btnReceive.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => account.GameMoney == money + 1000, 5f));
		EngineHost.RunFor(1f);
		Assert.Equal(held - 1, GiftItemManager.Instance.Count());

		Click("btnAllReceiveGift");
		Assert.True(EngineHost.RunUntil(() => GiftItemManager.Instance.GetMasterGiftCount() == 0, 5f));
		Assert.DoesNotContain(account.Gifts, g => g.FromUid == string.Empty);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void CouponCodeReachesTheServerAndAnEmptyOneIsRefused()
	{
		GameServer.Account account = Login();
		Click("btnOption");
		Click("btnCoupon");
		UIPopupPanelCoupon coupon = GameObject.Find("uiPopupPanelCoupon").GetComponent<UIPopupPanelCoupon>();

		Click("btnOk");
		EngineHost.RunFor(1f);
		Assert.DoesNotContain("UseCoupon", TestGame.Server.State.CallLog);

		coupon.m_inputCode.text = "welcome2014";
		Click("btnOk");
		Assert.True(EngineHost.RunUntil(() => account.UsedCoupons.Contains("WELCOME2014"), 5f));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void BragPostsAFeedAndRewardsWithTheFriendsUid()
	{
		GameServer.Account account = Login();
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		EngineHost.Log += log.Add;
		try
		{
			Click("btnShareRank");
			RankInfo top = RankManager.Instance.GetTotalRanks()[0];
			Assert.False(top.isMe);
			string friend = top.uid;
			GameObject slot = GameObject.Find("2_name_0001");
			slot.GetComponent<ShareFriendOne>().btnShare.SendMessage("OnClick");
			EngineHost.Frame();
			Click("btnSend");

			Assert.True(EngineHost.RunUntil(() => account.BoastedTo.Contains(friend), 5f));
			Assert.Contains(log, line => line.StartsWith("FB.Feed(to " + friend));
			Assert.True(EngineHost.RunUntil(() => AccountManager.Instance.GiftPoint == account.GiftPoint, 5f));
		}
		finally
		{
			EngineHost.Log -= log.Add;
		}
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}

public class FriendTimeTests
{
	static readonly System.DateTime Start = new System.DateTime(2014, 3, 1, 12, 0, 0, System.DateTimeKind.Utc);

	static void At(double hours) { Utility.UtcNow = () => Start.AddHours(hours); }

	[Fact]
	public void StaminaWaitsThreeHoursAndOutlastsAReload()
	{
		TestGame.Start("Park");
		At(0);
		RequestFriendTime.Instance.Load();
		RequestFriendTime.Instance.StaminaSent("f1");
		At(2.9);
		RequestFriendTime.Instance.Load();
		Assert.True(RequestFriendTime.Instance.GetNextStaminaSendTime("f1") > 0);
		At(3.1);
		Assert.Equal(0, RequestFriendTime.Instance.GetNextStaminaSendTime("f1"));
	}

	[Fact]
	public void ThirtyInvitesFillTheDayAndTheNextDayOpensANewWindow()
	{
		TestGame.Start("Park");
		At(0);
		RequestFriendTime.Instance.Load();
		for (int i = 0; i < 30; i++)
		{
			Assert.True(RequestFriendTime.Instance.IsInvitePossible);
			RequestFriendTime.Instance.InviteSent("u" + i);
		}
		Assert.False(RequestFriendTime.Instance.IsInvitePossible);
		Assert.True(RequestFriendTime.Instance.GetNextInviteTime("u0") > 0);
		At(25);
		Assert.True(RequestFriendTime.Instance.IsInvitePossible);
		RequestFriendTime.Instance.InviteSent("v0");
		Assert.Equal(1, RequestFriendTime.Instance.TodayInviteCount);
	}
}
