// Stand-in for UnityEngine.Object: the base of everything the engine owns.
// - Fake null: a destroyed object, or one made with `new` that Unity would give no engine part (the stand-ins mark
//   those with m_NoNative, e.g. `new AudioClip()`), compares equal to null with == / != and is false as a bool.
// - Destroy is carried out at the end of the frame (or after t seconds); DestroyImmediate at once.
// - Instantiate clones a GameObject tree with its components (see Cloner.cs for which fields are copied).
// - DontDestroyOnLoad keeps a root GameObject across SceneManager.LoadScene.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
		string m_Name = "";
		internal bool m_Destroyed;
		// Made with `new` where Unity would have no native part: equals null from the start.
		internal bool m_NoNative;

		internal bool IsAlive { get { return !m_Destroyed && !m_NoNative; } }

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		public int GetInstanceID() { return m_InstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_InstanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// A copy of a plain asset (material, texture ...): same values, new identity.
		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}
	}
}
