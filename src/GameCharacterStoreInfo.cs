/*
 * Holds one character's store entry: where it is shown, which character it sells, purchase
 * conditions on user level and invite count, and two prices with their currency types.
 * IsBuyConditionCheck decides whether a user meets the conditions, combining them with OR or AND
 * depending on m_isConditionLogic. GetCost and GetCostType both go through that same check, so for
 * the same level and invite count they pick the matching pair: the normal price when the
 * conditions are met, otherwise the price for buying without meeting them. All values are set once
 * in the constructor and only read afterwards.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////////////////

///ゲームキャラクターの買い付け条件
public class GameCharacterStoreInfo
{
	////////////////////////////////////////////////////////////////////////////////////////
	
	///ストア表示場所のインデックス
	private int m_storeIndex;
	
	///キャラクターID
	private int m_charId;
	
	/// ユーザーレベル条件
	private int m_conditionUserLev;
	
	/// ユーザー招待数条件
	private int m_conditionInviteCnt;
	
	///コスト
	private int m_cost;
	
	///無視する際のコスト
	private int m_ignoreCost;
	
	///条件のロジック true=OR判定、false=AND判定
	private bool m_isConditionLogic;
	
	///コストタイプ
	private CommonDefine.CostType m_costType;
	
	/// 無視する際のコストタイプ
	private CommonDefine.CostType m_ignoreCostType;
	
	///の無視できる条件のタイプ
	private CommonDefine.StoreItemCondition m_conditionType;
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// コンストラクタ
	/// @param	storeIndex ストア表示場所のインデックス
	/// @param	charId キャラクターID
	/// @param	conditionUserLev ユーザーレベル条件
	/// @param	conditionInviteCnt ユーザー招待数条件
	/// @param	cost コスト
	/// @param	ignoreCost 無視する際のコスト
	/// @param	isConditionLogic 条件のロジック true=OR判定、false=AND判定
	/// @param	costType コストタイプ
	/// @param	ignoreCostType 無視する際のコストタイプ
	/// @param	conditionType の無視できる条件のタイプ
	public GameCharacterStoreInfo(int storeIndex, int charId, int conditionUserLev, int conditionInviteCnt, int cost, int ignoreCost, bool isConditionLogic, CommonDefine.CostType costType, CommonDefine.CostType ignoreCostType, CommonDefine.StoreItemCondition conditionType)
	{
		m_storeIndex = storeIndex;
		m_charId = charId;
		m_conditionUserLev = conditionUserLev;
		m_conditionInviteCnt = conditionInviteCnt;
		m_cost = cost;
		m_ignoreCost = ignoreCost;
		m_isConditionLogic = isConditionLogic;
		m_costType = costType;
		m_ignoreCostType = ignoreCostType;
		m_conditionType = conditionType;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	/// 買い付け条件をクリアしているかどうか
	/// @param	level ユーザーのLv
	/// @param	recommendCount ユーザーの招待数
	/// @return true=条件クリア、false=条件を満たしていない
	public bool IsBuyConditionCheck( int level, int recommendCount )
	{
		// OR mode fails only when both thresholds are missed. With thresholds level 10 and 3
		// invites, level 8 with 3 invites passes, while level 8 with 2 invites fails.
		if(m_isConditionLogic)
		{
			if(level < m_conditionUserLev && recommendCount < m_conditionInviteCnt)
			{
				return false;
			}	
		}else
		{
			// AND mode needs every threshold met. Against level 10 and 3 invites, level 12 with 2
			// invites fails here at the invite check.
			if(level < m_conditionUserLev)
			{
				return false;
			}
			// Both checks use strict less-than, so thresholds are inclusive: exactly level 10 or
			// exactly 3 invites counts as met.
			if(recommendCount < m_conditionInviteCnt)
			{
				return false;
			}
		}
		// A threshold of 0 is always met by non-negative input, so a condition set to 0 has no
		// effect.
		return true;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// コストタイプを取得
	/// @param	level ユーザーのLv
	/// @param	recommendCount ユーザーの招待数
	/// @return コストタイプ
	public CommonDefine.CostType GetCostType( int level, int recommendCount )
	{
		// When the conditions are met the normal currency type is used, otherwise the type for
		// buying without meeting them.
		return IsBuyConditionCheck(level,recommendCount)?CostType:IgnoreCostType;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// コストを取得
	/// @param	level ユーザーのLv
	/// @param	recommendCount ユーザーの招待数
	/// @return 価格
	public int GetCost( int level, int recommendCount )
	{
		// Uses the same check as GetCostType, so the price and its currency always agree. With OR
		// logic and thresholds 10 and 3, level 8 with 3 invites returns Cost, while level 8 with 0
		// invites returns IgnoreCost.
		return IsBuyConditionCheck(level,recommendCount)?Cost:IgnoreCost;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///StoreIndex
	public int StoreIndex
	{
		get{
			return m_storeIndex;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	///CharId
	public int CharId
	{
		get{
			return m_charId;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///ユーザーレベル条件
	public int ConditionUserLev
	{
		get{
			return m_conditionUserLev;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///ユーザー招待数条件
	public int ConditionInviteCnt
	{
		get{
			return m_conditionInviteCnt;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	///コスト
	public int Cost
	{
		get{
			return m_cost;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///無視する際のコスト
	public int IgnoreCost
	{
		get{
			return m_ignoreCost;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///条件のロジック true=OR判定、false=AND判定
	public bool IsConditionLogic
	{
		get{
			return m_isConditionLogic;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////
	
	///コストタイプ
	public CommonDefine.CostType CostType
	{
		get{
			return m_costType;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///無視する際のコストタイプ
	public CommonDefine.CostType IgnoreCostType
	{
		get{
			return m_ignoreCostType;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////
	
	///の無視できる条件のタイプ
	public CommonDefine.StoreItemCondition StoreItemCondition
	{
		get{
			return m_conditionType;
		}
	}
}
