// Stand-in for the Unity engine (UnityEngine): the player loop (lifecycle messages, Invoke, coroutines, 2D triggers,
// destroys, scene loads) and EngineHost, the host's side (register scenes, run frames, feed input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Invocation
		{
			public MonoBehaviour behaviour;
			public string method;
			public float due;
		}

		const float Epsilon = 1e-5f;

		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<GameObject> s_Objects = new List<GameObject>();
		static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<Invocation> s_Invokes = new List<Invocation>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static HashSet<long> s_Touching = new HashSet<long>();
		static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool s_Building, s_InFrame, s_InEndOfFrame;
		static string s_PendingLevel;
		static int s_Frame;

		// ---- host API ----

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		public static void Frame(float deltaTime)
		{
			s_InFrame = true;
			try
			{
				// The host's step is taken as given and scaled by timeScale with no upper limit;
				// Unity caps deltaTime at Time.maximumDeltaTime, so a host step of 1 second stays
				// 1 second here.
				Time.deltaTime = deltaTime * Time.timeScale;
				Input.BeginFrame();

				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (!b.m_Awoken && b.m_GameObject.activeInHierarchy) Refresh(b);
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (IsRunnable(b) && !b.m_Started)
					{
						b.m_Started = true;
						CallMessage(b, "Start");
					}
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (IsRunnable(b) && b.m_Started) CallMessage(b, "Update");
				RunInvokes();
				RunCoroutines(false);
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (IsRunnable(b) && b.m_Started) CallMessage(b, "LateUpdate");
				// Trigger messages are sent here, once per frame after LateUpdate; Unity sends
				// them from its physics step, which runs on the fixed timestep before Update, and
				// this loop calls no FixedUpdate at all.
				CheckTriggers();
				s_InEndOfFrame = true;
				RunCoroutines(true);
				s_InEndOfFrame = false;
				RunDestroys();
				if (s_PendingLevel != null)
				{
					string level = s_PendingLevel;
					s_PendingLevel = null;
					DoLoadLevel(level);
				}
				Input.EndFrame();
				// Time.time grows only after the frame's scripts, invokes and coroutines have run,
				// so inside a frame it lacks that frame's own deltaTime, which Unity's Time.time
				// already includes: with steps of 0.1, the second Frame call sees 0.1 here.
				Time.time += Time.deltaTime;
				s_Frame++;
			}
			finally
			{
				s_InFrame = false;
				s_InEndOfFrame = false;
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null) DestroyNow(go);
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Touching.Clear();
			s_PendingLevel = null;
			s_Building = false;
			s_Frame = 0;
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			PlayerPrefs.Unload();
			Random.Reseed();
		}

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Prefab = true;
			return go;
		}

		public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

		public static void Click(Vector3 position)
		{
			Input.s_PendingClick = true;
			Input.s_PendingMouse = position;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Awoken && b.m_GameObject.activeInHierarchy) CallMessage(b, "OnApplicationPause", paused);
		}

		public static T[] FindAll<T>(bool includeInactive) where T : Object
		{
			return FindLive(typeof(T), includeInactive).ConvertAll(o => (T)o).ToArray();
		}

		// ---- objects ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour b) { s_Behaviours.Add(b); }

		internal static List<Object> FindLive(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || go.IsPrefab) continue;
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		static bool IsRunnable(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && b.m_Awoken && b.m_GameObject.activeInHierarchy;
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's activation and `enabled`.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_Destroyed || (object)b.m_GameObject == null) return;
			if (!b.m_GameObject.activeInHierarchy)
			{
				StopCoroutines(b);
				if (b.m_OnEnableCalled)
				{
					b.m_OnEnableCalled = false;
					CallMessage(b, "OnDisable");
				}
				return;
			}
			if (!b.m_Awoken)
			{
				if (s_Building) return;
				b.m_Awoken = true;
				CallMessage(b, "Awake");
				if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
			}
			if (b.m_Enabled && !b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = true;
				CallMessage(b, "OnEnable");
			}
			else if (!b.m_Enabled && b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				CallMessage(b, "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go, list);
			foreach (MonoBehaviour b in list) Refresh(b);
		}

		static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_Components)
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform ch in go.transform.m_Children) CollectBehaviours(ch.m_GameObject, list);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool setPosition, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).m_GameObject;
			if ((object)src == null)
			{
				Object copy = original.ShallowCopy();
				copy.m_InstanceId = Object.NewId();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, map, pairs);
			root.m_Name = src.m_Name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			if (setPosition)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.m_Name);
			if (src.transform is RectTransform) g.ReplaceTransform(new RectTransform());
			g.transform.CopyValues(src.transform);
			g.m_ActiveSelf = src.m_ActiveSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.m_GameObject = g;
				g.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
				if (n is MonoBehaviour) RegisterBehaviour((MonoBehaviour)n);
			}
			foreach (Transform ch in src.transform.m_Children)
			{
				GameObject cg = CloneTree(ch.m_GameObject, map, pairs);
				cg.transform.m_Parent = g.transform;
				g.transform.m_Children.Add(cg.transform);
			}
			return g;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			// Every instance field down to the base classes is copied, private and non-serialized
			// ones too; Unity's Instantiate copies only serialized fields and leaves the others at
			// their declared defaults.
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
			Object o = dst as Object;
			if ((object)o != null)
			{
				o.m_InstanceId = Object.NewId();
				o.m_Destroyed = false;
			}
			MonoBehaviour b = dst as MonoBehaviour;
			if ((object)b != null) b.m_Awoken = b.m_Started = b.m_OnEnableCalled = false;
		}

		// References into the original's tree go to the clone's counterparts; arrays, lists and
		// [Serializable] plain classes are copied (element-wise remapped); anything else is shared.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object r;
			if (map.TryGetValue(v, out r)) return r;
			if (v is Object || v is string || v is Delegate) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				map[v] = n;
				if (a.Rank == 1)
					for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			// Any other reference value, such as a Dictionary or HashSet, ends up shared by the
			// original and the clone; Unity does not copy such a field, so each clone would get
			// its own from its initializer, or null.
			return v;
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(d => d.Value <= Time.time + Epsilon);
			s_Destroys.RemoveAll(d => d.Value <= Time.time + Epsilon);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour) DestroyCallbacks((MonoBehaviour)c);
				if ((object)go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
					{
						c.m_Destroyed = true;
						if (c is MonoBehaviour) Forget((MonoBehaviour)c);
					}
				}
				s_Objects.RemoveAll(g => g.m_Destroyed);
				return;
			}
			Component comp = obj as Component;
			if ((object)comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null) DestroyCallbacks(mb);
				comp.m_GameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
				if ((object)mb != null) Forget(mb);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform ch in go.transform.m_Children) CollectTree(ch.m_GameObject, list);
		}

		static void DestroyCallbacks(MonoBehaviour b)
		{
			if (b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				CallMessage(b, "OnDisable");
			}
			if (b.m_Awoken) CallMessage(b, "OnDestroy");
		}

		static void Forget(MonoBehaviour b)
		{
			s_Behaviours.Remove(b);
			s_Invokes.RemoveAll(i => (object)i.behaviour == b);
			StopCoroutines(b);
		}

		// ---- scenes ----

		internal static void LoadLevel(string name)
		{
			if (!s_Scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered."); return; }
			if (s_InFrame) s_PendingLevel = name;
			else DoLoadLevel(name);
		}

		static void DoLoadLevel(string name)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Prefab) DestroyNow(go);
			s_Building = true;
			try { s_Scenes[name](); }
			finally { s_Building = false; }
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) Refresh(b);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
			s_Methods[key] = m;
			return m;
		}

		static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// A lifecycle message: called if the behaviour's class has it; an IEnumerator result runs as a coroutine.
		internal static void CallMessage(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return;
			IEnumerator e = Call(b, m, args) as IEnumerator;
			if (e != null) StartCoroutine(b, e);
		}

		// Invoke / StartCoroutine(string): the method must exist.
		internal static object CallMethod(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) { Debug.LogError("Trying to call method: " + b.GetType().Name + "." + name + " couldn't be called."); return null; }
			return Call(b, m, args);
		}

		internal static bool SendTo(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = value != null ? FindMethod(b.GetType(), name, 1) : null;
			if (m != null) { Call(b, m, new object[] { value }); return true; }
			m = FindMethod(b.GetType(), name, 0);
			if (m == null) return false;
			Call(b, m, new object[0]);
			return true;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string method, float time)
		{
			s_Invokes.Add(new Invocation { behaviour = b, method = method, due = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			s_Invokes.RemoveAll(i => (object)i.behaviour == b && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
				if (inv.due <= Time.time + Epsilon && s_Invokes.Remove(inv))
					CallMethod(inv.behaviour, inv.method);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = b;
			if (routine == null) { co.m_Done = true; return co; }
			if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
				Coroutine other = cur as Coroutine;
				if ((object)other != null && other.m_Done) continue;
				co.m_Wait = cur;
				bool sameFrame = (object)other != null || (cur is WaitForEndOfFrame && !s_InEndOfFrame) || !s_InFrame;
				co.m_ReadyFrame = sameFrame ? s_Frame : s_Frame + 1;
				if (cur is WaitForSeconds) co.m_WaitUntil = Time.time + ((WaitForSeconds)cur).m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			foreach (Coroutine w in s_Coroutines.ToArray())
				if (!w.m_Done && (object)w.m_Wait == co)
				{
					w.m_Wait = null;
					Step(w);
				}
		}

		static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if ((object)co.m_Owner == b)
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
					continue;
				}
				if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (s_Frame < co.m_ReadyFrame) continue;
				if (co.m_Wait is WaitForSeconds && Time.time + Epsilon < co.m_WaitUntil) continue;
				if (co.m_Wait is Coroutine && !((Coroutine)co.m_Wait).m_Done) continue;
				if (co.m_Wait is WWW && !((WWW)co.m_Wait).isDone) continue;
				Step(co);
			}
		}

		// ---- 2D triggers ----

		internal static List<BoxCollider2D> LiveBoxes()
		{
			return FindLive(typeof(BoxCollider2D), false).ConvertAll(o => (BoxCollider2D)o).FindAll(b => b.m_Enabled);
		}

		static void CheckTriggers()
		{
			// Every pair of enabled BoxCollider2D on active objects counts, with no check of a
			// trigger flag, a Rigidbody2D or layers, and only while their boxes overlap with
			// positive area: a box spanning x 0 to 1 and one spanning 1 to 2 never trigger; Unity
			// needs a trigger collider and a Rigidbody2D and handles other collider shapes too.
			List<BoxCollider2D> boxes = LiveBoxes();
			Bounds[] bounds = new Bounds[boxes.Count];
			for (int i = 0; i < boxes.Count; i++) bounds[i] = boxes[i].bounds;
			HashSet<long> touching = new HashSet<long>();
			List<KeyValuePair<BoxCollider2D, BoxCollider2D>> entered = new List<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					if ((object)boxes[i].m_GameObject == boxes[j].m_GameObject) continue;
					Vector3 a0 = bounds[i].min, a1 = bounds[i].max, b0 = bounds[j].min, b1 = bounds[j].max;
					if (!(a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y)) continue;
					int x = boxes[i].m_InstanceId, y = boxes[j].m_InstanceId;
					long key = ((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y);
					touching.Add(key);
					if (!s_Touching.Contains(key)) entered.Add(new KeyValuePair<BoxCollider2D, BoxCollider2D>(boxes[i], boxes[j]));
				}
			s_Touching = touching;
			// Only entry is reported: a pair that stays overlapping sends nothing more, and a pair
			// that separates sends nothing, whereas Unity also sends OnTriggerStay2D and
			// OnTriggerExit2D.
			foreach (KeyValuePair<BoxCollider2D, BoxCollider2D> p in entered)
			{
				SendTrigger(p.Key.m_GameObject, p.Value);
				SendTrigger(p.Value.m_GameObject, p.Key);
			}
		}

		static void SendTrigger(GameObject go, Collider2D other)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) CallMessage((MonoBehaviour)c, "OnTriggerEnter2D", other);
		}
	}
}
