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
	/// Takes a claimed gift out of the mailbox.
	/// </summary>
	public void DeleteGiftItem(int giftID)
	{
		m_listGiftItem.RemoveAll(item => item.giftID == giftID);
	}

	/// <summary>
	/// A gift from the game's operator (master) has no sender; a gift from a friend names the friend's uid.
	/// </summary>
	public bool IsMasterGift(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return giftItem != null && string.IsNullOrEmpty(giftItem.fromUID);
	}

	public int GetFriendGiftCount()
	{
		return GetFriendGiftId().Length;
	}

	public int GetMasterGiftCount()
	{
		return GetMasterGiftId().Length;
	}

	/// <summary>
	/// The friends' gifts, in the order received.
	/// </summary>
	public int[] GetFriendGiftId()
	{
		return m_listGiftItem.FindAll(item => !string.IsNullOrEmpty(item.fromUID)).ConvertAll(item => item.giftID).ToArray();
	}

	/// <summary>
	/// The operator's gifts, in the order received.
	/// </summary>
	public int[] GetMasterGiftId()
	{
		return m_listGiftItem.FindAll(item => string.IsNullOrEmpty(item.fromUID)).ConvertAll(item => item.giftID).ToArray();
	}

	public string GetGiftFromUID(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return (giftItem != null) ? giftItem.fromUID : string.Empty;
	}

	public string GetGiftRewardText(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return (giftItem != null) ? giftItem.rewardText : string.Empty;
	}

	public CommonDefine.GiftItemID GetGiftItemId(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return (giftItem != null) ? giftItem.itemID : CommonDefine.GiftItemID.None;
	}

	/// <summary>
	/// The count of the gift; for a character or equipment gift, its id.
	/// </summary>
	public int GetGiftItemAmount(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return (giftItem != null) ? giftItem.amount : 0;
	}

	public CommonDefine.GiftDeleteType GetGiftDeleteType(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		return (giftItem != null) ? giftItem.deleteType : CommonDefine.GiftDeleteType.None;
	}

	/// <summary>
	/// Seconds left before the server deletes the gift, never below zero.
	/// </summary>
	public float GetRemainDeleteTime(int giftID)
	{
		GiftItem giftItem = Find(giftID);
		if (giftItem == null)
		{
			return 0.0f;
		}

		return Mathf.Max(0.0f, giftItem.deleteTime - TimeHelper.realtimeSinceStartup);
	}

	GiftItem Find(int giftID)
	{
		return m_listGiftItem.Find(item => item.giftID == giftID);
	}

	/// <summary>
	/// The gifts in the mailbox.
	/// </summary>
	public int Count()
	{
		return m_listGiftItem.Count;
	}
}
