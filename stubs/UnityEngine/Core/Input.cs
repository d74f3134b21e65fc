// Stand-in for UnityEngine.Input: keys, mouse and touches, whose state the host or a test sets between frames.
//   Input.PressKey(KeyCode) / Input.ReleaseKey(KeyCode)     queue a key change; each frame takes at most one change
//                                                           per key, so press+release before a frame gives a down
//                                                           frame and then an up frame.
//   Input.PressMouseButton(int) / ReleaseMouseButton(int)   the same for mouse buttons (KeyCode.Mouse0 + button).
//   Input.SetMousePosition(Vector3)                         pixels from the bottom-left corner.
//   Input.SetTouch(fingerId, phase, position)               adds or changes a touch for the next frame; after each
//                                                           frame Began/Moved become Stationary, Ended/Canceled go.
// GetKeyDown / GetKeyUp are true during the one frame in which the change is taken.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		struct Change
		{
			public KeyCode Key;
			public bool Down;
		}

		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly List<Change> s_Queue = new List<Change>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static Vector3 s_MousePosition;

		public static void PressKey(KeyCode key) { Queue(key, true); }

		public static void ReleaseKey(KeyCode key) { Queue(key, false); }

		public static void PressMouseButton(int button) { Queue(KeyCode.Mouse0 + button, true); }

		public static void ReleaseMouseButton(int button) { Queue(KeyCode.Mouse0 + button, false); }

		public static void SetMousePosition(Vector3 position) { lock (s_Queue) s_MousePosition = position; }

		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			lock (s_Queue)
			{
				Touch t = new Touch(fingerId, phase, position);
				int i = s_Touches.FindIndex(x => x.fingerId == fingerId);
				if (i >= 0) s_Touches[i] = t;
				else s_Touches.Add(t);
			}
		}

		static void Queue(KeyCode key, bool down)
		{
			lock (s_Queue) s_Queue.Add(new Change { Key = key, Down = down });
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get { lock (s_Queue) return s_MousePosition; } }

		public static int touchCount { get { lock (s_Queue) return s_Touches.Count; } }

		public static Touch[] touches { get { lock (s_Queue) return s_Touches.ToArray(); } }

		// Takes the queued changes for this frame: at most one per key.
		internal static void BeginFrame()
		{
			lock (s_Queue)
			{
				HashSet<KeyCode> changed = new HashSet<KeyCode>();
				int i = 0;
				while (i < s_Queue.Count)
				{
					Change c = s_Queue[i];
					if (changed.Contains(c.Key)) { i++; continue; }
					changed.Add(c.Key);
					s_Queue.RemoveAt(i);
					if (c.Down && s_Held.Add(c.Key)) s_Down.Add(c.Key);
					else if (!c.Down && s_Held.Remove(c.Key)) s_Up.Add(c.Key);
				}
			}
		}

		internal static void EndFrame()
		{
			lock (s_Queue)
			{
				s_Down.Clear();
				s_Up.Clear();
				s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
				for (int i = 0; i < s_Touches.Count; i++)
				{
					Touch t = s_Touches[i];
					if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)
						s_Touches[i] = new Touch(t.fingerId, TouchPhase.Stationary, t.position);
				}
			}
		}

		internal static void Reset()
		{
			lock (s_Queue)
			{
				s_Held.Clear();
				s_Down.Clear();
				s_Up.Clear();
				s_Queue.Clear();
				s_Touches.Clear();
				s_MousePosition = Vector3.zero;
			}
		}
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		readonly int m_FingerId;
		readonly TouchPhase m_Phase;
		readonly Vector2 m_Position;

		public Touch(int fingerId, TouchPhase phase, Vector2 position)
		{
			m_FingerId = fingerId;
			m_Phase = phase;
			m_Position = position;
		}

		public int fingerId { get { return m_FingerId; } }
		public TouchPhase phase { get { return m_Phase; } }
		public Vector2 position { get { return m_Position; } }
	}

	// Unity's key codes (the same numbers), the keys the game and the host use.
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
