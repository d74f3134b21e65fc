// Stand-in for Unity's yield instructions: YieldInstruction, WaitForSeconds (an immutable duration, so one
// instance can be yielded again and again), WaitForEndOfFrame, and Coroutine (what StartCoroutine returns;
// yielding it waits until that coroutine has finished).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal Coroutine m_Parent;        // set when started by yielding a bare IEnumerator
		internal bool m_Done;
		internal bool m_Stepping;           // inside its MoveNext

		// What the coroutine waits for before its next step.
		internal int m_ResumeFrame;         // not before this frame
		internal float m_ResumeTime;        // WaitForSeconds: not before this game time
		internal bool m_EndOfFrame;         // WaitForEndOfFrame
		internal Coroutine m_Child;         // a nested coroutine that must finish first
		internal IEngineWait m_Wait;        // WWW, AsyncOperation

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}
	}

	// Something a coroutine can yield and that finishes by itself (WWW, AsyncOperation).
	internal interface IEngineWait
	{
		bool IsReady { get; }
	}
}
