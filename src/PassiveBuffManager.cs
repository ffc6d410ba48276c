using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's passive buffs: the level of each buff type in each sport.
/// </summary>
public class PassiveBuffManager
{
	//종목별 (CommonDefine.Game 값), 버프 타입별 레벨
	Dictionary<int, Dictionary<CommonDefine.PassiveBuffType, int>> m_dictMyPassiveBuff = new Dictionary<int, Dictionary<CommonDefine.PassiveBuffType, int>>();

	static PassiveBuffManager m_instance = null;
	public static PassiveBuffManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new PassiveBuffManager();
			}
			return m_instance;
		}
	}

	public void AllClear()
	{
		m_dictMyPassiveBuff.Clear();
	}

	/// <summary>
	/// gameType is a CommonDefine.Game value. A second call for the same sport and type replaces
	/// the level.
	/// </summary>
	public void SetMyPassiveBuff(CommonDefine.PassiveBuffType passiveBuffType, int gameType, int level)
	{
		if (m_dictMyPassiveBuff.ContainsKey(gameType) == false)
		{
			m_dictMyPassiveBuff.Add(gameType, new Dictionary<CommonDefine.PassiveBuffType, int>());
		}
		m_dictMyPassiveBuff[gameType][passiveBuffType] = level;
	}
}
