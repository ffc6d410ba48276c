using System;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class RosterTests
{
	const string Uid = "100000000000100";

	/// <summary>A fresh account logs in and opens Tennis's ready screen.</summary>
	static Account ReadyTennis()
	{
		foreach (Type t in typeof(Title).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
		Title.isShowAgreement = false;
		Utility.UtcNow = () => DateTime.UtcNow;
		lock (TestGame.Server.State) TestGame.Server.State.Accounts.Remove(Uid);
		TestGame.Start("Initialize", withServer: true);
		EngineHost.RunFor(5f);
		Click("btnOk");
		Click("loginButton");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		EngineHost.RunFor(3f);
		// The daily reward comes in first (a plain panel in the scene); it goes out as its own close would.
		GameObject.Find("uiPopupPanelDailyReward").GetComponent<UIPopupPanel>().Out();
		EngineHost.RunFor(1f);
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

	// J35: Tennis's grade B character (602) is sold for 3000 game money; buying it chooses it, and choosing the starter again shows it.
	[Fact]
	public void BuyingAndChoosingACharacter()
	{
		Account account = ReadyTennis();
		int money = account.GameMoney;
		Click("btnCharacterSelect");
		EngineHost.RunFor(1f);
		Click("02_CharacaterSlot0410/btnBuy");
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
		Assert.Equal(601, account.Sport(6).CharId);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFor(2f);
		Assert.Equal(CommonSpriteName.GetCharacterGrade(4), ReadyGrade);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// J35: short of game money, the server refuses and the game money shop opens; nothing is bought.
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
}
