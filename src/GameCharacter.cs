/*
 * Holds the selected character's ID and level with a score bonus, which is stored as a fraction
 * and looked up from GameCharacterInfoManager by the character's grade and level. The bonus is
 * recomputed whenever the level changes. Clone passes the stored bonus through the three-argument
 * constructor, so the copy keeps it without a new lookup.
 */
using UnityEngine;
using MiniJSON;

//지금 사용하고 있는 (선택된) 캐릭터 정보 
public class GameCharacter
{
	//---------------------------------------------------------------
	//캐릭터 번호, 캐릭터 레벨
	int m_iCharacterID;
	int m_iLevel;

	//최종 계산된 스코어 보너스 (0~1)
	float m_fScoreBonus;

	//캐릭터 정보 
	GameCharacterInfo m_characterInfo = null;
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	public GameCharacter( int characterID, int level )
	{
		m_iCharacterID = characterID;
		m_iLevel = level;

		//캐릭터 정보 
		//level에 따라 스코어 보너스가 결정된다.
		//게임의 내의 계산에 사용된다
		m_characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
		// If no info is found, the bonus stays 0; both LevelUp overloads and IsMaxLevel need a
		// non-null info.
		if (m_characterInfo != null)
		{
			UpdateScoreBonus();
		}
	}
	public GameCharacter( int characterID, int level, float scoreBonus )
	{
		m_iCharacterID = characterID;
		m_iLevel = level;
		m_fScoreBonus = scoreBonus;

		m_characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( m_iCharacterID );
	}

	public GameCharacter Clone()
	{
		return (new GameCharacter(m_iCharacterID, m_iLevel, m_fScoreBonus));
	}
	//레벨 업
	public void LevelUp()
	{
		if (m_characterInfo.IsMaxLevel(m_iLevel))
			return;
		
		++m_iLevel;
		UpdateScoreBonus();
	}

	public void LevelUp(int level)
	{
		// Only levels above MaxLevel are refused; a lower level is accepted, so this call can also
		// lower the level.
		if(level > m_characterInfo.MaxLevel)
		{
			return;
		}

		m_iLevel = level;
		UpdateScoreBonus();
	}

	public bool IsMaxLevel()
	{
		return (m_characterInfo.IsMaxLevel(m_iLevel));
	}

	private void UpdateScoreBonus()
	{
		m_fScoreBonus = GameCharacterInfoManager.Instance.GetScoreBonus(m_characterInfo.Grade, m_iLevel);
	}

	//---------------------------------------------------------------
	//캐릭터 아이디, 캐릭터 레벨
	public int CharacterID		{ get { return(m_iCharacterID); } }
	public int Level			{ get { return(m_iLevel); } }

	//스코어 보너스 
	public float ScoreBonus		{ get { return(m_fScoreBonus * 100f); } }
	public float ScoreBonus01	{ get { return(m_fScoreBonus); } }

	//캐릭터 정보 
	public GameCharacterInfo CharacterInfo { get { return(m_characterInfo); } }
};
