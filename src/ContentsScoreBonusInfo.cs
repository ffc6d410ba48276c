using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The score bonus (0~1) of a character (by grade) or an equipment (by equip type) at each level,
/// read from the Level rows of its table. A pair the table does not list gives 0.
/// </summary>
public class ContentsScoreBonusInfo
{
	// 등급별, 레벨별 스코어 보너스 (0~1)
	Dictionary<int, Dictionary<int, float>> m_dictScoreBonus = new Dictionary<int, Dictionary<int, float>>();

	// <table>/Level: <gradeName>, Level, ScoreBonus (0~1)
	public void Load(XmlDocument doc, string path, string gradeName)
	{
		foreach (XmlNode node in doc.SelectNodes(path))
		{
			int grade = ContentsTable.GetInt(node, gradeName);
			if (m_dictScoreBonus.ContainsKey(grade) == false)
			{
				m_dictScoreBonus.Add(grade, new Dictionary<int, float>());
			}
			m_dictScoreBonus[grade][ContentsTable.GetInt(node, "Level")] = ContentsTable.GetFloat(node, "ScoreBonus");
		}
	}

	public float GetScoreBonus(int grade, int level)
	{
		Dictionary<int, float> dictLevel = null;
		float bonus = 0.0f;
		if (m_dictScoreBonus.TryGetValue(grade, out dictLevel))
		{
			dictLevel.TryGetValue(level, out bonus);
		}
		return bonus;
	}

	/// <summary>
	/// The highest level that the table lists for this grade; 0 when it lists none.
	/// </summary>
	public int GetMaxLevel(int grade)
	{
		int maxLevel = 0;
		Dictionary<int, float> dictLevel = null;
		if (m_dictScoreBonus.TryGetValue(grade, out dictLevel))
		{
			foreach (int level in dictLevel.Keys)
			{
				maxLevel = Mathf.Max(maxLevel, level);
			}
		}
		return maxLevel;
	}
}
