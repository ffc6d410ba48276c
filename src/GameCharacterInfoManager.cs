using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using DaltaRio;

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
	Dictionary<int, Dictionary<int, float>> m_dictScoreBonus = new Dictionary<int, Dictionary<int, float>>();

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
		Dictionary<int, float> dictLevel = null;
		if (m_dictScoreBonus.TryGetValue(grade, out dictLevel))
		{
			float bonus = 0.0f;
			if (dictLevel.TryGetValue(level, out bonus))
			{
				return bonus;
			}
		}
		return 0.0f;
	}

	// CharacterInfo/Node: CharID, SportsType (CommonDefine.Game), Name (may be left out), Grade (CommonDefine.CharGrade),
	//                     MaxLevel, AssetID, IsEventChar (0/1, may be left out), SkillID (none or several)
	// CharacterInfo/Level: Grade, Level, ScoreBonus (0~1)
	private void LoadCharacterInfo()
	{
		string path = Path.Combine(CommonDefine.DataPath(), characterinfo_filename);
		if (File.Exists(path) == false)
		{
			Debug.Log("GameCharacterInfoManager: no " + characterinfo_filename + " in the data folder, the character table is empty");
			return;
		}

		// A node that lacks a required child or holds a non-number throws, like the other data files.
		MemoryStream decryptStream = new MemoryStream(XtsDecrypt.Decrypt(File.ReadAllBytes(path)));
		XmlDocument doc = new XmlDocument();
		doc.Load(decryptStream);

		foreach (XmlNode node in doc.SelectNodes("CharacterInfo/Node"))
		{
			int characterID = Convert.ToInt32(node.SelectSingleNode("CharID").InnerText);
			CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(node.SelectSingleNode("SportsType").InnerText);
			XmlNode nameNode = node.SelectSingleNode("Name");
			string name = (nameNode != null) ? nameNode.InnerText : string.Empty;
			int grade = Convert.ToInt32(node.SelectSingleNode("Grade").InnerText);
			int maxLevel = Convert.ToInt32(node.SelectSingleNode("MaxLevel").InnerText);
			int assetID = Convert.ToInt32(node.SelectSingleNode("AssetID").InnerText);
			XmlNode eventNode = node.SelectSingleNode("IsEventChar");
			bool isEventChar = (eventNode != null) && Convert.ToInt32(eventNode.InnerText) == 1;

			List<int> listSkillId = new List<int>();
			foreach (XmlNode skillNode in node.SelectNodes("SkillID"))
			{
				listSkillId.Add(Convert.ToInt32(skillNode.InnerText));
			}

			// A repeated id keeps the last row.
			m_dictCharacterInfo[characterID] = new GameCharacterInfo(game, name, grade, maxLevel, assetID, isEventChar, listSkillId.ToArray());
		}

		foreach (XmlNode node in doc.SelectNodes("CharacterInfo/Level"))
		{
			int grade = Convert.ToInt32(node.SelectSingleNode("Grade").InnerText);
			int level = Convert.ToInt32(node.SelectSingleNode("Level").InnerText);
			float value = float.Parse(node.SelectSingleNode("ScoreBonus").InnerText, CultureInfo.InvariantCulture);

			if (m_dictScoreBonus.ContainsKey(grade) == false)
			{
				m_dictScoreBonus.Add(grade, new Dictionary<int, float>());
			}
			m_dictScoreBonus[grade][level] = value;
		}
	}

	/// <summary>
	/// The score bonus as the screens show it, in percent.
	/// </summary>
	public float GetScoreBonusView(int grade, int level)
	{
		return GetScoreBonus(grade, level) * 100.0f;
	}

	//스킬 정보 (스킬 ID), 처음 쓸 때 읽는다
	Dictionary<int, GameCharacterSkillInfo> m_dictSkillInfo = null;

	public bool IsEnableSkill(int skillID, CommonDefine.Game game)
	{
		GameCharacterSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo != null && skillInfo.IsEnableSkill(game);
	}

	public GameCharacterSkillInfo.SkillType GetSkillType(int skillID)
	{
		GameCharacterSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo == null ? GameCharacterSkillInfo.SkillType.None : skillInfo.Skill;
	}

	/// <summary>
	/// The skill's effect at the character's level; 0 for an unknown skill or level.
	/// </summary>
	public float GetSkillValue01(int skillID, int level)
	{
		GameCharacterSkillInfo skillInfo = GetSkillInfo(skillID);
		return skillInfo == null ? 0.0f : skillInfo.GetEffectValue(level);
	}

	GameCharacterSkillInfo GetSkillInfo(int skillID)
	{
		if (m_dictSkillInfo == null)
		{
			m_dictSkillInfo = new Dictionary<int, GameCharacterSkillInfo>();
			foreach (EquipmentInfoManager.SkillRow row in EquipmentInfoManager.ReadSkillRows(characterinfo_filename, "CharacterInfo/Skill"))
			{
				if (m_dictSkillInfo.ContainsKey(row.skillID) == false)
				{
					m_dictSkillInfo.Add(row.skillID, new GameCharacterSkillInfo(row.skillID, (GameCharacterSkillInfo.SkillType)row.skillType, row.game));
				}
				m_dictSkillInfo[row.skillID].AddEffectValue(row.level, row.value);
			}
		}

		GameCharacterSkillInfo skillInfo = null;
		m_dictSkillInfo.TryGetValue(skillID, out skillInfo);
		return skillInfo;
	}
}
