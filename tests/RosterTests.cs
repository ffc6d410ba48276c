using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class RosterTests
{
	const string Uid = "100000000000100";

	/// <summary>A fresh account logs in and opens Tennis's ready screen.</summary>
	static Account ReadyTennis(Action<Account> setup = null, string data = null)
	{
		if (setup != null) setup(TestGame.Server.State.CreateAccount(Uid, "Sam Player", null));
		TestGame.LogIn(data);
		EngineHost.RunFor(2f);
		// The menu's entry popups of a new account (daily reward, first login) go out with their close buttons.
		while (UIPopupPanelManager.CurrentLevel > 0)
		{
			Click("btnClose");
			EngineHost.RunFor(0.5f);
		}
		Click("btnTournament");
		EngineHost.RunFor(2f);
		Find<UIPopupPanelSportSelect>().SelectGame(CommonDefine.Game.Tennis);
		Assert.True(EngineHost.RunUntil(() => Find<UIPopupPanelCharacterReady>()._activeSelf, 10f));
		EngineHost.RunFor(2f);
		return TestGame.Server.State.GetAccount(Uid);
	}

	static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active " + name);
		go.SendMessage("OnClick");
		EngineHost.Frame();
	}

	static T Find<T>() where T : Component
	{
		return EngineHost.AllObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	static UIPopupPanelMessageBox MessageBox { get { return Find<UIPopupPanelMessageBox>(); } }

	static string AwaitMessage()
	{
		return EngineHost.RunUntil(() => MessageBox._activeSelf, 10f) ? MessageBox.labelText.text : null;
	}

	/// <summary>The account's roster as the server keeps it (made at first use).</summary>
	static RosterItem Owned(Account a, int id, bool isEquip = false)
	{
		var items = isEquip ? a.Equips : a.Chars;
		return items != null && items.ContainsKey(id) ? items[id] : null;
	}

	static void Confirm()
	{
		Assert.NotNull(AwaitMessage());
		MessageBox.btnOk.SendMessage("OnClick");
		EngineHost.RunFor(2f);
	}

	static string ReadyGrade { get { return Find<UIPopupPanelCharacterReady>().readyCharacter.spriteGrade.spriteName; } }

	// Tennis's grade B character (602) is sold for 3000 game money, asked by its name; buying it chooses it, and choosing the starter again shows it.
	[Fact]
	public void BuyingAndChoosingACharacter()
	{
		Account account = ReadyTennis();
		int money = account.GameMoney;
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0410/btnBuy");
		Assert.Equal("MessageBox_BuyCharacter_GameMoney 3000 Tennis player B", AwaitMessage());
		Confirm();
		Assert.Equal("MessageBox_BuyCharacter_Success", MessageBox.labelText.text);
		MessageBox.btnCenterOk.SendMessage("OnClick");
		EngineHost.RunFor(1f);

		Assert.NotNull(Owned(account, 602));
		Assert.Equal(money - 3000, account.GameMoney);
		Assert.Equal(account.GameMoney, AccountManager.Instance.LoginInfo.GameMoney);
		Assert.NotNull(GameCharacterManager.Instance.GetCharacter(CommonDefine.Game.Tennis, 602));
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(2f);
		Assert.Equal(CommonSpriteName.GetCharacterGrade(3), ReadyGrade);

		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0500/btnSelect");
		EngineHost.RunFor(2f);
		Assert.Equal(601, account.Sport((int)CommonDefine.Game.Tennis).CharId);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(2f);
		Assert.Equal(CommonSpriteName.GetCharacterGrade(DataTables.StarterGrade), ReadyGrade);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// A second character or equipment tapped within half a second is not sent, and the one sent stays chosen on both sides.
	[Fact]
	public void ASecondChoiceTooSoonAfterTheFirstKeepsTheFirst()
	{
		int tennis = (int)CommonDefine.Game.Tennis;
		Account account = ReadyTennis(a =>
		{
			a.Chars = new System.Collections.Generic.Dictionary<int, RosterItem>();
			a.Equips = new System.Collections.Generic.Dictionary<int, RosterItem>();
			foreach (int id in new[] { 601, 602, 603 })
			{
				a.Chars[id] = new RosterItem { Id = id, Sport = tennis };
				a.Equips[id] = new RosterItem { Id = id, Sport = tennis };
			}
		});
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0400/btnSelect");
		Click("02_CharacaterSlot0300/btnSelect");
		EngineHost.RunFor(2f);
		Assert.Equal((602, 602), (account.Sport(tennis).CharId, GameCharacterManager.Instance.GetCurrentCharacterID(CommonDefine.Game.Tennis)));

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(2f);
		Click("btnEquipSelect");
		EngineHost.RunFor(1f);
		Click("1_EquipmentSlot0400/btnSelect");
		Click("1_EquipmentSlot0300/btnSelect");
		EngineHost.RunFor(2f);
		Assert.Equal((602, 602), (account.Sport(tennis).EquipId, EquipmentManager.Instance.GetCurrentEquipmentID(CommonDefine.Game.Tennis)));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Short of game money, the server refuses and the game money shop opens; nothing is bought.
	[Fact]
	public void BuyingWithTooLittleMoneyOpensTheShop()
	{
		Account account = ReadyTennis();
		lock (TestGame.Server.State) account.GameMoney = 2999;
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0410/btnBuy");
		Confirm();
		Assert.True(Find<UIPopupPanelCashShop>()._activeSelf);
		Assert.Null(Owned(account, 602));
		Assert.Equal(2999, account.GameMoney);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// A level-up is a training (500 game money, 10 minutes toward level 2) finished at once for 1 cash.
	[Fact]
	public void TrainingAndFinishingItLevelsTheCharacterUp()
	{
		Account account = ReadyTennis();
		int money = account.GameMoney, cash = account.Cash;
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0500/btnLevelUp");
		Click("uiPopupPanelContentsUpgrade/btnTraining");
		EngineHost.RunFor(1f);
		Assert.Equal(money - 500, account.GameMoney);
		ContentsSelectCharacterSlot slot = GameObject.Find("02_CharacaterSlot0500").GetComponent<ContentsSelectCharacterSlot>();
		Assert.Equal("00:10:00", slot.labelTrainingTime.text);

		Click("02_CharacaterSlot0500/btnImmediateTrainingComplete");
		Confirm();
		Assert.Equal("Character_Level 2", Find<UIPopupPanelContentsUpgradeResult>().labelLevel.text);
		Click("uiPopupPanelContentsUpgradeResult/btnOk");
		EngineHost.RunFor(1f);
		Assert.Equal("Character_Level 2", slot.labelLevel10.text);
		Assert.Equal((2, 2, cash - 1), (Owned(account, 601).Level, account.Sport((int)CommonDefine.Game.Tennis).CharLevel, account.Cash));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// A worn equipment (10 of 20) is repaired for 2000 game money.
	[Fact]
	public void RepairingAnEquipment()
	{
		Account account = ReadyTennis(a => a.Sport((int)CommonDefine.Game.Tennis).Durability = 10);
		int money = account.GameMoney;
		Click("btnEquipSelect");
		EngineHost.RunFor(1f);
		ContentsSelectEquipmentSlot slot = GameObject.Find("1_EquipmentSlot0500").GetComponent<ContentsSelectEquipmentSlot>();
		Assert.Equal("10/20", slot.labelDurability.text);
		Click("1_EquipmentSlot0500/btnRepair");
		Click("uiPopupPanelContentsUpgradeResult/btnRepair");
		Assert.Equal("Equip_RepairComplete", AwaitMessage());
		Assert.Equal("20/20", slot.labelDurability.text);
		Assert.Equal((20, money - 2000), (account.Sport((int)CommonDefine.Game.Tennis).Durability, account.GameMoney));
		Assert.Equal(account.GameMoney, AccountManager.Instance.LoginInfo.GameMoney);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// A character draw (30 cash) gives a character the account did not own.
	[Fact]
	public void AGachaGivesACharacter()
	{
		Account account = ReadyTennis(a => a.Cash = 100);
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("00_GachaSlot/btnBuy");
		Confirm();
		Assert.StartsWith("MessageBox_Gacha_Success", MessageBox.labelText.text);
		RosterItem drawn = account.Chars.Values.Single(c => c.Id % 100 != 1);
		Assert.Equal(70, account.Cash);
		Assert.NotNull(GameCharacterManager.Instance.GetCharacter((CommonDefine.Game)drawn.Sport, drawn.Id));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// In the Halloween event (--halloween) Tennis's candy-priced equipment (604) is listed; a buy after the event ended is
	// refused (PassedEvent) with the event popup, a buy in the event takes 20 candies.
	[Fact]
	public void TheCandyEquipmentIsBoughtWithCandiesInTheHalloweenEventOnly()
	{
		TestGame.Server.State.Halloween = true;
		Account account = ReadyTennis();
		Assert.Equal(ServerState.StartCandies, AccountManager.Instance.GetCandyCount());
		Click("btnEquipSelect");
		EngineHost.RunFor(1f);

		TestGame.Server.State.Halloween = false;
		Click("1_EquipmentSlot0210/btnCandy");
		Assert.Equal("MessageBox_BuyEquipment_Candy 20 Tennis gear S", AwaitMessage());
		Confirm();
		UIPopupPanelEventHalloween halloween = Find<UIPopupPanelEventHalloween>();
		Assert.True(halloween._activeSelf);
		Assert.Equal("MessageBox_Error_PassedEvent", MessageBox.labelText.text);
		Assert.Null(Owned(account, 604, true));
		MessageBox.btnCenterOk.SendMessage("OnClick");
		halloween.btnClose.SendMessage("OnClick");
		EngineHost.RunFor(1f);

		TestGame.Server.State.Halloween = true;
		Click("1_EquipmentSlot0210/btnCandy");
		Confirm();
		Assert.NotNull(Owned(account, 604, true));
		Assert.Equal(ServerState.StartCandies - 20, account.Candies);
		Assert.Equal(account.Candies, AccountManager.Instance.GetCandyCount());
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// The trial plays Tennis's grade A character and equipment at level 5; a day long the trial is not offered
	// again, 24 hours and one second after it is.
	[Fact]
	public void TheFreeTrialStartsAMatchOnceADay()
	{
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametest-" + System.IO.Path.GetRandomFileName());
		ReadyTennis(null, data);
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("01_CharacaterSlot/btnFreePlay");
		Click("uiPopupPanelFreePlay/btnPlay");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName != "Mainmenu", 10f));
		Assert.Equal(GameData.GameMode.Experience, GameData.Instance.CurrentGameMode);
		GameCharacter character = GameCharacterManager.Instance.GetCurrentGameCharacter();
		Assert.Equal((603, 5), (character.CharacterID, character.Level));
		Assert.Equal(603, EquipmentManager.Instance.GetCurrentGameEquipment().EquipmentID);
		DateTime later = DateTime.UtcNow.AddSeconds(ExperienceInfo.iExperienceDelayTime + 1);

		ReadyTennis(null, data);
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Assert.Null(GameObject.Find("01_CharacaterSlot"));
		Assert.Equal(0, EngineHost.ExceptionCount);
		Utility.UtcNow = () => later;
		Assert.Equal(new[] { 603 }, ExperienceInfo.Instance.GetPlayExperienceCharId(CommonDefine.Game.Tennis));
	}

	// Buy conditions: below user level 5 the grade A character (603) shows and costs its price for skipping the condition (50 cash, not 30).
	[Fact]
	public void BelowTheStoreLevelTheSkippingPriceIsPaid()
	{
		Account account = ReadyTennis(a => a.Cash = 100);
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		ContentsSelectCharacterSlot slot = GameObject.Find("02_CharacaterSlot0310").GetComponent<ContentsSelectCharacterSlot>();
		Assert.True(slot.lockObj.activeSelf);
		Assert.Equal("Number 50", slot.labelCashPrice.text);
		Click("02_CharacaterSlot0310/btnCashBuy");
		Confirm();
		Assert.Equal(50, account.Cash);
		Assert.NotNull(Owned(account, 603));
	}

	// Error-code messages: one character trains at a time; the server's refusal shows its message.
	[Fact]
	public void ASecondTrainingIsRefusedWithItsMessage()
	{
		Account account = ReadyTennis(a => a.Chars = new System.Collections.Generic.Dictionary<int, RosterItem> { [601] = new RosterItem { Id = 601, Sport = (int)CommonDefine.Game.Tennis }, [602] = new RosterItem { Id = 602, Sport = (int)CommonDefine.Game.Tennis } });
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0500/btnLevelUp");
		Click("uiPopupPanelContentsUpgrade/btnTraining");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0400/btnLevelUp");
		Click("uiPopupPanelContentsUpgrade/btnTraining");
		Assert.Equal("MessageBox_Error_Training_TheSameTypeTrainingCannotHappenAtTheSameTime", AwaitMessage());
		Assert.Null(Owned(account, 602).TrainingEnd);
	}
}
