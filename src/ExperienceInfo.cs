/*
 * Keeps the table of trial characters, each pairing a character and level with a piece of
 * equipment and its level, and a per-account record of when each character's trial opens again.
 * The table comes from an encrypted XML file read once in the constructor, and the unlock times
 * come from a JSON file named after the logged-in account's UID. GetPlayExperienceCharId lists the
 * trial characters open for a given game. PlayExperience locks a character for
 * iExperienceDelayTime, saves the times, applies the character and equipment, switches the game
 * mode and loads the game scene.
 */
using DaltaRio;
using MiniJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

//---------------------------------------------------------------
//---------------------------------------------------------------
public class ExperienceInfo
{
	/// <summary>
	/// Keys of the JSON written by MakeJson and read back by LoadJson; both sides must use the same
	/// names.
	/// </summary>
	private const string json_charId = "charId";
	private const string json_time = "time";
	private const string json_experienceTimelist = "experienceTimelist";
	
	//-----------------------------------------------------------
	public const string experienceinfo_filename = "Experience.xts";
	//-----------------------------------------------------------
	public const int iExperienceDelayTime = 86400;
	//-----------------------------------------------------------
	private static ExperienceInfo m_instance = null;
	/// <summary>
	/// Both the table and the unlock times are loaded here, and the time file's name uses the
	/// current login UID, so the first access to Instance has to come after AccountManager's
	/// LoginInfo is set.
	/// </summary>
	public ExperienceInfo()
	{
		LoadExperienceInfo();
		LoadExperienceTime();
	}
	public static ExperienceInfo Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ExperienceInfo();
			}
			return m_instance;
		}
	}
	//-----------------------------------------------------------

	public class ExperienceChar
	{
		public int characterId;
		public int characterLevel;
		public int equipmentId;
		public int equipmentLevel;

		public ExperienceChar(int _characterId, int _characterLevel, int _equipmentId, int _equipmentLevel)
		{
			characterId = _characterId;
			characterLevel = _characterLevel;
			equipmentId = _equipmentId;
			equipmentLevel = _equipmentLevel;
		}
	}

	//---------------------------------------------------------------
	List<ExperienceChar> m_listExperienceInfo = new List<ExperienceChar>();
	/// <summary>
	/// Maps character ID to the time, on the Utility.CurrentUtcTime clock, at which that
	/// character's trial opens again; a character with an entry is locked and one without is free.
	/// </summary>
	Dictionary<int, int> m_dictExperienceTime = new Dictionary<int, int>();
	//---------------------------------------------------------------
	private void LoadExperienceInfo()
	{
		// Reads and decrypts Experience.xts, then builds one ExperienceChar from the CharID,
		// CharLevel, EquipID and EquipLevel children of each Experience/Node element; a missing
		// file, a missing child or a non-numeric value throws.
		byte[] readByte = System.IO.File.ReadAllBytes(ExperienceInfoFilePath);
		MemoryStream decryptStream = new MemoryStream(XtsDecrypt.Decrypt(readByte));
		XmlDocument doc = new XmlDocument();
		doc.Load(decryptStream);
		XmlNodeList nodeList = doc.SelectNodes("Experience/Node");
		foreach (XmlNode nodeInfo in nodeList)
		{
			int charId = Convert.ToInt32(nodeInfo.SelectSingleNode("CharID").InnerText);
			int charLevel = Convert.ToInt32(nodeInfo.SelectSingleNode("CharLevel").InnerText);
			int equipId = Convert.ToInt32(nodeInfo.SelectSingleNode("EquipID").InnerText);
			int equipLevel = Convert.ToInt32(nodeInfo.SelectSingleNode("EquipLevel").InnerText);

			m_listExperienceInfo.Add(new ExperienceChar( charId, charLevel, equipId, equipLevel ));
		}
	}

	/// <summary>
	/// A trial character is returned only if all of these hold after expired locks are pruned: it
	/// has no lock, its equipment has an EquipmentInfo whose GameType matches game, and its ID
	/// appears in GetTotalCharacterId. A character listed twice in the table can appear twice in
	/// the result.
	/// </summary>
	public int[] GetPlayExperienceCharId( CommonDefine.Game game )
	{
		//플레이 타임이 끝난 유저는 삭제
		UpdateExperienceTime();

		List<int> playExperienceCharacterList = new List<int>();

		int[] totalCharIds = GameCharacterInfoManager.Instance.GetTotalCharacterId();

		foreach(ExperienceChar characterInfo in m_listExperienceInfo)
		{
			//이미 경함활 시간이 지난 사람은 패스 
			if (IsPlayExperienceChar(characterInfo.characterId) == false)
				continue;

			EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(characterInfo.equipmentId);
			if (equipInfo != null)
			{
				//진행하고 있는 게임일때
				if (game == equipInfo.GameType)
				{
					//보유한 캐릭터일때 
					foreach (int charId in totalCharIds)
					{
						if (charId == characterInfo.characterId)
						{
							playExperienceCharacterList.Add(characterInfo.characterId);
							break;
						}
					}
				}
			}
		}

		return playExperienceCharacterList.ToArray();
	}

	//게임 플레이 
	public void PlayExperience( CommonDefine.Game game, int characterId )
	{
		// An unknown game and character pair does nothing: no time is recorded and the scene
		// doesn't change.
		ExperienceChar exeprienceChar = GetExperienceChar(game, characterId);
		if (exeprienceChar == null)
			return;

		//24시간뒤 Ticket;
		int delayTime = Utility.CurrentUtcTime() + iExperienceDelayTime;
		// The new unlock time replaces any earlier entry; at time T it becomes T + 86400. It is
		// saved before the character, equipment and mode are switched.
		if (m_dictExperienceTime.ContainsKey( characterId ))
		{
			m_dictExperienceTime[characterId] = delayTime;
		}
		else
		{
			m_dictExperienceTime.Add(characterId, delayTime);
		}

		SaveExperienceTime();

		//캐릭터 번호, 레벨 설정 
		GameCharacterManager.Instance.PlayExperienceGame(exeprienceChar.characterId, exeprienceChar.characterLevel);
		EquipmentManager.Instance.PlayExperienceGame(exeprienceChar.equipmentId, exeprienceChar.equipmentLevel);

		//빌드 설정 
		GameData.Instance.ChangeGameMode(GameData.GameMode.Experience);

		//게임으로 
		SceneManager.Instance.ChangeGameSceneAsync();
	}


	public bool IsPlayExperienceChar(int characterId)
	{
		// True means no unlock time is stored; run UpdateExperienceTime first, as
		// GetPlayExperienceCharId does, or an expired lock still counts as locked.
		return (m_dictExperienceTime.ContainsKey(characterId) == false);
	}

	public ExperienceChar GetExperienceChar( CommonDefine.Game game, int characterId )
	{
		foreach (ExperienceChar characterInfo in m_listExperienceInfo)
		{
			EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(characterInfo.equipmentId);
			if (equipInfo != null)
			{
				// The game is matched through the equipment's GameType, not the character's, and
				// the first matching row wins.
				if (game == equipInfo.GameType && characterInfo.characterId == characterId)
				{
					return characterInfo;
				}
			}
		}
		return null;
	}
	private void UpdateExperienceTime()
	{
		int currentTime = Utility.CurrentUtcTime();

		List<int> removeCharacterList = new List<int>();
		foreach (KeyValuePair<int,int> pair in m_dictExperienceTime)
		{
			// Only strictly earlier times are dropped, so an entry equal to the current time stays
			// locked; the keys are collected first because a dictionary can't be changed while it
			// is being enumerated.
			if (pair.Value < currentTime)
			{
				removeCharacterList.Add(pair.Key);
			}
		}

		foreach (int characterId in removeCharacterList)
		{
			m_dictExperienceTime.Remove(characterId);
		}
	}

	/////////////////////////////////////////////////////////////////
	/// 시간 정보 
	private void LoadExperienceTime()
	{
		m_dictExperienceTime.Clear();

		string path = GetExperiencePath();
		if (File.Exists(path))
		{
			byte[] readByte = File.ReadAllBytes(path);
			string json = Utility.ToString(readByte);
			if (string.IsNullOrEmpty(json) == false)
			{
				LoadJson(json);
			}
		}
		UpdateExperienceTime();
	}
	void LoadJson(string json)
	{
		int utcTime = Utility.CurrentUtcTime();

		var dic = (Dictionary<string, object>)Json.Deserialize(json);
		// Entries whose time is already past are skipped, and a charId that appears twice makes
		// Add throw.
		if (dic.ContainsKey(json_experienceTimelist))
		{
			var list = (List<object>)dic[json_experienceTimelist];
			foreach(object listObj in list)
			{
				var itemData = (Dictionary<string, object>)listObj;
				int charId = Convert.ToInt32(itemData[json_charId]);
				int time = Convert.ToInt32(itemData[json_time]);

				if (time > utcTime)
				{
					m_dictExperienceTime.Add(charId, time);
				}
			}
		}
	}

	void SaveExperienceTime()
	{
		// Pruning first keeps expired entries out of the saved file.
		UpdateExperienceTime();

		string savePath = GetExperiencePath();
		byte[] writeByte = Utility.ToByteArray(MakeJson());

		// FileMode.Create replaces any earlier content with the full current list.
		FileStream fs = new FileStream(savePath, FileMode.Create);
		if (fs != null)
		{
			fs.Write(writeByte, 0, writeByte.Length);
			fs.Close();
		}
	}
	string GetExperiencePath()
	{
		//UID 따라서 설정. 계정별로 사용을 했다.
		string fileName = "Experience" + AccountManager.Instance.LoginInfo.UID;
		return System.IO.Path.Combine(CommonDefine.DataPath(), fileName);
	}
	string MakeJson()
	{
		// Produces {"experienceTimelist":[{"charId":id,"time":t},...]}, the shape LoadJson
		// expects.
		var dic = new Dictionary<string, object>();
		var itemDicList = new List<Dictionary<string, object>>();

		foreach( KeyValuePair<int,int> pair in m_dictExperienceTime)
		{
			var itemDic = new Dictionary<string, object>();
			itemDic.Add(json_charId, pair.Key);
			itemDic.Add(json_time, pair.Value );
			itemDicList.Add(itemDic);
		}
		dic.Add(json_experienceTimelist, itemDicList);
		return Json.Serialize(dic);
	}

	string ExperienceInfoFilePath
	{
		get
		{
			return Path.Combine(CommonDefine.DataPath(), experienceinfo_filename);
		}
	}
}
