// Part of the Unity engine stand-in: reads a prefab in the text view format into a template
// GameObject tree that is outside every scene. One line per object, in sibling order:
//     [-]path [: Component, Component(key=value, key=value), ...]
// - `.` is the root (named after the file); `a/b` names a child path, creating the objects it names. A path that
//   already has its own line gets a new sibling of the same name when it appears again; later paths through that
//   name go to the newest one.
// - A leading `-` makes the object start inactive. Empty lines and lines starting with `#` are skipped.
// - A component is named by its simple type name, looked up in every loaded assembly (UnityEngine, Plugins, Game).
//   `Transform(...)` sets the object's own transform; `GameObject(tag=..., layer=...)` sets the object itself
//   (layer as a number or a layer name).
//   An unknown type or member is logged as an error and skipped.
// - `key=value` sets a public (or serialized) field or a settable property: string (`\n` is a line break), numbers,
//   bool, enums, Vector2/3/4 and Quaternion (Euler degrees) as "x,y,z", Color as "r,g,b[,a]" or "#RRGGBB[AA]", an
//   asset type as a Resources path, GameObject / Transform / a component type as a path inside this prefab ("."
//   for the root; resolved after the whole file is read), and arrays or List<T> of these separated by ';'.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		sealed class PendingRef
		{
			public object Target;
			public MemberInfo Member;
			public Type Type;
			public string Value;
			public string Where;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static int s_AssemblyCount;
		static bool s_TriedLoad;

		public static GameObject Read(string file, string assetName)
		{
			GameObject root = new GameObject(true, assetName, false);
			HashSet<GameObject> declared = new HashSet<GameObject>();
			List<PendingRef> refs = new List<PendingRef>();
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
				string where = file + ":" + (n + 1);
				bool inactive = line.StartsWith("-", StringComparison.Ordinal);
				if (inactive) line = line.Substring(1).TrimStart();
				int colon = line.IndexOf(':');
				string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				string specs = colon < 0 ? "" : line.Substring(colon + 1);
				GameObject go = Resolve(root, path, declared);
				if (inactive) go.m_ActiveSelf = false;
				foreach (string spec in Split(specs, false))
					AddComponent(go, spec, where, refs);
			}
			foreach (PendingRef r in refs)
				ResolveRef(root, r);
			return root;
		}

		static GameObject Resolve(GameObject root, string path, HashSet<GameObject> declared)
		{
			if (path.StartsWith("./", StringComparison.Ordinal)) path = path.Substring(2);
			if (path.Length == 0 || path == ".")
			{
				declared.Add(root);
				return root;
			}
			string[] parts = path.Split('/');
			Transform cur = root.transform;
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				Transform found = null;
				for (int k = cur.m_Children.Count - 1; k >= 0; k--)
					if (cur.m_Children[k].m_GameObject.name == part) { found = cur.m_Children[k]; break; }
				bool last = i == parts.Length - 1;
				if (found == null || (last && declared.Contains(found.m_GameObject)))
				{
					GameObject child = new GameObject(true, part, false);
					child.transform.m_Parent = cur;
					cur.m_Children.Add(child.transform);
					found = child.transform;
				}
				cur = found;
			}
			declared.Add(cur.m_GameObject);
			return cur.m_GameObject;
		}

		// Splits on commas outside parentheses (args: only before the next "key=").
		static List<string> Split(string s, bool args)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0 && (!args || StartsWithKey(s, i + 1)))
				{
					parts.Add(s.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			parts.Add(s.Substring(start).Trim());
			parts.RemoveAll(p => p.Length == 0);
			return parts;
		}

		static bool StartsWithKey(string s, int i)
		{
			while (i < s.Length && s[i] == ' ') i++;
			if (i >= s.Length || !(char.IsLetter(s[i]) || s[i] == '_')) return false;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
			while (i < s.Length && s[i] == ' ') i++;
			return i < s.Length && s[i] == '=';
		}

		static void AddComponent(GameObject go, string spec, string where, List<PendingRef> refs)
		{
			int open = spec.IndexOf('(');
			int close = spec.LastIndexOf(')');
			string typeName = (open < 0 ? spec : spec.Substring(0, open)).Trim();
			string args = open < 0 || close < open ? "" : spec.Substring(open + 1, close - open - 1);
			object target;
			if (typeName == "GameObject")
			{
				target = go;
			}
			else
			{
				Type type = FindType(typeName);
				if (type == null)
				{
					Debug.LogError(where + ": no component type '" + typeName + "'");
					return;
				}
				try
				{
					target = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				}
				catch (Exception e)
				{
					Debug.LogError(where + ": cannot add " + typeName + ": " + e.Message);
					return;
				}
			}
			foreach (string arg in Split(args, true))
			{
				int eq = arg.IndexOf('=');
				if (eq < 0)
				{
					Debug.LogError(where + ": '" + arg + "' is not key=value");
					continue;
				}
				SetMember(target, arg.Substring(0, eq).Trim(), arg.Substring(eq + 1).Trim(), where, refs);
			}
		}

		static void SetMember(object target, string key, string value, string where, List<PendingRef> refs)
		{
			MemberInfo member = FindMember(target.GetType(), key);
			if (member == null)
			{
				Debug.LogError(where + ": " + target.GetType().Name + " has no settable '" + key + "'");
				return;
			}
			Type type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
			if (IsSceneRef(ElementType(type)))
			{
				refs.Add(new PendingRef { Target = target, Member = member, Type = type, Value = value, Where = where });
				return;
			}
			object parsed;
			if (target is GameObject && member.Name == "layer" && !int.TryParse(value, out _))
				value = LayerMask.NameToLayer(value).ToString(CultureInfo.InvariantCulture);
			if (!TryParse(value, type, null, out parsed))
			{
				Debug.LogError(where + ": cannot read '" + value + "' as " + type.Name + " for " + key);
				return;
			}
			Assign(target, member, parsed, where);
		}

		static void Assign(object target, MemberInfo member, object value, string where)
		{
			try
			{
				if (member is PropertyInfo) ((PropertyInfo)member).SetValue(target, value);
				else ((FieldInfo)member).SetValue(target, value);
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Debug.LogError(where + ": setting " + member.Name + " failed: " + inner.Message);
			}
		}

		static MemberInfo FindMember(Type type, string key)
		{
			foreach (StringComparison cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					foreach (PropertyInfo p in t.GetProperties(flags))
						if (string.Equals(p.Name, key, cmp) && p.GetIndexParameters().Length == 0 && p.SetMethod != null && p.SetMethod.IsPublic)
							return p;
					foreach (FieldInfo f in t.GetFields(flags))
						if (string.Equals(f.Name, key, cmp) && !f.IsInitOnly && !f.IsLiteral
							&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
							return f;
				}
			}
			return null;
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return t;
		}

		static bool IsSceneRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static void ResolveRef(GameObject root, PendingRef r)
		{
			object value;
			if (!TryParse(r.Value, r.Type, root, out value))
			{
				Debug.LogError(r.Where + ": no object '" + r.Value + "' of type " + ElementType(r.Type).Name + " in the prefab for " + r.Member.Name);
				return;
			}
			Assign(r.Target, r.Member, value, r.Where);
		}

		// root: the prefab being read, for GameObject / component references.
		static bool TryParse(string s, Type type, GameObject root, out object value)
		{
			value = null;
			CultureInfo inv = CultureInfo.InvariantCulture;
			try
			{
				if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
				{
					Type et = ElementType(type);
					List<object> items = new List<object>();
					foreach (string part in s.Split(';'))
					{
						if (part.Trim().Length == 0) continue;
						object item;
						if (!TryParse(part.Trim(), et, root, out item)) return false;
						items.Add(item);
					}
					IList list = type.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
					for (int i = 0; i < items.Count; i++)
					{
						if (type.IsArray) list[i] = items[i];
						else list.Add(items[i]);
					}
					value = list;
					return true;
				}
				if (type == typeof(string)) { value = s.Replace("\\n", "\n"); return true; }
				if (type == typeof(bool)) { value = s == "1" || bool.Parse(s); return true; }
				if (type.IsEnum) { value = Enum.Parse(type, s, true); return true; }
				if (type.IsPrimitive || type == typeof(decimal)) { value = Convert.ChangeType(s, type, inv); return true; }
				if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Quaternion))
				{
					float[] f = Floats(s);
					float x = f.Length > 0 ? f[0] : 0f, y = f.Length > 1 ? f[1] : 0f, z = f.Length > 2 ? f[2] : 0f, w = f.Length > 3 ? f[3] : 0f;
					if (type == typeof(Vector2)) value = new Vector2(x, y);
					else if (type == typeof(Vector3)) value = new Vector3(x, y, z);
					else if (type == typeof(Vector4)) value = new Vector4(x, y, z, w);
					else value = f.Length == 4 ? new Quaternion(x, y, z, w) : Quaternion.Euler(x, y, z);
					return true;
				}
				if (type == typeof(Color))
				{
					Color c;
					if (s.StartsWith("#", StringComparison.Ordinal))
					{
						if (!ColorUtility.TryParseHtmlString(s, out c)) return false;
					}
					else
					{
						float[] f = Floats(s);
						if (f.Length < 3) return false;
						c = new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
					}
					value = c;
					return true;
				}
				if (IsSceneRef(type))
				{
					if (root == null) return false;
					Transform t = s == "." ? root.transform : root.transform.Find(s.StartsWith("./", StringComparison.Ordinal) ? s.Substring(2) : s);
					if (t == null) return false;
					value = type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
					return value != null;
				}
				if (typeof(Object).IsAssignableFrom(type))
				{
					value = Resources.Load(s, type);
					return value != null;
				}
			}
			catch (FormatException) { }
			catch (OverflowException) { }
			catch (ArgumentException) { }
			return false;
		}

		static float[] Floats(string s)
		{
			string[] parts = s.Trim('(', ')', ' ').Split(',');
			float[] f = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				f[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
			return f;
		}

		// A component type by simple name, from any assembly built on the engine; on a clash the game's class wins,
		// then the plug-ins', then the engine's.
		internal static Type FindType(string name)
		{
			lock (s_Types)
			{
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				if (!s_TriedLoad && !s_Types.ContainsKey(name))
				{
					s_TriedLoad = true;
					foreach (string a in new[] { "Game", "Plugins" })
					{
						try { Assembly.Load(a); } catch (Exception) { }
					}
					assemblies = AppDomain.CurrentDomain.GetAssemblies();
				}
				if (assemblies.Length != s_AssemblyCount)
				{
					s_AssemblyCount = assemblies.Length;
					s_Types.Clear();
					string[] preferred = { "UnityEngine", "Plugins", "Game" };
					foreach (Assembly a in assemblies)
						if (Array.IndexOf(preferred, a.GetName().Name) < 0 && UsesEngine(a)) AddTypes(a);
					foreach (string p in preferred)
						foreach (Assembly a in assemblies)
							if (a.GetName().Name == p) AddTypes(a);
				}
				Type t;
				return s_Types.TryGetValue(name, out t) ? t : null;
			}
		}

		static bool UsesEngine(Assembly a)
		{
			if (a.IsDynamic) return false;
			foreach (AssemblyName r in a.GetReferencedAssemblies())
				if (r.Name == "UnityEngine") return true;
			return false;
		}

		// Later calls win, so the order above gives the game's classes the last word.
		static void AddTypes(Assembly a)
		{
			Type[] types;
			try { types = a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
			foreach (Type t in types)
				if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsNested)
					s_Types[t.Name] = t;
		}
	}
}
