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

		LoadStoreInfo(doc);
	}

	/// <summary>
	/// The score bonus as the screens show it, in percent.
	/// </summary>
	public float GetScoreBonusView(int equipType, int level)
	{
		return GetScoreBonus01(equipType, level) * 100.0f;
	}

	//판매 정보 (장비 ID), 레벨별 비용
	Dictionary<int, EquipmentStoreInfo> m_dictStoreInfo = new Dictionary<int, EquipmentStoreInfo>();
	ContentsLevelCostInfo m_levelCost = new ContentsLevelCostInfo();
	Dictionary<int, EquipmentSkillInfo> m_dictSkillInfo = new Dictionary<int, EquipmentSkillInfo>();

	// EquipmentInfo/Store: StoreIndex, EquipID, ConditionUserLev, Cost, IgnoreCost, CostType, IgnoreCostType (CommonDefine.CostType),
	//                      ConditionType (CommonDefine.StoreItemCondition); ConditionInviteCnt and IsConditionLogic are not read
	// EquipmentInfo/LevelCost: see ContentsLevelCostInfo (by EquipType)
	// EquipmentInfo/Skill: SkillID, SkillType (EquipmentSkillInfo.SkillType), SportsType (0: every game), Level, EffectValue (0~1), a row a level
	private void LoadStoreInfo(XmlDocument doc)
	{
		foreach (XmlNode node in doc.SelectNodes("EquipmentInfo/Store"))
		{
			EquipmentStoreInfo storeInfo = new EquipmentStoreInfo(
				Convert.ToInt32(node.SelectSingleNode("StoreIndex").InnerText),
				Convert.ToInt32(node.SelectSingleNode("EquipID").InnerText),
				Convert.ToInt32(node.SelectSingleNode("ConditionUserLev").InnerText),
				Convert.ToInt32(node.SelectSingleNode("Cost").InnerText),
				Convert.ToInt32(node.SelectSingleNode("IgnoreCost").InnerText),
				(CommonDefine.CostType)Convert.ToInt32(node.SelectSingleNode("CostType").InnerText),
				(CommonDefine.CostType)Convert.ToInt32(node.SelectSingleNode("IgnoreCostType").InnerText),
				(CommonDefine.StoreItemCondition)Convert.ToInt32(node.SelectSingleNode("ConditionType").InnerText));
			m_dictStoreInfo[storeInfo.EquipId] = storeInfo;
		}

		m_levelCost.Load(doc, "EquipmentInfo/LevelCost", "EquipType");

		foreach (XmlNode node in doc.SelectNodes("EquipmentInfo/Skill"))
		{
			int skillID = Convert.ToInt32(node.SelectSingleNode("SkillID").InnerText);
			if (m_dictSkillInfo.ContainsKey(skillID) == false)
			{
				EquipmentSkillInfo.SkillType skillType = (EquipmentSkillInfo.SkillType)Convert.ToInt32(node.SelectSingleNode("SkillType").InnerText);
				CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(node.SelectSingleNode("SportsType").InnerText);
				m_dictSkillInfo.Add(skillID, new EquipmentSkillInfo(skillID, skillType, game));
			}
			m_dictSkillInfo[skillID].AddEffectValue(Convert.ToInt32(node.SelectSingleNode("Level").InnerText),
				float.Parse(node.SelectSingleNode("EffectValue").InnerText, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Null for an equipment that the store does not sell.
	/// </summary>
	public EquipmentStoreInfo GetEquipmentStoreInfo(int equipmentID)
	{
		EquipmentStoreInfo storeInfo = null;
		m_dictStoreInfo.TryGetValue(equipmentID, out storeInfo);
		return storeInfo;
	}

	/// <summary>
	/// The equipment ids of this game, in ascending order.
	/// </summary>
	public int[] GetGameTotalEquipmentId(CommonDefine.Game game)
	{
		List<int> listId = new List<int>();
		foreach (KeyValuePair<int, EquipmentInfo> pair in m_dictEquipmentInfo)
		{
			if (pair.Value.GameType == game)
			{
				listId.Add(pair.Key);
			}
		}
		listId.Sort();
		return listId.ToArray();
	}

	public int GetTrainingCost(int equipType, int level)			{ return m_levelCost.GetTrainingCost(equipType, level); }
	public int GetTrainingTime(int equipType, int level)			{ return m_levelCost.GetTrainingTime(equipType, level); }
	public float GetLevelUpIgnoreCost(int equipType, int level)		{ return m_levelCost.GetIgnoreCost(equipType, level); }
	public float GetResellingPrice(int equipType, int level)		{ return m_levelCost.GetResellingPrice(equipType, level); }

	public CommonDefine.CostType GetLevelUpIgnoreCostType(int equipType, int level)
	{
		return m_levelCost.GetIgnoreCostType(equipType, level);
	}

	public bool IsEnableSkill(int skillID, CommonDefine.Game game)
	{
		EquipmentSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) && skillInfo.IsEnableSkill(game);
	}

	public EquipmentSkillInfo.SkillType GetSkillType(int skillID)
	{
		EquipmentSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.Skill : EquipmentSkillInfo.SkillType.None;
	}

	/// <summary>
	/// The skill's effect (0~1) at the equipment's level; 0 for an unknown skill or level.
	/// </summary>
	public float GetSkillValue01(int skillID, int level)
	{
		EquipmentSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.GetEffectValue(level) : 0.0f;
	}
}
