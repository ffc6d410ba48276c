using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The collection (도감): the characters and equipment the player has ever owned, by id.
/// </summary>
public class PictoricalBook
{
	Dictionary<CommonDefine.CollectionType, List<int>> m_dictCollection = new Dictionary<CommonDefine.CollectionType, List<int>>();

	static PictoricalBook m_instance = null;
	public static PictoricalBook Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new PictoricalBook();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Empties the collection before it is loaded again.
	/// </summary>
	public void Init()
	{
		m_dictCollection.Clear();
	}

	/// <summary>
	/// An id already in the collection is not added twice.
	/// </summary>
	public void AddPictorialBook(CommonDefine.CollectionType type, int id)
	{
		if (m_dictCollection.ContainsKey(type) == false)
		{
			m_dictCollection.Add(type, new List<int>());
		}

		if (m_dictCollection[type].Contains(id) == false)
		{
			m_dictCollection[type].Add(id);
		}
	}
}
