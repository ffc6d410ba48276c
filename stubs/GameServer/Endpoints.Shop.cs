// Stand-in for the game's server: the shop endpoints (game money, stamina and the stamina cap bought with cash; cash bought with real money in two steps, the purchase token and the receipt check). Plain stand-in: the products are those of the CashShopInfo.xts that the resource patch serves; not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using DaltaRio;
using K = DaltaRio.PacketKey;

namespace GameServer
{
	/// <summary>A real-money purchase opened by BuyCash_Step1: what is bought, for whom, and whether its receipt was taken.</summary>
	public class Purchase
	{
		public string Token, ProductId, ToUid;
		public int PurchaseType, ShopItemCnt;
		public bool Paid;
	}

	public static partial class Endpoints
	{
		const int PurchaseTypeMe = 0, PurchaseTypeGift = 1;	// CommonDefine.PurchaseType
		const int ShopGameMoney = 0, ShopStamina = 2;		// CommonDefine.CashShopType

		static List<XElement> s_products;

		// The hot deals (CommonDefine.HotDealType Non_Bu 1, Bu 2), sold in the cash shop after its own products: the Non_Bu deal's
		// character package and the cash pack offered beside it (the last product of a deal type), and the Bu deal's package.
		// HotDealRefItemCnt 2: a package of several items (package 1 of PackageItem.xts).
		static readonly string[][] HotDeals =
		{
			new[] { "10", "hotdeal_starter_pack", "30", "3300", "1", "1" },
			new[] { "11", "hotdeal_cash_pack", "50", "4400", "1", "0" },
			new[] { "12", "hotdeal_bu_pack", "40", "3300", "2", "1" },
		};

		/// <summary>
		/// The patch files with the shop's part of the resource patch: PackageItem.xts with package 1 (the Tennis starter character (GiftItemID Char 5) and
		/// equipment (Equip 6), asset 1), and the hot-deal products added to CashShopInfo.xts (made when the patch has none).
		/// </summary>
		public static List<KeyValuePair<string, byte[]>> WithShopFiles(List<KeyValuePair<string, byte[]>> files)
		{
			XElement package = new XElement("Node", new XElement("PackageItemID", 1),
				new XElement("ItemID_1", 5), new XElement("Amount_1", ServerState.StarterCharId((int)CommonDefine.Game.Tennis)), new XElement("ItemID_2", 6), new XElement("Amount_2", ServerState.StarterEquipId((int)CommonDefine.Game.Tennis)),
				new XElement("ItemID_3", -1), new XElement("Amount_3", 0), new XElement("ItemID_4", -1), new XElement("Amount_4", 0), new XElement("ItemID_5", -1), new XElement("Amount_5", 0),
				new XElement("AssetID", 1));
			files.Add(new KeyValuePair<string, byte[]>("PackageItem.xts", StandInServer.Xts(new XElement("PackageItem", package).ToString())));

			int shop = files.FindIndex(f => f.Key == "CashShopInfo.xts");
			XElement table = shop < 0 ? new XElement("CashShopInfo") : XElement.Load(new MemoryStream(XtsDecrypt.Decrypt((byte[])files[shop].Value.Clone())));
			foreach (string[] d in HotDeals)
				table.Add(new XElement("Node", new XElement("ShopType", (int)CommonDefine.CashShopType.Cash), new XElement("ShopIndex", d[0]), new XElement("ProductID", d[1]), new XElement("ShopItemCnt", d[2]),
					new XElement("CashPriceGoogle", d[3]), new XElement("CashPriceIos", d[3]), new XElement("HotDealType", d[4]), new XElement("HotDealRefItemCnt", 2), new XElement("PackageItemID", d[5])));
			KeyValuePair<string, byte[]> file = new KeyValuePair<string, byte[]>("CashShopInfo.xts", StandInServer.Xts(table.ToString()));
			if (shop < 0) files.Add(file); else files[shop] = file;
			return files;
		}

		/// <summary>The product nodes of the served CashShopInfo.xts (ShopType, ShopIndex, ProductID, ShopItemCnt, Price...); none when the patch has no such file.</summary>
		static List<XElement> Products()
		{
			if (s_products != null) return s_products;
			KeyValuePair<string, byte[]> file = StandInServer.PatchFiles().FirstOrDefault(f => f.Key == "CashShopInfo.xts");
			s_products = file.Value == null ? new List<XElement>()
				: XDocument.Load(new MemoryStream(XtsDecrypt.Decrypt((byte[])file.Value.Clone()))).Root.Elements("Node").ToList();
			return s_products;
		}

		static int Num(XElement node, string name) { XElement e = node.Element(name); return e == null ? 0 : int.Parse(e.Value); }

		/// <summary>The product of that id (in that shop type, when one is given); null when the table has none.</summary>
		static XElement Product(string productId, int shopType = -1)
		{
			if (string.IsNullOrEmpty(productId)) return null;
			return Products().FirstOrDefault(n => (string)n.Element("ProductID") == productId && (shopType < 0 || Num(n, "ShopType") == shopType));
		}

		/// <summary>Pays a product of the game money or stamina shop with cash: unknown product → NotExistsProduct, too little cash → LackCash. Null when paid.</summary>
		static Dictionary<string, object> PayWithCash(Account a, int price)
		{
			if (a.Cash < price) return Fail(eErrorCode.LackCash);
			a.Cash -= price;
			return null;
		}

		// In: ProductID (game money shop). Out: a74, a75, a76 (the new totals).
		static Dictionary<string, object> BuyGameMoney(ServerState s, Params p, Account a)
		{
			XElement product = Product(p.Str("ProductID"), ShopGameMoney);
			if (product == null) return Fail(eErrorCode.NotExistsProduct);
			Dictionary<string, object> refused = PayWithCash(a, Num(product, "Price"));
			if (refused != null) return refused;
			a.GameMoney += Num(product, "ShopItemCnt");
			Dictionary<string, object> r = Ok();
			r[K.RemainGameMoney] = a.GameMoney;
			r[K.RemainCash] = a.Cash;
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// In: ProductID (stamina shop). Out: b09, a75, a76. Bought stamina may go past the cap.
		static Dictionary<string, object> BuyStamina(ServerState s, Params p, Account a)
		{
			XElement product = Product(p.Str("ProductID"), ShopStamina);
			if (product == null) return Fail(eErrorCode.NotExistsProduct);
			Dictionary<string, object> refused = PayWithCash(a, Num(product, "Price"));
			if (refused != null) return refused;
			a.Stamina += Num(product, "ShopItemCnt");
			Dictionary<string, object> r = Ok();
			r[K.RemainStamina] = a.Stamina;
			r[K.RemainCash] = a.Cash;
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// Out: a06, b09, a75, a76. The cap rises by one, for the client's IncreaseStaminaMaxCashCost in cash, up to MaxStaminaLimit (then AlreadyMaxStamina).
		static Dictionary<string, object> BuyMaxStamina(ServerState s, Params p, Account a)
		{
			if (a.MaxStamina >= ServerState.MaxStaminaLimit) return Fail(eErrorCode.AlreadyMaxStamina);
			Dictionary<string, object> refused = PayWithCash(a, CommonDefine.ContentsDefine.IncreaseStaminaMaxCashCost);
			if (refused != null) return refused;
			a.MaxStamina++;
			Dictionary<string, object> r = Ok();
			r[K.MaxStamina] = a.MaxStamina;
			r[K.RemainStamina] = a.Stamina;
			r[K.RemainCash] = a.Cash;
			r[K.RemainGiftPoint] = a.GiftPoint;
			return r;
		}

		// Out: CashShopBonusList (no bonus runs on the stand-in).
		static Dictionary<string, object> BuyCashInfo(ServerState s, Params p, Account a)
		{
			Dictionary<string, object> r = Ok();
			r[K.CashShopBonusList] = new List<object>();
			return r;
		}

		/// <summary>Who a purchase is for: the buyer (Me) or a friend with an account (Gift). Null with the refusal in error otherwise.</summary>
		static Account Receiver(ServerState s, Params p, Account a, out int purchaseType, out Dictionary<string, object> error)
		{
			error = null;
			if (!p.Int("PurchaseType", out purchaseType) || (purchaseType != PurchaseTypeMe && purchaseType != PurchaseTypeGift)) { error = Fail(eErrorCode.WrongPurchaseType); return null; }
			if (purchaseType == PurchaseTypeMe) return a;
			Account to = s.GetAccount(p.Str("ToUID"));
			if (to == null || to == a) error = Fail(eErrorCode.NotExistsTargetUser);
			return error == null ? to : null;
		}

		// In: ProductID, PurchaseType, ToUID, SportsType, PassiveBuffID. Out: PurchaseToken, which the store carries as the developer payload of its receipt.
		static Dictionary<string, object> BuyCash_Step1(ServerState s, Params p, Account a)
		{
			XElement product = Product(p.Str("ProductID"));
			if (product == null) return Fail(eErrorCode.NotExistsProduct);
			int purchaseType;
			Dictionary<string, object> error;
			Account to = Receiver(s, p, a, out purchaseType, out error);
			if (error != null) return error;
			Purchase purchase = new Purchase { Token = "purchase-" + s.NextToken(), ProductId = p.Str("ProductID"), ToUid = to.Uid, PurchaseType = purchaseType, ShopItemCnt = Num(product, "ShopItemCnt") };
			a.Purchases[purchase.Token] = purchase;
			Dictionary<string, object> r = Ok();
			r["PurchaseToken"] = purchase.Token;
			return r;
		}

		// In: PurchaseToken, PurchaseInfo { AppID, ProductID, PurchaseData, Signature }. The receipt must be a paid one (purchaseState 0) of that product
		// carrying that token, with a signature; then the cash goes to the buyer or the friend. Out: a75 (the buyer's cash), b81 (the buyer's cash purchases).
		static Dictionary<string, object> BuyCash_Final(ServerState s, Params p, Account a)
		{
			Purchase purchase;
			if (p.Str("PurchaseToken") == null || !a.Purchases.TryGetValue(p.Str("PurchaseToken"), out purchase)) return Fail(eErrorCode.NotExistsPurchaseToken);
			if (purchase.Paid) return Fail(eErrorCode.AlreadyPaidPurchaseToken);
			Params info = p.Sub("PurchaseInfo");
			Params receipt = info == null ? null : Params.Parse(info.Str("PurchaseData"));
			int state;
			if (receipt == null || string.IsNullOrEmpty(info.Str("Signature")) || info.Str("ProductID") != purchase.ProductId
				|| receipt.Str("productId") != purchase.ProductId || receipt.Str("developerPayload") != purchase.Token
				|| !receipt.Int("purchaseState", out state) || state != 0)
				return Fail(eErrorCode.VerifyPurchase);
			purchase.Paid = true;
			Account to = purchase.PurchaseType == PurchaseTypeMe ? a : s.GetAccount(purchase.ToUid);
			to.Cash += purchase.ShopItemCnt;
			a.BuyCashCount++;
			Dictionary<string, object> r = Ok();
			r[K.RemainCash] = a.Cash;
			r[K.BuyCashCnt] = a.BuyCashCount;
			return r;
		}
	}
}
