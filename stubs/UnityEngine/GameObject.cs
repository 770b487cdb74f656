// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tag, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_Prefab;
		Transform m_Transform;

		/// <summary>
		/// Any string can be set as the tag here, unlike Unity, where assigning a tag that is not
		/// defined throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return ActiveChain && !IsPrefab; } }

		// activeSelf of this object and all its parents.
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		internal bool IsPrefab { get { return m_Transform.root.m_GameObject.m_Prefab; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			EngineHost.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
				return m_Transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				EngineHost.RegisterBehaviour(mb);
				EngineHost.Refresh(mb);
			}
			return c;
		}

		internal void ReplaceTransform(Transform nt)
		{
			Transform old = m_Transform;
			nt.m_GameObject = this;
			nt.CopyValues(old);
			nt.m_Parent = old.m_Parent;
			if ((object)old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
			nt.m_Children = old.m_Children;
			foreach (Transform ch in nt.m_Children) ch.m_Parent = nt;
			m_Components[m_Components.IndexOf(old)] = nt;
			m_Transform = nt;
			old.m_Destroyed = true;
		}

		/// <summary>
		/// Internal in this stub, while Unity makes GetComponent(Type) public.
		/// </summary>
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			if (includeInactive || ActiveChain) CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			foreach (Component c in go.m_Components) if (c is T) list.Add((T)(object)c);
			foreach (Transform ch in go.m_Transform.m_Children)
				if (includeInactive || ch.m_GameObject.m_ActiveSelf) CollectInChildren(ch.m_GameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// Internal in this stub, while Unity makes this overload with a value and options public.
		/// </summary>
		internal void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				if (EngineHost.SendTo(mb, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
