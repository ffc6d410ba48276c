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

	const string Me = "100000000000100";

	/// <summary>The stand-in user's account made ahead of the login (the login finds it), to hold what a test needs.</summary>
	static GameServer.Account AccountBeforeLogin()
	{
		return TestGame.Server.State.CreateAccount(Me, "Me", null);
	}

	static UIPopupPanelMessageBox MessageBox
	{
		get { return EngineHost.AllObjects.Select(o => o.GetComponent<UIPopupPanelMessageBox>()).First(c => c != null); }
	}

	/// <summary>Runs until the message box shows, and gives its text (null when it does not show).</summary>
	static string AwaitMessage()
	{
		return EngineHost.RunUntil(() => MessageBox._activeSelf, 5f) ? MessageBox.labelText.text : null;
	}

	/// <summary>Logs the stand-in Facebook user in and waits in the main menu.</summary>
	static GameServer.Account Login()
	{
		TestGame.LogIn();
		EngineHost.RunFor(1f);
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
	public void ClaimAllTakesTheShownPageOnlyAndLeavesWhatIsClaimedOneByOne()
	{
		// The operator's list: the 2 starting gifts, 60 of 1 game money, then a gift of cash a friend bought (claimed one by one).
		GameServer.Account account = AccountBeforeLogin();
		for (int i = 0; i < 60; i++) GameServer.Endpoints.AddGift(TestGame.Server.State, account, string.Empty, "Event", GameServer.Endpoints.GiftGameMoney, 1, false);
		GameServer.Gift giftCash = GameServer.Endpoints.AddGift(TestGame.Server.State, account, string.Empty, "Gift", (int)CommonDefine.GiftItemID.GiftCash, 3, false);
		Login();
		Click("btnMail");
		Assert.True(EngineHost.RunUntil(() => GameObject.Find("uiPopupPanelMailBox") != null, 5f));

		// The friends' tab while stamina is full: nothing is claimed.
		Click("btnAllReceiveGift");
		EngineHost.RunFor(1f);
		Assert.DoesNotContain("ReceiveGift", TestGame.Server.State.CallLog);

		// 63 operator gifts: 50 on the first page, then a button to the next one with the other 13.
		Click("btnMasterMailBox");
		Assert.NotNull(GameObject.Find("2_mailInfo_000049"));
		Assert.Null(GameObject.Find("2_mailInfo_000050"));
		Assert.Null(GameObject.Find("1_mailPageButton"));
		Click("3_mailPageButton");
		Assert.Null(GameObject.Find("2_mailInfo_000049"));
		Assert.NotNull(GameObject.Find("2_mailInfo_000062"));
		Assert.NotNull(GameObject.Find("1_mailPageButton"));
		Assert.Null(GameObject.Find("3_mailPageButton"));

		// Claim-all takes the 12 game-money gifts of this page and leaves the gift cash.
		int money = account.GameMoney;
		Click("btnAllReceiveGift");
		Assert.True(EngineHost.RunUntil(() => account.GameMoney == money + 12, 10f));
		EngineHost.RunFor(1f);
		Assert.Equal(12, TestGame.Server.State.CallLog.Count(c => c == "ReceiveGift"));
		Assert.Equal(51, GiftItemManager.Instance.GetMasterGiftCount());
		Assert.Contains(giftCash, account.Gifts);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void CouponCodeTypedReachesTheServerAndAnEmptyOneIsRefused()
	{
		GameServer.Account account = Login();
		Click("btnOption");
		Click("btnCoupon");

		Click("btnOk");
		EngineHost.RunFor(1f);
		Assert.DoesNotContain("UseCoupon", TestGame.Server.State.CallLog);

		// Typed as the player's command does; a command without its text only shows its usage.
		Assert.True(Program.Command("type m_inputCode"));
		Program.Command("type m_inputCode welcome2014");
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
			// The share list closes with its close button.
			Click("uiPopupPanelShare/btnClose");
			Assert.Null(GameObject.Find("uiPopupPanelShare"));
		}
		finally
		{
			EngineHost.Log -= log.Add;
		}
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	const string Alex = "100000000000104";

	static Mainmenu Menu { get { return (Mainmenu)Object.FindObjectOfType(typeof(Mainmenu)); } }
	static UIPopupPanelInvite Invite { get { return (UIPopupPanelInvite)Menu.uiPopupPanelInvite; } }

	/// <summary>The invite popup's slots as listed: the friends' names and whether each invite button is on.</summary>
	static string[] InviteSlots()
	{
		return Invite.uiGrid.GetComponentsInChildren<InviteFriendOneSlot>().Select(s => s.labelName.text + (s.btnInvite.activeSelf ? " on" : " off")).ToArray();
	}

	/// <summary>Opens the invite popup from a button.</summary>
	static void OpenInvite(GameObject button)
	{
		button.SendMessage("OnClick");
		EngineHost.RunFor(0.5f);
		Assert.True(Invite.gameObject.activeInHierarchy);
	}

	static void Back()
	{
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(0.5f);
	}

	static void ClickInvite(string name)
	{
		Invite.uiGrid.GetComponentsInChildren<InviteFriendOneSlot>().First(s => s.labelName.text == name).btnInvite.SendMessage("OnClick");
	}

	[Fact]
	public void InvitePopupOpensFromItsThreeButtonsAndInvitesAFriendWhoDoesNotPlay()
	{
		GameServer.Account account = Login();
		while (UIPopupPanelManager.CurrentLevel > 0) Click("btnClose");	// the entry popups
		Assert.Null(FriendManager.Instance.GetGameFriend(Alex));
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		EngineHost.Log += log.Add;
		try
		{
			OpenInvite(((UIPopupPanelNavi)Menu.uiPopupPanelTopMenu).btnInvite);
			Assert.Equal(new[] { "Alex Moreno on", "Billie Stone on", "Drew Palmer on" }, InviteSlots());
			ClickInvite("Alex Moreno");
			Assert.True(EngineHost.RunUntil(() => AccountManager.Instance.RecommendCount == 1, 5f));
			Assert.Equal(1, account.InvitedFriendCount);
			Assert.Contains(log, line => line.StartsWith("FB.AppRequest(to " + Alex + ","));
			Assert.Equal(new[] { "Alex Moreno off", "Billie Stone on", "Drew Palmer on" }, InviteSlots());
			Assert.Equal("Invite_TodayCount 1 30", Invite.labelInviteCount.text);
			Back();
			Assert.False(Invite.gameObject.activeInHierarchy);
		}
		finally
		{
			EngineHost.Log -= log.Add;
		}

		// The shop's stamina tab and the stamina popup open the same popup, and the menu works after it.
		Click("btnShop");
		EngineHost.RunFor(1f);
		Click("btnStamina");
		OpenInvite(CashShopManager.Instance.uiPopupPanelCashShop.cashShopStamina.btnInvite);
		Assert.Equal("Alex Moreno off", InviteSlots()[0]);
		Back();
		Back();
		UIPopupPanelManager.PlayPopup(Menu.uiPopupPanelStaminaDetail);
		EngineHost.Frame();
		OpenInvite(Menu.uiPopupPanelStaminaDetail.btnInvite);
		Back();
		Click("btnClose");
		Click("btnTournament");
		Assert.True(EngineHost.RunUntil(() => Menu.uiPopupPanelSportSelect.gameObject.activeInHierarchy, 5f));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AFriendIsInvitedOnceIn31DaysAndThirtyInvitesADay()
	{
		string data = TestGame.LogIn();
		System.DateTime start = System.DateTime.UtcNow;
		Utility.UtcNow = () => start;
		// 29 invites sent earlier in the day, to friends no longer listed.
		for (int i = 0; i < 29; i++) RequestFriendTime.Instance.InviteSent("1000000000009" + i);
		GameObject button = ((UIPopupPanelNavi)Menu.uiPopupPanelTopMenu).btnInvite;
		OpenInvite(button);
		ClickInvite("Alex Moreno");
		Assert.True(EngineHost.RunUntil(() => Invite.labelInviteCount.text == "Invite_TodayCount 30 30", 5f));
		Assert.Equal(new[] { "Alex Moreno off", "Billie Stone off", "Drew Palmer off" }, InviteSlots());
		Back();

		// The next day the count starts again, while Alex waits out the 31 days.
		Utility.UtcNow = () => start.AddDays(1).AddSeconds(1);
		OpenInvite(button);
		Assert.Equal("Invite_TodayCount 0 30", Invite.labelInviteCount.text);
		Assert.Equal(new[] { "Alex Moreno off", "Billie Stone on", "Drew Palmer on" }, InviteSlots());

		// The invites outlast a restart on the same data (at the clock's real time, within that first day).
		TestGame.LogIn(data);
		button = ((UIPopupPanelNavi)Menu.uiPopupPanelTopMenu).btnInvite;
		OpenInvite(button);
		Assert.Equal("Invite_TodayCount 30 30", Invite.labelInviteCount.text);
		Back();
		Utility.UtcNow = () => start.AddDays(31).AddSeconds(1);
		OpenInvite(button);
		Assert.Equal("Alex Moreno on", InviteSlots()[0]);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>A BAND SDK result, sent as the SDK sends it: by method name to the object named BandListener.</summary>
	static void BandSdkAnswers(string method, string json)
	{
		GameObject.Find("BandListener").SendMessage(method, json);
	}

	[Fact]
	public void BandResultsShowTheirPopups()
	{
		Login();
		BandSdkAnswers("OnWritePostSuccess", "{\"result_code\":1}");
		Assert.Equal("MessageBox_BandPost_Success", AwaitMessage());
		MessageBox.btnCenterOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => !MessageBox._activeSelf, 5f));

		// A known error code gives its own message; OK on it leaves the player where they are.
		BandSdkAnswers("OnSendInvitationFailed", "{\"result_code\":60700}");
		Assert.Equal("MessageBox_BandError_GuildInvite_NotAllowedUser", AwaitMessage());
		MessageBox.btnCenterOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => !MessageBox._activeSelf, 5f));

		// An unknown one shows the SDK's own message.
		BandSdkAnswers("OnSendMessageFailed", "{\"result_code\":12345,\"result_data\":{\"message\":\"chat is closed\"}}");
		Assert.Equal("chat is closed", AwaitMessage());
		MessageBox.btnCenterOk.SendMessage("OnClick");
		EngineHost.RunFor(1f);
		Assert.Equal("Mainmenu", Application.loadedLevelName);
		Assert.True(FB.IsLoggedIn);

		// A certification error logs out and returns to Title, where the terms are asked again.
		Title.isShowAgreement = true;
		BandSdkAnswers("OnWritePostFailed", "{\"result_code\":10401}");
		Assert.Equal("MessageBox_BandError_Certification_Error", AwaitMessage());
		MessageBox.btnCenterOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Title", 10f));
		Assert.False(FB.IsLoggedIn);
		Assert.False(Title.isShowAgreement);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
