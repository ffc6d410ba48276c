/*
 * Represents one owned equipment piece by ID, level and durability. Its EquipmentInfo is fetched
 * from EquipmentInfoManager once, in the constructor. Level limits and the score bonus are then
 * resolved through the manager using that info's EquipType.
 */
using UnityEngine;

public class Equipment 
{
	/// <summary>
	/// This overload leaves durability at 0.
	/// </summary>
	public Equipment(int equipmentID, int level)
	{
		m_iEquipmentID = equipmentID;
		m_iLevel = level;

		m_equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentID);
	}

	public Equipment(int equipmentID, int level, int durability)
	{
		m_iEquipmentID = equipmentID;
		m_iLevel = level;
		m_iDurability = durability;

		m_equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentID);
	}

	public void LevelUp()
	{
		if (EquipmentInfoManager.Instance.IsMaxLevel(m_equipmentInfo.EquipType, m_iLevel) == true)
			return;

		m_iLevel++;
	}

	/// <summary>
	/// Only an upper bound is checked: a level above the type's maximum is ignored, and any other
	/// value is stored as given.
	/// </summary>
	public void LevelUp(int level)
	{
		if (level > EquipmentInfoManager.Instance.GetMaxLevel(m_equipmentInfo.EquipType))
			return;

		m_iLevel = level;
	}

	public void SetDurability(int durability)
	{
		// A value above EquipDurabilityMax (20) keeps the old durability; for example, 21 changes
		// nothing.
		if (durability > CommonDefine.ContentsDefine.EquipDurabilityMax)
			return;

		m_iDurability = durability;
	}

	public int EquipmentID { get { return m_iEquipmentID; } }
	public int Level { get { return m_iLevel; } }
	public int Durability { get { return m_iDurability; } }
	public EquipmentInfo EquipmentInfoData { get { return m_equipmentInfo; } }
	public float ScoreBonus01 {
		get {
			// Yields 0 when the constructor's lookup returned null.
			if (m_equipmentInfo == null)
				return 0;

			return EquipmentInfoManager.Instance.GetScoreBonus01(m_equipmentInfo.EquipType, m_iLevel);
		}
	}

	private int			m_iEquipmentID;		// 장비 ID
	private int			m_iLevel;			// 장비 레벨
	private int			m_iDurability;		// 장비의 내구도
	private EquipmentInfo m_equipmentInfo;	// 최초 생성시에만 정보를 얻고 이후에는 가지고 있도록..
}
