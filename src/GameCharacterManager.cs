using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's characters, per sport: the ones owned, the one chosen in each sport, the character
/// of the game being played and the trainings in progress.
/// </summary>
public class GameCharacterManager
{
	//종목별 보유 캐릭터 (캐릭터 ID)
	Dictionary<CommonDefine.Game, Dictionary<int, GameCharacter>> m_dictCharacter = new Dictionary<CommonDefine.Game, Dictionary<int, GameCharacter>>();
	//종목별 선택된 캐릭터 ID
	Dictionary<CommonDefine.Game, int> m_dictCurrentCharacterID = new Dictionary<CommonDefine.Game, int>();
	//지금 플레이하는 게임의 캐릭터 (없으면 null)
	GameCharacter m_currentGameCharacter = null;

	TrainingSystem m_trainingSystem = new TrainingSystem();

	static GameCharacterManager m_instance = null;
	public static GameCharacterManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameCharacterManager();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Forgets the owned characters, the choices and the game's character. Trainings are kept;
	/// TrainingSystem.ClearAll clears them.
	/// </summary>
	public void Clear()
	{
		m_dictCharacter.Clear();
		m_dictCurrentCharacterID.Clear();
		m_currentGameCharacter = null;
	}

	/// <summary>
	/// Owning the same id again in a sport replaces it, with the new level.
	/// </summary>
	public void AddCharacter(CommonDefine.Game game, int characterID, int level)
	{
		if (m_dictCharacter.ContainsKey(game) == false)
		{
			m_dictCharacter.Add(game, new Dictionary<int, GameCharacter>());
		}
		m_dictCharacter[game][characterID] = new GameCharacter(characterID, level);
	}

	/// <summary>
	/// Keeps the id as the sport's choice even when it is not owned (yet).
	/// </summary>
	public void ChangeCurrentCharacter(CommonDefine.Game game, int characterID)
	{
		m_dictCurrentCharacterID[game] = characterID;
	}

	/// <summary>
	/// A guest owns no character, so the game is played without one: no bonus, no skills, the
	/// sport's default model.
	/// </summary>
	public void PlayGuestGame()
	{
		m_currentGameCharacter = null;
	}

	public TrainingSystem TrainingSystem
	{
		get { return m_trainingSystem; }
	}

	/// <summary>
	/// The character chosen for this sport; null when none is chosen or it is not owned.
	/// </summary>
	public GameCharacter GetCurrentCharacter(CommonDefine.Game game)
	{
		return GetCharacter(game, GetCurrentCharacterID(game));
	}

	/// <summary>
	/// -1 when no character is chosen for this sport.
	/// </summary>
	public int GetCurrentCharacterID(CommonDefine.Game game)
	{
		int characterID = -1;
		if (m_dictCurrentCharacterID.TryGetValue(game, out characterID))
		{
			return characterID;
		}
		return -1;
	}

	public GameCharacter GetCharacter(CommonDefine.Game game, int characterID)
	{
		Dictionary<int, GameCharacter> dictCharacter = null;
		GameCharacter character = null;
		if (m_dictCharacter.TryGetValue(game, out dictCharacter))
		{
			dictCharacter.TryGetValue(characterID, out character);
		}
		return character;
	}

	/// <summary>
	/// The character of the match being played, fixed by PlayGame when the match starts.
	/// </summary>
	public GameCharacter GetCurrentGameCharacter()
	{
		return m_currentGameCharacter;
	}

	/// <summary>
	/// A copy of the chosen character plays the match, so a level change during it does not touch
	/// the match's bonus.
	/// </summary>
	public void PlayGame(CommonDefine.Game game)
	{
		GameCharacter character = GetCurrentCharacter(game);
		m_currentGameCharacter = (character != null) ? character.Clone() : null;
	}
}
