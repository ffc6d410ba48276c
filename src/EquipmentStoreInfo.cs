/**
* EquipmentStoreInfo.cs
* 
* 장비 상점에 대한 정보
*/

public class EquipmentStoreInfo
{
    int m_storeIndex;
    int m_equipId;
    /// <summary>
    /// Minimum user level for the normal price; IsBuyConditionCheck compares against it, and
    /// GetCost and GetCostType use that result to choose between the normal pair and the ignore
    /// pair.
    /// </summary>
    int m_conditionUserLev;
    int m_cost;
    /// <summary>
    /// Price charged when the user's level is below m_conditionUserLev; it is paired with
    /// m_ignoreCostType.
    /// </summary>
    int m_ignoreCost;

    CommonDefine.CostType m_costType;
    CommonDefine.CostType m_ignoreCostType;
    /// <summary>
    /// Stored and exposed only through StoreItemCondition; the level check below does not read it.
    /// </summary>
    CommonDefine.StoreItemCondition m_conditionType;

    /// <summary>
    /// 장비 상점 정보 생성자
    /// </summary>
    public EquipmentStoreInfo(int storeIndex, int equipId, int conditionUserLev, int cost, int ignoreCost, CommonDefine.CostType costType, CommonDefine.CostType ignoreCostType, CommonDefine.StoreItemCondition storeItemConditionType)
    {
        m_storeIndex = storeIndex;
        m_equipId = equipId;
        m_conditionUserLev = conditionUserLev;
        m_cost = cost;
        m_ignoreCost = ignoreCost;
        m_costType = costType;
        m_ignoreCostType = ignoreCostType;
        m_conditionType = storeItemConditionType;
    }

    /// <summary>
    /// 구매 조건이 만족하는가? 
    /// <para>레벨에 따른 구매 조건 체크</para>
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool IsBuyConditionCheck(int level)
    {
        // The bound is inclusive. With a required level of 10, level 9 returns false and level 10
        // returns true.
        if(level < m_conditionUserLev)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 레벨에 따른 코스트 타입 반환
    /// </summary>
    /// <returns></returns>
    public CommonDefine.CostType GetCostType(int level)
    {
        // GetCost uses the same check, so the returned cost type always matches the amount GetCost
        // returns for the same level.
        return (IsBuyConditionCheck(level)) ? CostType : IgnoreCostType;
    }

    /// <summary>
    /// 레벨에 따른 코스트 비용 반환
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetCost(int level)
    {
        // With a required level of 10, cost 100 and ignore cost 50, level 12 returns 100 and level
        // 7 returns 50.
        return (IsBuyConditionCheck(level)) ? Cost : IgnoreCost;
    }

    // GETTER ===========================================

    public int StoreIndex
    {
        get
        {
            return m_storeIndex;
        }
    }
    public int EquipId
    {
        get
        {
            return m_equipId;
        }
    }
    public int ConditionUserLev
    {
        get
        {
            return m_conditionUserLev;
        }
    }
    public int Cost
    {
        get
        {
            return m_cost;
        }
    }
    public int IgnoreCost
    {
        get
        {
            return m_ignoreCost;
        }
    }
    public CommonDefine.CostType CostType
    {
        get
        {
            return m_costType;
        }
    }
    public CommonDefine.CostType IgnoreCostType
    {
        get
        {
            return m_ignoreCostType;
        }
    }
    public CommonDefine.StoreItemCondition StoreItemCondition
    {
        get
        {
            return m_conditionType;
        }
    }
}
