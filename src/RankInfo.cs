/*
 * Holds one row of a ranking list: a user's identity, score, character and equipment ids, and
 * per-user flags for gifting, challenges, dormancy and whether the row is the local player.
 */
using UnityEngine;

public class RankInfo
{
	public string uid;				// uid
	public string name;				// vk name
	public int score;				// 스코어
	public string profileUrl;
	public int charID;
	public int equipID;
	
	public bool isStaminaReceive;	// 선물하기를 했느냐
	public float delayStaminaTime;	// 선물하기 delay
	
	public bool isChallengeReceive;
	public bool isMe;				// 자신인지를 판단.
	
	public bool isDormantUser;		// 휴면상태
	/// <summary>
	/// The constructor does not set this, so it stays 0 until assigned.
	/// </summary>
	public int			schoolId;		// 학교
	
	
	public RankInfo( string _uid, string _name, int _score, string _profileUrl, int _charID, int _equipID, bool _isStaminaReceive, 
					float _delayStaminaTime, bool _isChallengeReceive, bool _isMe, bool _isDormantUser )
	{
		uid = _uid;
		name = _name;
		score = _score;
		profileUrl = _profileUrl;
		charID = _charID;
		equipID = _equipID;
		isStaminaReceive = _isStaminaReceive;
		delayStaminaTime = _delayStaminaTime;
		isChallengeReceive = _isChallengeReceive;
		isMe = _isMe;
		isDormantUser = _isDormantUser;
	}
	
}
