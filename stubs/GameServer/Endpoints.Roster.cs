// Stand-in for the game's server: the roster endpoints (characters, equipment, their training, the gacha) and the roster's table rows
// that the resource patch's CharacterInfo.xts / EquipmentInfo.xts / Experience.xts carry. Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DaltaRio;
using K = DaltaRio.PacketKey;

namespace GameServer
{
	/// <summary>One owned character or equipment, and its training (TrainingEnd is set while it trains toward NextLevel).</summary>
	public class RosterItem
	{
		public int Id, Sport, Level = 1, Durability = ServerState.EquipDurabilityMax, NextLevel;
		public DateTime? TrainingEnd;
	}

	/// <summary>A store row: what the store sells at StoreIndex, and its price (CostType 0 game money, 1 cash, 3 candy) when the buy condition
	/// (user level, invited friends; Or: either one) is met, else the price for skipping it.</summary>
	public class StoreRow
	{
		public int StoreIndex, Id, Sport, Grade, Cost, CostType, IgnoreCost, IgnoreCostType, ConditionLevel, ConditionInvite;
		public bool Or;
		public bool IsMet(Account a) { return Or ? (a.Level >= ConditionLevel || a.InvitedFriendCount >= ConditionInvite) : (a.Level >= ConditionLevel && a.InvitedFriendCount >= ConditionInvite); }
	}

	/// <summary>
	/// The roster's rows. In every sport 1-18, besides the starter (id sport*100+1, grade C): a grade B character and equipment
	/// (id sport*100+2) for 3000 game money, and a grade A one (id sport*100+3) for 30 cash from user level 5, or 50 cash below it;
	/// in Tennis also a grade S equipment (604) for 20 candies, sold in the Halloween event.
	/// Each grade trains toward level L for 500*(L-1) game money in 600*(L-1) seconds; finishing at once costs L-1 cash; reselling at
	/// level L gives 300*L game money. The trial (Experience.xts): in every sport the grade A character at level 5 with the grade A
	/// equipment at level 5.
	/// </summary>
	public static class RosterTable
	{
		public const int MaxLevel = 10, TrialLevel = 5;

		public static int TrainingCost(int level) { return 500 * (level - 1); }
		public static int TrainingTime(int level) { return 600 * (level - 1); }
		public static int IgnoreCost(int level) { return level - 1; }
		public static int ResellPrice(int level) { return 300 * level; }

		public static readonly StoreRow[] Chars = Rows(0);
		public static readonly StoreRow[] Equips = Rows(1000).Append(new StoreRow { StoreIndex = 1064, Id = 604, Sport = (int)CommonDefine.Game.Tennis, Grade = 1, Cost = 20, CostType = (int)CommonDefine.CostType.Candy, IgnoreCost = 20, IgnoreCostType = (int)CommonDefine.CostType.Candy }).ToArray();

		static StoreRow[] Rows(int indexBase)
		{
			List<StoreRow> rows = new List<StoreRow>();
			for (int s = ServerState.FirstSport; s <= ServerState.LastSport; s++)
			{
				rows.Add(new StoreRow { StoreIndex = indexBase + s * 10 + 2, Id = s * 100 + 2, Sport = s, Grade = 3, Cost = 3000, CostType = (int)CommonDefine.CostType.GameMoney, IgnoreCost = 3000, IgnoreCostType = (int)CommonDefine.CostType.GameMoney });
				rows.Add(new StoreRow { StoreIndex = indexBase + s * 10 + 3, Id = s * 100 + 3, Sport = s, Grade = 2, Cost = 30, CostType = (int)CommonDefine.CostType.Cash, IgnoreCost = 50, IgnoreCostType = (int)CommonDefine.CostType.Cash, ConditionLevel = 5 });
			}
			return rows.ToArray();
		}

		/// <summary>Grade of a character or equipment id: the starter is grade C (4), the store's as their row says.</summary>
		public static int Grade(StoreRow[] rows, int id)
		{
			StoreRow row = rows.FirstOrDefault(r => r.Id == id);
			return row == null ? DataTables.StarterGrade : row.Grade;
		}

		/// <summary>CharacterInfo/Node rows of the store's characters, CharacterInfo/Store rows, and the Level rows' training columns.</summary>
		public static IEnumerable<XElement> CharacterRows()
		{
			foreach (StoreRow r in Chars)
				yield return new XElement("Node", E("CharID", r.Id), DataTables.Name(r.Sport, "player", r.Grade), E("SportsType", r.Sport), E("Grade", r.Grade), E("MaxLevel", MaxLevel), E("AssetID", r.Id));
			foreach (XElement e in StoreRows(Chars, "CharID")) yield return e;
			foreach (XElement e in LevelRows("Grade")) yield return e;
		}

		public static IEnumerable<XElement> EquipmentRows()
		{
			foreach (StoreRow r in Equips)
				yield return new XElement("Node", E("EquipID", r.Id), DataTables.Name(r.Sport, "gear", r.Grade), E("SportsType", r.Sport), E("EquipType", r.Grade), E("AssetID", r.Id));
			foreach (XElement e in StoreRows(Equips, "EquipID")) yield return e;
			foreach (XElement e in LevelRows("EquipType")) yield return e;
		}

		/// <summary>Experience.xts: Experience/Node (CharID, CharLevel, EquipID, EquipLevel).</summary>
		public static string Experience()
		{
			XElement root = new XElement("Experience", Chars.Where(r => r.Grade == 2).Select(r => new XElement("Node",
				E("CharID", r.Id), E("CharLevel", TrialLevel), E("EquipID", r.Id), E("EquipLevel", TrialLevel))));
			return new XDeclaration("1.0", "utf-8", null) + "\n" + root + "\n";
		}

		static IEnumerable<XElement> StoreRows(StoreRow[] rows, string idName)
		{
			return rows.Select(r => new XElement("Store", E("StoreIndex", r.StoreIndex), E(idName, r.Id), E("ConditionUserLev", r.ConditionLevel),
				E("ConditionInviteCnt", r.ConditionInvite), E("Cost", r.Cost), E("IgnoreCost", r.IgnoreCost), E("IsConditionLogic", r.Or ? 1 : 0),
				E("CostType", r.CostType), E("IgnoreCostType", r.IgnoreCostType), E("ConditionType", 0)));
		}

		// The grades 1 (S), 2 (A) and 3 (B) get Level rows here (score bonus 0.02 a level above 1); every grade's rows get the training columns.
		static IEnumerable<XElement> LevelRows(string gradeName)
		{
			foreach (int grade in new[] { 1, 2, 3, 4 })
				for (int l = 1; l <= MaxLevel; l++)
					yield return new XElement("LevelCost", E(gradeName, grade), E("Level", l), E("TrainingCost", TrainingCost(l)), E("TrainingTime", TrainingTime(l)),
						E("IgnoreCost", IgnoreCost(l)), E("IgnoreCostType", 1), E("ResellPrice", ResellPrice(l)));
			foreach (int grade in new[] { 1, 2, 3 })
				for (int l = 1; l <= MaxLevel; l++)
					yield return new XElement("Level", E(gradeName, grade), E("Level", l), new XElement("ScoreBonus", ((l - 1) * 0.02).ToString("0.00", CultureInfo.InvariantCulture)));
		}

		static XElement E(string name, int value) { return new XElement(name, value.ToString(CultureInfo.InvariantCulture)); }

		/// <summary>The bundles of the store's characters and equipment (asset id = item id); the server lists what they hold.</summary>
		public static IEnumerable<string> BundleNames()
		{
			foreach (StoreRow r in Chars) yield return "character" + r.Id + ".ab";
			foreach (StoreRow r in Equips) yield return "equip" + r.Id + ".ab";
		}
	}

	public static partial class Endpoints
	{
		// ---- the roster of an account ----

		/// <summary>The owned characters; a new account owns each sport's starter. The chosen one's level is also the sport's.</summary>
		static Dictionary<int, RosterItem> CharsOf(Account a)
		{
			if (a.Chars == null)
				a.Chars = a.Sports.Values.ToDictionary(r => r.CharId, r => new RosterItem { Id = r.CharId, Sport = r.Sport, Level = r.CharLevel });
			return a.Chars;
		}

		/// <summary>The owned equipment; the chosen one's level and durability are the sport's (StartGame wears the sport's durability).</summary>
		static Dictionary<int, RosterItem> EquipsOf(Account a)
		{
			if (a.Equips == null)
				a.Equips = a.Sports.Values.ToDictionary(r => r.EquipId, r => new RosterItem { Id = r.EquipId, Sport = r.Sport });
			foreach (SportRecord r in a.Sports.Values)
			{
				RosterItem e;
				if (a.Equips.TryGetValue(r.EquipId, out e)) { e.Level = r.EquipLevel; e.Durability = r.Durability; }
			}
			return a.Equips;
		}

		/// <summary>Writes a chosen item's level (and durability) into its sport.</summary>
		static void Keep(Account a, RosterItem item, bool isEquip)
		{
			SportRecord r = a.Sport(item.Sport);
			if (r == null) return;
			if (!isEquip && r.CharId == item.Id) r.CharLevel = item.Level;
			if (isEquip && r.EquipId == item.Id) { r.EquipLevel = item.Level; r.Durability = item.Durability; }
		}

		public static List<object> CharList(Account a)
		{
			return CharsOf(a).Values.Select(x => (object)new Dictionary<string, object> { [K.CharID] = x.Id, [K.CharLevel] = x.Level }).ToList();
		}

		public static List<object> EquipList(Account a)
		{
			return EquipsOf(a).Values.Select(x => (object)new Dictionary<string, object> { [K.SportsType] = x.Sport, [K.EquipID] = x.Id, [K.EquipLevel] = x.Level, [K.Durability] = x.Durability }).ToList();
		}

		/// <summary>The trainings in progress (or ended and not completed): id key, TrainingNextLevel, RemainTainingTime (seconds, not below 0).</summary>
		public static List<object> TrainingList(ServerState s, Dictionary<int, RosterItem> items, string idKey)
		{
			return items.Values.Where(x => x.TrainingEnd != null).Select(x => (object)new Dictionary<string, object>
			{
				[idKey] = x.Id, [K.TrainingNextLevel] = x.NextLevel, [K.RemainTainingTime] = Math.Max(0, (int)Math.Ceiling((x.TrainingEnd.Value - s.Now()).TotalSeconds)),
			}).ToList();
		}

		static RosterItem Owned(Dictionary<int, RosterItem> items, Params p, string key)
		{
			int id;
			RosterItem item;
			return p.Int(key, out id) && items.TryGetValue(id, out item) ? item : null;
		}

		/// <summary>Takes a price (0 game money, 1 cash, 3 candy); null when paid, else the shortage.</summary>
		static Dictionary<string, object> Pay(Account a, int costType, int cost)
		{
			if (costType == (int)CommonDefine.CostType.GameMoney) { if (a.GameMoney < cost) return Fail(eErrorCode.LackGameMoney); a.GameMoney -= cost; return null; }
			if (costType == (int)CommonDefine.CostType.Cash) { if (a.Cash < cost) return Fail(eErrorCode.LackCash); a.Cash -= cost; return null; }
			if (costType == (int)CommonDefine.CostType.Candy) { if (a.Candies < cost) return Fail(eErrorCode.LackCanDy); a.Candies -= cost; return null; }
			return Fail(eErrorCode.PassedEvent);
		}

		static Dictionary<string, object> Money(Account a)
		{
			Dictionary<string, object> r = Ok();
			r[K.RemainGameMoney] = a.GameMoney;
			r[K.RemainCash] = a.Cash;
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// ---- buy, choose, sell ----

		/// <summary>
		/// In: StoreIndex, a81 (0 Check, 1 Ignore). An unmet condition needs Ignore (else LowLev) and costs the skipping price.
		/// Unknown index → NotExistsProduct; owned → AlreadyHave; candy-priced outside the Halloween event → PassedEvent; short → LackGameMoney /
		/// LackCash / LackCanDy. The bought item becomes its sport's choice.
		/// </summary>
		static Dictionary<string, object> Buy(ServerState s, Account a, Params p, StoreRow[] rows, Dictionary<int, RosterItem> items, out RosterItem bought)
		{
			bought = null;
			int index, check;
			if (!p.Int(K.StoreIndex, out index) || !p.Int(K.ConditionCheckType, out check)) return Fail(eErrorCode.Unknow);
			StoreRow row = rows.FirstOrDefault(r => r.StoreIndex == index);
			if (row == null) return Fail(eErrorCode.NotExistsProduct);
			if (items.ContainsKey(row.Id)) return Fail(eErrorCode.AlreadyHave);
			if (row.CostType == (int)CommonDefine.CostType.Candy && !s.Halloween) return Fail(eErrorCode.PassedEvent);
			bool met = row.IsMet(a);
			if (!met && check != 1) return Fail(eErrorCode.LowLev);
			Dictionary<string, object> fail = met ? Pay(a, row.CostType, row.Cost) : Pay(a, row.IgnoreCostType, row.IgnoreCost);
			if (fail != null) return fail;
			bought = new RosterItem { Id = row.Id, Sport = row.Sport };
			items[row.Id] = bought;
			return null;
		}

		/// <summary>A buy's reply: the money left and, in the Halloween event, a69 the pumpkins and a70 the candies left.</summary>
		static Dictionary<string, object> Bought(ServerState s, Account a)
		{
			Dictionary<string, object> r = Money(a);
			if (s.Halloween) { r[K.RemainPumpKin] = a.Pumpkins; r[K.RemainCanDy] = a.Candies; }
			return r;
		}

		// Out: a74, a75, a76, (a69, a70), a40 the character, b02 its level.
		static Dictionary<string, object> BuyChar(ServerState s, Params p, Account a)
		{
			RosterItem item;
			Dictionary<string, object> fail = Buy(s, a, p, RosterTable.Chars, CharsOf(a), out item);
			if (fail != null) return fail;
			Choose(a, item, false);
			Dictionary<string, object> r = Bought(s, a);
			r[K.CharID] = item.Id;
			r[K.CharLevel] = item.Level;
			return r;
		}

		// Out: a74, a75, a76, (a69, a70), a49 the equipment, b03 its level, a50 its durability.
		static Dictionary<string, object> BuyEquip(ServerState s, Params p, Account a)
		{
			RosterItem item;
			Dictionary<string, object> fail = Buy(s, a, p, RosterTable.Equips, EquipsOf(a), out item);
			if (fail != null) return fail;
			Choose(a, item, true);
			Dictionary<string, object> r = Bought(s, a);
			r[K.EquipID] = item.Id;
			r[K.EquipLevel] = item.Level;
			r[K.Durability] = item.Durability;
			return r;
		}

		static void Choose(Account a, RosterItem item, bool isEquip)
		{
			SportRecord r = a.Sport(item.Sport);
			if (isEquip) r.EquipId = item.Id; else r.CharId = item.Id;
			Keep(a, item, isEquip);
		}

		// In: a40. Not owned → NotExistsChar; in training → Training_Training. Out: a40.
		static Dictionary<string, object> ChooseChar(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(CharsOf(a), p, K.CharID);
			if (item == null) return Fail(eErrorCode.NotExistsChar);
			if (item.TrainingEnd != null) return Fail(eErrorCode.Training_Training);
			Choose(a, item, false);
			Dictionary<string, object> r = Ok();
			r[K.CharID] = item.Id;
			return r;
		}

		// In: a49. Not owned → NotExistsEquip; in training → Training_Training. Out: a49.
		static Dictionary<string, object> ChooseEquip(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(EquipsOf(a), p, K.EquipID);
			if (item == null) return Fail(eErrorCode.NotExistsEquip);
			if (item.TrainingEnd != null) return Fail(eErrorCode.Training_Training);
			Choose(a, item, true);
			Dictionary<string, object> r = Ok();
			r[K.EquipID] = item.Id;
			return r;
		}

		/// <summary>Selling pays the resell price of the level; the sport's chosen item is not sold (NoPermission).</summary>
		static Dictionary<string, object> Sell(Account a, RosterItem item, Dictionary<int, RosterItem> items, bool isEquip)
		{
			SportRecord rec = a.Sport(item.Sport);
			if (rec != null && (isEquip ? rec.EquipId : rec.CharId) == item.Id) return Fail(eErrorCode.NoPermission);
			items.Remove(item.Id);
			a.GameMoney += RosterTable.ResellPrice(item.Level);
			Dictionary<string, object> r = Ok();
			r[K.RemainGameMoney] = a.GameMoney;
			return r;
		}

		// In: a40. Out: a40, a74.
		static Dictionary<string, object> SellChar(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(CharsOf(a), p, K.CharID);
			if (item == null) return Fail(eErrorCode.NotExistsChar);
			Dictionary<string, object> r = Sell(a, item, a.Chars, false);
			if ((bool)r["Result"]) r[K.CharID] = item.Id;
			return r;
		}

		// In: a49. Out: a49, a74.
		static Dictionary<string, object> SellEquip(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(EquipsOf(a), p, K.EquipID);
			if (item == null) return Fail(eErrorCode.NotExistsEquip);
			Dictionary<string, object> r = Sell(a, item, a.Equips, true);
			if ((bool)r["Result"]) r[K.EquipID] = item.Id;
			return r;
		}

		// In: a49. Repairs to full durability for the repair price (2000 game money); a full one → NoPermission. Out: a49, a50, a74.
		static Dictionary<string, object> RepairEquip(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(EquipsOf(a), p, K.EquipID);
			if (item == null) return Fail(eErrorCode.NotExistsEquip);
			if (item.Durability >= ServerState.EquipDurabilityMax) return Fail(eErrorCode.NoPermission);
			Dictionary<string, object> fail = Pay(a, (int)CommonDefine.CostType.GameMoney, RepairGameMoney);
			if (fail != null) return fail;
			item.Durability = ServerState.EquipDurabilityMax;
			Keep(a, item, true);
			Dictionary<string, object> r = Ok();
			r[K.EquipID] = item.Id;
			r[K.Durability] = item.Durability;
			r[K.RemainGameMoney] = a.GameMoney;
			return r;
		}

		public const int RepairGameMoney = ContentsDefine.i32EquipRepairGameMoney;

		// ---- training and level-up ----

		/// <summary>
		/// Starts a training toward the next level for its game-money price; one character (one equipment) trains at a time.
		/// Maxed → AlreadyMaxLev; already training → Training_Training; another training → Training_TheSameTypeTrainingCannotHappenAtTheSameTime.
		/// </summary>
		static Dictionary<string, object> Train(ServerState s, Account a, RosterItem item, Dictionary<int, RosterItem> items)
		{
			if (item.Level >= RosterTable.MaxLevel) return Fail(eErrorCode.AlreadyMaxLev);
			if (item.TrainingEnd != null) return Fail(eErrorCode.Training_Training);
			if (items.Values.Any(x => x.TrainingEnd != null)) return Fail(eErrorCode.Training_TheSameTypeTrainingCannotHappenAtTheSameTime);
			int next = item.Level + 1;
			Dictionary<string, object> fail = Pay(a, (int)CommonDefine.CostType.GameMoney, RosterTable.TrainingCost(next));
			if (fail != null) return fail;
			item.NextLevel = next;
			item.TrainingEnd = s.Now().AddSeconds(RosterTable.TrainingTime(next));
			Dictionary<string, object> r = Ok();
			r[K.TrainingNextLevel] = next;
			r[K.RemainTainingTime] = RosterTable.TrainingTime(next);
			r[K.RemainGameMoney] = a.GameMoney;
			return r;
		}

		// In: a40. Out: a40, TrainingNextLevel, RemainTainingTime, a74.
		static Dictionary<string, object> CharTraining(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(CharsOf(a), p, K.CharID);
			if (item == null) return Fail(eErrorCode.NotExistsChar);
			Dictionary<string, object> r = Train(s, a, item, a.Chars);
			if ((bool)r["Result"]) r[K.CharID] = item.Id;
			return r;
		}

		// In: a49. Out: a49, TrainingNextLevel, RemainTainingTime, a74.
		static Dictionary<string, object> EquipTraining(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(EquipsOf(a), p, K.EquipID);
			if (item == null) return Fail(eErrorCode.NotExistsEquip);
			Dictionary<string, object> r = Train(s, a, item, a.Equips);
			if ((bool)r["Result"]) r[K.EquipID] = item.Id;
			return r;
		}

		/// <summary>
		/// Ends a training with the level-up: TrainingAction 1 (Complete) once its time is over, 0 (Immediate) at once for the
		/// finishing price in cash. No training → Training_ShouldTrainFirst; Complete before the end, or Immediate short of cash → 9,
		/// which the client reads as "training not complete" (it is also LackCash).
		/// </summary>
		static Dictionary<string, object> LevelUp(ServerState s, Params p, Account a, RosterItem item, bool isEquip)
		{
			int action;
			if (!p.Int(K.TrainingAction, out action) || (action != 0 && action != 1)) return Fail(eErrorCode.Unknow);
			if (item.TrainingEnd == null) return Fail(eErrorCode.Training_ShouldTrainFirst);
			if (action == 1 && item.TrainingEnd.Value > s.Now()) return Fail(eErrorCode.LackCash);
			if (action == 0)
			{
				Dictionary<string, object> fail = Pay(a, (int)CommonDefine.CostType.Cash, RosterTable.IgnoreCost(item.NextLevel));
				if (fail != null) return fail;
			}
			item.Level = item.NextLevel;
			item.TrainingEnd = null;
			Keep(a, item, isEquip);
			return Money(a);
		}

		// In: a40, TrainingAction. Out: a74, a75, a76, a40, b02 the new level.
		static Dictionary<string, object> LevelupChar(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(CharsOf(a), p, K.CharID);
			if (item == null) return Fail(eErrorCode.NotExistsChar);
			Dictionary<string, object> r = LevelUp(s, p, a, item, false);
			if ((bool)r["Result"]) { r[K.CharID] = item.Id; r[K.CharLevel] = item.Level; }
			return r;
		}

		// In: a49, TrainingAction. Out: a74, a75, a76, a49, b03 the new level, a50 durability.
		static Dictionary<string, object> LevelupEquip(ServerState s, Params p, Account a)
		{
			RosterItem item = Owned(EquipsOf(a), p, K.EquipID);
			if (item == null) return Fail(eErrorCode.NotExistsEquip);
			Dictionary<string, object> r = LevelUp(s, p, a, item, true);
			if ((bool)r["Result"]) { r[K.EquipID] = item.Id; r[K.EquipLevel] = item.Level; r[K.Durability] = item.Durability; }
			return r;
		}

		// ---- gacha ----

		// GachaType 0 Char_Once / 1 Equip_Once: 30 cash; 2 Char_Normal_Once / 3 Equip_Normal_Once: 10000 game money (ServiceData sends them as GachaCostInfo).
		static readonly int[][] GachaCost = { new[] { 1, 30 }, new[] { 1, 30 }, new[] { 0, 10000 }, new[] { 0, 10000 } };
		static readonly Random s_gachaRandom = new Random(7);

		/// <summary>
		/// In: b66 gacha type (0-3), IsUseFree (the stand-in gives no free tickets: NoPermission). Draws one store item (any sport, not candy-priced) that the
		/// account does not own yet (none left → AlreadyHave), for the type's price. Out: a74, a75, a76, IsUseFree, b66, b67 (GachaItemID: the
		/// grade), and a40 + b02 for a character, a49 + b03 + a50 for an equipment.
		/// </summary>
		static Dictionary<string, object> BuyGacha(ServerState s, Params p, Account a)
		{
			int type;
			if (!p.Int(K.GachaType, out type) || type < 0 || type >= GachaCost.Length) return Fail(eErrorCode.Unknow);
			if (p.Bool("IsUseFree")) return Fail(eErrorCode.NoPermission);
			bool isChar = type == 0 || type == 2;
			Dictionary<int, RosterItem> items = isChar ? CharsOf(a) : EquipsOf(a);
			StoreRow[] left = (isChar ? RosterTable.Chars : RosterTable.Equips).Where(x => !items.ContainsKey(x.Id) && x.CostType != (int)CommonDefine.CostType.Candy).ToArray();
			if (left.Length == 0) return Fail(eErrorCode.AlreadyHave);
			Dictionary<string, object> fail = Pay(a, GachaCost[type][0], GachaCost[type][1]);
			if (fail != null) return fail;
			StoreRow row = left[s_gachaRandom.Next(left.Length)];
			RosterItem item = new RosterItem { Id = row.Id, Sport = row.Sport };
			items[item.Id] = item;
			Dictionary<string, object> r = Money(a);
			r["IsUseFree"] = false;
			r[K.GachaType] = type;
			r[K.GachaItemID] = isChar ? row.Grade : 5 + row.Grade;	// Char_SS_Grade 0 .. Char_C_Grade 4, Equip_SS 5 .. Equip_C 9
			if (isChar) { r[K.CharID] = item.Id; r[K.CharLevel] = item.Level; }
			else { r[K.EquipID] = item.Id; r[K.EquipLevel] = item.Level; r[K.Durability] = item.Durability; }
			return r;
		}
	}
}
