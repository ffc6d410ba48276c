using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The character table: each character the game knows (its sport, grade, maximum level, asset and
/// skills) and the score bonus of each grade at each level. It is read once, at first use, from
/// CharacterInfo.xts in the data folder, which the resource patch delivers; the file is
/// XtsDecrypt-ciphered XML, like Experience.xts. Without the file the table is empty, so every
/// character id is unknown and GetCharacterInfo returns null.
/// </summary>
public class GameCharacterInfoManager
{
	private const string characterinfo_filename = "CharacterInfo.xts";

	//캐릭터 정보 (캐릭터 ID)
	Dictionary<int, GameCharacterInfo> m_dictCharacterInfo = new Dictionary<int, GameCharacterInfo>();
	//등급별, 레벨별 스코어 보너스 (0~1)
	ContentsScoreBonusInfo m_scoreBonus = new ContentsScoreBonusInfo();

	static GameCharacterInfoManager m_instance = null;
	public static GameCharacterInfoManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameCharacterInfoManager();
			}
			return m_instance;
		}
	}

	public GameCharacterInfoManager()
	{
		LoadCharacterInfo();
	}

	/// <summary>
	/// Null for an id that the table does not hold.
	/// </summary>
	public GameCharacterInfo GetCharacterInfo(int characterID)
	{
		GameCharacterInfo info = null;
		m_dictCharacterInfo.TryGetValue(characterID, out info);
		return info;
	}

	/// <summary>
	/// The score bonus (0~1) of a character of this grade at this level; 0 when the table has no
	/// row for the pair.
	/// </summary>
	public float GetScoreBonus(int grade, int level)
	{
		return m_scoreBonus.GetScoreBonus(grade, level);
	}

	// CharacterInfo/Node: CharID, SportsType (CommonDefine.Game), Name (may be left out), Grade (CommonDefine.CharGrade),
	//                     MaxLevel, AssetID, IsEventChar (0/1, may be left out), SkillID (none or several)
	// CharacterInfo/Level: Grade, Level, ScoreBonus (0~1)
	private void LoadCharacterInfo()
	{
		XmlDocument doc = ContentsTable.Load(characterinfo_filename, "GameCharacterInfoManager", "character");
		if (doc == null)
		{
			return;
		}

		foreach (XmlNode node in doc.SelectNodes("CharacterInfo/Node"))
		{
			// A repeated id keeps the last row.
			m_dictCharacterInfo[ContentsTable.GetInt(node, "CharID")] = new GameCharacterInfo((CommonDefine.Game)ContentsTable.GetInt(node, "SportsType"),
				ContentsTable.GetOptionalText(node, "Name"), ContentsTable.GetInt(node, "Grade"), ContentsTable.GetInt(node, "MaxLevel"),
				ContentsTable.GetInt(node, "AssetID"), ContentsTable.GetOptionalFlag(node, "IsEventChar"), ContentsTable.GetSkillIds(node));
		}

		m_scoreBonus.Load(doc, "CharacterInfo/Level", "Grade");

		LoadStoreInfo(doc);
	}

	/// <summary>
	/// The score bonus as the screens show it, in percent.
	/// </summary>
	public float GetScoreBonusView(int grade, int level)
	{
		return GetScoreBonus(grade, level) * 100.0f;
	}

	//판매 정보 (캐릭터 ID), 레벨별 비용, 기술 (기술 ID)
	Dictionary<int, GameCharacterStoreInfo> m_dictStoreInfo = new Dictionary<int, GameCharacterStoreInfo>();
	ContentsLevelCostInfo m_levelCost = new ContentsLevelCostInfo();
	Dictionary<int, GameCharacterSkillInfo> m_dictSkillInfo = new Dictionary<int, GameCharacterSkillInfo>();

	// CharacterInfo/Store: StoreIndex, CharID, ConditionUserLev, ConditionInviteCnt, Cost, IgnoreCost, IsConditionLogic (0/1),
	//                      CostType, IgnoreCostType (CommonDefine.CostType), ConditionType (CommonDefine.StoreItemCondition)
	// CharacterInfo/LevelCost: see ContentsLevelCostInfo (by Grade)
	// CharacterInfo/Skill: SkillID, SkillType (GameCharacterSkillInfo.SkillType), SportsType (0: every game), Level, EffectValue (0~1), a row a level
	private void LoadStoreInfo(XmlDocument doc)
	{
		foreach (XmlNode node in doc.SelectNodes("CharacterInfo/Store"))
		{
			GameCharacterStoreInfo storeInfo = new GameCharacterStoreInfo(
				ContentsTable.GetInt(node, "StoreIndex"),
				ContentsTable.GetInt(node, "CharID"),
				ContentsTable.GetInt(node, "ConditionUserLev"),
				ContentsTable.GetInt(node, "ConditionInviteCnt"),
				ContentsTable.GetInt(node, "Cost"),
				ContentsTable.GetInt(node, "IgnoreCost"),
				ContentsTable.GetInt(node, "IsConditionLogic") == 1,
				(CommonDefine.CostType)ContentsTable.GetInt(node, "CostType"),
				(CommonDefine.CostType)ContentsTable.GetInt(node, "IgnoreCostType"),
				(CommonDefine.StoreItemCondition)ContentsTable.GetInt(node, "ConditionType"));
			m_dictStoreInfo[storeInfo.CharId] = storeInfo;
		}

		m_levelCost.Load(doc, "CharacterInfo/LevelCost", "Grade");

		ContentsTable.LoadSkills(doc, "CharacterInfo/Skill", m_dictSkillInfo,
			(skillID, skillType, game) => new GameCharacterSkillInfo(skillID, (GameCharacterSkillInfo.SkillType)skillType, game),
			(skillInfo, level, value) => skillInfo.AddEffectValue(level, value));
	}

	/// <summary>
	/// Null for a character that the store does not sell.
	/// </summary>
	public GameCharacterStoreInfo GetGameCharacterStoreInfo(int characterID)
	{
		GameCharacterStoreInfo storeInfo = null;
		m_dictStoreInfo.TryGetValue(characterID, out storeInfo);
		return storeInfo;
	}

	/// <summary>
	/// Every character id of the table, in ascending order.
	/// </summary>
	public int[] GetTotalCharacterId()
	{
		List<int> listId = new List<int>(m_dictCharacterInfo.Keys);
		listId.Sort();
		return listId.ToArray();
	}

	public int[] GetGameTotalCharacterId(CommonDefine.Game game)
	{
		return Array.FindAll(GetTotalCharacterId(), id => m_dictCharacterInfo[id].GameType == game);
	}

	public int GetTrainingCost(int grade, int level)			{ return m_levelCost.GetTrainingCost(grade, level); }
	public int GetTrainingTime(int grade, int level)			{ return m_levelCost.GetTrainingTime(grade, level); }
	public float GetLevelUpIgnoreCost(int grade, int level)		{ return m_levelCost.GetIgnoreCost(grade, level); }
	public float GetResellingPrice(int grade, int level)		{ return m_levelCost.GetResellingPrice(grade, level); }

	public CommonDefine.CostType GetLevelUpIgnoreCostType(int grade, int level)
	{
		return m_levelCost.GetIgnoreCostType(grade, level);
	}

	/// <summary>
	/// None for a skill id that the table does not hold.
	/// </summary>
	public GameCharacterSkillInfo.SkillType GetSkillType(int skillID)
	{
		GameCharacterSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.Skill : GameCharacterSkillInfo.SkillType.None;
	}

	public CommonDefine.Game GetSkillGameType(int skillID)
	{
		GameCharacterSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.GameType : CommonDefine.Game.None;
	}

	/// <summary>
	/// The skill's effect at this level as the screens show it, in percent.
	/// </summary>
	public float GetSkillValueView(int skillID, int level)
	{
		GameCharacterSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.GetEffectValue(level) * 100.0f : 0.0f;
	}

	public bool IsEnableSkill(int skillID, CommonDefine.Game game)
	{
		GameCharacterSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) && skillInfo.IsEnableSkill(game);
	}

	/// <summary>
	/// The skill's effect (0~1) at the character's level; 0 for an unknown skill or level.
	/// </summary>
	public float GetSkillValue01(int skillID, int level)
	{
		GameCharacterSkillInfo skillInfo = null;
		return m_dictSkillInfo.TryGetValue(skillID, out skillInfo) ? skillInfo.GetEffectValue(level) : 0.0f;
	}
}
