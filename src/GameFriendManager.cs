/*
 * FriendInfo carries a friend's UID, name, profile URL and whether they can receive stamina gifts
 * and challenges. FriendManager is a singleton, created on first access, that holds GameFriendInfo
 * objects keyed by UID. It offers lookup, score updates, a count of friends a gift can be sent to
 * now, and array snapshots of the friends or their UIDs. ClearAll only empties the game friend
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------
//---------------------------------------------------------------
public class FriendInfo
{
	//---------------------------------------------------------------
	protected string m_uid;
	protected string m_name;
	protected string m_profileURL;
	protected bool m_isReceiveStamina;
	protected float m_staminaDelayTime;
	protected bool m_isReceiveChallenge;
	//---------------------------------------------------------------
	public FriendInfo()
	{
	}

	public FriendInfo(string uid, string name, string profileURL, bool isReceiveStamina, bool isReceiveChallenge)
	{
		m_uid = uid;
		m_name = name;
		m_profileURL = profileURL;
		m_isReceiveStamina = isReceiveStamina;
		m_isReceiveChallenge = isReceiveChallenge;
	}


	public string UID						{ get { return(m_uid); } }
	public string Name						{ get { return(m_name); } }
	public string ProfileURL				{ get { return(m_profileURL); } }
	public bool IsReceiveStamina			{ get { return(m_isReceiveStamina);  } }
	public float StaminaDealyTime			{ get { return(m_staminaDelayTime); } }
	public bool IsReceiveChallenge			{ get { return(m_isReceiveChallenge);  } }
};

//---------------------------------------------------------------
//---------------------------------------------------------------
public class FriendManager
{
	//---------------------------------------------------------------
	private static FriendManager m_instance = null;
	//---------------------------------------------------------------
	public FriendManager()
	{
		
	}
	public static FriendManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new FriendManager();
			}
			return m_instance;
		}
	}

	///////////////////////////////////////////////////////////
	public void ClearAll()
	{
		ClearGameFriend();
	}
	///////////////////////////////////////////////////////////
	/// 게임 친구
	Dictionary<string, GameFriendInfo> m_dictGameFriendInfo = new Dictionary<string,GameFriendInfo>();
	//////////////////////////////////////
	public void ClearGameFriend()
	{
		m_dictGameFriendInfo.Clear();
	}
	public void AddGameFriend( string uid, GameFriendInfo info )
	{
		// Dictionary.Add throws if the UID is already present, so a friend must be cleared before
		// being added again.
		m_dictGameFriendInfo.Add(uid, info);
	}
	public GameFriendInfo GetGameFriend( string uid )
	{
		// Returns null for an unknown UID rather than throwing.
		if (m_dictGameFriendInfo.ContainsKey(uid) == false)
			return null;

		return m_dictGameFriendInfo[uid];
	}

	public void SetGameFriendSportScore( CommonDefine.Game game, string uid, float weeklyBestScore, float sportWeeklyBestScore )
	{
		// An unknown UID is ignored; for a known friend, both the weekly best score and the
		// per-game sport score are set.
		if (m_dictGameFriendInfo.ContainsKey(uid) == false)
			return;
		
		//스포츠는 DiceLord 처럼 이펙트를 사용했을때 효과가 없어도 자기가 만족하는 수치가 다르기 때문에 분리한다.
		GameFriendInfo friendInfo = m_dictGameFriendInfo[uid];
		friendInfo.SetWeeklyScore(weeklyBestScore);
		friendInfo.SetSportWeeklyScore(game, sportWeeklyBestScore);
	}

	//친구수 
	public int GetGameFriendCount()
	{
		return m_dictGameFriendInfo.Count;
	}

	//보낼 수 있는 선물 수 
	public int GetSendGiftFriendCount()
	{
		int sendCount = 0;
		foreach (GameFriendInfo info in m_dictGameFriendInfo.Values)
		{
			// A friend counts only if they accept stamina and RequestFriendTime reports no wait
			// left, that is, a next-send time of zero or less.
			if (info.IsReceiveStamina && RequestFriendTime.Instance.GetNextSendGiftTime(info.UID) <= 0)
				sendCount++;
		}
		return sendCount;
	}

	public GameFriendInfo[] GetGameFriendInfos()
	{
		// The array is sized from Count and filled in the dictionary's enumeration order, which is
		// not a defined or sorted order.
		GameFriendInfo[] friendInfos = new GameFriendInfo[m_dictGameFriendInfo.Count];
		
		int i = 0;
		foreach (GameFriendInfo info in m_dictGameFriendInfo.Values)
		{
			friendInfos[i] = info;
			++i;
		}

		return friendInfos;
	}

	public string[] GetGameFriendUIDs()
	{
		string[] uids = new string[m_dictGameFriendInfo.Count];

		int i = 0;
		foreach (GameFriendInfo info in m_dictGameFriendInfo.Values)
		{
			// Uses each friend's own UID property, not the key the friend was added under.
			uids[i] = info.UID;
			++i;
		}
		return uids;
	}
};
