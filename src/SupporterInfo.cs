/*
 * Holds one supporter's data, set once by the constructor and only read afterwards through
 * getters. SupporterManager.SetCurrentSupporter builds one per sport and keeps it until it is
 * replaced.
 */
using UnityEngine;

/// <summary>
/// The supporter chosen for one sport: who it is (uid) and the character and equipment it brings.
/// </summary>
public class SupporterInfo
{
	private string m_uid;
	private int m_characterID;
	private int m_characterLevel;
	private int m_equipmentID;
	private int m_equipmentLevel;
	/// <summary>
	/// IsSpecial and IsFriend are both worked out from this one value, not stored on their own.
	/// </summary>
	private CommonDefine.SupporterType m_supporterType;

	/// <summary>
	/// SetCurrentSupporter drops the name and profile URL it receives, so the uid is all that
	/// identifies the supporter here.
	/// </summary>
	public SupporterInfo(string uid, int characterID, int characterLevel, int equipmentID, int equipmentLevel, CommonDefine.SupporterType supporterType)
	{
		m_uid = uid;
		m_characterID = characterID;
		m_characterLevel = characterLevel;
		m_equipmentID = equipmentID;
		m_equipmentLevel = equipmentLevel;
		m_supporterType = supporterType;
	}

	public int CharacterID
	{
		get { return m_characterID; }
	}

	public bool IsSpecial
	{
		get { return m_supporterType == CommonDefine.SupporterType.Special; }
	}

	public string UID
	{
		get { return m_uid; }
	}

	public int CharacterLevel
	{
		get { return m_characterLevel; }
	}

	public int EquipmentID
	{
		get { return m_equipmentID; }
	}

	public int EquipmentLevel
	{
		get { return m_equipmentLevel; }
	}

	public bool IsFriend
	{
		get { return m_supporterType == CommonDefine.SupporterType.Friend; }
	}
}
