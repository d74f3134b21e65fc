// Part of the Unity engine stand-in: MonoBehaviour.Invoke / InvokeRepeating timers, on game time. A timer calls
// the named parameterless method of its script (any visibility) once its time has come, in the frame loop after
// the coroutines; it is dropped when the script is destroyed or the call is cancelled.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Due;
			public float Repeat;   // < 0: once
			public bool Cancelled;
		}

		static readonly List<Entry> s_All = new List<Entry>();

		public static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			if (Lifecycle.FindNoArgs(owner.GetType(), methodName) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_All.Add(new Entry { Owner = owner, Method = methodName, Due = Time.time + time, Repeat = repeatRate });
		}

		public static void Cancel(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in s_All)
				if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.Method == methodName))
					e.Cancelled = true;
			s_All.RemoveAll(e => e.Cancelled);
		}

		public static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in s_All)
				if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && e.Method == methodName)
					return true;
			return false;
		}

		public static void Clear() { s_All.Clear(); }

		public static void Run()
		{
			foreach (Entry e in s_All.ToArray())
			{
				if (e.Cancelled) continue;
				if (!e.Owner.IsAlive)
				{
					e.Cancelled = true;
					continue;
				}
				if (Time.time < e.Due) continue;
				if (e.Repeat < 0f) e.Cancelled = true;
				else e.Due += e.Repeat > 0f ? e.Repeat : Time.deltaTime;
				MethodInfo m = Lifecycle.FindNoArgs(e.Owner.GetType(), e.Method);
				Engine.SafeCall(e.Owner, m, null);
			}
			s_All.RemoveAll(e => e.Cancelled);
		}
	}
}
