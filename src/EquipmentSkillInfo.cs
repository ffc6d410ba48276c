/**
* EquipmentSkillInfo.cs
* 
* 장비에 대한 스킬 정보
*/
using System.Collections.Generic;

/// <summary>
/// Holds one equipment skill: which effect it applies, the game it is limited to, and its effect
/// value for each level.
/// </summary>
public class EquipmentSkillInfo
{
    /// <summary>
    /// 장비 스킬 타입
    /// </summary>
    public enum SkillType
    {
        None = -1,

        /// <summary>
        /// 타겟(과녁) 크기 증가
        /// </summary>
        TargetSizeUp = 1,

        /// <summary>
        /// 공원 대전에서 추가대미지 적용 (100%)
        /// </summary>
        ParkDoubleDamage = 2,

        /// <summary>
        /// 코인 추가 보상
        /// </summary>
        CoinBonus = 3,

        /// <summary>
        /// 경험치 추가 보상
        /// </summary>
        ExpUp = 4,

        /// <summary>
        /// 볼 크기 증가
        /// </summary>
        BallSizeUp = 5,

        /// <summary>
        /// 홀수 점수에 추가 적용
        /// </summary>
        OddNumberScoreUp = 6,

        /// <summary>
        /// 실패 방지 (특정 횟수)
        /// </summary>
        MissPrevent = 7,

        /// <summary>
        /// 퍼펙트 구역(범위) 넓어짐
        /// </summary>
        PerfectRangeUp = 8,

        /// <summary>
        /// 퍼펙트 구역 점수 추가 적용
        /// </summary>
        PerfectZoneSocreUp = 9,
    }

    int m_skillId;
    SkillType m_skill;
    CommonDefine.Game m_gameType;

    /// <summary>
    /// Maps a level to its effect value, and each level holds at most one value.
    /// </summary>
    Dictionary<int, float> m_dictEffectValue = new Dictionary<int, float>();

    /// <summary>
    /// 스킬정보 생성자
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="skill"></param>
    /// <param name="gameType"></param>
    public EquipmentSkillInfo(int skillId, SkillType skill, CommonDefine.Game gameType)
    {
        m_skillId = skillId;
        m_skill = skill;
        m_gameType = gameType;
    }

    /// <summary>
    /// 레벨에 따른 효과 수치 추가
    /// </summary>
    /// <param name="level"></param>
    /// <param name="effectValue01"></param>
    public void AddEffectValue(int level, float effectValue01)
    {
        // Only the first value added for a level is kept, so later duplicates are ignored without
        // raising an exception.
        if( !m_dictEffectValue.ContainsKey(level) )
        {
            m_dictEffectValue.Add(level, effectValue01);
        }
    }
    /// <summary>
    /// 레벨에 따라 효과 수치 반환
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float GetEffectValue(int level)
    {
        if( m_dictEffectValue.ContainsKey(level) )
        {
            return m_dictEffectValue[level];
        }

        // A level with no value added yields 0, so callers treat it as having no effect.
        return 0.0f;
    }

    /// <summary>
    /// 게임 모드에 따른 사용 여부
    /// </summary>
    /// <param name="game"></param>
    /// <returns></returns>
    public bool IsEnableSkill(CommonDefine.Game game)
    {
        // Game.All makes the skill apply in every game. Otherwise it applies only in the one
        // matching game.
        if(CommonDefine.Game.All == m_gameType)
        {
            return true;
        }

        return (m_gameType == game) ? true: false;
    }

    // GETTER ============================================

    public int SkillId
    {
        get
        {
            return m_skillId;
        }
    }

    public SkillType Skill
    {
        get
        {
            return m_skill;
        }
    }

    public CommonDefine.Game GameType
    {
        get
        {
            return m_gameType;
        }
    }
}
