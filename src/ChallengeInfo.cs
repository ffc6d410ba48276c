/*
 * Holds one challenge record. The base class keeps the type, the sport, the other player's uid,
 * the challenge id and the remaining time. SendChallengeInfo adds the challenge state and both
 * scores, while ReceiveChallengeInfo adds the sender's score, character, equipment and bonus.
 * Values are set only in constructors and read through get-only properties. The received variant
 * fills a missing character or equipment id from FriendManager's local friend data, so that data
 * must already be loaded when such a record is built.
 */
using UnityEngine;

public class ChallengeInfo
{
	protected CommonDefine.ChallengeType m_challengeType;
	protected CommonDefine.Game m_sportsType;
	/// <summary>
	/// In SendChallengeInfo this holds the recipient's uid (toUId), and in ReceiveChallengeInfo it
	/// holds the sender's (fromUId).
	/// </summary>
	protected string m_playetUId;
	protected int m_challengeId;
	protected int m_remainTime;


	/// <summary>
	/// The derived constructors implicitly call this one and then assign the protected fields
	/// themselves, so a record built here keeps id 0, a null uid and default enum values.
	/// </summary>
	public ChallengeInfo () { }
	public ChallengeInfo(CommonDefine.ChallengeType challengeType, int challengeId, string uid, CommonDefine.Game sportsType, int remainTime)
	{
		m_challengeType = challengeType;
		m_challengeId = challengeId;
		m_playetUId = uid;
		m_sportsType = sportsType;
		m_remainTime = remainTime;
	}

	/// <summary>
	/// A match needs both the challenge id and the player uid to be equal, and C# string ==
	/// compares by value, so a record whose uid is null matches only a null uid.
	/// </summary>
	public bool IsCompare(int challengeId, string uid) { return m_challengeId == challengeId && m_playetUId == uid; }

	#region Property

	public CommonDefine.ChallengeType Type { get { return m_challengeType; } }

	public CommonDefine.Game SportsType { get { return m_sportsType; } }

	public int ChallengeID { get { return m_challengeId; } }

	public int RemainTime { get { return m_remainTime; } }

	public string PlayerUID { get { return m_playetUId; } }

	#endregion
}

public class SendChallengeInfo : ChallengeInfo
{
	private CommonDefine.ChallengeState m_challengeState;

	//기록
	private int m_MyScore;
	private int m_TargetScore;

	public SendChallengeInfo(CommonDefine.ChallengeType challengeType, int challengeId, string toUId, CommonDefine.Game sportType, int remainDeleteTime, CommonDefine.ChallengeState challengeState, int myScore, int targetScore)
	{
		m_challengeType = challengeType;
		m_challengeId = challengeId;
		m_playetUId = toUId;
		m_sportsType = sportType;
		m_remainTime = remainDeleteTime;
		m_challengeState = challengeState;
		m_MyScore = myScore;
		m_TargetScore = targetScore;
	}

	#region Property

	public CommonDefine.ChallengeState GetChallengeState { get { return m_challengeState; } }

	public int MyScore { get { return m_MyScore; } }

	public int TargetScore { get { return m_TargetScore; } }

	#endregion
}

public class ReceiveChallengeInfo: ChallengeInfo
{
	private int m_fromScore;
	private int m_fromCharId;
	private int m_fromEquipId;
	private int m_fromScoreBonus;

	public ReceiveChallengeInfo(CommonDefine.ChallengeType challengeType, int challengeId, string fromUId, CommonDefine.Game sportType, int remainDeleteTime,
		                        int fromScore, int fromCharID, int fromEquipId, int fromScoreBonus)
	{
		m_challengeType = challengeType;
		m_challengeId = challengeId;
		m_playetUId = fromUId;
		m_sportsType = sportType;
		m_remainTime = remainDeleteTime;
		m_fromScore = fromScore;
		m_fromCharId = fromCharID;
		m_fromEquipId = fromEquipId;
		m_fromScoreBonus = fromScoreBonus;

		//캐릭터/장비 정보가 없으면 로컬의 친구 정보에서 가져옴
		if (m_fromCharId < 0 || m_fromEquipId < 0)
		{
			GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_playetUId);
			GameFriendInfo.SportInfo sportInfo = friendInfo.GetSportInfo(m_sportsType);

			m_fromCharId = sportInfo.characterID;
			m_fromEquipId = sportInfo.equipID;
		}
	}

	#region Property

	public int FromScore { get { return m_fromScore; } }

	public int FromCharId { get { return m_fromCharId; } }

	public int FromEquipId { get { return m_fromEquipId; } }

	public int FromScoreBonus { get { return m_fromScoreBonus; } }

	#endregion
}
