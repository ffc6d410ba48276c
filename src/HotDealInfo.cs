/*
 * Registers hot-deal product ids grouped by deal type and condition, then picks at most one
 * product to offer per type per day. AddHotDealInfo builds the table. Make decides from purchase
 * history, level and PlayGameCount which type to try. MakeHotDeal picks a condition group and a
 * product at random, stores the result in m_makeHotDealInfo and records today's day in
 * PlayerPrefs, so IsMakeHotDealType blocks a second deal of that type on the same day. Clear
 * resets only the active result, which lets Make run again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HotDealInfo
{
    /// <summary>
    /// Only affects Non_Bu tries after the third game: a uniform roll in [0, 1] at or below 0.05
    /// makes the deal.
    /// </summary>
    public const float hotDealChance = 0.05f; //5%

    public MakeHotDealInfo MakeInfo
    {
        get { return m_makeHotDealInfo; }
    }

    public MakeHotDealInfo MakePassiveInfo
    {
        get { return m_makeHotDealPassiveInfo; }
    }

    private string m_nonBuHotDealPackage;

    public string NonBuHotDealPackage
    {
        get { return m_nonBuHotDealPackage; }
    }

    /// <summary>
    /// MakeHotDealInfo is a struct, so these fields are changed in place through their own methods;
    /// a value read through MakeInfo is a copy that does not follow later changes.
    /// </summary>
    private MakeHotDealInfo m_makeHotDealInfo = new MakeHotDealInfo(false, string.Empty, CommonDefine.HotDealType.None, CommonDefine.HotDealConditionType.None);
    private MakeHotDealInfo m_makeHotDealPassiveInfo = new MakeHotDealInfo(false, string.Empty, CommonDefine.HotDealType.None, CommonDefine.HotDealConditionType.None);
    /// <summary>
    /// Maps each deal type to its condition groups; each group holds product ids in insertion
    /// order.
    /// </summary>
    private Dictionary<CommonDefine.HotDealType, List<HotDealConditionInfo>> m_dictHotDealInfo = new Dictionary<CommonDefine.HotDealType, List<HotDealConditionInfo>>();

    private class HotDealConditionInfo
    {
        public CommonDefine.HotDealConditionType hotDealConditionType;
        public List<string> listProductId;

        public HotDealConditionInfo(CommonDefine.HotDealConditionType _hotDealConditionType)
        {
            hotDealConditionType = _hotDealConditionType;
            listProductId = new List<string>();
        }
    }

    public struct MakeHotDealInfo
    {
        public bool isMakeHotDeal;
        public string makeProductId;
        public CommonDefine.HotDealType makeHotDealType;
        public CommonDefine.HotDealConditionType makeHotDealConditionType;

        public MakeHotDealInfo(bool _isMakeHotDeal, string _makeProductId, CommonDefine.HotDealType _makeHotDealType, CommonDefine.HotDealConditionType _makeHotDealConditionType)
        {
            isMakeHotDeal = _isMakeHotDeal;
            makeProductId = _makeProductId;
            makeHotDealType = _makeHotDealType;
            makeHotDealConditionType = _makeHotDealConditionType;
        }

        public void SetHotDealInfo(bool _isMakeHotDeal, string _makeProductId, CommonDefine.HotDealType _makeHotDealType, CommonDefine.HotDealConditionType _makeHotDealConditionType)
        {
            isMakeHotDeal = _isMakeHotDeal;
            makeProductId = _makeProductId;
            makeHotDealType = _makeHotDealType;
            makeHotDealConditionType = _makeHotDealConditionType;
        }

        public void Clear()
        {
            isMakeHotDeal = false;
            makeProductId = string.Empty;
            makeHotDealType = CommonDefine.HotDealType.None;
            makeHotDealConditionType = CommonDefine.HotDealConditionType.None;
        }
    }

    public void AddHotDealInfo(CommonDefine.HotDealType hotDealType, CommonDefine.HotDealConditionType hotDealConditionType, string productId)
    {
        // Entries with a None type or condition are dropped without error.
        if (hotDealType == CommonDefine.HotDealType.None || hotDealConditionType == CommonDefine.HotDealConditionType.None)
            return;

        if (!m_dictHotDealInfo.ContainsKey(hotDealType))
            m_dictHotDealInfo.Add(hotDealType, new List<HotDealConditionInfo>());

        // Reuses the existing group for the same condition, so a condition appears once per type,
        // while product ids within a group may repeat.
        HotDealConditionInfo hotDealConditionInfo = m_dictHotDealInfo[hotDealType].Find((HotDealConditionInfo info) =>
        {
            return info.hotDealConditionType == hotDealConditionType;
        });

        if (hotDealConditionInfo == null)
        {
            hotDealConditionInfo = new HotDealConditionInfo(hotDealConditionType);
            m_dictHotDealInfo[hotDealType].Add(hotDealConditionInfo);
        }

        hotDealConditionInfo.listProductId.Add(productId);
    }

    public void Clear()
    {
        m_makeHotDealInfo.Clear();
    }

    public bool IsMakeOneDay(CommonDefine.HotDealType type)
    {
        return true;
    }

    public void Make()
    {
        // Once a deal is made, Make does nothing until Clear resets it.
        if (m_makeHotDealInfo.isMakeHotDeal)
            return;

        // Players with no cash purchases get a guaranteed try at exactly the third game and a
        // chance-based try on every later game. Buyers get a try only at the third game, and only
        // from level 5.
        if (AccountManager.Instance.LoginInfo.BuyCashCount == 0)
        {
            if (GameData.Instance.PlayGameCount == 3)
                MakeHotDeal(CommonDefine.HotDealType.Non_Bu, true);
            else if (GameData.Instance.PlayGameCount > 3)
                MakeHotDeal(CommonDefine.HotDealType.Non_Bu, false);
        }
        else
        {
            if (AccountManager.Instance.LoginInfo.Level >= 5 && GameData.Instance.PlayGameCount == 3)
                MakeHotDeal(CommonDefine.HotDealType.Bu, true);
        }
    }

    void MakeHotDeal(CommonDefine.HotDealType hotDealType, bool isAlways)
    {
        if (!m_dictHotDealInfo.ContainsKey(hotDealType))
            return;

        bool isMakeHotDeal = false;

        // The daily PlayerPrefs check comes before the isAlways flag, so even a guaranteed try
        // makes nothing if a deal of this type was already made today.
        if (IsMakeHotDealType(hotDealType))
        {
            if (isAlways)
            {
                isMakeHotDeal = true;
            }
            else
            {
                // The float Random.Range includes both ends.
                float chance = UnityEngine.Random.Range(0f, 1f);
                isMakeHotDeal = chance <= hotDealChance;
            }
        }

        if (isMakeHotDeal)
        {
            bool isAddd = false;

            if (hotDealType == CommonDefine.HotDealType.Non_Bu)
            {
                // The integer Range excludes its upper bound, so the index is valid when the list
                // is non-empty; with an empty list Range(0, 0) returns 0 and the check below skips
                // it.
                int hotDealConditionSeed = UnityEngine.Random.Range(0, m_dictHotDealInfo[hotDealType].Count);

                if (hotDealConditionSeed < m_dictHotDealInfo[hotDealType].Count)
                {
                    HotDealConditionInfo hotDealConditionInfo = m_dictHotDealInfo[hotDealType][hotDealConditionSeed];

                    if (hotDealConditionInfo != null)
                    {
                        if (hotDealConditionInfo.listProductId.Count > 0)
                        {
                            // For Non_Bu, the last id in the chosen group is kept as the package
                            // and only the ids before it are candidates. Example: ids [A, B, C]
                            // give package C, count 2, and a seed of 0 or 1 picks A or B.
                            m_nonBuHotDealPackage = hotDealConditionInfo.listProductId[hotDealConditionInfo.listProductId.Count - 1];

                            int count = hotDealConditionInfo.listProductId.Count - 1;
                            int productIdSeed = UnityEngine.Random.Range(0, count);

                            // With a single id, count is 0, Range(0, 0) returns 0 and 0 < 0 fails,
                            // so control falls through to the general pick below.
                            if (productIdSeed < hotDealConditionInfo.listProductId.Count - 1)
                            {
                                m_makeHotDealInfo.SetHotDealInfo(true, hotDealConditionInfo.listProductId[productIdSeed], hotDealType, hotDealConditionInfo.hotDealConditionType);
                                SaveHotDealType(hotDealType);
                                isAddd = true;
                            }
                        }
                    }
                }
            }

            // This path is the fallback for Non_Bu and the only path for Bu; it draws a fresh
            // random group and any product in it, including the last one.
            if (!isAddd)
            {
                int hotDealConditionSeed = UnityEngine.Random.Range(0, m_dictHotDealInfo[hotDealType].Count);

                if (hotDealConditionSeed < m_dictHotDealInfo[hotDealType].Count)
                {
                    HotDealConditionInfo hotDealConditionInfo = m_dictHotDealInfo[hotDealType][hotDealConditionSeed];

                    if (hotDealConditionInfo != null)
                    {
                        int cnt = hotDealConditionInfo.listProductId.Count;
                        int productIdSeed = UnityEngine.Random.Range(0, cnt);

                        if (productIdSeed < hotDealConditionInfo.listProductId.Count)
                        {
                            m_makeHotDealInfo.SetHotDealInfo(true, hotDealConditionInfo.listProductId[productIdSeed], hotDealType, hotDealConditionInfo.hotDealConditionType);
                            SaveHotDealType(hotDealType);
                        }
                    }
                }
            }
        }
    }

    void SaveHotDealType(CommonDefine.HotDealType hotDealType)
    {
        if (IsMakeOneDay(hotDealType))
        {
            // Stores only the day of the month under a key per type and account.
            PlayerPrefs.SetInt(GetHotDealBuyName(hotDealType), DateTime.Today.Day);
        }
    }

    bool IsMakeHotDealType(CommonDefine.HotDealType hotDealType)
    {
        if (IsMakeOneDay(hotDealType))
        {
            int day = PlayerPrefs.GetInt(GetHotDealBuyName(hotDealType));
            // Example: stored 5 and today the 5th gives false; today the 6th gives true. A missing
            // key reads as 0, which matches no day of the month, so the first deal is allowed.
            return day != DateTime.Today.Day;
        }

        return true;
    }

    string GetHotDealBuyName(CommonDefine.HotDealType hotDealType)
    {
        // Including the type and UID gives each account and deal type its own daily record.
        return string.Format("HotDeal_Buy_{0}_{1}", hotDealType, AccountManager.Instance.LoginInfo.UID);
    }
}
