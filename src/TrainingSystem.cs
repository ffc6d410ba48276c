using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The trainings of one kind of item (GameCharacterManager and EquipmentManager each hold one),
/// keyed by the character or equipment id. An id has at most one training.
/// </summary>
public class TrainingSystem
{
	private Dictionary<int, TrainingInfo> m_dictTrainingInfo = new Dictionary<int, TrainingInfo>();

	public void ClearAll()
	{
		m_dictTrainingInfo.Clear();
	}

	/// <summary>
	/// remainTime is the seconds left, as the server sends it. A second call for the same id
	/// replaces its training.
	/// </summary>
	public void SetTrainingInfo(TrainingInfo.TrainingType trainingType, CommonDefine.Game gameType, int id, int nextLevel, int remainTime)
	{
		m_dictTrainingInfo[id] = new TrainingInfo(trainingType, gameType, id, nextLevel, remainTime);
	}

	/// <summary>
	/// The ids that have a training, finished or not.
	/// </summary>
	public int[] GetTrainingIds()
	{
		return new List<int>(m_dictTrainingInfo.Keys).ToArray();
	}

	/// <summary>
	/// The training of this id, or null when it has none.
	/// </summary>
	public TrainingInfo GetTrainingInfo(int id)
	{
		TrainingInfo trainingInfo;
		m_dictTrainingInfo.TryGetValue(id, out trainingInfo);
		return trainingInfo;
	}

	/// <summary>
	/// True when a training of this sport has ended and waits to be completed.
	/// </summary>
	public bool IsTrainingCompleteGame(CommonDefine.Game game)
	{
		foreach (TrainingInfo info in m_dictTrainingInfo.Values)
		{
			if (info.GameType == game && info.IsComplete)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The training of this id is over (the level-up was made): it is removed.
	/// </summary>
	public void Complete(int id)
	{
		m_dictTrainingInfo.Remove(id);
	}
}
