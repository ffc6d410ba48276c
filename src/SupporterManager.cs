using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The supporter (응원단) chosen in each sport, when each sport may call one again, and when
/// each friend may support again. Times are kept on the realtimeSinceStartup clock.
/// </summary>
public class SupporterManager
{
	//종목별 선택된 응원단
	Dictionary<CommonDefine.Game, SupporterInfo> m_dictCurrentSupporter = new Dictionary<CommonDefine.Game, SupporterInfo>();
	//종목별 응원단 쿨타임이 끝나는 시간
	Dictionary<CommonDefine.Game, float> m_dictCooltime = new Dictionary<CommonDefine.Game, float>();
	//친구별 응원단 쿨타임이 끝나는 시간
	Dictionary<string, float> m_dictFriendCoolTime = new Dictionary<string, float>();
	// 플레이 중인 게임의 응원단
	SupporterInfo m_currentGameSupporter = null;

	static SupporterManager m_instance = null;
	public static SupporterManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new SupporterManager();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Replaces the sport's supporter.
	/// </summary>
	public void SetCurrentSupporter(CommonDefine.Game game, string uid, string name, string profileURL, int characterID, int characterLevel, int equipmentID, int equipmentLevel, CommonDefine.SupporterType supporterType)
	{
		m_dictCurrentSupporter[game] = new SupporterInfo(uid, characterID, characterLevel, equipmentID, equipmentLevel, supporterType);
	}

	/// <summary>
	/// endTime is when the sport's cooldown ends, on the realtimeSinceStartup clock.
	/// </summary>
	public void SetCooltime(CommonDefine.Game game, float endTime)
	{
		m_dictCooltime[game] = endTime;
	}

	/// <summary>
	/// endTime is when the friend may support again, on the realtimeSinceStartup clock.
	/// </summary>
	public void SetFriendCoolTime(string uid, float endTime)
	{
		m_dictFriendCoolTime[uid] = endTime;
	}

	/// <summary>
	/// Null when the sport has no supporter.
	/// </summary>
	public SupporterInfo GetCurrentSupporter(CommonDefine.Game game)
	{
		SupporterInfo supporter = null;
		m_dictCurrentSupporter.TryGetValue(game, out supporter);
		return supporter;
	}

	/// <summary>
	/// The sport's supporter plays this match; the sport may call one again at requiredTime.
	/// </summary>
	public void PlayGame(CommonDefine.Game game, float requiredTime)
	{
		m_currentGameSupporter = GetCurrentSupporter(game);
		SetCooltime(game, requiredTime);
	}

	/// <summary>
	/// A friend supports this match; that friend may support again at requiredTime.
	/// </summary>
	public void PlayGameWithFriend(CommonDefine.Game game, string friendUID, float requiredTime)
	{
		m_currentGameSupporter = GetCurrentSupporter(game);
		SetFriendCoolTime(friendUID, requiredTime);
	}

	/// <summary>
	/// The supporter who came along in the game being played (set when the game starts), or null.
	/// </summary>
	public SupporterInfo CurrentGameSupporter
	{
		get { return m_currentGameSupporter; }
	}

	/// <summary>
	/// The result score bonus a supporter brings: its character's and its equipment's score bonus
	/// at their levels; a special supporter brings them in full, any other half.
	/// </summary>
	public static float GetScoreBonus01(int characterID, int characterLevel, int equipmentID, int equipmentLevel, bool isSpecial)
	{
		float bonus = 0f;

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterID);
		if (charInfo != null)
		{
			bonus += GameCharacterInfoManager.Instance.GetScoreBonus(charInfo.Grade, characterLevel);
		}

		EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentID);
		if (equipInfo != null)
		{
			bonus += EquipmentInfoManager.Instance.GetScoreBonus01(equipInfo.EquipType, equipmentLevel);
		}

		return isSpecial ? bonus : bonus * 0.5f;
	}
}
