/*
 * Schedules item boxes for a game. NextItem sets the next spawn time from a random delay and tells
 * itemBox which item type to carry, and IsItemTime reports when that time is reached. DoItem and
 * ItemDone mark an item effect as active and then finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour
{
    public GameSystemBase gameSystemInstance;
    public ItemBoxBase itemBox;

    protected float m_fNextItemTime;
    private bool m_isDoItem;
    private CommonDefine.ItemType m_doItemType;
    private float m_randomBuffItemPercent01;

    void Awake()
    {
        // Zero means nothing is scheduled, so IsItemTime stays false until NextItem is first
        // called.
        m_fNextItemTime = 0f;
    }

    public virtual void NextItem(float time)
    {
        m_fNextItemTime = time + MakeNextItemTimeDelay();

        itemBox.SetItemType(MakeNextItemType());

    }

    public void DoItem(CommonDefine.ItemType itemType)
    {
        m_isDoItem = true;    
        m_doItemType = itemType;
    }

    public void ItemDone()
    {
        m_isDoItem = false;
    }

    public bool IsItemTime(float time)
    {
        return m_fNextItemTime > 0f && time >= m_fNextItemTime;
    }

    protected CommonDefine.ItemType MakeNextItemType()
    {
        // The four base types are always present and event items are added while their events run;
        // each entry has the same chance of being picked.
        List<CommonDefine.ItemType> itemTypeList = new List<CommonDefine.ItemType>();

        itemTypeList.Add(CommonDefine.ItemType.AddCoin);
        itemTypeList.Add(CommonDefine.ItemType.TimeUpSec3);
        itemTypeList.Add(CommonDefine.ItemType.AddFeverPoint);
        itemTypeList.Add(CommonDefine.ItemType.AddScoreBonus);

        //Buff Item (Coupon Item(SolteLor))
        if (AccountManager.Instance.SolteLorEvent.isShowEvent)
            itemTypeList.Add(CommonDefine.ItemType.SolteLorEventItem);

        //Halloween
        if(AccountManager.Instance.GetIsHalloween())
        {
            itemTypeList.Add(CommonDefine.ItemType.PumpkinEventItem);
            itemTypeList.Add(CommonDefine.ItemType.CandyEventItem);
        }

        //Christmas 
        if(AccountManager.Instance.GetIsChristmas())
        {
            itemTypeList.Add(CommonDefine.ItemType.ChristmasEventItem);
        }

        CommonDefine.ItemType ret = itemTypeList[Random.Range(0, itemTypeList.Count)];

        return ret;
    }

    protected float MakeNextItemTimeDelay()
    {
        // The bonus is clamped so the percent stays between the default and the maximum.
        float randomBuffItemPercent01 = Mathf.Clamp(CommonDefine.item_default_percent + gameSystemInstance.GetItemBoxPercentBonus(), CommonDefine.item_default_percent, CommonDefine.item_max_percent);
        float randomTimeDelayBase01 = Random.Range(0f, 1f);
        // Example: with a percent of 0.25 and a roll of 0.6, 0.6 / 0.25 = 2.4 truncates to 2, plus
        // 1 gives 3 delay steps. The wait is always at least one step, and a higher percent
        // shortens the average wait.
        int randomTimeDelay = (int)(randomTimeDelayBase01 / randomBuffItemPercent01) + 1;

        float ret = randomTimeDelay * CommonDefine.item_delay_time;

        return ret;
    }

    public bool IsDoItem
    {
        get { return m_isDoItem; }
    }

    public CommonDefine.ItemType DoItemType
    {
        get { return m_doItemType; }
    }
}
