// Part of the Unity engine stand-in: Object.Instantiate of a GameObject tree (or of a component: its whole
// GameObject is cloned and the matching component returned). The clone gets the same names (the root gets
// "(Clone)"), tags, layers, active flags, local position/rotation/scale and components, each component made with
// its constructor and given the field values of the original. Which fields are copied follows Unity's
// serialization rule:
// - public fields and fields marked [SerializeField]; never static, readonly, const or [NonSerialized] ones;
// - stand-in types also get the fields behind auto-properties copied (their public state), and the types of the
//   UnityEngine stand-in all their fields (they stand for native state);
// - only values Unity serializes: numbers, bool, string, enums, structs, Object references, arrays and List<T> of
//   these, and [Serializable] classes (copied field by field); delegates, dictionaries and other classes are not.
// References to objects and components inside the cloned tree are remapped to their clones; others are kept.
// Awake / OnEnable of the clone's scripts run once it is built, if it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// Unity's serializer goes by [Serializable] / [NonSerialized], which .NET marks obsolete for its own formatters.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
				return original.CloneAsset();
			GameObject src = go ?? comp.gameObject;
			Dictionary<Object, Object> map;
			GameObject clone = Build(src, out map);
			clone.name = src.name + "(Clone)";
			Transform st = src.transform, ct = clone.transform;
			ct.localPosition = st.position;
			ct.localRotation = st.rotation;
			ct.localScale = st.localScale;
			if (src.m_ActiveSelf) clone.SetActive(true);
			return go != null ? clone : map[comp];
		}

		// The clone, an inactive scene root until the caller switches it on; map: original → clone.
		static GameObject Build(GameObject src, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = new GameObject(false, src.name, true);
			root.m_ActiveSelf = false;
			CopyObject(src, root, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null || from is Transform) continue;
				Component to = (Component)pair.Value;
				CopyFields(from, to, from.GetType(), map, 0);
				if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
			}
			return root;
		}

		static void CopyObject(GameObject src, GameObject dst, Dictionary<Object, Object> map)
		{
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = Engine.CreateComponent(dst, c.GetType());
				dst.m_Components.Add(copy);
				Engine.ComponentAdded(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cgo = new GameObject(false, child.m_GameObject.name, false);
				cgo.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
				cgo.transform.m_Parent = dt;
				dt.m_Children.Add(cgo.transform);
				CopyObject(child.m_GameObject, cgo, map);
			}
		}

		static FieldInfo[] CopiedFields(Type type)
		{
			lock (s_FieldCache)
			{
				FieldInfo[] fields;
				if (s_FieldCache.TryGetValue(type, out fields)) return fields;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
					&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Fields))
						if (IsCopied(f) && IsCopyableType(f.FieldType, 0))
							list.Add(f);
				}
				fields = list.ToArray();
				s_FieldCache[type] = fields;
				return fields;
			}
		}

		static bool IsCopied(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
			Assembly a = f.DeclaringType.Assembly;
			if (a == typeof(Object).Assembly) return true;
			return IsStandIn(a) && f.IsDefined(typeof(CompilerGeneratedAttribute), false);
		}

		// The stand-in libraries (as opposed to the game's own code, which keeps Unity's rule exactly).
		static bool IsStandIn(Assembly a)
		{
			string n = a.GetName().Name;
			return a == typeof(Object).Assembly || n == "Plugins";
		}

		static bool IsFramework(Assembly a)
		{
			string n = a.GetName().Name;
			return a == typeof(object).Assembly || n.StartsWith("System", StringComparison.Ordinal) || n == "mscorlib" || n == "netstandard";
		}

		static bool IsCopyableType(Type t, int depth)
		{
			if (depth > MaxDepth) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsCopyableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsCopyableType(t.GetGenericArguments()[0], depth + 1);
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || ((t.Attributes & TypeAttributes.Serializable) != 0 && !IsFramework(t.Assembly));
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !IsFramework(t.Assembly);
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in CopiedFields(type))
				f.SetValue(to, Convert(f.GetValue(from), f.FieldType, map, depth));
		}

		static object Convert(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt == typeof(decimal)) return value;
			if (vt.IsArray)
			{
				Array src = (Array)value;
				Type et = vt.GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(Convert(src.GetValue(i), et, map, depth + 1), i);
				return dst;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
					dst.Add(Convert(item, et, map, depth + 1));
				return dst;
			}
			if (vt.IsValueType) return value;
			if (depth >= MaxDepth || !IsCopyableType(vt, 0)) return null;
			object copy = RuntimeHelpers.GetUninitializedObject(vt);
			ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) ctor.Invoke(copy, null);
			CopyFields(value, copy, vt, map, depth + 1);
			return copy;
		}
	}
}
