using System.Xml;
using System.Collections.Generic;

/// <summary>
/// What raising a character (by grade) or an equipment (by equip type) to a level costs, read from
/// the LevelCost rows of its table: the training's price in game money and its seconds, the price
/// for finishing the training at once and its currency, and what reselling at that level pays.
/// A level the table does not list costs 0 and takes no time.
/// </summary>
public class ContentsLevelCostInfo
{
	class LevelCost
	{
		public int trainingCost;
		public int trainingTime;
		public float ignoreCost;
		public CommonDefine.CostType ignoreCostType;
		public float resellPrice;
	}

	// 등급별, 레벨별 비용
	Dictionary<int, Dictionary<int, LevelCost>> m_dictLevelCost = new Dictionary<int, Dictionary<int, LevelCost>>();

	// <table>/LevelCost: <gradeName>, Level, TrainingCost, TrainingTime, IgnoreCost, IgnoreCostType (CommonDefine.CostType), ResellPrice
	public void Load(XmlDocument doc, string path, string gradeName)
	{
		foreach (XmlNode node in doc.SelectNodes(path))
		{
			int grade = ContentsTable.GetInt(node, gradeName);
			int level = ContentsTable.GetInt(node, "Level");

			LevelCost cost = new LevelCost();
			cost.trainingCost = ContentsTable.GetInt(node, "TrainingCost");
			cost.trainingTime = ContentsTable.GetInt(node, "TrainingTime");
			cost.ignoreCost = ContentsTable.GetInt(node, "IgnoreCost");
			cost.ignoreCostType = (CommonDefine.CostType)ContentsTable.GetInt(node, "IgnoreCostType");
			cost.resellPrice = ContentsTable.GetInt(node, "ResellPrice");

			if (m_dictLevelCost.ContainsKey(grade) == false)
			{
				m_dictLevelCost.Add(grade, new Dictionary<int, LevelCost>());
			}
			m_dictLevelCost[grade][level] = cost;
		}
	}

	public int GetTrainingCost(int grade, int level)		{ LevelCost cost = Get(grade, level); return (cost != null) ? cost.trainingCost : 0; }
	public int GetTrainingTime(int grade, int level)		{ LevelCost cost = Get(grade, level); return (cost != null) ? cost.trainingTime : 0; }
	public float GetIgnoreCost(int grade, int level)		{ LevelCost cost = Get(grade, level); return (cost != null) ? cost.ignoreCost : 0.0f; }
	public float GetResellingPrice(int grade, int level)	{ LevelCost cost = Get(grade, level); return (cost != null) ? cost.resellPrice : 0.0f; }

	public CommonDefine.CostType GetIgnoreCostType(int grade, int level)
	{
		LevelCost cost = Get(grade, level);
		return (cost != null) ? cost.ignoreCostType : CommonDefine.CostType.Cash;
	}

	LevelCost Get(int grade, int level)
	{
		Dictionary<int, LevelCost> dictLevel = null;
		LevelCost cost = null;
		if (m_dictLevelCost.TryGetValue(grade, out dictLevel))
		{
			dictLevel.TryGetValue(level, out cost);
		}
		return cost;
	}
}
