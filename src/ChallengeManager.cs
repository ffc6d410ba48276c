using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend challenges (친선경기): the ones the player sent, the ones received, and the one being
/// played.
/// </summary>
public class ChallengeManager
{
	//보낸 도전
	List<SendChallengeInfo> m_listSendChallenge = new List<SendChallengeInfo>();
	//받은 도전
	List<ReceiveChallengeInfo> m_listRecvChallenge = new List<ReceiveChallengeInfo>();

	// The UTC second (Utility.CurrentUtcTime) at which the lists were received.
	int m_utcTime = 0;

	//지금 플레이하는 도전
	CommonDefine.ChallengeType m_playChallengeType = CommonDefine.ChallengeType.None;
	string m_selectChallengeUID = string.Empty;
	CommonDefine.Game m_selectChallengeGame = CommonDefine.Game.None;
	// StartGame이 보낸 도전 번호 (b94), 없으면 -1
	int m_challengeKey = -1;
	//지금 플레이하는 도전 (받은 도전에 응하거나, 새로 보내거나, 다시 보내는 도전)
	ReceiveChallengeInfo m_playChallenge = null;

	static ChallengeManager m_instance = null;
	public static ChallengeManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ChallengeManager();
			}
			return m_instance;
		}
	}

	public void ClearSendChallenge()
	{
		m_listSendChallenge.Clear();
	}

	public void ClearRecvChallenge()
	{
		m_listRecvChallenge.Clear();
	}

	/// <summary>
	/// A challenge the player sent to targetUID. remainDeleteTime is the seconds left before it is
	/// deleted.
	/// </summary>
	public void AddSendChallenge(int challengeID, string targetUID, CommonDefine.ChallengeState challengeState, CommonDefine.Game game, int myScore, int targetScore, int remainDeleteTime)
	{
		m_listSendChallenge.Add(new SendChallengeInfo(CommonDefine.ChallengeType.NewChallenge, challengeID, targetUID, game, remainDeleteTime, challengeState, myScore, targetScore));
	}

	/// <summary>
	/// A challenge received from fromUID, to be answered (Accept). remainDeleteTime is the seconds
	/// left before it is deleted.
	/// </summary>
	public void AddRecvChallenge(int challengeID, string fromUID, CommonDefine.Game game, int fromScore, int fromCharID, int fromEquipID, int fromScoreBonus, int remainDeleteTime)
	{
		m_listRecvChallenge.Add(new ReceiveChallengeInfo(CommonDefine.ChallengeType.Accept, challengeID, fromUID, game, remainDeleteTime, fromScore, fromCharID, fromEquipID, fromScoreBonus));
	}

	public int UtcTime
	{
		set { m_utcTime = value; }
	}

	/// <summary>
	/// The kind of challenge being played; None when no challenge is.
	/// </summary>
	public CommonDefine.ChallengeType PlayChallengeType
	{
		get { return m_playChallengeType; }
	}

	/// <summary>
	/// The friend challenged; empty when no challenge is chosen.
	/// </summary>
	public string SelectChallengeUID
	{
		get { return m_selectChallengeUID; }
	}

	/// <summary>
	/// True while a challenge is chosen to be played (new, re-challenge or accepted).
	/// </summary>
	public bool IsChallengeInfo
	{
		get { return m_playChallengeType != CommonDefine.ChallengeType.None; }
	}

	public CommonDefine.Game SelectChallengeGame
	{
		get { return m_selectChallengeGame; }
	}

	/// <summary>
	/// The match starts: keeps the challenge number StartGame answered (-1 when it sent none).
	/// </summary>
	public void PlayChallengeGame(CommonDefine.Game game, int challengeKey)
	{
		m_selectChallengeGame = game;
		m_challengeKey = challengeKey;
	}

	/// <summary>
	/// The challenge being played; null when the game is not a challenge.
	/// </summary>
	public ReceiveChallengeInfo PlayChallenge
	{
		get { return m_playChallenge; }
	}

	public int ChallengeKey
	{
		get { return m_challengeKey; }
	}

	/// <summary>
	/// A challenge game was recorded by the server: a challenge sent (new or again) joins the sent
	/// list with both scores, a challenge answered leaves the received list. The played challenge
	/// stays chosen: the result screen shows it, and a re-challenge plays it again.
	/// </summary>
	public void EndChallengeGame(CommonDefine.ChallengeType challengeType, int challengeID, string playerUID, CommonDefine.ChallengeState challengeState, CommonDefine.Game game, int myScore, int targetScore, bool isRankMonopoly)
	{
		if (challengeType == CommonDefine.ChallengeType.NewChallenge || challengeType == CommonDefine.ChallengeType.ReChallenge)
		{
			m_listSendChallenge.RemoveAll(info => info.IsCompare(challengeID, playerUID));
			m_listSendChallenge.Add(new SendChallengeInfo(challengeType, challengeID, playerUID, game, 0, challengeState, myScore, targetScore));
		}
		else if (challengeType == CommonDefine.ChallengeType.Accept)
		{
			m_listRecvChallenge.RemoveAll(info => info.IsCompare(challengeID, playerUID));
		}
	}

	/// <summary>
	/// Chooses the challenge to play: a received one (Accept) from the received list, or a new one
	/// or one sent again to uid, whose friend side comes from the local friend info.
	/// </summary>
	public void SetChallenge(CommonDefine.ChallengeType challengeType, int challengeID, string uid, CommonDefine.Game game)
	{
		m_playChallengeType = challengeType;
		m_selectChallengeUID = uid;
		m_selectChallengeGame = game;

		if (challengeType == CommonDefine.ChallengeType.Accept)
		{
			m_playChallenge = m_listRecvChallenge.Find(info => info.IsCompare(challengeID, uid));
		}
		else
		{
			m_playChallenge = new ReceiveChallengeInfo(challengeType, challengeID, uid, game, 0, 0, -1, -1, 0);
		}
	}

	public ReceiveChallengeInfo[] GetRecvChallenges()
	{
		return m_listRecvChallenge.ToArray();
	}

	public SendChallengeInfo[] GetSendChallenges()
	{
		return m_listSendChallenge.ToArray();
	}
}
