/*
 * Caches character textures for each asset ID, loading them on demand from asset bundle files on
 * disk through a single shared component. Instance reuses a component already in the scene, or
 * creates one on a new GameObject. Each texture getter first fetches or creates the cache entry
 * for the ID. On a miss it opens the file at CommonDefine.DataPath() joined with
 * "character<id>.ab", loads the named asset, unloads the bundle and stores the texture in the
 * entry. OnDestroy drops every cached reference and empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

////////////////////////////////////////////////////////////////////////////////////////////

// ゲームキャラクター素材
public class GameCharacterResources : MonoBehaviour
{
	////////////////////////////////////////////////////////////////////////////////////////

	public const string fullsize_resource = "full";
	public const string headsize_resource = "head";

	////////////////////////////////////////////////////////////////////////////////////////

	static GameCharacterResources m_instance = null;
	public static GameCharacterResources Instance
	{
		get{
			if( m_instance == null ){
				// Looks for a component already in the loaded scene first, so one placed in a
				// scene is reused instead of duplicated.
				m_instance = GameObject.FindObjectOfType(typeof(GameCharacterResources)) as GameCharacterResources;
				
				if( m_instance == null ){
					// No component was found, so one is attached to a new GameObject and the
					// getter still returns a live instance.
					GameObject go = new GameObject("_GameCharacterResources");
					m_instance = go.AddComponent<GameCharacterResources>();
				}
			}
			return m_instance;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	//キャラクター素材
	Dictionary<int,GameCharacterResource> m_dictResources = new Dictionary<int,GameCharacterResource>();
		
	////////////////////////////////////////////////////////////////////////////////////////

	private class GameCharacterResource
	{
		public Texture2D fullSize;
		public Texture2D headSize;
	};
	
	////////////////////////////////////////////////////////////////////////////////////////

	void OnDestroy()
	{
		// Drops the texture references before clearing so no entry keeps a texture reachable after
		// the component is destroyed.
		foreach(GameCharacterResource res in m_dictResources.Values)
		{
			res.fullSize = null;
			res.headSize = null;
		}
		m_dictResources.Clear();
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	//Fullサイズテクスチャ取得
	public Texture2D GetFullSizeTexture(int assetID)
	{
		GameCharacterResource pResource = GetResources(assetID);
		// A null texture means it has not been loaded yet or an earlier load failed, so each such
		// call tries the file again.
		if(pResource.fullSize != null)
		{
			return pResource.fullSize;
		}
		
		AssetBundle ab = AssetBundle.CreateFromFile(GetAssetFullPath(assetID));
		if(ab == null)
		{
			// The bundle file could not be opened; the empty cache entry is kept, so a later call
			// retries the load.
			return null;
		}
		
		pResource.fullSize = (Texture2D)ab.Load(fullsize_resource);
		// Unload(false) frees the bundle but keeps objects already loaded from it, so the cached
		// texture stays valid.
		ab.Unload(false);
		return pResource.fullSize;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	//Headサイズテクスチャ取得
	public Texture2D GetHeadSizeTexture(int assetID)
	{
		GameCharacterResource pResource = GetResources(assetID);
		if(pResource.headSize != null)
		{
			return pResource.headSize;
		}
		
		AssetBundle ab = AssetBundle.CreateFromFile(GetAssetFullPath(assetID));
		if(ab == null)
		{
			return null;
		}
		
		pResource.headSize = (Texture2D)ab.Load(headsize_resource);
		ab.Unload(false);
		return pResource.headSize;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	//キャラクター素材取得
	private GameCharacterResource GetResources(int assetID)
	{
		// An unseen ID gets an empty entry, so every ID passed to either getter stays in the
		// dictionary even if loading fails.
		if( !m_dictResources.ContainsKey(assetID) )
		{
			m_dictResources.Add(assetID,new GameCharacterResource());
		}
		return m_dictResources[assetID];
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	//アセットファイル フルパス取得
	private string GetAssetFullPath(int assetID)
	{
		return Path.Combine(CommonDefine.DataPath(), GetAssetFileName(assetID));
	}

	public static string GetAssetFileName(int assetID)
	{
		// For example, assetID 12 gives "character12.ab".
		return "character"+assetID.ToString()+".ab";
	}

	public static string GetAssetZipName(int assetID)
	{
		// Same naming with a zip extension, for example "character12.zip" for ID 12.
		return "character"+assetID.ToString()+".zip";
	}

}
