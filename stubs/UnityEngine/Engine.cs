// Stand-in for the Unity engine: the engine core (lifecycle messages, coroutines, invokes, destroy, instantiate, scene loading). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Simulates the engine loop over lists of live objects and components. Script messages are
	/// found by reflection on script classes only and invoked through Call, which reports a thrown
	/// exception and returns null instead of rethrowing. Components created while a scene is built
	/// are held in pending, and they get Awake and OnEnable only after the whole scene exists and
	/// its unset fields are filled. Frame advances time, then sends Start, the fixed step, Update,
	/// coroutines, invokes, built-in updates, LateUpdate and end-of-frame coroutines. After that it
	/// processes queued destroys and any pending scene load.
	/// </summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Component> pending = new List<Component>();
		internal static string pendingLevel;
		internal static bool building;
		static int fillDepth;
		internal static int frame;
		static bool inEndOfFrame;
		static readonly Assembly engineAsm = typeof(Engine).Assembly;
		const int MaxFillDepth = 4;

		sealed class InvokeEntry { public MonoBehaviour mb; public string name; public float due; public bool done; }

		// ---- reset ----

		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); pending.Clear();
			pendingLevel = null; building = false; fillDepth = 0; frame = 0; inEndOfFrame = false;
			Contacts.Reset();
			Input.acceleration = Vector3.zero;
		}

		// ---- messages ----

		enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, Count }
		static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// All methods of that name declared in the script's own class chain (not the engine's classes), most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != engineAsm; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			methodCache[(type, name)] = found;
			return found;
		}

		static MethodInfo Pick(Type type, string name, bool hasArg, object arg)
		{
			MethodInfo noArg = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (noArg == null) noArg = m; }
				else if (hasArg && ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg)) return m;
				}
			}
			return noArg;
		}

		static MethodInfo[] MessageTable(Type type)
		{
			if (msgCache.TryGetValue(type, out MethodInfo[] table)) return table;
			table = new MethodInfo[(int)Msg.Count];
			for (int i = 0; i < table.Length; i++) table[i] = Pick(type, ((Msg)i).ToString(), false, null);
			msgCache[type] = table;
			return table;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception ex) { Report(ex); return null; }
		}

		internal static void Report(Exception ex)
		{
			if (ex is TargetInvocationException tie && tie.InnerException != null) ex = tie.InnerException;
			EngineHost.ExceptionCount++;
			string frameLine = null;
			if (ex.StackTrace != null)
				foreach (string line in ex.StackTrace.Split('\n'))
					if (line.Trim().Length > 0) { frameLine = line.TrimEnd('\r'); break; }
			EngineHost.Write("Exception: " + ex.GetType().FullName + ": " + ex.Message + (frameLine != null ? "\n" + frameLine : ""));
		}

		static void Send(MonoBehaviour mb, Msg msg)
		{
			MethodInfo m = MessageTable(mb.GetType())[(int)msg];
			if (m == null) return;
			object r = Call(m, mb, null);
			if (r is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			bool received = false;
			object[] args = hasArg ? new object[] { arg } : null;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = Pick(c.GetType(), name, hasArg, arg);
				if (m == null) continue;
				received = true;
				object r = Call(m, c, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			if (!received && options != SendMessageOptions.DontRequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(string name, object arg)
		{
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !c.awakened || c.held || !c.go.activeInHierarchy) continue;
				MethodInfo m = Pick(c.GetType(), name, true, arg);
				if (m != null) Call(m, c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
		}

		// ---- creation, activation ----

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (!go.prefab) components.Add(c);
		}

		internal static void Created(Component c)
		{
			if (c.go.prefab) return;
			if (building) { c.held = true; c.fillDepth = fillDepth; pending.Add(c); return; }
			Activate(c);
		}

		internal static void Activate(Component c)
		{
			if (c.destroyed || c.held || c.go == null || !c.go.activeInHierarchy) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.awakened)
			{
				c.awakened = true;
				if (mb != null) Send(mb, Msg.Awake);
				if (c.destroyed || !c.go.activeInHierarchy) return;
			}
			if (c is Behaviour b && b.m_enabled && !b.onEnableSent)
			{
				b.onEnableSent = true;
				if (mb != null) Send(mb, Msg.OnEnable);
			}
		}

		internal static void SendDisable(Behaviour b)
		{
			if (!b.onEnableSent) return;
			b.onEnableSent = false;
			if (b is MonoBehaviour mb) Send(mb, Msg.OnDisable);
		}

		static void Deactivate(Component c)
		{
			if (c is Behaviour b) SendDisable(b);
			if (c is MonoBehaviour mb) StopAll(mb);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(root.m_transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.go.destroyed) continue;
				list.Add(t.go);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		// Runs a change that may alter activeInHierarchy below go, then sends Awake/OnEnable or OnDisable where it changed.
		internal static void ChangeActivity(GameObject go, Action change)
		{
			if (go == null || go.prefab || go.destroyed) { change(); return; }
			List<GameObject> list = Subtree(go);
			bool[] before = new bool[list.Count];
			for (int i = 0; i < list.Count; i++) before[i] = list[i].activeInHierarchy;
			change();
			for (int i = 0; i < list.Count; i++)
			{
				GameObject g = list[i];
				bool after = !g.destroyed && g.activeInHierarchy;
				if (after == before[i]) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (after && !g.activeInHierarchy) break;
					if (after) Activate(c); else Deactivate(c);
				}
			}
		}

		internal static IEnumerable<Component> Descendants(GameObject go, bool includeInactive)
		{
			foreach (GameObject g in Subtree(go))
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed) yield return c;
			}
		}

		internal static IEnumerable<Object> FindActive(Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.activeInHierarchy) yield return go;
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
				foreach (Component c in components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy) yield return c;
		}

		internal static GameObject FindGameObject(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool rooted = path[0] == '/';
			string[] parts = path.Trim('/').Split('/');
			string rest = parts.Length > 1 ? string.Join("/", parts, 1, parts.Length - 1) : null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.name != parts[0]) continue;
				if (rooted && go.m_transform.m_parent != null) continue;
				Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = mb };
			if (routine == null) { co.done = true; return co; }
			if (Object.IsNull(mb) || mb.go == null || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (mb?.name ?? "null") + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = Pick(mb.GetType(), name, hasArg, arg);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return new Coroutine { owner = mb, done = true };
			}
			object r = Call(m, mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			if (r is IEnumerator e) return StartCoroutine(mb, e);
			return new Coroutine { owner = mb, done = true };
		}

		static void Step(Coroutine co)
		{
			StepOnce(co);
			if (!co.done) return;
			// Those waiting on it resume at once, as a parent does when its child coroutine ends.
			foreach (Coroutine w in coroutines.ToArray())
				if (!w.done && ReferenceEquals(w.wait, co) && !Object.IsNull(w.owner) && w.owner.go.activeInHierarchy) Step(w);
		}

		static void StepOnce(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); co.done = true; return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine other && (other.done || other == co)) continue;
				co.wait = y;
				co.waitFrame = frame;
				co.eofFrame = inEndOfFrame ? frame + 1 : frame;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame && frame >= co.eofFrame;
			if (endOfFrame) return false;
			if (w is Coroutine other) return other.done;
			if (frame <= co.waitFrame) return false;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= co.waitUntil;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (Object.IsNull(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			inEndOfFrame = false;
		}

		static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
			foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.mb, mb)) e.done = true;
		}

		// ---- invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
		{
			invokes.Add(new InvokeEntry { mb = mb, name = name, due = Time.time + delay });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.done) continue;
				if (Object.IsNull(e.mb)) { e.done = true; continue; }
				if (Time.time + 1e-4f < e.due) continue;
				e.done = true;
				MethodInfo m = Pick(e.mb.GetType(), e.name, false, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
				else Call(m, e.mb, null);
			}
			invokes.RemoveAll(x => x.done);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o, bool messages)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject go) DestroyGameObject(go, messages);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c) DestroyComponent(c, messages);
			else o.destroyed = true;
		}

		static void DestroyGameObject(GameObject go, bool messages)
		{
			List<GameObject> all = Subtree(go);
			if (messages)
			{
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (!c.destroyed) Deactivate(c);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (!c.destroyed && c.awakened && c is MonoBehaviour mb) Send(mb, Msg.OnDestroy);
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopAll(mb); }
				g.destroyed = true;
			}
			Transform p = go.m_transform.m_parent;
			if (p != null) p.children.Remove(go.m_transform);
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (messages)
			{
				Deactivate(c);
				if (c.awakened && c is MonoBehaviour mb) Send(mb, Msg.OnDestroy);
			}
			c.destroyed = true;
			if (c is MonoBehaviour m2) StopAll(m2);
			c.go?.components.Remove(c);
		}

		static void ProcessDestroyQueue()
		{
			for (int pass = 0; pass < 8 && destroyQueue.Count > 0; pass++)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o, true);
			}
			Cleanup();
		}

		static void Cleanup()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return CloneHierarchy(g, null);
			if (original is Component c && c.go != null)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				CloneHierarchy(c.go, map);
				return map[c];
			}
			Object o = original.CloneRaw();
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			map ??= new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> olds = Subtree(src);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			foreach (GameObject og in olds)
			{
				GameObject ng = new GameObject(og.name, false);
				ng.m_active = og.m_active; ng.m_tag = og.m_tag; ng.layer = og.layer;
				Transform ot = og.m_transform, nt = ng.m_transform;
				nt.m_pos = ot.m_pos; nt.m_rot = ot.m_rot; nt.m_scale = ot.m_scale;
				map[og] = ng; map[ot] = nt;
				if (og != src)
				{
					nt.m_parent = (Transform)map[ot.m_parent];
					nt.m_parent.children.Add(nt);
				}
			}
			foreach (GameObject og in olds)
			{
				GameObject ng = (GameObject)map[og];
				foreach (Component oc in og.components.ToArray())
				{
					if (oc is Transform || oc.destroyed) continue;
					Component nc = (Component)oc.CloneRaw();
					nc.go = null; nc.awakened = false; nc.held = false; nc.fillDepth = 0;
					if (nc is Behaviour b) b.onEnableSent = false;
					if (nc is MonoBehaviour mb) mb.started = false;
					Attach(ng, nc);
					map[oc] = nc;
					pairs.Add((oc, nc));
				}
			}
			foreach ((Component oc, Component nc) in pairs)
			{
				nc.CloneFixup(map);
				for (Type t = nc.GetType(); t != null && t.Assembly != engineAsm; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly) continue;
						object v = f.GetValue(nc);
						object r = Remap(v, map, IsSerialized(f));
						if (!ReferenceEquals(v, r)) f.SetValue(nc, r);
					}
			}
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			foreach ((Component _, Component nc) in pairs) Created(nc);
			return root;
		}

		static object Remap(object v, Dictionary<Object, Object> map, bool copyCollections)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : v;
			if (v is Array a && a.Rank == 1)
			{
				Type et = a.GetType().GetElementType();
				bool refs = typeof(Object).IsAssignableFrom(et) || et == typeof(object);
				if (!copyCollections && !refs) return v;
				bool changed = copyCollections;
				Array copy = (Array)a.Clone();
				if (refs)
					for (int i = 0; i < copy.Length; i++)
					{
						object e = copy.GetValue(i), re = Remap(e, map, false);
						if (!ReferenceEquals(e, re)) { copy.SetValue(re, i); changed = true; }
					}
				return changed ? copy : v;
			}
			if (copyCollections && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) list.Add(Remap(e, map, false));
				return list;
			}
			return v;
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		// ---- scenes ----

		internal static void LoadSceneNow(string name)
		{
			if (building) { Debug.LogError("LoadLevel while a scene is being built: " + name); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.m_transform.m_parent == null && !go.keepOnLoad) DestroyGameObject(go, true);
			Cleanup();
			Application.s_loadedLevelName = name;
			Physics.gravity = Physics.DefaultGravity;
			building = true; fillDepth = 0; pending.Clear();
			bool ok = false;
			// Scene content comes from EngineHost.SceneTable. For a name it does not know, the
			// stub only writes a message and goes on with the old root objects already destroyed,
			// whereas Unity refuses to load an unknown level.
			try { ok = EngineHost.SceneTable != null && EngineHost.SceneTable(name); }
			catch (Exception ex) { Report(ex); ok = true; }
			if (!ok) EngineHost.Write("Scene not found: " + name);
			for (int i = 0; i < pending.Count; i++) Fill(pending[i]);
			if (EngineHost.SceneFilled != null) EngineHost.SceneFilled(name);
			building = false; fillDepth = 0;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list) c.held = false;
			foreach (Component c in list) Activate(c);
		}

		// Fills the unset inspector fields of a scene component with new objects named after the fields.
		static void Fill(Component c)
		{
			if (c.destroyed || c.fillDepth >= MaxFillDepth) return;
			for (Type t = c.GetType(); t != null && t.Assembly != engineAsm; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
					if (f.GetValue(c) != null) continue;
					fillDepth = c.fillDepth + 1;
					object v;
					try { v = MakeFieldValue(c, f.FieldType, f.Name); }
					catch (Exception ex) { Report(ex); v = null; }
					if (v != null) f.SetValue(c, v);
				}
		}

		/// <summary>
		/// Unity leaves an unassigned GameObject or component field null. Here a new child
		/// GameObject named after the field is made under the owner, with the field's component
		/// added to it. These new components are held and filled in turn, up to MaxFillDepth levels
		/// deep. Arrays, lists and strings come back empty, as Unity's serializer also gives them.
		/// </summary>
		static object MakeFieldValue(Component owner, Type ft, string name)
		{
			if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
			{
				if (ft.IsAbstract) return null;
				GameObject g = new GameObject(name);
				g.m_transform.SetParent(owner.transform, false);
				if (ft == typeof(GameObject)) return g;
				if (ft == typeof(Transform)) return g.m_transform;
				return g.AddComponent(ft);
			}
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (ft == typeof(string)) return "";
			if (typeof(Object).IsAssignableFrom(ft)) return null;	// assets (clips, textures, materials) stay unset
			if (ft.IsClass && !ft.IsAbstract && !ft.IsGenericTypeDefinition && ft.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System") && ft.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(ft);
			return null;
		}

		// ---- the frame ----

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awakened && !mb.held && mb.m_enabled && mb.go.activeInHierarchy;
		}

		internal static void Frame()
		{
			frame++;
			Time.Advance(EngineHost.Step);
			Input.BeginFrame();

			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.started && Runs(mb)) { mb.started = true; Send(mb, Msg.Start); }

			// One fixed step runs per frame, before Update, and only while timeScale is above
			// zero. Unity instead runs as many FixedUpdate calls as fit its fixed timestep, which
			// can be zero or several in a frame.
			if (Time.timeScale > 0f)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour mb) { if (mb.started && Runs(mb)) Send(mb, Msg.FixedUpdate); }
					else if (!c.destroyed && c.go.activeInHierarchy) BuiltIn(c, true);
				}
				Contacts.Step();
			}

			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) Send(mb, Msg.Update);

			RunCoroutines(false);
			RunInvokes();

			foreach (Component c in components.ToArray())
				if (!(c is MonoBehaviour) && !c.destroyed && c.go.activeInHierarchy) BuiltIn(c, false);

			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) Send(mb, Msg.LateUpdate);

			RunCoroutines(true);
			ProcessDestroyQueue();

			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadSceneNow(level);
			}
		}

		static void BuiltIn(Component c, bool fixedStep)
		{
			try
			{
				if (fixedStep) c.EngineFixedUpdate(Time.deltaTime);
				else c.EngineUpdate(Time.deltaTime);
			}
			catch (Exception ex) { Report(ex); }
		}
	}
}
