// Stand-in for UnityEngine.NavMeshAgent: plans on the grid of NavMesh.cs and walks its transform along the path
// corners at `speed` every frame (XZ only; the height stays), facing where it goes. The walking runs from the
// engine's per-frame Tick (after the scripts' Update), as Unity moves agents after Update. Acceleration and turning
// are instant. If a carving obstacle appears on the way, the path is planned again to the same end (Unity's
// auto-repath), so isPathStale is never seen true. An agent found disabled or inactive drops its path.
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		[System.NonSerialized] NavMeshPath m_Path = new NavMeshPath();
		[System.NonSerialized] bool m_HasPath;
		[System.NonSerialized] int m_Next;          // index of the corner being walked to
		[System.NonSerialized] bool m_Stopped;

		// Every agent made outside the prefab templates; the scene's are the live ones on active objects.
		static readonly System.Collections.Generic.List<NavMeshAgent> s_All = new System.Collections.Generic.List<NavMeshAgent>();

		static NavMeshAgent() { Engine.Tick += TickAll; }

		public NavMeshAgent() { if (m_GameObject != null && !m_GameObject.m_IsTemplate) s_All.Add(this); }

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;

		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public bool pathPending { get { return false; } }
		public bool isPathStale { get { return false; } }

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			if (!isOnNavMesh)
			{
				path.Set(new Vector3[0], NavMeshPathStatus.PathInvalid);
				return false;
			}
			return NavGrid.FindPath(transform.position, targetPosition, path);
		}

		// Setting a path starts walking it (unless the agent is stopped).
		public NavMeshPath path
		{
			set
			{
				if (!isOnNavMesh || value == null || value.status == NavMeshPathStatus.PathInvalid || value.m_Corners.Length == 0)
				{
					ResetPath();
					return;
				}
				m_Path = new NavMeshPath();
				m_Path.Set((Vector3[])value.m_Corners.Clone(), value.status);
				m_HasPath = true;
				m_Next = 1;
				Arrive();
			}
		}

		// Along what is left of the path; 0 with no path.
		public float remainingDistance
		{
			get
			{
				if (!m_HasPath)
					return 0f;
				float d = 0f;
				Vector3 a = transform.position;
				Vector3[] c = m_Path.m_Corners;
				for (int i = m_Next; i < c.Length; i++)
				{
					d += FlatDistance(a, c[i]);
					a = c[i];
				}
				return d;
			}
		}

		public void Stop() { m_Stopped = true; }

		public void Resume() { m_Stopped = false; }

		public void ResetPath()
		{
			m_HasPath = false;
			m_Path = new NavMeshPath();
			m_Next = 0;
		}

		static void TickAll()
		{
			s_All.RemoveAll(a => !a.IsAlive);
			foreach (NavMeshAgent agent in s_All.ToArray())
			{
				if (!agent.isActiveAndEnabled)
					agent.ResetPath();
				else if (agent.m_HasPath && !agent.m_Stopped)
					agent.Walk();
			}
		}

		void Walk()
		{
			Vector3 pos = transform.position;
			if (NavGrid.Crosses(pos, m_Path.m_Corners, m_Next, NavGrid.BlockedCells()))
			{
				Vector3[] c = m_Path.m_Corners;
				NavMeshPath again = new NavMeshPath();
				if (!NavGrid.FindPath(pos, c[c.Length - 1], again) || again.m_Corners.Length == 0)
				{
					ResetPath();
					return;
				}
				m_Path = again;
				m_Next = 1;
			}
			float step = speed * Time.deltaTime;
			Vector3 dir = Vector3.zero;
			while (step > 0f && m_Next < m_Path.m_Corners.Length)
			{
				Vector3 target = m_Path.m_Corners[m_Next];
				target.y = pos.y;
				float d = FlatDistance(pos, target);
				if (d > 1e-6f)
					dir = target - pos;
				if (d <= step)
				{
					pos = target;
					step -= d;
					m_Next++;
				}
				else
				{
					pos += (target - pos) * (step / d);
					step = 0f;
				}
			}
			transform.position = pos;
			if (dir != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(dir);
			Arrive();
		}

		// The path is done once its last corner is reached.
		void Arrive()
		{
			if (m_HasPath && m_Next >= m_Path.m_Corners.Length)
				ResetPath();
		}

		static float FlatDistance(Vector3 a, Vector3 b)
		{
			float dx = b.x - a.x, dz = b.z - a.z;
			return Mathf.Sqrt(dx * dx + dz * dz);
		}
	}
}
