/*
 * Describes one character type: its game, name, grade, maximum level, asset ID, event flag and
 * skill IDs, all set in the constructor and exposed only through getters.
 */
using UnityEngine;
using System.Collections.Generic;

//USER가 가지고 있는 캐릭터 정보들을 보관해주는 클랙스 
public class GameCharacterInfo
{
	//--------------------------------------------------
	List<int> m_listSkillId = new List<int>();

    CommonDefine.Game m_gameType;
    string m_name;
	int m_grade;
	int m_maxLevel;
	int m_assetID;
	bool m_isEventChar = false;
	
	//--------------------------------------------------
	public GameCharacterInfo( CommonDefine.Game game, string name, int grade, int maxLevel, int assetId, bool isEventChar, int[] skillIds )
	{
		m_gameType = game;
		m_name = name;
		m_grade = grade;
		m_maxLevel = maxLevel;
		m_assetID = assetId;
		m_isEventChar = isEventChar;

		//기술 
		foreach (int skillId in skillIds)
		{
			m_listSkillId.Add(skillId);
		}
	}

	public bool IsMaxLevel(int level)
	{
		// With a maxLevel of 10, both level 10 and level 11 count as max.
		return (m_maxLevel <= level);
	}

	public int[] GetSkillIds()
	{
		// Returns a new array on each call, so callers can't change the stored list.
		return m_listSkillId.ToArray();
	}

	//--------------------------------------------------
	//게임 타입 
    public CommonDefine.Game GameType { get { return m_gameType; } }

	//이름 
	public string Name				{ get { return(m_name); } }

	//등급 
	public int Grade				{ get { return(m_grade); } }

	//최대 레벨 
	public int MaxLevel				{ get { return(m_maxLevel); } }

	//에셋ID 
	public int AssetID				{ get { return(m_assetID); } }

	//이벤트 캐릭여부 
	public bool IsEventChar			{ get { return(m_isEventChar); } }

	//--------------------------------------------------
};
