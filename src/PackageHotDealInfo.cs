/*
 * Loads a table of packages from PackageItem.xts in CommonDefine.DataPath(), passing the raw bytes
 * through XtsDecrypt.Decrypt before parsing them as XML. Each PackageItem/Node element becomes a
 * PackageInfo holding an asset id and five item/amount pairs, keyed by its PackageItemID. The
 * public getters all go through GetPackageInfo and return a fallback (0, GiftItemID.None, -1 or
 * null) when a package id or item index is not found, instead of throwing. Load must run before
 * any getter; until then every lookup gives the fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using DaltaRio;

public class PackageHotDealInfo
{
	public const string package_image_resource	= "image";
	public const string packageItemInfo_filename = "PackageItem.xts";
	
	/// <summary>
	/// One slot of a package: the gift item id and how many of it the package gives.
	/// </summary>
	public class PackageItemInfo
	{
		public CommonDefine.GiftItemID giftItemId;
		public int amount;
		
		public PackageItemInfo( CommonDefine.GiftItemID _giftItemId, int _amount )
		{
			giftItemId = _giftItemId;
			amount = _amount;
		}
	}
	
	private class PackageInfo
	{
		public int assetId;
		public List<PackageItemInfo> packageItemInfo;
		
		public PackageInfo( int _assetId )
		{
			assetId = _assetId;
			packageItemInfo = new List<PackageItemInfo>();
		}
		
		public void AddPackageItemInfo( CommonDefine.GiftItemID gfiteItemId, int amount )
		{
			packageItemInfo.Add( new PackageItemInfo( gfiteItemId, amount ) );
		}
	}

	/// <summary>
	/// Filled only by Load and keyed by PackageItemID; it stays empty until Load runs.
	/// </summary>
	private Dictionary<int, PackageInfo> m_dictPackageInfos = new Dictionary<int, PackageInfo>();
	
	public PackageHotDealInfo()
	{
		
	}
	
	/// <summary>
	/// Every node must have all eleven child elements with integer text. A missing element makes
	/// SelectSingleNode return null and InnerText throw, and non-numeric text makes Convert.ToInt32
	/// throw. A repeated PackageItemID, or a second Load on the same data, throws from
	/// Dictionary.Add.
	/// </summary>
	public void Load()
	{
		//load package info xml
		var buffer = System.IO.File.ReadAllBytes( PackageItemInfoFilePath );
		MemoryStream memStream = new MemoryStream( XtsDecrypt.Decrypt( buffer ) );
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load( memStream );
		
		XmlNodeList xnList = xmlDoc.SelectNodes( "PackageItem/Node" );
		foreach( XmlNode xn in xnList )
		{
			int packageId = Convert.ToInt32( xn.SelectSingleNode( "PackageItemID" ).InnerText );
			
			CommonDefine.GiftItemID giftItemId1 = ( CommonDefine.GiftItemID )Convert.ToInt32( xn.SelectSingleNode( "ItemID_1" ).InnerText );
			int itemAmount1 = Convert.ToInt32( xn.SelectSingleNode( "Amount_1" ).InnerText );

			CommonDefine.GiftItemID giftItemId2 = ( CommonDefine.GiftItemID )Convert.ToInt32( xn.SelectSingleNode( "ItemID_2" ).InnerText );
			int itemAmount2 = Convert.ToInt32( xn.SelectSingleNode( "Amount_2" ).InnerText );

			CommonDefine.GiftItemID giftItemId3 = ( CommonDefine.GiftItemID )Convert.ToInt32( xn.SelectSingleNode( "ItemID_3" ).InnerText );
			int itemAmount3 = Convert.ToInt32( xn.SelectSingleNode( "Amount_3" ).InnerText );

			CommonDefine.GiftItemID giftItemId4 = ( CommonDefine.GiftItemID )Convert.ToInt32( xn.SelectSingleNode( "ItemID_4" ).InnerText );
			int itemAmount4 = Convert.ToInt32( xn.SelectSingleNode( "Amount_4" ).InnerText );

			CommonDefine.GiftItemID giftItemId5 = ( CommonDefine.GiftItemID )Convert.ToInt32( xn.SelectSingleNode( "ItemID_5" ).InnerText );
			int itemAmount5 = Convert.ToInt32( xn.SelectSingleNode( "Amount_5" ).InnerText );
			
			int assetId = Convert.ToInt32( xn.SelectSingleNode( "AssetID" ).InnerText );
			
			// All five slots are stored in order whatever their values, so a loaded package always
			// holds five items, and index 0 maps to ItemID_1/Amount_1.
			PackageInfo packageInfo = new PackageInfo( assetId );
			packageInfo.AddPackageItemInfo( giftItemId1, itemAmount1 );
			packageInfo.AddPackageItemInfo( giftItemId2, itemAmount2 );
			packageInfo.AddPackageItemInfo( giftItemId3, itemAmount3 );
			packageInfo.AddPackageItemInfo( giftItemId4, itemAmount4 );
			packageInfo.AddPackageItemInfo( giftItemId5, itemAmount5 );
			
			m_dictPackageInfos.Add( packageId, packageInfo );
		}
	}
	
	/// <summary>
	/// Returns 5 for any package read by Load and 0 for an unknown id.
	/// </summary>
	public int GetPackageItemCount( int packageId )
	{
		PackageInfo packageInfo = GetPackageInfo( packageId );
		if( packageInfo == null )
			return 0;
		
		return packageInfo.packageItemInfo.Count;
	}
		
	public CommonDefine.GiftItemID GetPackageItemId( int packageId, int index )
	{
		PackageItemInfo packageItemInfo = GetPackageItemInfo( packageId, index );
		if( packageItemInfo == null )
			return CommonDefine.GiftItemID.None;	
	
		return packageItemInfo.giftItemId;
	}
	
	public int GetPackageItemAmount( int packageId, int index )
	{
		PackageItemInfo packageItemInfo = GetPackageItemInfo( packageId, index );
		if( packageItemInfo == null )
			return 0;	
	
		return packageItemInfo.amount;
	}
	
	/// <summary>
	/// -1 marks an unknown package id.
	/// </summary>
	public int GetPackageAssetId( int packageId )
	{
		PackageInfo packageInfo = GetPackageInfo( packageId );
		if( packageInfo == null )
			return -1;	
	
		return packageInfo.assetId;
	}
	
	private PackageInfo GetPackageInfo( int packageId )
	{
		if (!m_dictPackageInfos.ContainsKey(packageId))
		{
			return null;
		}
		return m_dictPackageInfos[packageId];
	}
	
	/// <summary>
	/// Shared by GetPackageItemId and GetPackageItemAmount. The index is expected to be 0 or more;
	/// for a five-slot package, index 4 returns the ItemID_5 entry and index 5 returns null.
	/// </summary>
	private PackageItemInfo GetPackageItemInfo( int packageId, int index )
	{
		PackageInfo packageInfo = GetPackageInfo( packageId );
		if( packageInfo == null )
			return null;
		
		if( index >= packageInfo.packageItemInfo.Count )
			return null;
			
		return packageInfo.packageItemInfo[ index ];
	}
	
	/// <summary>
	/// ToArray gives the caller a new array, but its elements are the same PackageItemInfo objects
	/// held in the dictionary. Changing their fields therefore changes what later getters return.
	/// Returns null for an unknown id.
	/// </summary>
	public PackageItemInfo[] GetArrayPackageItemInfo( int packageId )
	{
		PackageInfo packageInfo = GetPackageInfo( packageId );
		if( packageInfo == null )
			return null;
			
		return packageInfo.packageItemInfo.ToArray();
	}
	
	string PackageItemInfoFilePath
	{
		get
		{
			// Rebuilt on each access from CommonDefine.DataPath() and the fixed file name.
			return System.IO.Path.Combine( CommonDefine.DataPath(), packageItemInfo_filename );
		}
	}	
}
