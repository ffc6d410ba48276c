/*
 * Describes one skill: its ID, its type, the game it applies to, and an effect value for each
 * level. AddEffectValue fills the level table and GetEffectValue reads it back, returning 0 for a
 * level that was never added. IsEnableSkill reports whether the skill applies to a given game, and
 * a skill whose game type is Game.All matches every game.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////////////////////////

///ゲームで適応されるスキル情報
public class GameCharacterSkillInfo
{
	////////////////////////////////////////////////////////////////////////////////////////

	///スキルタイプ
	public enum SkillType : int
	{
		/// <summary>
		/// None is -1 and the real types start at 1, so no member has the value 0 and
		/// default(SkillType) matches no named type.
		/// </summary>
		None = -1,
		BalloonScoreUp = 1,
		FeverGaugeUp,
		TimeUp,
		StartScore,
		LastTimeSec3,
		ItemBoxPercentUp,
		CoinBonus,
		FeverStartUp,
		ExpUp,
		LastTimeSec5,
		FinalFeverUp,
		MaxFeverTimeUp,
		ComboBonusScoreUp
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// スキルID
	private int m_skillId;
	
	/// スキルタイプ
	private SkillType m_skill;

	/// ゲームタイプ
	private CommonDefine.Game m_gameType;

	/// performanceに応じたエフェクト量データ
	private Dictionary<int,float> m_dictEffectValue = new Dictionary<int, float>();
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// コンストラクタ
	/// @param	skillId スキルID
	/// @param	skill スキルタイプ
	/// @param	gameType ゲームタイプ
	public GameCharacterSkillInfo(int skillId, SkillType skill, CommonDefine.Game gameType)
	{
		m_skillId = skillId;
		m_skill = skill;
		m_gameType = gameType;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// エフェクト量を追加
	/// @param	level レベル
	/// @param	effectValue01 エフェクト量の割合[0～1]
	public void AddEffectValue (int level, float effectValue01)
	{
		// The first value added for a level wins; a later add for the same level is silently
		// ignored rather than overwriting it.
		if(!m_dictEffectValue.ContainsKey(level))
		{
			m_dictEffectValue.Add(level,effectValue01);
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// エフェクト量を取得
	/// @param	level レベル
	/// @return エフェクト量の割合[0～1]
	public float GetEffectValue (int level)
	{
		if(m_dictEffectValue.ContainsKey(level))
		{
			// The stored value is a ratio in the 0 to 1 range, not a percentage.
			return m_dictEffectValue[level];
		}
		// A level with no entry yields no effect instead of an exception, for example 0.0f for
		// level 5 if only levels 1 to 4 were added.
		return 0.0f;
	}
	
	////////////////////////////////////////////////////////////////////////////////////////

	/// 指定ゲームタイプで有効なスキルかどうかを取得
	/// @param	game ゲームタイプ
	/// @return true=有効、false=無効
	public bool IsEnableSkill (CommonDefine.Game game)
	{
		// A skill defined for All applies to every game; otherwise the game must match exactly.
		if(m_gameType == CommonDefine.Game.All)
		{
			return true;
		}
		
		return m_gameType == game;
	}

	////////////////////////////////////////////////////////////////////////////////////////	

	///スキルID取得
	public int SkillId
	{
		get{
			return m_skillId;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////	
	
	///スキルタイプ取得
	public SkillType Skill
	{
		get{
			return m_skill;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////	
	
	///ゲームタイプ取得
	public CommonDefine.Game GameType
	{
		get{
			return m_gameType;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////	
}
