// Stand-in for UnityEngine.GameObject: a named node of the scene with a Transform and a list of components
// (duplicates allowed, in the order added). A new GameObject is active and a root of the current scene.
// Prefab templates (Resources) are GameObjects outside every scene: never active in the hierarchy, no lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		string m_Tag = "Untagged";
		int m_Layer;
		internal readonly bool m_IsTemplate;      // part of a Resources template: outside every scene
		internal bool m_DontDestroyOnLoad;        // meaningful on roots

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(false, name) { }

		// addRoot false: the caller links the object into a hierarchy itself (clones, templates).
		internal GameObject(bool template, string name, bool addRoot = true)
		{
			this.name = name;
			m_IsTemplate = template;
			GameObject saved = Component.s_Constructing;
			Component.s_Constructing = this;
			m_Transform = new Transform();
			Component.s_Constructing = saved;
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!template && addRoot)
				Engine.AddRoot(this);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy { get { return !m_IsTemplate && !m_Destroyed && ActiveChain; } }

		// This object and all its parents are switched on (ignores whether it is in a scene).
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
				Engine.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: '" + componentType + "' is not a component type that can be added.");
			if (componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: a GameObject has exactly one Transform (" + name + ").");
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
					AddComponent(rc.m_Type0);

			Component c = Engine.CreateComponent(this, componentType);
			m_Components.Add(c);
			if (!m_IsTemplate)
				Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		// Depth first, this object first; inactive objects (and what is under them) only when includeInactive.
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !ActiveChain) return null;
			return FindInChildren(type, includeInactive);
		}

		Component FindInChildren(Type type, bool includeInactive)
		{
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
				c = child.m_GameObject.FindInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			if (includeInactive || ActiveChain)
				CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_Transform.m_Children)
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
					child.m_GameObject.CollectInChildren(type, includeInactive, list);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] found = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
			return result;
		}

		// This object, then its parents; active objects only.
		public Component GetComponentInParent(Type type)
		{
			if (!ActiveChain) return null;
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		// Active objects only, at any depth of the scene. "a/b" finds "a" anywhere, then "b" below it as
		// Transform.Find does; "/a/b" requires "a" to be a root.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/", StringComparison.Ordinal);
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (rooted && go.m_Transform.m_Parent != null) continue;
				if (rest == null) return go;
				Transform t = go.m_Transform.Find(rest);
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		// Calls the named method (any visibility) on every MonoBehaviour of this object, if it is active.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.IsAlive) continue;
				MethodInfo m = Lifecycle.FindMessage(mb.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				Engine.SafeCall(mb, m, args);
			}
			return received;
		}
	}
}
