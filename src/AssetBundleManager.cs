/*
 * Loads single assets from locally stored asset bundles and packs a file into a one-entry zip
 * archive. Each getter joins the data path with a fixed bundle file name, opens the bundle, loads
 * one asset by name and unloads the bundle at once, so no bundle stays open between calls. The
 * static name helpers pair each bundle file with a zip name, and GetSavePath gives the folder
 * prefix that CompressToZip strips from entry names.
 */
using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class AssetBundleManager
{
	private static AssetBundleManager m_instance;

	public AssetBundleManager() { }
	public static AssetBundleManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new AssetBundleManager();
			}
			return m_instance;
		}
	}
	
	//----------------------------------------------------------------------------
	public AudioClip GetBgmAudioClip(string resourcename)
	{
		string bundlepath = Path.Combine(CommonDefine.DataPath(), BgmAssetFileName());
		AssetBundle assetbundle = AssetBundle.CreateFromFile(bundlepath);
		if (assetbundle == null)
			return null;

		AudioClip ac = (AudioClip)assetbundle.Load(resourcename);
		// Unload(false) frees the bundle but keeps objects already loaded from it, so the returned
		// clip stays usable after this call.
		assetbundle.Unload(false);
		return ac;
	}

	public Texture2D GetHotDealImagePackage(int assetID)
	{
		string bundlepath = Path.Combine(CommonDefine.DataPath(), HotDealPackageFileName());
		AssetBundle assetbundle = AssetBundle.CreateFromFile(bundlepath);
		if (assetbundle == null)
			return null;

		// The asset name is the ID written in decimal, so ID 1024 loads the asset named "1024".
		Texture2D texture = (Texture2D)assetbundle.Load(assetID.ToString());
		assetbundle.Unload(false);
		return texture;
	}

	public static string HotDealPackageFileName()
	{
		return "hotdeal_package.ab";
	}
	public static string HotDealPackageZipName()
	{
		return "hotdeal_package.zip";
	}

	public static string BgmAssetFileName()
	{
		return "sound_bgm.ab";
	}
	public static string BgmAssetFileZipName()
	{
		return "sound_bgm.zip";
	}
	public string GetSavePath(string _FileName)
	{
		string savePath = Application.dataPath + "/../";
		return savePath + _FileName;
	}

	public void CompressToZip(string _filePath, string _outFilePath)
	{
		if (File.Exists(_filePath) == false)
			return;

		FileStream zipStream = new FileStream(_outFilePath, FileMode.Create, FileAccess.Write, FileShare.Write);
		ZipOutputStream zipOut = new ZipOutputStream(zipStream);

		// The entry name is the path with the save-path prefix removed, so
		// "<dataPath>/../sound_bgm.ab" is stored as "sound_bgm.ab".
		ZipEntry zipEntry = new ZipEntry(_filePath.Replace(GetSavePath(string.Empty), string.Empty));
		FileStream reader = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.None);
		byte[] buffer = new byte[reader.Length];

		reader.Read(buffer, 0, buffer.Length);
		reader.Close();

		zipEntry.Size = buffer.Length;
		zipEntry.DateTime = DateTime.Now;
		zipOut.PutNextEntry(zipEntry);
		zipOut.Write(buffer, 0, buffer.Length);
		zipOut.Close();

		zipStream.Close();

		// The source file is removed once the archive is written, leaving only the zip.
		File.Delete(_filePath);
	}
}
