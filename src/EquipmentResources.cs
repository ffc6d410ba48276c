/**
* EquipmentResources.cs
* 
* 장비용 리소스
* - 장비별로 분리
* - 데이터(SBC) : row id
* - 리소스 : 장비id
*/
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 장비 리소스 관리자
/// </summary>
public class EquipmentResources : MonoBehaviour
{
    /// <summary>
	/// 장비용 리소스 : 이미지 이름
	/// </summary>
    public const string image_resource = "image";
    /// <summary>
    /// 장비용 리소스 : 아이템 이름
    /// </summary>
    public const string equip_resource = "equip";
    /// <summary>
    /// 장비용 리소스 : 볼 이름
    /// </summary>
    public const string ball_resource = "ball";
    /// <summary>
    /// 장비용 리소스 : 스트라이크 존 이름
    /// </summary>
    public const string strikezone_resource = "strikezone";
    /// <summary>
    /// 장비용 리소스 : 당구 볼 이름
    /// </summary>
    public const string PocketBall_resource = "pocketball";
    /// <summary>
    /// 장비용 리소스 : 화살 이름
    /// </summary>
    public const string arrow_resources = "arrow";
    /// <summary>
    /// 장비용 리소스 : 파티클 이름1
    /// </summary>
    public const string particle_resource1 = "particle1";
    /// <summary>
    /// 장비용 리소스 : 파티클 이름2
    /// </summary>
    public const string particle_resource2 = "particle2";
    /// <summary>
    /// 장비용 리소스 : 골프 파티클 이름
    /// </summary>
    public const string golf_particle_resource = "golf_particle";
    /// <summary>
    /// 장비용 리소스 : 양궁 파티클 이름
    /// </summary>
    public const string archery_particle_resource = "archery_particle";
    /// <summary>
    /// 장비용 리소스 : 테니스 파티클 이름
    /// </summary>
    public const string tennis_particle_resource = "tennis_particle";

    /// <summary>
    /// 싱글톤 인스턴스
    /// </summary>
    static EquipmentResources m_instance = null;

    /// <summary>
    /// 리소스를 담아둘 딕셔너리 첫번째 키는 장비 아이디다
    /// </summary>
    private Dictionary<int, Dictionary<string, Object>> m_dictResources = new Dictionary<int, Dictionary<string, Object>>();

    /// <summary>
    /// 싱글톤 인스턴스 접근자
    /// </summary>
    public static EquipmentResources Instance
    {
        get
        {
            // Lazily resolves the instance: an existing EquipmentResources in the scene is reused
            // first, and a new GameObject is created only when none is found. This is not
            // thread-safe and must be called from Unity's main thread.
            if (m_instance == null)
            {
                // 이미 사용중이면 그걸 넘기고
                m_instance = FindObjectOfType( typeof(EquipmentResources) ) as EquipmentResources;

                // 없으면 새로 생성함
                if (m_instance == null)
                {
                    GameObject go = new GameObject("_EquipmentResources");
                    m_instance = go.AddComponent<EquipmentResources>();
                }
            }

            return m_instance;
        }

    }

    /// <summary>
    /// 가비지 컬렉팅을 위해 메모리 정리
    /// </summary>
    private void OnDestroy()
    {
        // Empties each per-equipment cache before the outer map, so no cached Object stays
        // referenced from this component after it is destroyed.
        foreach(KeyValuePair<int, Dictionary<string, Object>> pair in m_dictResources)
        {
            pair.Value.Clear();
        }
        m_dictResources.Clear();
    }

    /// <summary>
    /// 이미지 텍스처 가져오기
    /// </summary>
    /// <param name="assetID">Asset I.</param>
    /// <returns>The image texture.</returns>
    public Texture2D GetImageTexture(int assetID)
    {
        return (Texture2D)GetAssetObject(assetID, image_resource);
    }

    #region 특정 에셋으로 부터 리소스 object를 가져오기 새로 가져온 리소스에 대한 캐싱 처리

    /// <summary>
    /// 리소스 가져오기
    /// </summary>
    /// <param name="assetID"></param>
    /// <param name="asset"></param>
    /// <returns></returns>
    public object GetAssetObject(int assetID, string asset)
    {
        Dictionary<string, Object> res = GetResources(assetID);
        if (res.ContainsKey(asset))
        {
            return res[asset];
        }

        // 로드한 후 캐시에 넣기
        var data = AssetBundle.CreateFromFile(GetAssetFullPath(assetID));
        // If the bundle cannot be opened, nothing is cached, so a later call for the same id and
        // name will try the file again.
        if (null == data)
            return null;

        Object obj = null;
        // A name missing from the bundle is still cached as null. Later calls return that null
        // without reopening the file, so a bundle replaced on disk is not picked up until this
        // component is destroyed.
        if(data.Contains(asset))
        {
            obj = data.Load(asset);
        }
        res.Add( asset, obj );

        // Unload(false) frees only the bundle's file data. The loaded object stays alive and
        // remains usable from the cache.
        data.Unload(false);
        return obj;
    }

    /// <summary>
    /// 리소스 딕셔너리 정보 가져오기
    /// <para>리소스 딕셔너리가 없다면 추가시킨다.</para>
    /// </summary>
    /// <param name="assetID">장비 아이디</param>
    /// <returns></returns>
    private Dictionary<string, Object> GetResources(int assetID)
    {
        // Creates the per-id cache on first use, so the caller always gets a non-null dictionary.
        if(!m_dictResources.ContainsKey(assetID))
        {
            m_dictResources.Add( assetID, new Dictionary<string, Object>() );
        }

        return m_dictResources[assetID];
    }

    #endregion

    #region 리소스 이름 가져오기

    /// <summary>
    /// 자원 풀 패스 가져오기
    /// </summary>
    /// <param name="assetID"></param>
    /// <returns></returns>
    public string GetAssetFullPath(int assetID)
    {
        return System.IO.Path.Combine(CommonDefine.DataPath(), GetAssetFileName(assetID));
    }

    /// <summary>
    /// 자원 풀 패스 가져오기
    /// </summary>
    /// <param name="game"></param>
    /// <returns></returns>
    public string GetDefaultAssetFullPath(CommonDefine.Game game)
    {
        return System.IO.Path.Combine(CommonDefine.DataPath(), GetDefaultAssetFileName(game));
    }

    /// <summary>
    /// 에셋 이름 가져오기
    /// </summary>
    /// <param name="assetID"></param>
    /// <returns></returns>
    public static string GetAssetFileName(int assetID)
    {
        // For example, id 12 gives "equip12.ab". The zip name below uses the same stem, so the
        // downloaded archive and the extracted bundle line up by id.
        return equip_resource + assetID + ".ab";
    }
    public static string GetAssetsZipname(int assetID)
    {
        return equip_resource + assetID + ".zip";
    }

    /// <summary>
    /// 에셋 파일 이름
    /// </summary>
    /// <param name="game"></param>
    /// <returns></returns>
    public static string GetDefaultAssetFileName(CommonDefine.Game game)
    {
        // The enum value's name is used, giving "equip" + name + ".ab" for the default bundle of a
        // game.
        return equip_resource + game + ".ab";
    }
    public static string GetDefaultAssetZipName(CommonDefine.Game game)
    {
        return equip_resource + game + ".zip";
    }
    #endregion
}
