// Part of the Unity engine stand-in (not a Unity type): the player loop that the host and the tests drive.
//
//   Engine.Frame()            runs one frame on the real clock (the host): deltaTime is the real time since the
//                             previous Frame() (at most 1/3 s), realtimeSinceStartup is the real clock.
//   Engine.Frame(float dt)    runs one frame of dt seconds (tests): the clock is virtual, and in-flight WWW
//                             requests are waited for (up to 30 s real time) before coroutines resume, so a
//                             request always completes within the frame it waits in.
//   Engine.Advance(seconds)   runs Frame(FixedStep) until that much game time has passed (at least one frame).
//   Engine.FixedStep          the step of Advance, 0.02 s by default.
//   Engine.Reset()            destroys every object (with OnDisable/OnDestroy), clears coroutines, timers, time,
//                             input, scene loads, the Resources cache, PlayerPrefs' memory, log listeners and the
//                             quit request, so each test starts clean.
//   Engine.QuitRequested      set by Application.Quit(); Frame() then does nothing and returns false.
//   Engine.Tick               event run every frame after the scripts' Update (for stand-ins that need a tick).
//   Engine.Resetting          event run at the start of Reset() (for stand-ins with static state).
//   Input setters: Input.PressKey / ReleaseKey / PressMouseButton / ReleaseMouseButton / SetMousePosition /
//   SetTouch (Input.cs); resources root: UNITY_RESOURCES_PATH (Resources.cs).
//   For the other stand-ins of this assembly: SceneObjects() and SceneComponents<T>() walk the live scene.
//
// One frame: pending scene loads and async loads → Start of scripts not yet started → Update → Tick →
// coroutines (null, WaitForSeconds, WWW, AsyncOperation, nested) → Invoke timers → LateUpdate → OnGUI →
// WaitForEndOfFrame coroutines → deferred Destroy → input edges cleared.
// Awake and OnEnable run as soon as a script is on an active object (AddComponent, SetActive, Instantiate);
// Start runs once before its first Update. An exception from a script is logged (Debug.LogException) and the loop
// goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Deferred
		{
			public Object Target;
			public float Due;
		}

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		static readonly List<Deferred> s_DestroyQueue = new List<Deferred>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastRealFrame = -1;
		static bool s_InFrame;
		static int s_MainThreadId;   // the thread running the frames; 0 until the first Frame or Reset

		public static float FixedStep = 0.02f;

		public static bool QuitRequested { get; internal set; }

		public static event Action Tick;

		public static event Action Resetting;

		public static bool Frame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = s_LastRealFrame < 0 ? FixedStep : (float)Math.Min(now - s_LastRealFrame, 1.0 / 3.0);
			s_LastRealFrame = now;
			return RunFrame(dt, true);
		}

		public static bool Frame(float deltaTime)
		{
			s_LastRealFrame = -1;
			return RunFrame(deltaTime, false);
		}

		public static bool Advance(float seconds)
		{
			float end = Time.time + seconds - FixedStep * 0.001f;
			do
			{
				if (!Frame(FixedStep)) return false;
			} while (Time.time < end);
			return true;
		}

		internal static double RealSeconds { get { return s_Clock.Elapsed.TotalSeconds; } }

		internal static bool IsMainThread { get { return s_MainThreadId == 0 || Thread.CurrentThread.ManagedThreadId == s_MainThreadId; } }

		static bool RunFrame(float dt, bool realClock)
		{
			if (QuitRequested) return false;
			if (s_InFrame) throw new InvalidOperationException("Engine.Frame called from inside a frame");
			s_InFrame = true;
			s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
			try
			{
				Time.BeginFrame(dt, realClock);
				Input.BeginFrame();
				AsyncOperation.AdvanceAll();

				MonoBehaviour[] scripts = s_Scripts.ToArray();
				foreach (MonoBehaviour mb in scripts)
					if (mb.m_Registered && mb.m_EnableCalled && !mb.m_Started)
						RunStart(mb);
				foreach (MonoBehaviour mb in scripts)
				{
					if (!mb.m_Registered || !mb.m_EnableCalled) continue;
					if (!mb.m_Started) RunStart(mb);
					MethodInfo m = mb.Life.Update;
					if (m != null && mb.m_Registered && mb.m_EnableCalled) SafeCall(mb, m, null);
				}
				RaiseAll(Tick);

				if (!realClock) WWW.WaitForPending(30.0);
				Coroutines.Resume(false);
				Invokes.Run();

				foreach (MonoBehaviour mb in s_Scripts.ToArray())
				{
					if (!mb.m_Registered || !mb.m_EnableCalled || !mb.m_Started) continue;
					MethodInfo m = mb.Life.LateUpdate;
					if (m != null) SafeCall(mb, m, null);
				}
				foreach (MonoBehaviour mb in s_Scripts.ToArray())
				{
					if (!mb.m_Registered || !mb.m_EnableCalled || !mb.m_Started) continue;
					MethodInfo m = mb.Life.OnGUI;
					if (m != null) SafeCall(mb, m, null);
				}

				Coroutines.Resume(true);
				ProcessDestroys();
				s_Scripts.RemoveAll(mb => !mb.m_Registered);
				Input.EndFrame();
			}
			finally
			{
				s_InFrame = false;
			}
			return !QuitRequested;
		}

		static void RunStart(MonoBehaviour mb)
		{
			mb.m_Started = true;
			Lifecycle l = mb.Life;
			if (l.Start == null) return;
			object result = SafeCall(mb, l.Start, null);
			if (l.StartIsCoroutine && result != null && mb.IsAlive)
				mb.StartCoroutine((System.Collections.IEnumerator)result);
		}

		static void RaiseAll(Action handlers)
		{
			if (handlers == null) return;
			foreach (Action a in handlers.GetInvocationList())
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		// Calls a script's method; an exception is logged, not thrown (as in Unity).
		internal static object SafeCall(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		// Application.Quit: OnApplicationQuit on every live script, then the loop stops.
		internal static void Quit()
		{
			if (QuitRequested) return;
			foreach (MonoBehaviour mb in s_Scripts.ToArray())
			{
				MethodInfo m = mb.Life.OnApplicationQuit;
				if (m != null && mb.m_Registered) SafeCall(mb, m, null);
			}
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		public static void Reset()
		{
			s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
			RaiseAll(Resetting);
			foreach (GameObject root in s_Roots.ToArray())
			{
				try { DestroyGameObject(root); }
				catch (Exception e) { Debug.LogException(e); }
			}
			s_Roots.Clear();
			s_Scripts.Clear();
			s_DestroyQueue.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			AsyncOperation.Clear();
			Resources.ClearCache();
			PlayerPrefs.Forget();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			Debug.Reset();
			s_LastRealFrame = -1;
			QuitRequested = false;
		}

		// ---- scene roots ----

		internal static void AddRoot(GameObject go)
		{
			if (!s_Roots.Contains(go)) s_Roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

		internal static int RootIndex(GameObject go) { return s_Roots.IndexOf(go); }

		// Every live GameObject of the scene, depth first from the roots in order, inactive ones included.
		internal static IEnumerable<GameObject> SceneObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			foreach (GameObject root in s_Roots.ToArray())
			{
				if (!root.IsAlive) continue;
				stack.Push(root.transform);
				while (stack.Count > 0)
				{
					Transform t = stack.Pop();
					if (!t.m_GameObject.IsAlive) continue;
					yield return t.m_GameObject;
					for (int i = t.m_Children.Count - 1; i >= 0; i--)
						stack.Push(t.m_Children[i]);
				}
			}
		}

		// Every live component of type T in the scene, in hierarchy order (for stand-ins such as Camera.main).
		internal static IEnumerable<T> SceneComponents<T>() where T : Component
		{
			foreach (GameObject go in SceneObjects())
			{
				List<Component> list = go.m_Components;
				for (int i = 0; i < list.Count; i++)
				{
					T c = list[i] as T;
					if (!ReferenceEquals(c, null) && c.IsAlive) yield return c;
				}
			}
		}

		// Scene load in single mode: every root not kept by DontDestroyOnLoad is destroyed.
		internal static void DestroyScene()
		{
			foreach (GameObject root in s_Roots.ToArray())
				if (!root.m_DontDestroyOnLoad)
					DestroyGameObject(root);
		}

		// ---- components and lifecycle ----

		internal static Component CreateComponent(GameObject go, Type type)
		{
			GameObject saved = Component.s_Constructing;
			Component.s_Constructing = go;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				Component.s_Constructing = saved;
			}
			c.m_GameObject = go;
			return c;
		}

		// A component was added to a scene object: scripts are registered, and woken if the object is active.
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			mb.m_Registered = true;
			s_Scripts.Add(mb);
			if (mb.m_GameObject.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.IsAlive || !mb.m_Registered) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				MethodInfo awake = mb.Life.Awake;
				if (awake != null) SafeCall(mb, awake, null);
			}
			if (!mb.IsAlive || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				MethodInfo onEnable = mb.Life.OnEnable;
				if (onEnable != null) SafeCall(mb, onEnable, null);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			MethodInfo onDisable = mb.Life.OnDisable;
			if (onDisable != null) SafeCall(mb, onDisable, null);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Registered || !mb.IsAlive || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb);
			else Sleep(mb);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.m_IsTemplate) return;
			if (active) ActivateTree(go);
			else DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Wake(mb);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.m_GameObject.activeInHierarchy)
					ActivateTree(child.m_GameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Sleep(mb);
			}
			Coroutines.StopAllOn(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf)
					DeactivateTree(child.m_GameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float t)
		{
			s_DestroyQueue.Add(new Deferred { Target = obj, Due = Time.time + Math.Max(0f, t) });
		}

		static void ProcessDestroys()
		{
			while (true)
			{
				Deferred next = s_DestroyQueue.Find(d => d.Due <= Time.time);
				if (next == null) break;
				s_DestroyQueue.Remove(next);
				try { DestroyNow(next.Target); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Sleep(mb);
				Coroutines.StopAll(mb);
				if (mb.m_Awoken && mb.m_Registered)
				{
					MethodInfo onDestroy = mb.Life.OnDestroy;
					if (onDestroy != null) SafeCall(mb, onDestroy, null);
				}
				mb.m_Registered = false;
			}
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			if (go.activeInHierarchy) DeactivateTree(go);
			CallOnDestroy(go);
			MarkDestroyed(go);
			Transform t = go.transform;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			else
			{
				RemoveRoot(go);
			}
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.m_Awoken || !mb.m_Registered || mb.m_Destroyed) continue;
				mb.m_Registered = false;
				MethodInfo onDestroy = mb.Life.OnDestroy;
				if (onDestroy != null) SafeCall(mb, onDestroy, null);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				CallOnDestroy(child.m_GameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Registered = false;
					Coroutines.StopAll(mb);
				}
			}
			go.m_Destroyed = true;
			foreach (Transform child in go.transform.m_Children)
				MarkDestroyed(child.m_GameObject);
		}
	}
}
