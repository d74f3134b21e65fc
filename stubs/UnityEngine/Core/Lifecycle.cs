// Part of the Unity engine stand-in: finds a script's magic methods (Awake, Start, Update ...) and message
// receivers by name, whatever their visibility, the most derived declaration first. Cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Lifecycle
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Lifecycle> s_Cache = new Dictionary<Type, Lifecycle>();
		static readonly Dictionary<string, MethodInfo[]> s_Named = new Dictionary<string, MethodInfo[]>();

		public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnGUI, OnApplicationQuit;

		public bool StartIsCoroutine { get { return Start != null && typeof(IEnumerator).IsAssignableFrom(Start.ReturnType); } }

		public static Lifecycle Of(Type type)
		{
			lock (s_Cache)
			{
				Lifecycle l;
				if (!s_Cache.TryGetValue(type, out l))
				{
					l = new Lifecycle();
					l.Awake = Find(type, "Awake");
					l.Start = Find(type, "Start");
					l.Update = Find(type, "Update");
					l.LateUpdate = Find(type, "LateUpdate");
					l.OnEnable = Find(type, "OnEnable");
					l.OnDisable = Find(type, "OnDisable");
					l.OnDestroy = Find(type, "OnDestroy");
					l.OnGUI = Find(type, "OnGUI");
					l.OnApplicationQuit = Find(type, "OnApplicationQuit");
					s_Cache[type] = l;
				}
				return l;
			}
		}

		// A method of the script's own classes (not the engine's base classes) with these parameter types.
		static MethodInfo Find(Type type, string name, params Type[] parameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != parameters.Length) continue;
					bool same = true;
					for (int i = 0; i < ps.Length; i++)
						if (ps[i].ParameterType != parameters[i]) same = false;
					if (same) return m;
				}
			}
			return null;
		}

		// For Invoke: the named method without parameters.
		public static MethodInfo FindNoArgs(Type type, string name) { return Find(type, name); }

		// For SendMessage: a method taking one parameter the value fits, else one taking none.
		public static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo[] candidates;
			string key = type.AssemblyQualifiedName + "|" + name;
			lock (s_Named)
			{
				if (!s_Named.TryGetValue(key, out candidates))
				{
					List<MethodInfo> list = new List<MethodInfo>();
					for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (MethodInfo m in t.GetMethods(Flags))
							if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
								list.Add(m);
					candidates = list.ToArray();
					s_Named[key] = candidates;
				}
			}
			MethodInfo noArgs = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (noArgs == null) noArgs = m;
					continue;
				}
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
					return m;
			}
			return noArgs;
		}
	}
}
