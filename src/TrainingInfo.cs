using UnityEngine;

/// <summary>
/// One character or equipment in training: which item, in which game, the level it reaches when
/// the training ends, and when it ends.
/// </summary>
public class TrainingInfo
{
	public enum TrainingType
	{
		Char = 0,		// 캐릭터 수련
		Equip,			// 장비 수련
	}

	private TrainingType m_trainingType;
	private CommonDefine.Game m_gameType;
	private int m_id;
	private int m_nextLevel;
	// The server sends the seconds left; the end is kept on the realtimeSinceStartup clock, so 600
	// seconds left at time 100 is kept as 700.
	private float m_fCompleteTime;

	public TrainingInfo(TrainingType trainingType, CommonDefine.Game gameType, int id, int nextLevel, int remainTime)
	{
		m_trainingType = trainingType;
		m_gameType = gameType;
		m_id = id;
		m_nextLevel = nextLevel;
		m_fCompleteTime = TimeHelper.realtimeSinceStartup + (float)remainTime;
	}

	public CommonDefine.Game GameType
	{
		get { return m_gameType; }
	}

	/// <summary>
	/// Seconds until the training ends, truncated to whole seconds; negative once it has ended.
	/// </summary>
	public int RemainTime
	{
		get { return (int)(m_fCompleteTime - TimeHelper.realtimeSinceStartup); }
	}

	public bool IsComplete
	{
		get { return m_fCompleteTime <= TimeHelper.realtimeSinceStartup; }
	}

	/// <summary>
	/// The push text that tells the training of this character or equipment has ended.
	/// </summary>
	public string GetCompleteText()
	{
		string key = m_trainingType == TrainingType.Char ? "Push_CharTrainingComplete" : "Push_EquipTrainingComplete";
		return Localization.instance.Get(key, m_id, m_nextLevel);
	}
}
