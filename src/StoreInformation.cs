/*
 * Reads the client version and build time once from an XML TextAsset in Resources and exposes them
 * through a lazily created singleton component. Loading is guarded by the static m_Init flag,
 * which Instance, Awake and OnDestroy share.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;

public class StoreInformation : MonoBehaviour
{
	const string FILE_NAME = "StoreInformation/StoreInformation";
	const string CLIENT_VERSION_NAME = "ClientVersion";
	const string BUILD_TIME_NAME = "BuildTime";

	static int m_Version;
	
	static StoreInformation m_Instance;
	
	static bool m_Init = false;
	
	static string m_BuildTime = string.Empty;
	
	public static StoreInformation Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(StoreInformation)) as StoreInformation;
				if (m_Instance == null)
				{
					GameObject go = new GameObject("_StoreInformation");
					DontDestroyOnLoad(go);
					m_Instance = go.AddComponent<StoreInformation>();
					Init();
				}
			}
			return m_Instance;
		}
	}

	static void Init()
	{
		if (m_Init == false)
		{
			m_Init = true;

			TextAsset asset = Resources.Load(FILE_NAME) as TextAsset;
			if (asset != null)
			{
				MemoryStream memoryStream = new MemoryStream(asset.bytes);
				XmlTextReader reader = new XmlTextReader(memoryStream);
				// A null XmlResolver stops the reader from fetching any external DTDs or entities.
				reader.XmlResolver = null;

				while (reader.Read())
				{
					if (string.IsNullOrEmpty(reader.Name) == false)
					{
						switch (reader.Name)
						{
						case CLIENT_VERSION_NAME:
							// Both values come from the node's NamespaceURI, not its text;
							// Convert.ToInt32 throws if that value isn't an integer.
							m_Version = Convert.ToInt32(reader.NamespaceURI);
							break;
						case BUILD_TIME_NAME:
							m_BuildTime = reader.NamespaceURI;
							break;
						}
					}
				}
			}
			else
			{
				// Without the asset the version defaults to 1000 and BuildTime stays empty.
				m_Version = 1000;
			}
		}
	}
	
	void Awake()
	{
		Init();
	}

	void OnDestroy()
	{
		// Clearing the flag lets a later instance's Awake read the file again.
		m_Init = false;
	}

	public int Version
	{
		get { return m_Version; }
	}
	
	public string BuildTime
	{
		get { return m_BuildTime; }
	}
}
