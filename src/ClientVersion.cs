using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Reads the client version once from the store XML; if the file is absent the version is 1000.
/// </summary>
public class ClientVersion
{
    private const string FILE_NAME = "Assets/Resources/StoreInformation/StoreInformation.xml";
    private const string CLIENT_VERSION_NAME = "ClientVersion";
    
    static int m_Version = 0;
    static XmlTextReader m_XmlReader;
    static Dictionary<string, int> m_Effective = new Dictionary<string,int>();
    static ClientVersion m_Instance = null;

	public static ClientVersion Instance
	{
		get
		{
			if(m_Instance == null)
			{
				// The instance is assigned before parsing, so a parse exception leaves it set with
				// the version still 0 and the reader unclosed.
				m_Instance = new ClientVersion();

                if (File.Exists(FILE_NAME))
                {
                    m_XmlReader = new XmlTextReader(FILE_NAME);
                    // Null resolver keeps external entities and DTDs from being fetched while
                    // reading.
                    m_XmlReader.XmlResolver = null;

                    while (!m_XmlReader.EOF)
                    {
                        if (!m_XmlReader.Read())
                            break;

                        if (!string.IsNullOrEmpty(m_XmlReader.Name))
                        {
                            switch (m_XmlReader.Name)
                            {
                                // The value comes from the element's namespace URI, not its text;
                                // a non-numeric URI throws, and if several ClientVersion nodes
                                // match, the last one wins.
                                case CLIENT_VERSION_NAME: m_Version = Convert.ToInt32(m_XmlReader.NamespaceURI); break;
                            }
                        }
                    }
                }
                else
                {
                    // Fallback used when the file path does not exist, such as outside the project
                    // folder.
                    m_Version = 1000;
                }

                if (m_XmlReader != null)
                    m_XmlReader.Close();
			}
			return m_Instance;
		}
	}

    public int Version
    {
        get
        {
            return m_Version;
        }
    }
}
