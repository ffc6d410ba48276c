// Stand-in for the Unity engine: asset placeholders (bundles, resources, textures, materials, sounds) and renderers, particles, cloth, GUILayout. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class AssetBundle : Object
	{
		Dictionary<string, string> entries;     // name -> type name, when the file lists them
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] knownTypes = { "GameObject", "AudioClip", "Texture2D", "TextAsset", "Material" };

		internal AssetBundle() { }

		// Null when the file does not exist. A text file with lines "name=Type" lists what the bundle holds; Type may be an
		// engine component, for a GameObject that holds one.
		public static AssetBundle CreateFromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			AssetBundle b = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
			byte[] data = File.ReadAllBytes(path);
			if (Array.IndexOf(data, (byte)0) < 0)
			{
				foreach (string raw in Encoding.UTF8.GetString(data).Split('\n'))
				{
					string line = raw.Trim().TrimStart('\uFEFF');
					int eq = line.IndexOf('=');
					if (eq <= 0) continue;
					string type = line.Substring(eq + 1).Trim();
					if (Array.IndexOf(knownTypes, type) < 0 && ComponentType(type) == null) continue;
					b.entries ??= new Dictionary<string, string>();
					b.entries[line.Substring(0, eq).Trim()] = type;
				}
			}
			return b;
		}

		public bool Contains(string name) { return entries == null || entries.ContainsKey(name); }

		public Object Load(string name)
		{
			if (!Contains(name)) return null;
			if (loaded.TryGetValue(name, out Object o) && !IsNull(o)) return o;
			string type = entries != null ? entries[name] : "GameObject";
			switch (type)
			{
				case "AudioClip": o = new AudioClip(); break;
				case "Texture2D": o = new Texture2D(); break;
				case "TextAsset": o = new TextAsset(new byte[0]); break;
				case "Material": o = new Material(); break;
				default:
					GameObject g = new GameObject(name, true);
					if (ComponentType(type) != null) g.AddComponent(ComponentType(type));
					o = g;
					break;
			}
			o.name = name;
			loaded[name] = o;
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects) { }

		// A listed type that is an engine component (Animation, ParticleSystem...) is a GameObject holding one.
		static Type ComponentType(string name)
		{
			Type t = typeof(Component).Assembly.GetType("UnityEngine." + name);
			return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }

		// A file under EngineHost.ResourcesPath named path (any extension): a TextAsset, or a blank Texture2D when one is asked for.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string file = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string fn = Path.GetFileName(f);
				if (fn == stem || Path.GetFileNameWithoutExtension(fn) == stem) { file = f; break; }
			}
			if (file == null) return null;
			Type t = systemTypeInstance;
			if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D { name = stem };
			if (t == null || t.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = stem };
			return null;
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public bool isReadyToPlay { get { return true; } }
	}

	public class Texture : Object
	{
		internal Texture() { }
	}

	public class Texture2D : Texture
	{
		int m_width, m_height;

		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_width = width; m_height = height; }

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes { get { return m_bytes; } }
		public string text
		{
			get { string s = Encoding.UTF8.GetString(m_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; }
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		internal Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}

		internal static void Reset() { shaders.Clear(); }
	}

	public class Material : Object
	{
		internal Shader shader;
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Color color
		{
			get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
			set { colors["_Color"] = value; }
		}
		public Texture mainTexture { get; set; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		Material m_material;

		public bool enabled { get; set; } = true;
		public Material material
		{
			get { return m_material ??= new Material { name = (go != null ? go.name : "") + " (Instance)" }; }
		}

		internal override void CloneFixup(Dictionary<Object, Object> map) { m_material = null; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		internal Color startColor = Color.white, endColor = Color.white;
		internal float startWidth = 1f, endWidth = 1f;

		public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		internal override void CloneFixup(Dictionary<Object, Object> map) { base.CloneFixup(map); positions = (Vector3[])positions.Clone(); }
	}

	public class ParticleSystem : Component
	{
		bool m_playing;

		public float startSize { get; set; } = 1f;
		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Clear() { }
	}

	public class Cloth : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class InteractiveCloth : Cloth { }

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	// Immediate-mode GUI is never drawn here.
	public static class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
