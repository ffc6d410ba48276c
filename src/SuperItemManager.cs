using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The super items the player holds for the next game, and how many have been bought at the
/// overlap sale.
/// </summary>
public class SuperItemManager
{
	//보유한 슈퍼 아이템
	List<CommonDefine.SuperItemType> m_listSuperItem = new List<CommonDefine.SuperItemType>();
	//중복 구매 횟수
	int m_overlapSaleCnt = 0;
	//이번 게임에 쓰는 슈퍼 아이템
	List<CommonDefine.SuperItemType> m_listCurrentGameSuperItem = new List<CommonDefine.SuperItemType>();

	static SuperItemManager m_instance = null;
	public static SuperItemManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SuperItemManager();
			}
			return m_instance;
		}
	}

	public void SetOverlapSaleCnt(int overlapSaleCnt)
	{
		m_overlapSaleCnt = overlapSaleCnt;
	}

	/// <summary>
	/// SuperItemType.None means no item in that slot and is skipped, as is an item already held.
	/// </summary>
	public void AddSuperItems(CommonDefine.SuperItemType firstItem, CommonDefine.SuperItemType secondItem)
	{
		AddSuperItem(firstItem);
		AddSuperItem(secondItem);
	}

	private void AddSuperItem(CommonDefine.SuperItemType item)
	{
		if (item == CommonDefine.SuperItemType.None || m_listSuperItem.Contains(item))
		{
			return;
		}
		m_listSuperItem.Add(item);
	}

	/// <summary>
	/// The held super items go into the match that starts; they are used up by it.
	/// </summary>
	public void PlayGame()
	{
		m_listCurrentGameSuperItem = new List<CommonDefine.SuperItemType>(m_listSuperItem);
		m_listSuperItem.Clear();
	}
}
