// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and script attributes. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity also has RequireReceiver, value 0; only DontRequireReceiver is named here, and the
	/// SendMessage calls below pass a bare 0 for it.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class Object
	{
		static int s_nextId;
		internal int id = ++s_nextId;
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o)
		{
			if (o == null) return destroyed;
			return ReferenceEquals(this, o);
		}
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj, true); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component c) go = c.go;
			if (IsNull(go)) return;
			// Unity keeps only root objects and warns for others; this stub marks the root of
			// whatever hierarchy obj sits in, so a call on a child keeps the whole tree.
			go.transform.root.go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindActive(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.FindActive(type)).ToArray(); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		internal Object CloneRaw() { Object o = (Object)MemberwiseClone(); o.id = ++s_nextId; o.destroyed = false; return o; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true, keepOnLoad, prefab;
		internal string m_tag = "Untagged";

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			if (!prefab) Engine.objects.Add(this);
			m_transform = new Transform();
			Engine.Attach(this, m_transform);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag string is accepted here, and FindWithTag below gives null for an unknown tag;
		/// Unity throws in both cases for a tag missing from its tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.go.m_active || t.go.prefab) return false;
				return true;
			}
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			Engine.ChangeActivity(this, () => m_active = value);
		}

		public static GameObject Find(string name) { return Engine.FindGameObject(name); }

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a component type");
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.type != null && GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, c);
			Engine.Created(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (Component c in Engine.Descendants(this, false))
				if (c is T t) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.Descendants(this, includeInactive))
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, 0); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awakened, held;
		internal int fillDepth;

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.m_transform; } }
		public string tag { get { return go?.tag; } }
		public bool CompareTag(string tag) { return go != null && go.tag == tag; }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return go?.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go?.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return go?.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];
		}

		// Engine-internal hooks for built-in components (rigidbody motion, agents, animation).
		internal virtual void EngineUpdate(float dt) { }
		internal virtual void EngineFixedUpdate(float dt) { }
		internal virtual void CloneFixup(Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true, onEnableSent;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (value) Engine.Activate(this);
				else Engine.SendDisable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutineByName(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutineByName(this, methodName, value, true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int waitFrame, eofFrame;
		internal float waitUntil;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
		public WaitForEndOfFrame() { }
	}
}
