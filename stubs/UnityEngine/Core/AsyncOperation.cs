// Stand-in for UnityEngine.AsyncOperation: a load that finishes over the next frames (at their start). A scene load
// reaches progress 0.9 the frame after it was asked for and is done the frame after that, unless
// allowSceneActivation is false, which holds it at 0.9. A coroutine can yield it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		float m_Progress;
		bool m_Done;
		int m_Frames;
		readonly int m_FramesToFinish;
		readonly Action m_Finish;

		internal AsyncOperation(int framesToFinish, Action finish)
		{
			m_FramesToFinish = framesToFinish;
			m_Finish = finish;
			allowSceneActivation = true;
			if (framesToFinish <= 0) Complete();
			else s_Pending.Add(this);
		}

		public bool isDone { get { return m_Done; } }

		public float progress { get { return m_Progress; } }

		public bool allowSceneActivation { get; set; }

		bool IEngineWait.IsReady { get { return m_Done; } }

		// Finishes now (e.g. when a ResourceRequest's asset is read early).
		internal void Complete()
		{
			if (m_Done) return;
			s_Pending.Remove(this);
			m_Done = true;
			m_Progress = 1f;
			if (m_Finish != null) m_Finish();
		}

		internal static void AdvanceAll()
		{
			foreach (AsyncOperation op in s_Pending.ToArray())
			{
				op.m_Frames++;
				if (op.m_Frames >= op.m_FramesToFinish && op.allowSceneActivation)
				{
					try { op.Complete(); }
					catch (Exception e) { Debug.LogException(e); }
				}
				else if (op.m_Progress < 0.9f)
				{
					op.m_Progress = 0.9f;
				}
			}
		}

		internal static void Clear() { s_Pending.Clear(); }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		readonly string m_Path;
		readonly Type m_Type;
		Object m_Asset;

		internal ResourceRequest(string path, Type type) : base(1, null)
		{
			m_Path = path;
			m_Type = type;
		}

		// Reading it before the load is done finishes the load at once.
		public Object asset
		{
			get
			{
				if (!isDone) Complete();
				if (ReferenceEquals(m_Asset, null)) m_Asset = Resources.Load(m_Path, m_Type);
				return m_Asset;
			}
		}
	}
}
