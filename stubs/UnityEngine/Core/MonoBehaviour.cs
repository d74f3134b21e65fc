// Stand-in for UnityEngine.MonoBehaviour: a script component. The engine calls its magic methods by reflection,
// whatever their visibility (Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnGUI,
// OnApplicationQuit); see Engine.cs for when. Coroutines and Invoke timers run on the
// frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;         // Awake has run
		internal bool m_Started;        // Start has run (or is running)
		internal bool m_EnableCalled;   // OnEnable was delivered and OnDisable not yet
		internal bool m_Registered;     // in the engine's list of live scripts
		Lifecycle m_Life;

		internal Lifecycle Life { get { return m_Life ?? (m_Life = Lifecycle.Of(GetType())); } }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

		// Stops the coroutine started with this very enumerator (a new enumerator of the same method stops nothing).
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		// Calls the named method of this script (any visibility, no arguments) after `time` seconds of game time.
		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Invokes.Cancel(this, null); }

		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }

		public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
