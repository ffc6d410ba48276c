/*
 * Runs the game without a screen and drives it from standard input. Options come in pairs and set
 * the first scene, the data folder and the random seed. The host is then set up with those values
 * and the scene builders, loads the scene and runs one frame. After that, each input line is one
 * command, until `quit`, the end of input or a quit request from the engine. Commands that act on
 * the game are followed by one more frame, and query commands only print; objects are named by
 * their hierarchy path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads a scene, runs frames at the engine's fixed step and takes typed commands.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "Title";
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		int seed = Environment.TickCount;
		// Only whole pairs are read, so a last option with no value is ignored; an unknown option
		// exits with code 2 before the engine is touched.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = args[i + 1]; break;
				case "--data": data = Path.GetFullPath(args[i + 1]); break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}

		EngineHost.Reset(data, seed);
		EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		EngineHost.SceneTable = SceneTable.Build;
		EngineHost.SceneFilled = SceneTable.Filled;
		EngineHost.LoadScene(scene);
		// This frame runs the loaded scene once before the first command is read.
		EngineHost.Frame();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim())) break;
		}
		return 0;
	}

	/// <summary>
	/// The commands that take arguments, as their usage shows them.
	/// </summary>
	static readonly Dictionary<string, string> s_usage = new Dictionary<string, string>
	{
		{ "click", "click NAME" }, { "type", "type NAME TEXT" }, { "touch", "touch X Y" }, { "drag", "drag X Y" },
		{ "tilt", "tilt X" }, { "wait", "wait SECONDS" },
	};

	/// <summary>
	/// Runs one command; false ends the program.
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string usage;
		// The usage string's word count is the least number of words allowed: "type NAME TEXT" has
		// 3, so "type box" prints the usage, and commands missing from the table skip this check.
		if (s_usage.TryGetValue(words[0], out usage) && words.Length < usage.Split(' ').Length)
		{
			Console.WriteLine("usage: " + usage);
			return true;
		}
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				EngineHost.RunFor(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "scene":
				Console.WriteLine("scene: " + Application.loadedLevelName);
				return true;
			case "objects":
				foreach (GameObject go in EngineHost.AllObjects.Where(o => o.activeInHierarchy))
				{
					Vector3 p = go.transform.position;
					Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}, {3:0.00})", PathOf(go), p.x, p.y, p.z));
				}
				return true;
			case "labels":
				foreach (GameObject go in EngineHost.AllObjects.Where(o => o.activeInHierarchy))
				{
					UILabel label = go.GetComponent<UILabel>();
					if (label != null) Console.WriteLine(PathOf(go) + ": " + label.text);
				}
				return true;
			case "click":
			{
				// The name is the whole rest of the line, so it may contain spaces, as in "click
				// Panel/btn ok".
				GameObject target = Active(line.Substring(line.IndexOf(' ') + 1).Trim());
				if (target == null) return true;
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			}
			case "type":
			{
				// "type NAME TEXT": TEXT is the rest of the line, put into the active UIInput NAME.
				GameObject target = Active(words[1]);
				if (target == null) return true;
				UIInput input = target.GetComponent<UIInput>();
				if (input == null) { Console.WriteLine(words[1] + " is no UIInput"); return true; }
				// The search for the name starts at the first space so it cannot match inside the
				// command word, and TEXT is everything after it: "type box  hi there" gives "hi
				// there".
				input.text = line.Substring(line.IndexOf(words[1], line.IndexOf(' ')) + words[1].Length).Trim();
				break;
			}
			case "touch":
				EngineHost.TouchDown(Float(words[1]), Float(words[2]));
				break;
			case "drag":
				EngineHost.TouchMove(Float(words[1]), Float(words[2]));
				break;
			case "release":
				EngineHost.TouchUp();
				break;
			case "tilt":
				EngineHost.Tilt(Float(words[1]), 0f, 0f);
				break;
			case "key":
				if (words.Length < 2 || words[1] != "back") { Console.WriteLine("keys: back"); return true; }
				EngineHost.PressKey(KeyCode.Escape);
				break;
			case "pause":
			case "resume":
				// "resume MINUTES": the player comes back that many minutes later on the game's clock.
				if (words[0] == "resume" && words.Length > 1)
				{
					// The current clock is captured before it is replaced, so shifts add up:
					// "resume 30" then "resume 15" puts the clock 45 minutes ahead.
					Func<DateTime> clock = Utility.UtcNow;
					TimeSpan away = TimeSpan.FromMinutes(Float(words[1]));
					Utility.UtcNow = () => clock() + away;
				}
				// The value sent is true for `pause` and false for `resume`.
				EngineHost.Broadcast("OnApplicationPause", words[0] == "pause");
				break;
			default:
				Console.WriteLine("commands: click NAME, type NAME TEXT, touch X Y, drag X Y, release, tilt X, key back, wait SECONDS, labels, objects, scene, pause, resume [MINUTES], quit");
				return true;
		}
		// Only commands that leave the switch by break reach this frame.
		EngineHost.Frame();
		return true;
	}

	/// <summary>
	/// The active object NAME, or the one whose path ends in NAME; null (and said) when there is none.
	/// </summary>
	static GameObject Active(string name)
	{
		// The first active match in AllObjects order wins, by bare name, full path or a path
		// ending in "/" plus the name.
		GameObject target = EngineHost.AllObjects.FirstOrDefault(o => o.activeInHierarchy && (o.name == name || PathOf(o) == name || PathOf(o).EndsWith("/" + name)));
		if (target == null) Console.WriteLine("no active object " + name);
		return target;
	}

	static float Float(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		// Walks up the parents, putting each name in front, so a Button under Panel gives
		// "Panel/Button".
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
