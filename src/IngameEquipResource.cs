/*
 * A singleton component that caches prefab GameObjects by name and hands out active clones of
 * them. InstantiateObject asks LoadEquip to load a name on its first request, then clones the
 * cached object. OnDestroy destroys the cached objects and empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngameEquipResource : MonoBehaviour
{
    public const string main_resource_name = "main";

    private static IngameEquipResource m_instance;
    private Dictionary<string, GameObject> m_dictObject = new Dictionary<string, GameObject>();

    #region singleTon

    public static IngameEquipResource Instance
    {
        get
        {
            if (m_instance == null)
            {
                // The object created below is not marked DontDestroyOnLoad, so after a scene
                // change the next access finds or creates a new instance.
                m_instance = FindObjectOfType(typeof(IngameEquipResource)) as IngameEquipResource;

                if (m_instance == null)
                {
                    GameObject go = new GameObject("_IngameEquipResource");
                    m_instance = go.AddComponent<IngameEquipResource>();
                }
            }

            return m_instance;
        }
    }

    #endregion

    public GameObject InstantiateMainObject()
    {
        return InstantiateObject(main_resource_name);
    }

    public GameObject InstantiateObject(string name)
    {
        if (!m_dictObject.ContainsKey(name))
        {
            LoadEquip(name);
        }

        // If the name is still absent after LoadEquip, the dictionary indexer throws
        // KeyNotFoundException.
        GameObject go = Instantiate(m_dictObject[name]) as GameObject;

        // Clones are set active whatever the state of the cached object.
        go.SetActive(true);

        return go;
    }

    void OnDestroy()
    {
        foreach (KeyValuePair<string, GameObject> temp in m_dictObject)
        {
            if (temp.Value != null)
            {
                // Destroys the cached source objects along with this component; clones already
                // handed out are not touched.
                DestroyImmediate(temp.Value);
            }
        }

        m_dictObject.Clear();
    }

    void LoadEquip(string name)
    {
    }
}
