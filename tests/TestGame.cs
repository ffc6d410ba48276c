using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Http;
using GameServer;
using UnityEngine;

/// <summary>
/// Starts the game as the player does: a fresh engine with the player's scene table, a new data
/// folder and a fixed seed; with a server, WWW goes to the stand-in game server on loopback.
/// </summary>
static class TestGame
{
	static StandInServer s_server;

	public static StandInServer Server
	{
		get
		{
			if (s_server == null) s_server = StandInServer.Start();
			return s_server;
		}
	}

	/// <summary>
	/// The game's static settings (values, strings, delegates) as a start of the program finds them,
	/// read before the first Start.
	/// </summary>
	static readonly List<KeyValuePair<FieldInfo, object>> s_firstStatics = FirstStatics();

	static List<KeyValuePair<FieldInfo, object>> FirstStatics()
	{
		List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(Title).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (!t.ContainsGenericParameters && !f.IsInitOnly && !f.IsLiteral
					&& (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Delegate).IsAssignableFrom(f.FieldType)))
					statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		return statics;
	}

	/// <summary>
	/// Like a new start of the program: the game's singletons are cleared and its static settings
	/// (the terms asked once a run, the menu's review asked once a run, the clock, the plug-ins'
	/// listeners...) are as the program starts with them.
	/// </summary>
	public static string Start(string scene, bool withServer = false, string data = null)
	{
		foreach (Type t in typeof(Title).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
		foreach (KeyValuePair<FieldInfo, object> f in s_firstStatics) f.Key.SetValue(null, f.Value);
		if (withServer)
		{
			Server.State.MinClientVersion = 0;
			Server.State.Maintenance = false;
			Server.State.ResourceVersion = 1;
		}
		data = data ?? Path.Combine(Path.GetTempPath(), "gametest-" + Path.GetRandomFileName());
		EngineHost.Reset(data, 1);
		EngineHost.SceneTable = SceneTable.Build;
		EngineHost.SceneFilled = SceneTable.Filled;
		if (withServer)
			EngineHost.Http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy("http://127.0.0.1:" + Server.Port), UseProxy = true });
		EngineHost.LoadScene(scene);
		return data;
	}

	/// <summary>
	/// From the first scene: the terms accepted, the stand-in Facebook user logged in (a data folder that kept
	/// the Facebook session starts signed in, with neither), a second in the main menu.
	/// </summary>
	public static string LogIn(string data = null)
	{
		data = Start("Initialize", withServer: true, data: data);
		EngineHost.RunFor(5f);
		if (!FB.IsLoggedIn)
		{
			GameObject.Find("btnOk").SendMessage("OnClick");
			EngineHost.Frame();
			GameObject.Find("loginButton").SendMessage("OnClick");
		}
		Xunit.Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		EngineHost.RunFor(1f);
		return data;
	}
}
