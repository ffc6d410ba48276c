using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's equipment, per sport: the pieces owned, the one chosen in each sport, the
/// equipment of the game being played and the trainings in progress.
/// </summary>
public class EquipmentManager
{
	//종목별 보유 장비 (장비 ID)
	Dictionary<CommonDefine.Game, Dictionary<int, Equipment>> m_dictEquipment = new Dictionary<CommonDefine.Game, Dictionary<int, Equipment>>();
	//종목별 선택된 장비 ID
	Dictionary<CommonDefine.Game, int> m_dictCurrentEquipmentID = new Dictionary<CommonDefine.Game, int>();
	//지금 플레이하는 게임의 장비 (없으면 null)
	Equipment m_currentGameEquipment = null;

	TrainingSystem m_trainingSystem = new TrainingSystem();

	static EquipmentManager m_instance = null;
	public static EquipmentManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new EquipmentManager();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Forgets the owned equipment, the choices and the game's equipment. Trainings are kept;
	/// TrainingSystem.ClearAll clears them.
	/// </summary>
	public void Clear()
	{
		m_dictEquipment.Clear();
		m_dictCurrentEquipmentID.Clear();
		m_currentGameEquipment = null;
	}

	/// <summary>
	/// Owning the same id again in a sport replaces it, with the new level and durability.
	/// </summary>
	public void AddEquipment(CommonDefine.Game game, int equipmentID, int level, int durability)
	{
		if (m_dictEquipment.ContainsKey(game) == false)
		{
			m_dictEquipment.Add(game, new Dictionary<int, Equipment>());
		}
		m_dictEquipment[game][equipmentID] = new Equipment(equipmentID, level, durability);
	}

	/// <summary>
	/// Keeps the id as the sport's choice even when it is not owned (yet).
	/// </summary>
	public void ChangeCurrentEquipment(CommonDefine.Game game, int equipmentID)
	{
		m_dictCurrentEquipmentID[game] = equipmentID;
	}

	/// <summary>
	/// A guest owns no equipment, so the game is played without any: no bonus, no skills, the
	/// sport's default model.
	/// </summary>
	public void PlayGuestGame()
	{
		m_currentGameEquipment = null;
	}

	public TrainingSystem TrainingSystem
	{
		get { return m_trainingSystem; }
	}

	/// <summary>
	/// The equipment chosen for this sport; null when none is chosen or it is not owned.
	/// </summary>
	public Equipment GetCurrentEquipment(CommonDefine.Game game)
	{
		Dictionary<int, Equipment> dictEquipment = null;
		Equipment equipment = null;
		if (m_dictEquipment.TryGetValue(game, out dictEquipment))
		{
			dictEquipment.TryGetValue(GetCurrentEquipmentID(game), out equipment);
		}
		return equipment;
	}

	/// <summary>
	/// -1 when no equipment is chosen for this sport.
	/// </summary>
	public int GetCurrentEquipmentID(CommonDefine.Game game)
	{
		int equipmentID = -1;
		if (m_dictCurrentEquipmentID.TryGetValue(game, out equipmentID))
		{
			return equipmentID;
		}
		return -1;
	}

	/// <summary>
	/// The equipment of the match being played, fixed by PlayGame when the match starts. It is the
	/// owned equipment itself, so the durability the server sends lands on it.
	/// </summary>
	public Equipment GetCurrentGameEquipment()
	{
		return m_currentGameEquipment;
	}

	public void PlayGame(CommonDefine.Game game)
	{
		m_currentGameEquipment = GetCurrentEquipment(game);
	}
}
