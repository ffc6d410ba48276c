// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug and the Android Java bridge. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		static float s_timeScale = 1f;

		public static float deltaTime { get; private set; } = 1f / 30f;
		public static float fixedDeltaTime { get; private set; } = 1f / 30f;
		public static float smoothDeltaTime { get; private set; } = 1f / 30f;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value < 0f ? 0f : value; } }

		internal static void Advance(float step)
		{
			// smoothDeltaTime only copies deltaTime, so nothing is smoothed as in Unity, and
			// fixedDeltaTime follows each frame's step, whereas Unity's is a settable fixed
			// interval.
			deltaTime = step * s_timeScale;
			smoothDeltaTime = deltaTime;
			fixedDeltaTime = step;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset(float step)
		{
			s_timeScale = 1f;
			deltaTime = smoothDeltaTime = fixedDeltaTime = step;
			time = 0f;
			realtimeSinceStartup = 0f;
		}
	}

	internal enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		internal Vector2 m_position;
		internal TouchPhase m_phase;

		public Vector2 position { get { return m_position; } }
	}

	// One finger, fed by the host between frames; mouse button 0 mirrors it.
	public static class Input
	{
		enum Kind { Down, Move, Up }
		static readonly Queue<(Kind kind, Vector2 pos)> events = new Queue<(Kind, Vector2)>();
		static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool hasTouch;
		static TouchPhase phase;
		static Vector2 pos;

		public static int touchCount { get { return hasTouch ? 1 : 0; } }
		public static Touch[] touches
		{
			get { return hasTouch ? new[] { new Touch { m_position = pos, m_phase = phase } } : new Touch[0]; }
		}
		public static Vector3 mousePosition { get { return new Vector3(pos.x, pos.y, 0f); } }
		// The device's tilt, set by the host (resting flat: zero).
		public static Vector3 acceleration { get; internal set; }
		public static bool GetMouseButton(int button) { return button == 0 && hasTouch && phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && hasTouch && phase == TouchPhase.Began; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Feed(int kind, float x, float y) { events.Enqueue(((Kind)kind, new Vector2(x, y))); }
		internal static void Press(KeyCode key) { keysQueued.Add(key); }

		internal static void BeginFrame()
		{
			keysDown = new HashSet<KeyCode>(keysQueued);
			keysQueued.Clear();
			if (hasTouch && phase == TouchPhase.Ended) hasTouch = false;
			else if (hasTouch) phase = TouchPhase.Stationary;
			bool moved = false;
			while (events.Count > 0)
			{
				var e = events.Dequeue();
				if (e.kind == Kind.Down && !hasTouch) { hasTouch = true; phase = TouchPhase.Began; pos = e.pos; break; }
				if (e.kind == Kind.Up) { if (hasTouch) { phase = TouchPhase.Ended; break; } continue; }
				if (hasTouch && Vector2.Distance(pos, e.pos) > 0f) moved = true;
				pos = e.pos;
			}
			if (hasTouch && phase == TouchPhase.Stationary && moved) phase = TouchPhase.Moved;
		}

		internal static void Reset()
		{
			events.Clear(); keysQueued.Clear(); keysDown.Clear();
			hasTouch = false; phase = TouchPhase.Began; pos = Vector2.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1280 by 720 at 320 dpi here; Unity reports the device's display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320f; } }
	}

	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static string dataPath { get { return EngineHost.DataPath; } }
		public static string temporaryCachePath
		{
			get { string p = Path.Combine(EngineHost.DataPath, "cache"); Directory.CreateDirectory(p); return p; }
		}
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url)
		{
			// Only logs and records the address; Unity opens it in the device's browser.
			EngineHost.Write("OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		public static void Quit()
		{
			// Only raises a flag for the host; Unity closes the player.
			EngineHost.Write("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		internal static void Reset() { s_loadedLevelName = ""; targetFrameRate = -1; }
	}

	// Kept in PlayerPrefs.json in the data folder; written on every change.
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s = new Store();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		};

		static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			s = new Store();
			try
			{
				if (File.Exists(FilePath)) s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) ?? new Store();
			}
			catch (Exception ex) { EngineHost.Write("PlayerPrefs: cannot read " + FilePath + ": " + ex.Message); }
			s.ints ??= new Dictionary<string, int>();
			s.floats ??= new Dictionary<string, float>();
			s.strings ??= new Dictionary<string, string>();
		}

		static void Write()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s, options));
		}

		static void Forget(string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) { return s.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return s.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Forget(key); s.ints[key] = value; Write(); }
		public static void SetFloat(string key, float value) { Forget(key); s.floats[key] = value; Write(); }
		public static void Save() { Write(); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { EngineHost.Write("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message) { EngineHost.Write("Error: " + (message == null ? "Null" : message.ToString())); }
	}

	// The Android bridge: calls are logged; nothing runs.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		internal AndroidJavaObject(string className, bool _) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			string[] parts = Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString());
			EngineHost.Write("AndroidJava: " + className + "." + methodName + "(" + string.Join(", ", parts) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			// Gives a new logging object named after the field when T can hold one and default(T)
			// otherwise; Unity reads the Java static field.
			if (typeof(T).IsAssignableFrom(typeof(AndroidJavaObject))) return (T)(object)new AndroidJavaObject(className + "." + fieldName, false);
			return default(T);
		}

		/// <summary>
		/// Empty here; Unity releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}
}
