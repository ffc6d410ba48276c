using System;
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
	/// Like a new start of the program: the game's singletons and static settings are cleared too.
	/// </summary>
	public static string Start(string scene, bool withServer = false, string data = null)
	{
		foreach (Type t in typeof(Title).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
		Title.isShowAgreement = false;
		Utility.UtcNow = () => DateTime.UtcNow;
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
}
