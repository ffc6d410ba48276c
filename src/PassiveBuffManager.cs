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

	//레벨당 효과값: 시간 연장 확률, 시작 점수, 아이템 상자 확률
	static readonly Dictionary<CommonDefine.PassiveBuffType, float> s_dictEffectPerLevel = new Dictionary<CommonDefine.PassiveBuffType, float>
	{
		{ CommonDefine.PassiveBuffType.TimeUp, 0.05f },
		{ CommonDefine.PassiveBuffType.StartScore, 500.0f },
		{ CommonDefine.PassiveBuffType.ItemBoxUp, 0.05f },
	};

	/// <summary>
	/// The effect of my buff of that type in the sport being played: its level times the effect of
	/// one level; 0 without the buff.
	/// </summary>
	public float GetMyPassiveEffectValue(CommonDefine.PassiveBuffType passiveBuffType)
	{
		Dictionary<CommonDefine.PassiveBuffType, int> dictBuff;
		int level;
		float perLevel;
		if (!m_dictMyPassiveBuff.TryGetValue((int)GameData.Instance.CurrentGame, out dictBuff) || !dictBuff.TryGetValue(passiveBuffType, out level) || !s_dictEffectPerLevel.TryGetValue(passiveBuffType, out perLevel))
		{
			return 0f;
		}
		return level * perLevel;
	}
}
