// Stand-in for the game's server: the data tables that the resource patch ships (CharacterInfo.xts, EquipmentInfo.xts, CashShopInfo.xts), in the XML form that the client's GameCharacterInfoManager, EquipmentInfoManager and CashShopInfoManager read. Plain stand-in: the starter characters and equipment and a few products per shop; not the real tables.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>One shop product: how many items it gives and what it costs (Price in cash; CashPrice in won, for the Cash shop bought with real money).</summary>
	public class Product
	{
		public int ShopType, ShopIndex, ShopItemCnt, Price, CashPrice;
		public string ProductId;
	}

	public static class DataTables
	{
		// The starters are grade C (CharGrade / EquipType Grade_C = 4), levels 1-10, score bonus 0.01 a level above 1.
		public const int StarterGrade = 4, StarterMaxLevel = 10;

		// CommonDefine.CashShopType: 0 game money, 1 cash, 2 stamina, 3 gift point.
		public static readonly Product[] Products =
		{
			P(0, 0, "gamemoney_10000", 10000, 10, 0), P(0, 1, "gamemoney_33000", 33000, 30, 0), P(0, 2, "gamemoney_60000", 60000, 50, 0),
			P(1, 0, "cash_10", 10, 0, 1100), P(1, 1, "cash_33", 33, 0, 3300), P(1, 2, "cash_55", 55, 0, 5500),
			P(2, 0, "stamina_5", 5, 5, 0), P(2, 1, "stamina_10", 10, 9, 0), P(2, 2, "stamina_20", 20, 16, 0),
			P(3, 0, "giftpoint_1", 1, 10, 0), P(3, 1, "giftpoint_3", 3, 27, 0),
		};

		static Product P(int type, int index, string id, int count, int price, int cashPrice)
		{
			return new Product { ShopType = type, ShopIndex = index, ProductId = id, ShopItemCnt = count, Price = price, CashPrice = cashPrice };
		}

		/// <summary>CharacterInfo/Node (CharID, Name, SportsType, Grade, MaxLevel, AssetID) for each sport's starter, and CharacterInfo/Level rows.</summary>
		public static string CharacterInfo()
		{
			return Table("CharacterInfo", Sports().Select(s => new XElement("Node", E("CharID", ServerState.StarterCharId(s)), Name(s, "player", StarterGrade), E("SportsType", s),
				E("Grade", StarterGrade), E("MaxLevel", StarterMaxLevel), E("AssetID", ServerState.StarterCharId(s)))).Concat(RosterTable.CharacterRows()),
				Levels("Grade"));
		}

		/// <summary>EquipmentInfo/Node (EquipID, Name, SportsType, EquipType, AssetID) for each sport's starter, and EquipmentInfo/Level rows.</summary>
		public static string EquipmentInfo()
		{
			return Table("EquipmentInfo", Sports().Select(s => new XElement("Node", E("EquipID", ServerState.StarterEquipId(s)), Name(s, "gear", StarterGrade), E("SportsType", s),
				E("EquipType", StarterGrade), E("AssetID", ServerState.StarterEquipId(s)))).Concat(RosterTable.EquipmentRows()),
				Levels("EquipType"));
		}

		/// <summary>A row's Name: its sport, what it is and its grade's letter, e.g. "Tennis player C".</summary>
		public static XElement Name(int sport, string kind, int grade)
		{
			return new XElement("Name", (CommonDefine.Game)sport + " " + kind + " " + ((CommonDefine.CharGrade)grade).ToString().Substring("Grade_".Length));
		}

		/// <summary>CashShopInfo/Node (ShopType, ShopIndex, ProductID, ShopItemCnt, Price, CashPriceGoogle, CashPriceIos) for each product.</summary>
		public static string CashShopInfo()
		{
			// The store prices are in won (CommonDefine.CashShopPriceType.Won).
			return Table("CashShopInfo", Products.Select(p => new XElement("Node", E("ShopType", p.ShopType), E("ShopIndex", p.ShopIndex),
				new XElement("ProductID", p.ProductId), E("ShopItemCnt", p.ShopItemCnt), E("Price", p.Price), E("CashPriceGoogle", p.CashPrice), E("CashPriceIos", p.CashPrice))),
				new[] { E("PriceType", (int)CommonDefine.CashShopPriceType.Won) });
		}

		static IEnumerable<int> Sports() { return Enumerable.Range(ServerState.FirstSport, ServerState.LastSport - ServerState.FirstSport + 1); }

		static IEnumerable<XElement> Levels(string gradeName)
		{
			return Enumerable.Range(1, StarterMaxLevel).Select(l => new XElement("Level", E(gradeName, StarterGrade), E("Level", l),
				new XElement("ScoreBonus", ((l - 1) * 0.01).ToString("0.00", CultureInfo.InvariantCulture))));
		}

		static XElement E(string name, int value) { return new XElement(name, value.ToString(CultureInfo.InvariantCulture)); }

		static string Table(string root, IEnumerable<XElement> nodes, IEnumerable<XElement> levels)
		{
			return new XDeclaration("1.0", "utf-8", null) + "\n" + new XElement(root, nodes, levels) + "\n";
		}
	}
}
