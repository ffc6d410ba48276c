/*
 * Describes one kind of equipment: its ID, name, numeric type, sport, asset ID, event flag and
 * skill IDs, all set by the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentInfo 
{
	public EquipmentInfo(int equipID, string name, int equipType, CommonDefine.Game gameType, int assetID, bool isEventEquip, int[] skillIds)
	{
		m_equipID = equipID;
		m_name = name;
		m_equipType = equipType;
		m_gameType = gameType;
		m_assetID = assetID;
		m_isEventEquip = isEventEquip;

		// The skill IDs are copied into a private list, so later edits to the caller's array do
		// not reach this object; a null array throws here.
		foreach (int id in skillIds)
			m_listSkillId.Add(id);
	}

	public int[] GetSkillIds()
	{
		// Builds a new array on each call, so callers cannot change the stored list.
		return m_listSkillId.ToArray();
	}

	public int EquipID { get { return m_equipID; } }
	public string Name { get { return m_name; } }
	public int EquipType { get { return m_equipType; } }
	public CommonDefine.Game GameType { get { return m_gameType; } }
	public int AssetID { get { return m_assetID; } }
	public bool IsEventEquip { get { return m_isEventEquip; } }

	private int	m_equipID;
	private string m_name;
	private int m_equipType;
	private CommonDefine.Game m_gameType;
	private int m_assetID;
	private bool m_isEventEquip;
	private List<int> m_listSkillId = new List<int>();
}
