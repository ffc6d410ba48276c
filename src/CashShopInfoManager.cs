using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The shop's products per shop type (game money, cash, stamina, gift point), and the shop
/// switches the server sends. The product table is read once, at first use, from CashShopInfo.xts
/// in the data folder, which the resource patch delivers; the file is XtsDecrypt-ciphered XML,
/// like Experience.xts. Without the file every shop is empty. GameLogin's x20 list then changes
/// how many items a product gives.
/// </summary>
public class CashShopInfoManager
{
	private const string cashshopinfo_filename = "CashShopInfo.xts";

	//상점 타입별 상품 (ShopIndex 순)
	Dictionary<CommonDefine.CashShopType, List<CashShopInfo>> m_dictShopInfo = new Dictionary<CommonDefine.CashShopType, List<CashShopInfo>>();

	bool m_isFreeDiamondButton = false;

	// 핫딜 (상품 목록과 만들어진 핫딜)
	HotDealInfo m_hotDealInfo = new HotDealInfo();
	// 상품별 보너스 (ProductID -> 보너스)
	Dictionary<string, CashShopBonusInfo> m_dictCashShopBonusInfo = new Dictionary<string, CashShopBonusInfo>();

	CommonDefine.CashShopPriceType m_priceType = CommonDefine.CashShopPriceType.Won;
	PackageHotDealInfo m_packageHotDealInfo = null;

	static CashShopInfoManager m_instance = null;
	public static CashShopInfoManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new CashShopInfoManager();
			}
			return m_instance;
		}
	}

	public CashShopInfoManager()
	{
		LoadCashShopInfo();
	}

	/// <summary>
	/// Sets how many items the product at shopIndex gives. A shop index the table does not hold is
	/// ignored.
	/// </summary>
	public void ChangeShopInfo(CommonDefine.CashShopType shopType, int shopIndex, int shopItemCnt)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		if (info != null)
		{
			info.shopItemCnt = shopItemCnt;
		}
	}

	public int GetShopInfoCnt(CommonDefine.CashShopType shopType)
	{
		List<CashShopInfo> listShopInfo = null;
		if (m_dictShopInfo.TryGetValue(shopType, out listShopInfo))
		{
			return listShopInfo.Count;
		}
		return 0;
	}

	/// <summary>
	/// The store product id of the product at shopIndex; empty when the table does not hold it.
	/// </summary>
	public string GetShopProductId(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		if (info == null)
		{
			return string.Empty;
		}
		return info.productId;
	}

	/// <summary>
	/// The free cash (offerwall) button in the shop; the server's ev63 switch.
	/// </summary>
	public bool IsFreeDiamondButton
	{
		get { return m_isFreeDiamondButton; }
		set { m_isFreeDiamondButton = value; }
	}

	private CashShopInfo GetShopInfo(CommonDefine.CashShopType shopType, int shopIndex)
	{
		List<CashShopInfo> listShopInfo = null;
		if (m_dictShopInfo.TryGetValue(shopType, out listShopInfo))
		{
			return listShopInfo.Find(info => info.shopIndex == shopIndex);
		}
		return null;
	}

	// CashShopInfo/Node: ShopType (CommonDefine.CashShopType), ShopIndex (0, 1, 2... within the type), ProductID,
	//                    ShopItemCnt, Price, IconIndex, CashPriceGoogle, CashPriceIos, DiscountRate,
	//                    HotDealType (CommonDefine.HotDealType), HotDealRefItemCnt, PackageItemID.
	// Only ShopType and ShopIndex are required; a left-out number is 0 (HotDealType: None), a left-out ProductID empty.
	// CashShopInfo/PriceType (CommonDefine.CashShopPriceType), the currency of the store prices, may be left out (won).
	private void LoadCashShopInfo()
	{
		XmlDocument doc = ContentsTable.Load(cashshopinfo_filename, "CashShopInfoManager", "shop");
		if (doc == null)
		{
			return;
		}

		m_priceType = (CommonDefine.CashShopPriceType)ContentsTable.GetOptionalInt(doc.SelectSingleNode("CashShopInfo"), "PriceType", (int)m_priceType);

		foreach (XmlNode node in doc.SelectNodes("CashShopInfo/Node"))
		{
			CommonDefine.CashShopType shopType = (CommonDefine.CashShopType)ContentsTable.GetInt(node, "ShopType");
			int shopIndex = ContentsTable.GetInt(node, "ShopIndex");

			CashShopInfo info = new CashShopInfo(shopIndex,
				ContentsTable.GetOptionalInt(node, "ShopItemCnt", 0),
				ContentsTable.GetOptionalInt(node, "Price", 0),
				ContentsTable.GetOptionalInt(node, "IconIndex", 0),
				ContentsTable.GetOptionalInt(node, "CashPriceGoogle", 0),
				ContentsTable.GetOptionalInt(node, "CashPriceIos", 0),
				ContentsTable.GetOptionalInt(node, "DiscountRate", 0),
				ContentsTable.GetOptionalText(node, "ProductID"),
				(CommonDefine.HotDealType)ContentsTable.GetOptionalInt(node, "HotDealType", (int)CommonDefine.HotDealType.None),
				ContentsTable.GetOptionalInt(node, "HotDealRefItemCnt", 0),
				ContentsTable.GetOptionalInt(node, "PackageItemID", 0));

			if (m_dictShopInfo.ContainsKey(shopType) == false)
			{
				m_dictShopInfo.Add(shopType, new List<CashShopInfo>());
			}
			m_dictShopInfo[shopType].Add(info);
			m_hotDealInfo.AddHotDealInfo(info.hotDealType, GetHotDealConditionType(info), info.productId);
		}

		foreach (List<CashShopInfo> listShopInfo in m_dictShopInfo.Values)
		{
			listShopInfo.Sort((info1, info2) => info1.shopIndex.CompareTo(info2.shopIndex));
		}
	}

	public int GetShopItemCnt(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		return (info != null) ? info.shopItemCnt : 0;
	}

	/// <summary>
	/// The price in game money or cash of a product bought inside the game.
	/// </summary>
	public int GetShopPrice(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		return (info != null) ? info.price : 0;
	}

	/// <summary>
	/// The store price of a product bought with real money (the Google Play price).
	/// </summary>
	public float GetShopCashPrice(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		return (info != null) ? (float)info.cashPriceGoolge : 0.0f;
	}

	public int GetDiscountRate(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		return (info != null) ? info.discountRate : 0;
	}

	/// <summary>
	/// The currency of the table's store prices (its PriceType; won when the table does not say).
	/// </summary>
	public CommonDefine.CashShopPriceType GetCashShopPriceType()
	{
		return m_priceType;
	}

	public void ClearCashShopBonusInfo()
	{
		m_dictCashShopBonusInfo.Clear();
	}

	public void AddCashShopBonusInfo(string productId, CommonDefine.GiftItemID bonusType, int amount, DateTime beginTime, DateTime endTime)
	{
		m_dictCashShopBonusInfo[productId] = new CashShopBonusInfo(bonusType, amount, beginTime, endTime);
	}

	public HotDealInfo.MakeHotDealInfo GetMakeHotDealInfo()
	{
		return m_hotDealInfo.MakeInfo;
	}

	public HotDealInfo.MakeHotDealInfo GetMakeHotDealPassiveInfo()
	{
		return m_hotDealInfo.MakePassiveInfo;
	}

	/// <summary>
	/// The hot deal made is over (bought, closed or not shown).
	/// </summary>
	public void ClearHotDealInfo()
	{
		m_hotDealInfo.Clear();
	}

	/// <summary>
	/// The shop index of the hot deal's product; -1 when no product of the table is the deal.
	/// </summary>
	public int GetHotDealIndex()
	{
		CashShopInfo info = FindShopInfo(m_hotDealInfo.MakeInfo.makeProductId);
		return (info != null) ? info.shopIndex : -1;
	}

	public CommonDefine.CashShopType GetHotDealShopType()
	{
		return FindShopType(m_hotDealInfo.MakeInfo.makeProductId);
	}

	public int GetHotDealPassiveIndex()
	{
		CashShopInfo info = FindShopInfo(m_hotDealInfo.MakePassiveInfo.makeProductId);
		return (info != null) ? info.shopIndex : -1;
	}

	public CommonDefine.CashShopType GetHotDealPassiveShopType()
	{
		return FindShopType(m_hotDealInfo.MakePassiveInfo.makeProductId);
	}

	private CashShopInfo FindShopInfo(string productId)
	{
		CommonDefine.CashShopType shopType = FindShopType(productId);
		if (shopType == CommonDefine.CashShopType.None)
		{
			return null;
		}
		return m_dictShopInfo[shopType].Find(info => info.productId == productId);
	}

	/// <summary>
	/// The shop that sells this product; None when no shop does.
	/// </summary>
	private CommonDefine.CashShopType FindShopType(string productId)
	{
		foreach (KeyValuePair<CommonDefine.CashShopType, List<CashShopInfo>> shop in m_dictShopInfo)
		{
			if (!string.IsNullOrEmpty(productId) && shop.Value.Exists(info => info.productId == productId))
			{
				return shop.Key;
			}
		}
		return CommonDefine.CashShopType.None;
	}

	public int GetShopPackageItemId(CommonDefine.CashShopType shopType, int shopIndex)
	{
		CashShopInfo info = GetShopInfo(shopType, shopIndex);
		return (info != null) ? info.packageItemId : 0;
	}

	/// <summary>
	/// The shop index of that product in that shop; -1 when the shop does not sell it.
	/// </summary>
	public int GetHotDealIndex(CommonDefine.CashShopType shopType, string productId)
	{
		List<CashShopInfo> listShopInfo = null;
		if (string.IsNullOrEmpty(productId) == false && m_dictShopInfo.TryGetValue(shopType, out listShopInfo))
		{
			CashShopInfo info = listShopInfo.Find(shopInfo => shopInfo.productId == productId);
			if (info != null)
			{
				return info.shopIndex;
			}
		}
		return -1;
	}

	/// <summary>
	/// The cash pack offered beside a Non_Bu deal.
	/// </summary>
	public string GetNonBuHotDealPackage()
	{
		return m_hotDealInfo.NonBuHotDealPackage;
	}

	public bool IsMakeOneDay(CommonDefine.HotDealType hotDealType)
	{
		return m_hotDealInfo.IsMakeOneDay(hotDealType);
	}

	/// <summary>
	/// After a match: may make a hot deal (see HotDealInfo.Make).
	/// </summary>
	public void MakeHotDeal()
	{
		m_hotDealInfo.Make();
	}

	/// <summary>
	/// A hot-deal product's condition: a HotDealRefItemCnt of one item is a signal, more a package;
	/// none for a product that is no hot deal.
	/// </summary>
	private static CommonDefine.HotDealConditionType GetHotDealConditionType(CashShopInfo info)
	{
		if (info.hotDealRefItemCnt == 1)
		{
			return CommonDefine.HotDealConditionType.Signal;
		}
		return (info.hotDealRefItemCnt > 1) ? CommonDefine.HotDealConditionType.Package : CommonDefine.HotDealConditionType.None;
	}

	/// <summary>
	/// The items of a package, from PackageItem.xts in the data folder (read at first use); null
	/// for a package the file does not hold.
	/// </summary>
	public PackageHotDealInfo.PackageItemInfo[] GetPackageInfos(int packageId)
	{
		return PackageInfo.GetArrayPackageItemInfo(packageId);
	}

	/// <summary>
	/// The package's banner from the hot-deal bundle, by the package's asset id.
	/// </summary>
	public Texture2D GetPackageImageTexture(int packageId)
	{
		return AssetBundleManager.Instance.GetHotDealImagePackage(PackageInfo.GetPackageAssetId(packageId));
	}

	private PackageHotDealInfo PackageInfo
	{
		get
		{
			if (m_packageHotDealInfo == null)
			{
				m_packageHotDealInfo = new PackageHotDealInfo();
				m_packageHotDealInfo.Load();
			}
			return m_packageHotDealInfo;
		}
	}
}
