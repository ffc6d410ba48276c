// Stand-in for the Unity engine: EngineHost, the host API (not Unity's) through which the player and the tests drive the engine. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class EngineHost
	{
		static HttpClient s_http;

		// Builds the named scene (creates objects, adds components, sets fields); false when there is no such scene.
		public static Func<string, bool> SceneTable;
		// Called once the engine has filled the new scene's unset fields, before any Awake (a scene's objects can start inactive here).
		public static Action<string> SceneFilled;
		// The fixed game step of one frame, in seconds.
		public static float Step = 1f / 30f;
		public static string DataPath { get; private set; } = Path.Combine(Directory.GetCurrentDirectory(), "UnityData");
		public static string ResourcesPath;
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string>();
		public static int ExceptionCount;

		// The client every WWW uses (the default honours HTTP_PROXY); settable for tests.
		public static HttpClient Http
		{
			get { return s_http ??= new HttpClient(); }
			set { s_http = value; }
		}

		// Live objects in creation order, inactive ones included.
		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				foreach (GameObject go in Engine.objects.ToArray())
					if (!go.destroyed) yield return go;
			}
		}

		// Loads a scene at once (at start, before any frame).
		public static void LoadScene(string name) { Engine.LoadSceneNow(name); }

		public static void Frame() { Engine.Frame(); }

		// Runs frames until that much unscaled game time has passed.
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Step - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Frame();
				AwaitHttp();
			}
		}

		// Runs frames until cond holds (true) or maxSeconds of game time have passed (cond's last value).
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds / Step - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (cond()) return true;
				Frame();
				AwaitHttp();
			}
			return cond();
		}

		static void AwaitHttp()
		{
			if (WWW.AnyPending) WWW.WaitAny(10);
		}

		// Destroys every object (no messages), clears all engine state, seeds Random and sets the data folder.
		public static void Reset(string dataPath, int seed)
		{
			Engine.Clear();
			Time.Reset(Step);
			Input.Reset();
			Random.Seed(seed);
			Application.Reset();
			Shader.Reset();
			WWW.Forget();
			QuitRequested = false;
			OpenedUrls.Clear();
			ExceptionCount = 0;
			DataPath = Path.GetFullPath(dataPath);
			Directory.CreateDirectory(DataPath);
			PlayerPrefs.Load();
		}

		// Sends a message to every component of every active object (as the host sends OnApplicationPause).
		public static void Broadcast(string method, object arg) { Engine.Broadcast(method, arg); }

		public static void TouchDown(float x, float y) { Input.Feed(0, x, y); }
		public static void TouchMove(float x, float y) { Input.Feed(1, x, y); }
		public static void TouchUp() { Input.Feed(2, 0f, 0f); }
		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void Tilt(float x, float y, float z) { Input.acceleration = new Vector3(x, y, z); }

		internal static void Write(string message)
		{
			try { Log?.Invoke(message); } catch { }
		}
	}
}
