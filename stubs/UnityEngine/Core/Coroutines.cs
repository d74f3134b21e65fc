// Part of the Unity engine stand-in: the coroutine scheduler. A coroutine runs at once up to its first yield, then
// is resumed by the frame loop: `null` (or any other value) the next frame after Update, WaitForSeconds when that
// much game time has passed, WaitForEndOfFrame at the end of the frame, WWW / AsyncOperation when done, a Coroutine
// or a bare IEnumerator (started as a nested coroutine) when it has finished. Coroutines stop when their
// script's GameObject is deactivated or destroyed; an exception inside one is logged and ends it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_All = new List<Coroutine>();
		static bool s_InEndOfFrame;

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("StartCoroutine: routine is null");
			if (!owner.IsAlive || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			s_All.Add(co);
			Step(co);
			return co;
		}

		public static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine co in s_All.ToArray())
				if (co.m_Owner == owner && ReferenceEquals(co.m_Routine, routine))
					Finish(co);
		}

		public static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.m_Owner == owner)
				Finish(routine);
		}

		public static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_All.ToArray())
				if (ReferenceEquals(co.m_Owner, owner))
					Finish(co);
		}

		public static void StopAllOn(GameObject go)
		{
			foreach (Coroutine co in s_All.ToArray())
				if (ReferenceEquals(co.m_Owner.m_GameObject, go))
					Finish(co);
		}

		public static bool AnyPending { get { return s_All.Count > 0; } }

		public static void Clear()
		{
			foreach (Coroutine co in s_All) co.m_Done = true;
			s_All.Clear();
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_All.Remove(co);
			// nested coroutines started by a bare IEnumerator end with their parent
			foreach (Coroutine other in s_All.ToArray())
				if (other.m_Parent == co) Finish(other);
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			co.m_Child = null;
			co.m_Wait = null;
			co.m_EndOfFrame = false;
			co.m_ResumeTime = 0f;
			bool more;
			co.m_Stepping = true;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co);
				return;
			}
			finally
			{
				co.m_Stepping = false;
			}
			if (co.m_Done) return; // stopped itself while running
			if (!more)
			{
				Finish(co);
				// a coroutine waiting for this one goes on at once, as in Unity
				foreach (Coroutine waiting in s_All.ToArray())
					if (waiting.m_Child == co && !waiting.m_Stepping && !waiting.m_Done && !waiting.m_EndOfFrame)
						Step(waiting);
				return;
			}
			co.m_ResumeFrame = Time.frameCount + 1;
			object y = co.m_Routine.Current;
			if (y is WaitForSeconds)
				co.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
			else if (y is WaitForEndOfFrame)
			{
				co.m_EndOfFrame = true;
				if (!s_InEndOfFrame) co.m_ResumeFrame = Time.frameCount;
			}
			else if (y is Coroutine)
				co.m_Child = (Coroutine)y;
			else if (y is IEngineWait)
				co.m_Wait = (IEngineWait)y;
			else if (y is IEnumerator)
			{
				Coroutine child = Start(co.m_Owner, (IEnumerator)y);
				if (child != null)
				{
					child.m_Parent = co;
					co.m_Child = child;
				}
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.m_EndOfFrame != endOfFrame || Time.frameCount < co.m_ResumeFrame) return false;
			if (co.m_Child != null) return co.m_Child.m_Done;
			if (co.m_Wait != null) return co.m_Wait.IsReady;
			return Time.time >= co.m_ResumeTime;
		}

		// Resumes every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame).
		public static void Resume(bool endOfFrame)
		{
			s_InEndOfFrame = endOfFrame;
			try
			{
				foreach (Coroutine co in s_All.ToArray())
				{
					if (co.m_Done) continue;
					if (!co.m_Owner.IsAlive)
					{
						Finish(co);
						continue;
					}
					if (Ready(co, endOfFrame))
						Step(co);
				}
			}
			finally
			{
				s_InEndOfFrame = false;
			}
		}
	}
}
