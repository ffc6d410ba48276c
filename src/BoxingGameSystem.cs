/*
 * Game-wide boxing state reached through the static Instance, which casts the base class's shared
 * instance. It adds the fever-free miss-prevention roll and score helpers for punches, gentleman
 * bonuses and balloons.
 */
using UnityEngine;



public class BoxingGameSystem : GameSystemBase
{
	public bool IsFireLock;

	private bool m_gentlemanUIShow;
	
	public static BoxingGameSystem Instance
	{
		get{ 
			return (BoxingGameSystem)m_instance;
		}
	}
	
	public bool GentlemanUIShow
	{
		get{return m_gentlemanUIShow;}
		set{m_gentlemanUIShow = value;}
	}

	public bool MissPrevent
	{
		// Rolls again on every read; for example, a skill value of 0.25 returns true about a
		// quarter of the time.
		get{ return GetEquipSkillValue(EquipmentSkillInfo.SkillType.MissPrevent) > Random.Range(0.0f,1.0f);}
	}

	protected override void OnInit()
	{
		
	}



	public void HitTarget(float score, float comboScore, bool isfever)
	{
		SettingCombo();
		// The combo flag passed to AddScore is true exactly when comboScore is nonzero.
		AddScore(score,comboScore,comboScore != 0,isfever);
	}
	
	public void GentleManBouseScore()
	{
		SettingCombo();
		AddScore(BoxingDefine.GENTLEMANA_SCORE,0.0f,false,false);
		// The flag stays set until something assigns GentlemanUIShow.
		m_gentlemanUIShow = true;
	}
	
	public void BalloonScore()
	{
		AddBalloonScore(BoxingDefine.BALLOON_SCORE);
	}
	
	
}
