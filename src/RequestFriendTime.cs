/*
 * Keeps per-friend cooldown deadlines, keyed by the friend's uid, for stamina, invites, gifts,
 * challenges and revenges, plus a 24-hour invite window used to cap invites at 30. Values are UTC
 * seconds from Utility.CurrentUtcTime, except the stamina map, which holds whatever Init or
 * StaminaSent put there. The singleton constructor calls Load, which reads a per-account JSON file
 * and drops expired entries. The send methods write a new deadline, and most of them call Save,
 * which rewrites the whole file through MakeJson. Get methods return the deadline or 0, pruning an
 * expired entry as they read it.
 */
using MiniJSON;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class RequestFriendTime
{	

	#region Json defines
	/// <summary>
	/// Keys of the saved JSON object; MakeJson writes and LoadJson reads these same names, so
	/// renaming one breaks files already on disk.
	/// </summary>
	const string json_staminalist = "staminalist";
	const string json_invitelist = "invitelist";
	const string json_sendgift = "sendgift";
	const string json_challenge = "challenge";
	const string json_revenge = "revenge";

	// 친구 관계는 fb의 UID 을 기준으로 이뤄진다
	const string json_uid = "uid";
	const string json_time = "time";
	
	const string json_firstinviteendtime = "firstinviteendtime";

	#endregion
	#region DelayTimes

	/// <summary>
	/// Delays in seconds, added to the current UTC time to form a deadline.
	/// </summary>
	const int send_invite_delay_time = 60 * 60 * 24 * 31;		// 31일	
	const int send_sendgift_delay_time	= 60 * 60 * 24;			// 하루
	const int accept_challenge_delay_time = 60 * 60 * 24;			// 하루
	const int accept_revenge_delay_time = 60 * 60 * 2;				// 2시간
	/// <summary>
	/// Length of the invite window opened by the first invite after the last window closed;
	/// GetTodayInviteCount subtracts it from the window end to recover the window start.
	/// </summary>
	const int send_invite_first_delay_time = 60 * 60 * 24;		// 첫번째 초대후 24시간

	/// <summary>
	/// Cap that IsInvitePossible compares against TodayInviteCount.
	/// </summary>
	const int max_day_invite_count = 30;


	#endregion

	/// <summary>
	/// End of the open invite window in UTC seconds; 0 or any past value means no window is open.
	/// </summary>
	private int m_firstInviteEndUtcTime;

	// 스테미나는 시간강제 없음.
	Dictionary<string, int> m_dictNextStaminaSendUtcTime = new Dictionary<string, int>();
	/// <summary>
	/// Each map holds at most one deadline per uid; setting a new one overwrites the old.
	/// </summary>
	Dictionary<string,int> m_dictNextInviteUtcTime = new Dictionary<string, int>();
	Dictionary<string, int> m_dictNextSendGiftTime = new Dictionary<string, int>();

	Dictionary<string,int> m_dictAcceptChallengeUtcTime = new Dictionary<string, int>();
	Dictionary<string,int> m_dictAcceptRevengeUtcTime = new Dictionary<string, int>();

	/// <summary>
	/// Created lazily by Instance; the private constructor keeps every caller on this one object.
	/// </summary>
	static RequestFriendTime m_instance;

	private RequestFriendTime()
	{
		// Loading here means the first Instance access reads the file of whichever account
		// AccountManager reports as logged in at that moment.
		Load();
	}
	
	public static RequestFriendTime Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new RequestFriendTime();
			}
			return m_instance;
		}
	}

	#region Init
	/// <summary>
	/// Sets or overwrites the stamina value for uid; the cast truncates the float, so 7.9 becomes
	/// 7.
	/// </summary>
	public void Init(string uid, float staminaDealyTime)
	{
		if(m_dictNextStaminaSendUtcTime.ContainsKey(uid))
		{
			m_dictNextStaminaSendUtcTime[uid] = (int)staminaDealyTime;
		}
		else
		{
			m_dictNextStaminaSendUtcTime.Add(uid, (int)staminaDealyTime);
		}
	}
	#endregion
	
	#region Send
	
	public void StaminaSent(string uid)
	{
		// A fixed 3 hours in seconds (10800), stored as is rather than added to the current time.
		int endTime = 60 * 60 * 3;

		if(m_dictNextStaminaSendUtcTime.ContainsKey(uid))
		{
			m_dictNextStaminaSendUtcTime[uid] = endTime;
		}
		else
		{
			m_dictNextStaminaSendUtcTime.Add(uid, endTime);
		}
	}

	public void InviteSent(string uid)
	{
		// Reading the clock once keeps the friend's deadline and the window end on the same
		// instant.
		int utcTime = Utility.CurrentUtcTime();
		int endTime = utcTime + send_invite_delay_time;

		if(m_dictNextInviteUtcTime.ContainsKey(uid))
		{
			m_dictNextInviteUtcTime[uid] = endTime;
		}
		else
		{
			m_dictNextInviteUtcTime.Add(uid, endTime);
		}

		// A window opens only if the previous one has ended: a first invite at T sets the end to
		// T+86400, and a second invite at T+3600 leaves it there.
		if(m_firstInviteEndUtcTime < utcTime)
		{
			m_firstInviteEndUtcTime = utcTime + send_invite_first_delay_time;
		}

		Save();


	}
	
	public void SendGift(string uid)
	{ 
		int endTime = Utility.CurrentUtcTime() + send_sendgift_delay_time;

		if(m_dictNextSendGiftTime.ContainsKey(uid))
		{
			m_dictNextSendGiftTime[uid] = endTime;
		}
		else
		{
			m_dictNextSendGiftTime.Add(uid, endTime);
		}

		Save();
	}
	
	public void ChallengeSent(string uid)
	{
		// Uses the one-day gift delay, so a challenge deadline is 86400 seconds after sending.
		int endTime = Utility.CurrentUtcTime()+send_sendgift_delay_time;

		if(m_dictAcceptChallengeUtcTime.ContainsKey(uid))
		{
			m_dictAcceptChallengeUtcTime[uid] = endTime;
		}
		else
		{
			m_dictAcceptChallengeUtcTime.Add(uid, endTime);
		}

		Save();
	}

	/// <summary>
	/// Sets a deadline two hours (7200 seconds) ahead; this method does not call Save, so the entry
	/// reaches disk only when a later call saves.
	/// </summary>
	public void RevengeSent(string uid)
	{
		int endTime = Utility.CurrentUtcTime() + accept_revenge_delay_time;

		if(m_dictAcceptRevengeUtcTime.ContainsKey(uid))
		{
			m_dictAcceptRevengeUtcTime[uid] = endTime;
		}
		else
		{
			m_dictAcceptRevengeUtcTime.Add(uid, endTime);
		}
	}

	#endregion

	#region GetTimes


	/// <summary>
	/// Unlike the other getters, this one compares the stored value with 0 rather than the clock: a
	/// value of 0 or less is removed and reported as 0, and anything else is returned unchanged.
	/// </summary>
	public int GetNextStaminaSendTime(string uid)
	{
		if(m_dictNextStaminaSendUtcTime.ContainsKey(uid) == false)
			return 0;

		if(m_dictNextStaminaSendUtcTime[uid] <= 0)
		{
			m_dictNextStaminaSendUtcTime.Remove(uid);
			return 0;
		}
			return m_dictNextStaminaSendUtcTime[uid];
	}

	/// <summary>
	/// 마지막 유저와 초대가 가능한 시간 (UTC)
	/// </summary>
	public int GetNextInviteTime(string uid)
	{
		// An unknown uid returns 0, the same as an expired one.
		if(m_dictNextInviteUtcTime.ContainsKey(uid) == false)
			return 0;
		
		// Expired entries are removed on read, so zero always means the friend can be invited now.
		if(m_dictNextInviteUtcTime[uid] < Utility.CurrentUtcTime())
		{
			m_dictNextInviteUtcTime.Remove(uid);
			return 0;
		}
			return m_dictNextInviteUtcTime[uid];
	}

	/// <summary>
	/// 마지막 유저에게 스테미나를 요청할수 있는 시간 (UTC)
	/// </summary>
	public int GetNextSendGiftTime(string uid)
	{
		if(m_dictNextSendGiftTime.ContainsKey(uid) == false)
			return 0;

		if(m_dictNextSendGiftTime[uid] < Utility.CurrentUtcTime())
		{
			m_dictNextSendGiftTime.Remove(uid);
			return 0;
		}
		return m_dictNextSendGiftTime[uid];
	}

	/// <summary>
	/// Returns the challenge deadline for uid, or 0 when there is none or it is already in the
	/// past; an expired entry is deleted on the way.
	/// </summary>
	public int GetAcceptChallengeTime(string uid)
	{
		if(m_dictAcceptChallengeUtcTime.ContainsKey(uid) == false)
			return 0;

		if(m_dictAcceptChallengeUtcTime[uid] < Utility.CurrentUtcTime())
		{
			m_dictAcceptChallengeUtcTime.Remove(uid);
			return 0;
		}
		return m_dictAcceptChallengeUtcTime[uid];	
	}

	/// <summary>
	/// Same pattern for revenge deadlines; a deadline equal to the current second still counts as
	/// active because the test is strict.
	/// </summary>
	public int GetAcceptRevengeTime(string uid)
	{
		if(m_dictAcceptRevengeUtcTime.ContainsKey(uid) == false)
			return 0;
		
		if(m_dictAcceptRevengeUtcTime[uid] < Utility.CurrentUtcTime())
		{
			m_dictAcceptRevengeUtcTime.Remove(uid);
			return 0;
		}
		return m_dictAcceptRevengeUtcTime[uid];	
	}

	#endregion

	#region UpdateAndCheckTimes

	private void UpdateStaminaTime()
	{
		UpdateTime(m_dictNextStaminaSendUtcTime);		
	}

	private void UpdateInviteTime()
	{
		UpdateTime(m_dictNextInviteUtcTime);
	}

	private void UpdateSendGiftTime()
	{
		UpdateTime(m_dictNextSendGiftTime);
	}

	private void UpdateChallengeTime()
	{
		UpdateTime(m_dictAcceptChallengeUtcTime);
	}

	private void UpdateRevengeTime()
	{
		UpdateTime(m_dictAcceptRevengeUtcTime);
	}

	/// <summary>
	/// Removes every entry whose deadline is before now; keys are gathered first because removing
	/// from a Dictionary while enumerating it throws InvalidOperationException.
	/// </summary>
	private void UpdateTime(Dictionary<string,int> dict)
	{	
		int curUtcTime = Utility.CurrentUtcTime();

		List<string> removeKeys = new List<string>();

		foreach(KeyValuePair<string, int> pair in dict)
		{
			if(pair.Value < curUtcTime)
			{
				removeKeys.Add(pair.Key);
			}	
		}

		foreach(string uid in removeKeys)
		{
			dict.Remove(uid);
		}

	}

	#endregion

	#region Load

	/// <summary>
	/// Public, so a caller can reread the file, which is chosen by the logged-in UID at call time.
	/// </summary>
	public void Load()
	{
		// Clearing first matters because LoadJson uses Add, which throws if a uid is already
		// present from an earlier load.
		m_dictNextStaminaSendUtcTime.Clear();
		m_dictNextInviteUtcTime.Clear();
		m_dictNextSendGiftTime.Clear();
		m_dictAcceptChallengeUtcTime.Clear();
		m_dictAcceptRevengeUtcTime.Clear();
		
		string filePath = GetTimeFilePath();
		
		if(File.Exists(filePath))
		{
			byte[] strData = File.ReadAllBytes(filePath);
			string strRaw = Utility.ToString(strData);
			
			// An empty file leaves all maps empty, but the expiry pass below still runs.
			if(string.IsNullOrEmpty(strRaw) == false)
			{
				LoadJson(strRaw);
			}
			
			
		}

		UpdateStaminaTime();
		UpdateInviteTime();
		UpdateSendGiftTime();
		UpdateChallengeTime();
		UpdateRevengeTime();

	}

	/// <summary>
	/// Expects a JSON object whose lists hold {uid, time} objects as MakeJson writes them; a
	/// missing key leaves that map empty, and entries whose time is not after now are skipped.
	/// </summary>
	void LoadJson(string json)
	{
		int utcTime = Utility.CurrentUtcTime();		

		Dictionary<string, object> dictWholeData = (Dictionary<string, object>)Json.Deserialize(json);

		if(dictWholeData.ContainsKey(json_firstinviteendtime))
		{
			// Convert.ToInt32 accepts whichever boxed numeric type the parser returns.
			m_firstInviteEndUtcTime = Convert.ToInt32(dictWholeData[json_firstinviteendtime]);
		}
		else
		{
			m_firstInviteEndUtcTime = 0;
		}

		// A past window end is reset to zero: no window is open until a new invite opens one.
		if(m_firstInviteEndUtcTime < utcTime)
		{
			m_firstInviteEndUtcTime = 0;
		}

		if(dictWholeData.ContainsKey(json_staminalist))
		{
			List<object> staminaList = (List<object>)dictWholeData[json_staminalist];
						
			foreach(object elem in staminaList)
			{			
				Dictionary<string, object> dictSender = (Dictionary<string, object>)elem;
				
				string uid = Convert.ToString(dictSender[json_uid]);
				int time = Convert.ToInt32(dictSender[json_time]);
				
				if(time > utcTime)
				{
					m_dictNextStaminaSendUtcTime.Add(uid, time);
				}
				
			}
		}

		if(dictWholeData.ContainsKey(json_invitelist))
		{
			List<object> inviteList = (List<object>)dictWholeData[json_invitelist];
						
			foreach(object elem in inviteList)
			{			
				Dictionary<string, object> dictSender = (Dictionary<string, object>)elem;
				
				string uid = Convert.ToString(dictSender[json_uid]);
				int time = Convert.ToInt32(dictSender[json_time]);
				
				if(time > utcTime)
				{
					m_dictNextInviteUtcTime.Add(uid, time);
				}
				
			}
		}

		if(dictWholeData.ContainsKey(json_sendgift))
		{
			List<object> giftList = (List<object>)dictWholeData[json_sendgift];
			
			foreach(object elem in giftList)
			{			
				Dictionary<string, object> dictSender = (Dictionary<string, object>)elem;
				
				string uid = Convert.ToString(dictSender[json_uid]);
				int time = Convert.ToInt32(dictSender[json_time]);
				
				if(time > utcTime)
				{
					m_dictNextSendGiftTime.Add(uid, time);
				}
				
			}
		}

		if(dictWholeData.ContainsKey(json_challenge))
		{
			List<object> acceptChallengeList = (List<object>)dictWholeData[json_challenge];
			
			foreach(object elem in acceptChallengeList)
			{			
				Dictionary<string, object> dictSender = (Dictionary<string, object>)elem;
				
				string uid = Convert.ToString(dictSender[json_uid]);
				int time = Convert.ToInt32(dictSender[json_time]);
				
				if(time > utcTime)
				{
					m_dictAcceptChallengeUtcTime.Add(uid, time);
				}
				
			}
		}

		if(dictWholeData.ContainsKey(json_revenge))
		{
			List<object> acceptRevengeList = (List<object>)dictWholeData[json_revenge];
			
			foreach(object elem in acceptRevengeList)
			{			
				Dictionary<string, object> dictSender = (Dictionary<string, object>)elem;
				
				string uid = Convert.ToString(dictSender[json_uid]);
				int time = Convert.ToInt32(dictSender[json_time]);
				
				if(time > utcTime)
				{
					m_dictAcceptRevengeUtcTime.Add(uid, time);
				}
				
			}
		}

		return;
	}

	#endregion Load
	
	#region Save
	
	/// <summary>
	/// Rewrites the whole file from MakeJson; FileMode.Create truncates any previous content, so
	/// the file holds just the current state.
	/// </summary>
	private void Save()
	{
		// 파일 이름을 만들고
		string filePath = GetTimeFilePath();
		
		// Json 데이터를 저장한다.
		byte[] strData = Utility.ToByteArray(MakeJson());

		FileStream file = new FileStream(filePath, FileMode.Create);		
		if(file != null)
		{
			file.Write(strData, 0, strData.Length);
			file.Close();
		}
		
	}
	
	/// <summary>
	/// Prunes expired stamina, invite, gift and challenge entries before building the object, so
	/// only live deadlines of those kinds are written; revenge entries are written as they stand.
	/// </summary>
	private string MakeJson()
	{		
		//Idle 시간이 만료가 안된것만 
		UpdateStaminaTime();
		UpdateInviteTime();
		UpdateSendGiftTime();
		UpdateChallengeTime();
		
			Dictionary<string, object> dictWholeData = new Dictionary<string, object>();

			// StaminaList 
			List<Dictionary<string,object>> staminaSendList = new List<Dictionary<string,object>>();			
			foreach(KeyValuePair<string, int> kv in m_dictNextStaminaSendUtcTime)
			{
				Dictionary<string, object> dictOneSender = new Dictionary<string, object>();
				dictOneSender.Add(json_uid, kv.Key);
				dictOneSender.Add(json_time, kv.Value);
				staminaSendList.Add(dictOneSender);
			}

		// invite
			List<Dictionary<string,object>> inviteList = new List<Dictionary<string, object>>();
			foreach(KeyValuePair<string, int> kv in m_dictNextInviteUtcTime)
			{
				Dictionary<string, object> dictOneSender = new Dictionary<string, object>();
				dictOneSender.Add(json_uid, kv.Key);
				dictOneSender.Add(json_time, kv.Value);
				inviteList.Add(dictOneSender);
			}

		// giftList
			List<Dictionary<string,object>> giftList = new List<Dictionary<string, object>>();			
			foreach(KeyValuePair<string, int> kv in m_dictNextSendGiftTime)
			{
				Dictionary<string, object> dictOneSender = new Dictionary<string, object>();
				dictOneSender.Add(json_uid, kv.Key);
				dictOneSender.Add(json_time, kv.Value);
				giftList.Add(dictOneSender);
			}

		// accept challenge
			List<Dictionary<string,object>> acceptChallengeList = new List<Dictionary<string, object>>();			
			foreach(KeyValuePair<string, int> kv in m_dictAcceptChallengeUtcTime)
			{
				Dictionary<string, object> dictOneSender = new Dictionary<string, object>();
				dictOneSender.Add(json_uid, kv.Key);
				dictOneSender.Add(json_time, kv.Value);
				acceptChallengeList.Add(dictOneSender);
			}

		// accept revenge
			List<Dictionary<string,object>> acceptRevengeList = new List<Dictionary<string, object>>();			
			foreach(KeyValuePair<string, int> kv in m_dictAcceptRevengeUtcTime)
			{
				Dictionary<string, object> dictOneSender = new Dictionary<string, object>();
				dictOneSender.Add(json_uid, kv.Key);
				dictOneSender.Add(json_time, kv.Value);
				acceptRevengeList.Add(dictOneSender);
			}

			
			// firstinviteendtime is written even when 0; LoadJson turns any past value back into
			// 0.
			dictWholeData.Add(json_firstinviteendtime, m_firstInviteEndUtcTime);
			dictWholeData.Add(json_staminalist, staminaSendList);
			dictWholeData.Add(json_invitelist, inviteList);
			dictWholeData.Add(json_sendgift, giftList);
			dictWholeData.Add(json_challenge, acceptChallengeList);
			dictWholeData.Add(json_revenge, acceptRevengeList);
			
			return Json.Serialize(dictWholeData);
		}
		
		private string GetTimeFilePath()
		{
			string saveFileName = GetTimeFileName();
			return Path.Combine(CommonDefine.DataPath(), saveFileName);
		}
		
		/// <summary>
		/// One file per account: the name is "friend_" followed by the logged-in UID, placed under
		/// CommonDefine.DataPath().
		/// </summary>
		private string GetTimeFileName()
		{
			return "friend_"+AccountManager.Instance.LoginInfo.UID;
		}
			
		#endregion

	/// <summary>
	/// Counts the invites sent since the open window began (their 31-day deadline is at or after its
	/// start + 31 days); with no window open, none.
	/// </summary>
	int GetTodayInviteCount()
	{
		if(m_firstInviteEndUtcTime < Utility.CurrentUtcTime())
			return 0;

		// Example: a window starting at T ends at T+86400, so firstDeadline =
		// T+86400-86400+2678400 = T+2678400; an invite sent at S has deadline S+2678400 and is
		// counted when S >= T. Resending to the same uid overwrites its entry, so it counts once.
		int firstDeadline = m_firstInviteEndUtcTime - send_invite_first_delay_time + send_invite_delay_time;
		int count = 0;
		foreach(int time in m_dictNextInviteUtcTime.Values)
		{
			if(time >= firstDeadline)
			{
				count ++;
			}
		}

		return count;
	}

	/// <summary>
	/// True while fewer than 30 invites fall in the open window; with no window open the count is
	/// 0, so inviting is allowed.
	/// </summary>
	public bool IsInvitePossible
	{
		get
		{
			return TodayInviteCount < DayMaxInviteCount;
		}
	}

	public int TodayInviteCount 
	{
		get
		{
			return GetTodayInviteCount();
		}
	}

	public int DayMaxInviteCount
	{
		get
		{
			return max_day_invite_count;
		}
	}
		

	
}
