/*
 * Drives the cash shop through its UI against the game server held by TestGame. Each test seeds an
 * account on TestGame.Server.State, logs in, clicks buttons by sending OnClick, and waits with
 * EngineHost.RunUntil for the message box or tab the flow ends on. Results are checked twice, on
 * the client's AccountManager login info and on the server account. Server accounts and the
 * CallLog are always checked inside a lock on the server state. The CallLog shows which purchase
 * steps reached the server.
 */
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The same user id is used by every test; Login creates the server account under it before
	/// logging in.
	/// </summary>
	const string Uid = "100000000000100";

	/// <summary>Logs in with the stand-in user, whose account starts with this cash and stamina cap, and waits in the main menu.</summary>
	static Account Login(int cash, int maxStamina = ServerState.DefaultStamina)
	{
		// This is set before CreateAccount so the new account starts with this cash; every test's
		// price arithmetic starts from it.
		TestGame.Server.State.NewAccountCash = cash;	// as the server's --cash
		Account a = TestGame.Server.State.CreateAccount(Uid, "Sam Player", null);
		// Stamina is filled to the cap, so a test starts with a full gauge; with the default cap
		// of 5, buying 5 stamina gives 10.
		a.MaxStamina = a.Stamina = maxStamina;
		TestGame.LogIn();
		// One second lets the login finish and the main menu come up before the test touches the
		// shop.
		EngineHost.RunFor(1f);
		return a;
	}

	static UIPopupPanelCashShop Shop { get { return CashShopManager.Instance.uiPopupPanelCashShop; } }
	static UIPopupPanelMessageBox Box { get { return MessageBoxManager.Instance.uiPopupPanelMessageBox; } }

	/// <summary>Answers OK in the confirmation box and waits until the message box shows text with key.</summary>
	static void ConfirmAndWaitFor(string key)
	{
		// The first wait is for the confirmation box. OK then sends the request, and the same box
		// shows the answer, so the second wait also checks the text key and reports the last text
		// on failure.
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf, 5f));
		Box.btnOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf && Box.labelText.text.StartsWith(key), 10f), Box.labelText.text);
	}

	/// <summary>In the stamina tab, buys a higher stamina cap (OK in the confirmation box).</summary>
	static Account BuyStaminaCap(int cash)
	{
		Account a = Login(cash);
		CashShopManager.Instance.PlayShopStamina();
		EngineHost.RunFor(1f);
		// Presses the max-stamina item's buy button directly. Waiting for the answer is left to
		// the caller, since success and shortage end in different places.
		Shop.cashShopStamina.cashShopItemMaxStamina.btnBuy.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf, 5f));
		Box.btnOk.SendMessage("OnClick");
		return a;
	}

	[Fact]
	public void TheStaminaCapIsBoughtWithCash()
	{
		Account a = BuyStaminaCap(cash: 150);
		// The price follows from the numbers: 150 cash minus the 50 left means the cap step from 5
		// to 6 cost 100.
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf && Box.labelText.text.StartsWith("MessageBox_BuyMaxStaminaSuccess"), 10f));

		Assert.Equal(6, AccountManager.Instance.LoginInfo.MaxStaminaCount);
		Assert.Equal(50, AccountManager.Instance.LoginInfo.Cash);
		lock (TestGame.Server.State) { Assert.Equal(6, a.MaxStamina); Assert.Equal(50, a.Cash); }
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TooLittleCashOpensTheCashTabAndChangesNothing()
	{
		// 20 cash is under the 100 the cap costs, so the purchase must fail with nothing changed
		// on either side.
		Account a = BuyStaminaCap(cash: 20);

		// The shortage (LackCash) takes the player to the cash tab.
		Assert.True(EngineHost.RunUntil(() => Shop.cashShopCash.gameObject.activeSelf, 5f));
		Assert.Equal(5, AccountManager.Instance.LoginInfo.MaxStaminaCount);
		Assert.Equal(20, AccountManager.Instance.LoginInfo.Cash);
		lock (TestGame.Server.State) { Assert.Equal(5, a.MaxStamina); Assert.Equal(20, a.Cash); }
	}

	[Fact]
	public void StaminaIsBoughtWithCashAndTooLittleCashChangesNothing()
	{
		// Here the shop is opened through its buttons by name rather than through CashShopManager.
		Account a = Login(cash: 20);
		GameObject.Find("btnShop").SendMessage("OnClick");
		EngineHost.RunFor(1f);
		GameObject.Find("btnStamina").SendMessage("OnClick");
		EngineHost.RunFor(1f);
		// stamina_5: 5 stamina for 5 cash; the confirmation shows price, count, price.
		Assert.Equal("Number 5", Shop.cashShopStamina.cashShopItemSlot[0].labelName.text);
		GameObject.Find("Stamina0btnBuy").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf, 5f));
		Assert.Equal("MessageBox_CashShop_Stamina 5 5 5", Box.labelText.text);
		Box.btnOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf && Box.labelText.text == "MessageBox_CashShop_StaminaSuccess", 10f), Box.labelText.text);
		// Worked: stamina 5 + 5 = 10 and cash 20 − 5 = 15, matching on client and server.
		Assert.Equal(10, AccountManager.Instance.LoginInfo.CurrentStaminaCount);
		Assert.Equal(15, AccountManager.Instance.LoginInfo.Cash);
		lock (TestGame.Server.State) { Assert.Equal(10, a.Stamina); Assert.Equal(15, a.Cash); }

		// stamina_20 costs 16: the shortage (LackCash) takes the player to the cash tab.
		Box.btnCenterOk.SendMessage("OnClick");
		// After the success box is dismissed, 15 cash is left, one short of stamina_20's 16, so
		// the third slot's purchase must be refused.
		EngineHost.RunFor(1f);
		GameObject.Find("Stamina2btnBuy").SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf, 5f));
		Box.btnOk.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Shop.cashShopCash.gameObject.activeSelf, 5f));
		Assert.Equal(10, AccountManager.Instance.LoginInfo.CurrentStaminaCount);
		Assert.Equal(15, AccountManager.Instance.LoginInfo.Cash);
		lock (TestGame.Server.State) { Assert.Equal(10, a.Stamina); Assert.Equal(15, a.Cash); }
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AtTheCapTheShopShowsItBoughtAndTheServerRefuses()
	{
		// Starting at CommonDefine's maximum cap with plenty of cash keeps the cap check apart
		// from the cash check.
		Login(cash: 500, maxStamina: CommonDefine.ContentsDefine.MaxStaminaCount);
		CashShopManager.Instance.PlayShopStamina();
		EngineHost.RunFor(1f);
		Assert.True(Shop.cashShopStamina.cashShopItemMaxStamina.BoughtObject.activeSelf);
		Assert.False(Shop.cashShopStamina.cashShopItemMaxStamina.BuyObject.activeSelf);

		// The stamina-info popup still offers it: the server refuses past the cap.
		UIPopupPanelManager.PlayPopup(Shop.uiPopupPanelStaminaInfo);
		EngineHost.RunFor(1f);
		Shop.uiPopupPanelStaminaInfo.btnBuy.SendMessage("OnClick");
		ConfirmAndWaitFor("MessageBox_Error_AlreadyMaxStamina");
		// The unchanged 500 shows the refusal charged nothing.
		Assert.Equal(500, AccountManager.Instance.LoginInfo.Cash);
	}

	[Fact]
	public void ARealMoneyPurchaseEndsUnpaidWithCashUnchanged()
	{
		Login(cash: 20);
		// The real-money path depends on this login flag; the test fails early if the login took
		// another route.
		Assert.True(FacebookManager.Instance.IsGoogleLogin);
		CashShopManager.Instance.PlayShopCash();
		EngineHost.RunFor(2f);
		Shop.cashShopCash.cashShopItemSlot[0].btnBuy.SendMessage("OnClick");
		// The payment is left unpaid in this run, so the flow must end in CashFail without
		// reaching the server's final purchase step.
		ConfirmAndWaitFor("MessageBox_CashShop_CashFail");

		Assert.Equal(20, AccountManager.Instance.LoginInfo.Cash);
		lock (TestGame.Server.State) Assert.DoesNotContain("BuyCash_Final", TestGame.Server.State.CallLog);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AFailedValidationKeptOnFileIsSentAgainAtTheNextStart()
	{
		Login(cash: 20);
		// A paid purchase whose validation did not get through is kept on file.
		InAppManager.Instance.PurchaseData = "{}";
		InAppManager.Instance.PurchaseDataSave();
		// The file name is spelled exactly as the client writes it; changing the spelling here
		// breaks the check.
		string file = Path.Combine(Application.temporaryCachePath, "PurcahseFaileData");
		Assert.True(File.Exists(file));

		// CallLog is cleared so the next assertion sees only calls made by the second login.
		lock (TestGame.Server.State) TestGame.Server.State.CallLog.Clear();
		// Logging in again on the same DataPath acts as the next start. The kept purchase must be
		// resent as BuyCash_Final, and the file and flag cleared.
		TestGame.LogIn(EngineHost.DataPath);

		lock (TestGame.Server.State) Assert.Contains("BuyCash_Final", TestGame.Server.State.CallLog);
		Assert.False(File.Exists(file));
		Assert.False(InAppManager.Instance.isValidationFaileData());
	}

	[Fact]
	public void TheGiftListPagesThroughTheFriends()
	{
		Login(cash: 20);
		// 31 friends are one more than a page of 30, which forces a second page; ids and
		// zero-padded names differ for each i.
		for (int i = 0; i < 31; i++)
			FriendManager.Instance.AddGameFriend("2000" + i, new GameFriendInfo("2000" + i, "Friend " + i.ToString("D2"), null, true, 0f, true, 1, 0f, 0f, 0, 0, 0, 0, 0, false));
		CashShopManager.Instance.PlayShopCash();
		EngineHost.RunFor(1f);
		Shop.cashShopCash.btnGift.SendMessage("OnClick");
		EngineHost.RunFor(1f);

		Transform grid = Shop.uiPopupPanelGiftFrined.uiGrid.transform;
		// The manager's count is used rather than 31, so friends already present after login are
		// included in the second page's expected size.
		int friends = FriendManager.Instance.GetGameFriendCount();
		// In this grid 3_FriendPageButton leads to the next page, 2_ rows are friends, and
		// 1_FriendPageButton appears on the later page.
		Assert.Equal(30, Slots(grid).Count(s => s.name == "2_FriendSlot"));
		Slots(grid).Single(s => s.name == "3_FriendPageButton").GetComponent<GiftFriendPageButton>().btnPage.SendMessage("OnClick");
		// One frame is enough for the grid to rebuild after the page click.
		EngineHost.Frame();
		Assert.Equal(friends - 30, Slots(grid).Count(s => s.name == "2_FriendSlot"));
		Assert.Single(Slots(grid), s => s.name == "1_FriendPageButton");

		// A friend's gift button opens the gift cash shop for that friend.
		Slots(grid).First(s => s.name == "2_FriendSlot").GetComponent<GiftFriendOneSlot>().btnGift.SendMessage("OnClick");
		EngineHost.RunFor(1f);
		UIPopupPanelGiftCashShop gift = Shop.uiPopupPanelGiftFrined.uiPopupPanelGiftCashShop;
		Assert.True(gift._activeSelf);
		Assert.StartsWith("Gift_FriendNickName", gift.labelNickName.text);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	/// <summary>A first-time buyer's third game ends (GameBase.MakeHotDeal): a Non_Bu deal is made.</summary>
	static void LoginAndPlayThreeGames()
	{
		Login(cash: 20);
		// Three played games followed by an explicit MakeHotDeal reproduce what the end of a third
		// game does for a buyer with no purchases.
		for (int i = 0; i < 3; i++) GameData.Instance.PlayGame(i);
		CashShopInfoManager.Instance.MakeHotDeal();
	}

	[Fact]
	public void TheThirdGameMakesAHotDealThatTheMenuShowsWithItsPackage()
	{
		LoginAndPlayThreeGames();
		Assert.Equal(CommonDefine.HotDealType.Non_Bu, CashShopInfoManager.Instance.GetMakeHotDealInfo().makeHotDealType);

		// After Mainmenu reloads, the first-deal popup must show within 10 s.
		EngineHost.LoadScene("Mainmenu");
		UIPopupPanelShopHotDealFirst first = (UIPopupPanelShopHotDealFirst)((Mainmenu)Object.FindObjectOfType(typeof(Mainmenu))).uiPopupPanelHotDealFirst;
		Assert.True(EngineHost.RunUntil(() => first._activeSelf, 10f));
		// The deal's price and the cash pack offered beside it, from the shop table; the package's items from PackageItem.xts.
		Assert.Equal("Number 3300", first.labelCharPrice.text);
		Assert.Equal("Number 4400", first.labelDiamondPrice.text);
		// The package id is looked up from the deal's shop type and index, then expanded into its
		// item list.
		int package = CashShopInfoManager.Instance.GetShopPackageItemId(CashShopInfoManager.Instance.GetHotDealShopType(), CashShopInfoManager.Instance.GetHotDealIndex());
		PackageHotDealInfo.PackageItemInfo[] items = CashShopInfoManager.Instance.GetPackageInfos(package);
		Assert.Equal(CommonDefine.GiftItemID.Char, items[0].giftItemId);
		Assert.Equal(CommonDefine.GiftItemID.Equip, items[1].giftItemId);

		// Three games in, the menu also asks for a review; then buying the deal goes to the billing stand-in, which leaves it unpaid.
		Assert.True(EngineHost.RunUntil(() => Box._activeSelf && Box.labelText.text == "MessageBox_WriteReview", 5f));
		// Cancel closes the review request so that the buy button's confirmation can use the box.
		Box.btnCancel.SendMessage("OnClick");
		EngineHost.RunFor(1f);
		first.btnBuyChar.SendMessage("OnClick");
		ConfirmAndWaitFor("MessageBox_CashShop_CashFail");
		// BuyCash_Step1 reached the server but the payment never completed, so cash stays at 20.
		lock (TestGame.Server.State) Assert.Contains("BuyCash_Step1", TestGame.Server.State.CallLog);
		Assert.Equal(20, AccountManager.Instance.LoginInfo.Cash);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AHotDealIsMadeOnceADayAndAPopupWithoutOneCloses()
	{
		LoginAndPlayThreeGames();
		Assert.True(CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal);
		// Clearing the made deal and trying again on the same day must make none, because the
		// once-a-day record outlives the clear.
		CashShopInfoManager.Instance.ClearHotDealInfo();
		CashShopInfoManager.Instance.MakeHotDeal();
		Assert.False(CashShopInfoManager.Instance.GetMakeHotDealInfo().isMakeHotDeal);

		UIPopupPanel hotDeal = ((Mainmenu)Object.FindObjectOfType(typeof(Mainmenu))).uiPopupPanelHotDeal;
		// With no deal made, the hot-deal popup must be closed within two seconds of being played.
		UIPopupPanelManager.PlayPopup(hotDeal);
		EngineHost.RunFor(2f);
		Assert.False(hotDeal._activeSelf);
	}

	[Fact]
	public void TheFreeCashButtonOpensTheOfferwall()
	{
		Login(cash: 20);
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		// The current log sink is kept so lines still print while they are captured, and it is put
		// back before the asserts.
		System.Action<string> print = EngineHost.Log;
		EngineHost.Log = line => { log.Add(line); print(line); };
		// The free button is switched on directly so the game-money tab shows it.
		CashShopInfoManager.Instance.IsFreeDiamondButton = true;
		CashShopManager.Instance.PlayShopGameMoney();
		EngineHost.RunFor(1f);
		Shop.btnFreeDiamond.SendMessage("OnClick");
		EngineHost.Log = print;

		// The plugin calls are checked in the captured log, and the user id passed must be Uid.
		Assert.Contains(log, line => line.Contains("TapjoyPlugin.SetUserID(" + Uid + ")"));
		Assert.Contains(log, line => line.Contains("TapjoyPlugin.ShowOffers"));
	}

	static Transform[] Slots(Transform grid)
	{
		// Inactive children are skipped; the First call in the gift step depends on the order of
		// the grid's children.
		return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i)).Where(t => t.gameObject.activeSelf).ToArray();
	}
}
