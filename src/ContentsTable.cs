using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using DaltaRio;

/// <summary>
/// What the character table (CharacterInfo.xts), the equipment table (EquipmentInfo.xts) and the
/// shop table (CashShopInfo.xts) read alike: the file, XtsDecrypt-ciphered XML in the data folder
/// that the resource patch delivers, and the row parts written the same way in them. A row that lacks a required child or holds a
/// non-number throws, like the other data files.
/// </summary>
public static class ContentsTable
{
	/// <summary>
	/// Null, with a log line, when the data folder lacks the file: the table then stays empty.
	/// </summary>
	public static XmlDocument Load(string filename, string owner, string tableName)
	{
		string path = Path.Combine(CommonDefine.DataPath(), filename);
		if (File.Exists(path) == false)
		{
			Debug.Log(owner + ": no " + filename + " in the data folder, the " + tableName + " table is empty");
			return null;
		}

		XmlDocument doc = new XmlDocument();
		doc.Load(new MemoryStream(XtsDecrypt.Decrypt(File.ReadAllBytes(path))));
		return doc;
	}

	public static int GetInt(XmlNode node, string name)
	{
		return Convert.ToInt32(node.SelectSingleNode(name).InnerText);
	}

	public static float GetFloat(XmlNode node, string name)
	{
		return float.Parse(node.SelectSingleNode(name).InnerText, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A child that may be left out: empty then.
	/// </summary>
	public static string GetOptionalText(XmlNode node, string name)
	{
		XmlNode child = node.SelectSingleNode(name);
		return (child != null) ? child.InnerText : string.Empty;
	}

	/// <summary>
	/// A number child that may be left out: defaultValue then.
	/// </summary>
	public static int GetOptionalInt(XmlNode node, string name, int defaultValue)
	{
		XmlNode child = node.SelectSingleNode(name);
		return (child != null) ? Convert.ToInt32(child.InnerText) : defaultValue;
	}

	/// <summary>
	/// A 0/1 child that may be left out: false then.
	/// </summary>
	public static bool GetOptionalFlag(XmlNode node, string name)
	{
		XmlNode child = node.SelectSingleNode(name);
		return (child != null) && Convert.ToInt32(child.InnerText) == 1;
	}

	/// <summary>
	/// The SkillID children of a row (none or several), in order.
	/// </summary>
	public static int[] GetSkillIds(XmlNode node)
	{
		List<int> listSkillId = new List<int>();
		foreach (XmlNode skillNode in node.SelectNodes("SkillID"))
		{
			listSkillId.Add(Convert.ToInt32(skillNode.InnerText));
		}
		return listSkillId.ToArray();
	}

	/// <summary>
	/// The skill rows at path: SkillID, SkillType, SportsType (0: every game), Level, EffectValue (0~1),
	/// a row a level. A skill's first row makes it (create with id, type and game), each row adds
	/// its level's effect.
	/// </summary>
	public static void LoadSkills<T>(XmlDocument doc, string path, Dictionary<int, T> dictSkillInfo, Func<int, int, CommonDefine.Game, T> create, Action<T, int, float> addEffectValue)
	{
		foreach (XmlNode node in doc.SelectNodes(path))
		{
			int skillID = GetInt(node, "SkillID");
			if (dictSkillInfo.ContainsKey(skillID) == false)
			{
				dictSkillInfo.Add(skillID, create(skillID, GetInt(node, "SkillType"), (CommonDefine.Game)GetInt(node, "SportsType")));
			}
			addEffectValue(dictSkillInfo[skillID], GetInt(node, "Level"), GetFloat(node, "EffectValue"));
		}
	}
}
