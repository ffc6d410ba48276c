using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using DaltaRio;

/// <summary>
/// The equipment table: each equipment the game knows (its sport, equip type, asset and skills)
/// and, for each equip type, the levels it can reach with the score bonus at each. It is read
/// once, at first use, from EquipmentInfo.xts in the data folder, which the resource patch
/// delivers; the file is XtsDecrypt-ciphered XML, like Experience.xts. Without the file the table
/// is empty, so every equipment id is unknown and GetEquipmentInfo returns null.
/// </summary>
public class EquipmentInfoManager
{
	private const string equipmentinfo_filename = "EquipmentInfo.xts";

	//장비 정보 (장비 ID)
	Dictionary<int, EquipmentInfo> m_dictEquipmentInfo = new Dictionary<int, EquipmentInfo>();
	//장비 타입별, 레벨별 스코어 보너스 (0~1)
	Dictionary<int, Dictionary<int, float>> m_dictScoreBonus = new Dictionary<int, Dictionary<int, float>>();

	static EquipmentInfoManager m_instance = null;
	public static EquipmentInfoManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new EquipmentInfoManager();
			}
			return m_instance;
		}
	}

	public EquipmentInfoManager()
	{
		LoadEquipmentInfo();
	}

	/// <summary>
	/// Null for an id that the table does not hold.
	/// </summary>
	public EquipmentInfo GetEquipmentInfo(int equipmentID)
	{
		EquipmentInfo info = null;
		m_dictEquipmentInfo.TryGetValue(equipmentID, out info);
		return info;
	}

	/// <summary>
	/// The highest level that the table lists for this equip type; 0 when it lists none.
	/// </summary>
	public int GetMaxLevel(int equipType)
	{
		int maxLevel = 0;
		Dictionary<int, float> dictLevel = null;
		if (m_dictScoreBonus.TryGetValue(equipType, out dictLevel))
		{
			foreach (int level in dictLevel.Keys)
			{
				maxLevel = Mathf.Max(maxLevel, level);
			}
		}
		return maxLevel;
	}

	public bool IsMaxLevel(int equipType, int level)
	{
		return (GetMaxLevel(equipType) <= level);
	}

	/// <summary>
	/// The score bonus (0~1) of this equip type at this level; 0 when the table has no row for the
	/// pair.
	/// </summary>
	public float GetScoreBonus01(int equipType, int level)
	{
		Dictionary<int, float> dictLevel = null;
		if (m_dictScoreBonus.TryGetValue(equipType, out dictLevel))
		{
			float bonus = 0.0f;
			if (dictLevel.TryGetValue(level, out bonus))
			{
				return bonus;
			}
		}
		return 0.0f;
	}

	// EquipmentInfo/Node: EquipID, SportsType (CommonDefine.Game), Name (may be left out), EquipType (CommonDefine.EquipType),
	//                     AssetID, IsEventEquip (0/1, may be left out), SkillID (none or several)
	// EquipmentInfo/Level: EquipType, Level, ScoreBonus (0~1); the highest Level of a type is its maximum
	private void LoadEquipmentInfo()
	{
		string path = Path.Combine(CommonDefine.DataPath(), equipmentinfo_filename);
		if (File.Exists(path) == false)
		{
			Debug.Log("EquipmentInfoManager: no " + equipmentinfo_filename + " in the data folder, the equipment table is empty");
			return;
		}

		// A node that lacks a required child or holds a non-number throws, like the other data files.
		MemoryStream decryptStream = new MemoryStream(XtsDecrypt.Decrypt(File.ReadAllBytes(path)));
		XmlDocument doc = new XmlDocument();
		doc.Load(decryptStream);

		foreach (XmlNode node in doc.SelectNodes("EquipmentInfo/Node"))
		{
			int equipmentID = Convert.ToInt32(node.SelectSingleNode("EquipID").InnerText);
			CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(node.SelectSingleNode("SportsType").InnerText);
			XmlNode nameNode = node.SelectSingleNode("Name");
			string name = (nameNode != null) ? nameNode.InnerText : string.Empty;
			int equipType = Convert.ToInt32(node.SelectSingleNode("EquipType").InnerText);
			int assetID = Convert.ToInt32(node.SelectSingleNode("AssetID").InnerText);
			XmlNode eventNode = node.SelectSingleNode("IsEventEquip");
			bool isEventEquip = (eventNode != null) && Convert.ToInt32(eventNode.InnerText) == 1;

			List<int> listSkillId = new List<int>();
			foreach (XmlNode skillNode in node.SelectNodes("SkillID"))
			{
				listSkillId.Add(Convert.ToInt32(skillNode.InnerText));
			}

			// A repeated id keeps the last row.
			m_dictEquipmentInfo[equipmentID] = new EquipmentInfo(equipmentID, name, equipType, game, assetID, isEventEquip, listSkillId.ToArray());
		}

		foreach (XmlNode node in doc.SelectNodes("EquipmentInfo/Level"))
		{
			int equipType = Convert.ToInt32(node.SelectSingleNode("EquipType").InnerText);
			int level = Convert.ToInt32(node.SelectSingleNode("Level").InnerText);
			float value = float.Parse(node.SelectSingleNode("ScoreBonus").InnerText, CultureInfo.InvariantCulture);

			if (m_dictScoreBonus.ContainsKey(equipType) == false)
			{
				m_dictScoreBonus.Add(equipType, new Dictionary<int, float>());
			}
			m_dictScoreBonus[equipType][level] = value;
		}
	}

	/// <summary>
	/// The score bonus as the screens show it, in percent.
	/// </summary>
	public float GetScoreBonusView(int equipType, int level)
	{
		return GetScoreBonus01(equipType, level) * 100.0f;
	}

	//스킬 정보 (스킬 ID), 처음 쓸 때 읽는다
	Dictionary<int, EquipmentSkillInfo> m_dictSkillInfo = null;

	public bool IsEnableSkill(int skillID, CommonDefine.Game game)
	{
		EquipmentSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo != null && skillInfo.IsEnableSkill(game);
	}

	public EquipmentSkillInfo.SkillType GetSkillType(int skillID)
	{
		EquipmentSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo == null ? EquipmentSkillInfo.SkillType.None : skillInfo.Skill;
	}

	/// <summary>
	/// The skill's effect (0~1) at the equipment's level; 0 for an unknown skill or level.
	/// </summary>
	public float GetSkillValue01(int skillID, int level)
	{
		EquipmentSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo == null ? 0.0f : skillInfo.GetEffectValue(level);
	}

	EquipmentSkillInfo GetSkillInfo(int skillID)
	{
		if (m_dictSkillInfo == null)
		{
			m_dictSkillInfo = new Dictionary<int, EquipmentSkillInfo>();
			foreach (SkillRow row in ReadSkillRows(equipmentinfo_filename, "EquipmentInfo/Skill"))
			{
				if (m_dictSkillInfo.ContainsKey(row.skillID) == false)
				{
					m_dictSkillInfo.Add(row.skillID, new EquipmentSkillInfo(row.skillID, (EquipmentSkillInfo.SkillType)row.skillType, row.game));
				}
				m_dictSkillInfo[row.skillID].AddEffectValue(row.level, row.value);
			}
		}

		EquipmentSkillInfo skillInfo = null;
		m_dictSkillInfo.TryGetValue(skillID, out skillInfo);
		return skillInfo;
	}

	public struct SkillRow
	{
		public int skillID;
		public int skillType;
		public CommonDefine.Game game;
		public int level;
		public float value;
	}

	// <root>: SkillID, SkillType, SportsType (CommonDefine.Game; All for every game), Level, Value (0~1); one row per skill
	// and level. The equipment and character tables each hold theirs; without the file there are no skills.
	public static List<SkillRow> ReadSkillRows(string filename, string root)
	{
		List<SkillRow> rows = new List<SkillRow>();
		string path = Path.Combine(CommonDefine.DataPath(), filename);
		if (File.Exists(path) == false)
		{
			return rows;
		}

		XmlDocument doc = new XmlDocument();
		doc.Load(new MemoryStream(XtsDecrypt.Decrypt(File.ReadAllBytes(path))));
		foreach (XmlNode node in doc.SelectNodes(root))
		{
			SkillRow row = new SkillRow();
			row.skillID = Convert.ToInt32(node.SelectSingleNode("SkillID").InnerText);
			row.skillType = Convert.ToInt32(node.SelectSingleNode("SkillType").InnerText);
			row.game = (CommonDefine.Game)Convert.ToInt32(node.SelectSingleNode("SportsType").InnerText);
			row.level = Convert.ToInt32(node.SelectSingleNode("Level").InnerText);
			row.value = float.Parse(node.SelectSingleNode("Value").InnerText, CultureInfo.InvariantCulture);
			rows.Add(row);
		}
		return rows;
	}
}
