using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mailbox: the gifts waiting for the player, in the order received.
/// </summary>
public class GiftItemManager
{
	private class GiftItem
	{
		public int giftID;
		public string fromUID;
		public string rewardText;
		public CommonDefine.GiftItemID itemID;
		public int amount;
		public CommonDefine.GiftDeleteType deleteType;
		public float deleteTime;		// realtimeSinceStartup 기준 삭제 시간

		public GiftItem(int _giftID, string _fromUID, string _rewardText, CommonDefine.GiftItemID _itemID, int _amount, CommonDefine.GiftDeleteType _deleteType, float _deleteTime)
		{
			giftID = _giftID;
			fromUID = _fromUID;
			rewardText = _rewardText;
			itemID = _itemID;
			amount = _amount;
			deleteType = _deleteType;
			deleteTime = _deleteTime;
		}
	}

	List<GiftItem> m_listGiftItem = new List<GiftItem>();

	static GiftItemManager m_instance = null;
	public static GiftItemManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GiftItemManager();
			}
			return m_instance;
		}
	}

	public void Clear()
	{
		m_listGiftItem.Clear();
	}

	/// <summary>
	/// remainDeleteTime is the seconds left before the server deletes the gift; it is kept as the
	/// moment of deletion on the realtimeSinceStartup clock. A gift id already held is replaced in
	/// place.
	/// </summary>
	public void AddGiftItem(int giftID, string fromUID, string rewardText, CommonDefine.GiftItemID itemID, int amount, CommonDefine.GiftDeleteType deleteType, float remainDeleteTime)
	{
		GiftItem giftItem = new GiftItem(giftID, fromUID, rewardText, itemID, amount, deleteType, TimeHelper.realtimeSinceStartup + remainDeleteTime);

		int index = m_listGiftItem.FindIndex(item => item.giftID == giftID);
		if (index >= 0)
		{
			m_listGiftItem[index] = giftItem;
		}
		else
		{
			m_listGiftItem.Add(giftItem);
		}
	}

	/// <summary>
	/// The gifts in the mailbox.
	/// </summary>
	public int Count()
	{
		return m_listGiftItem.Count;
	}
}
