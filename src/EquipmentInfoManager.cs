using System.Xml;
using System.Collections.Generic;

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
	ContentsScoreBonusInfo m_scoreBonus = new ContentsScoreBonusInfo();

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
		return m_scoreBonus.GetMaxLevel(equipType);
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
		return m_scoreBonus.GetScoreBonus(equipType, level);
	}

	// EquipmentInfo/Node: EquipID, SportsType (CommonDefine.Game), Name (may be left out), EquipType (CommonDefine.EquipType),
	//                     AssetID, IsEventEquip (0/1, may be left out), SkillID (none or several)
	// EquipmentInfo/Level: EquipType, Level, ScoreBonus (0~1); the highest Level of a type is its maximum
	private void LoadEquipmentInfo()
	{
		XmlDocument doc = ContentsTable.Load(equipmentinfo_filename, "EquipmentInfoManager", "equipment");
		if (doc == null)
		{
			return;
		}

		foreach (XmlNode node in doc.SelectNodes("EquipmentInfo/Node"))
		{
			int equipmentID = ContentsTable.GetInt(node, "EquipID");
			// A repeated id keeps the last row.
			m_dictEquipmentInfo[equipmentID] = new EquipmentInfo(equipmentID, ContentsTable.GetOptionalText(node, "Name"), ContentsTable.GetInt(node, "EquipType"),
				(CommonDefine.Game)ContentsTable.GetInt(node, "SportsType"), ContentsTable.GetInt(node, "AssetID"),
				ContentsTable.GetOptionalFlag(node, "IsEventEquip"), ContentsTable.GetSkillIds(node));
		}

		m_scoreBonus.Load(doc, "EquipmentInfo/Level", "EquipType");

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
				ContentsTable.GetInt(node, "StoreIndex"),
				ContentsTable.GetInt(node, "EquipID"),
				ContentsTable.GetInt(node, "ConditionUserLev"),
				ContentsTable.GetInt(node, "Cost"),
				ContentsTable.GetInt(node, "IgnoreCost"),
				(CommonDefine.CostType)ContentsTable.GetInt(node, "CostType"),
				(CommonDefine.CostType)ContentsTable.GetInt(node, "IgnoreCostType"),
				(CommonDefine.StoreItemCondition)ContentsTable.GetInt(node, "ConditionType"));
			m_dictStoreInfo[storeInfo.EquipId] = storeInfo;
		}

		m_levelCost.Load(doc, "EquipmentInfo/LevelCost", "EquipType");

		ContentsTable.LoadSkills(doc, "EquipmentInfo/Skill", m_dictSkillInfo,
			(skillID, skillType, game) => new EquipmentSkillInfo(skillID, (EquipmentSkillInfo.SkillType)skillType, game),
			(skillInfo, level, value) => skillInfo.AddEffectValue(level, value));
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
