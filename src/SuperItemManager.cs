using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The super items the player holds for the next game, and how many have been bought at the
/// overlap sale.
/// </summary>
public class SuperItemManager
{
	//보유한 슈퍼 아이템
	List<CommonDefine.SuperItemType> m_listSuperItem = new List<CommonDefine.SuperItemType>();
	//중복 구매 횟수
	int m_overlapSaleCnt = 0;
	//이번 게임에 쓰는 슈퍼 아이템
	List<CommonDefine.SuperItemType> m_listCurrentGameSuperItem = new List<CommonDefine.SuperItemType>();

	static SuperItemManager m_instance = null;
	public static SuperItemManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SuperItemManager();
			}
			return m_instance;
		}
	}

	public void SetOverlapSaleCnt(int overlapSaleCnt)
	{
		m_overlapSaleCnt = overlapSaleCnt;
	}

	/// <summary>
	/// SuperItemType.None means no item in that slot and is skipped, as is an item already held.
	/// </summary>
	public void AddSuperItems(CommonDefine.SuperItemType firstItem, CommonDefine.SuperItemType secondItem)
	{
		AddSuperItem(firstItem);
		AddSuperItem(secondItem);
	}

	private void AddSuperItem(CommonDefine.SuperItemType item)
	{
		if (item == CommonDefine.SuperItemType.None || m_listSuperItem.Contains(item))
		{
			return;
		}
		m_listSuperItem.Add(item);
	}

	/// <summary>
	/// The held super items go into the match that starts; they are used up by it.
	/// </summary>
	public void PlayGame()
	{
		m_listCurrentGameSuperItem = new List<CommonDefine.SuperItemType>(m_listSuperItem);
		m_listSuperItem.Clear();
	}

	//슈퍼 아이템 효과값 (확률, 보너스 비율, 초)
	static readonly Dictionary<CommonDefine.SuperItemType, float> s_dictEffectValue = new Dictionary<CommonDefine.SuperItemType, float>
	{
		{ CommonDefine.SuperItemType.Normal_CoinBonus, 0.1f },
		{ CommonDefine.SuperItemType.Normal_BalloonScore, 0.5f },
		{ CommonDefine.SuperItemType.Normal_FeverGauge, 0.1f },
		{ CommonDefine.SuperItemType.Normal_Exp, 0.1f },
		{ CommonDefine.SuperItemType.Normal_FinalFever, 0.3f },
		{ CommonDefine.SuperItemType.Upgrade_LastTimeUp, 5.0f },
		{ CommonDefine.SuperItemType.Upgrade_FeverStart, 0.38f },
		{ CommonDefine.SuperItemType.Upgrade_CoinBonus, 0.2f },
		{ CommonDefine.SuperItemType.Upgrade_BalloonScore, 1.0f },
		{ CommonDefine.SuperItemType.Upgrade_FinalFever, 0.5f },
		{ CommonDefine.SuperItemType.Upgrade_ComboBonus, 0.2f },
		{ CommonDefine.SuperItemType.Unique_LastTimeUp, 10.0f },
		{ CommonDefine.SuperItemType.Unique_FeverStart, 0.51f },
		{ CommonDefine.SuperItemType.Unique_CoinBonus, 0.3f },
		{ CommonDefine.SuperItemType.Unique_BalloonScore, 1.5f },
		{ CommonDefine.SuperItemType.Unique_FeverGauge, 0.3f },
		{ CommonDefine.SuperItemType.Unique_Exp, 0.3f },
		{ CommonDefine.SuperItemType.Unique_ComboBonus, 0.5f },
	};

	public CommonDefine.SuperItemType[] GetCurrentGameSuperItems()
	{
		return m_listCurrentGameSuperItem.ToArray();
	}

	public bool IsCurrentItem(CommonDefine.SuperItemType item)
	{
		return m_listCurrentGameSuperItem.Contains(item);
	}

	/// <summary>
	/// The effect of an item used in this game; 0 when it is not.
	/// </summary>
	public float GetCurrentItemEffectValue(CommonDefine.SuperItemType item)
	{
		float value = 0f;
		if (IsCurrentItem(item))
		{
			s_dictEffectValue.TryGetValue(item, out value);
		}
		return value;
	}
}
