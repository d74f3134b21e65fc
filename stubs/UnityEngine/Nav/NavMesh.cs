// Stand-in for Unity's NavMesh (UnityEngine namespace, Unity 5.3/5.4): NavMesh, NavMeshPath, NavMeshPathStatus,
// NavMeshHit. No baked mesh exists here, so the walkable area is a grid:
// - The XZ plane is cut into 1x1 cells with whole-number corners: cell (i, j) covers [i, i+1) x [j, j+1) and its
//   centre is (i+0.5, j+0.5). The battle map's cells (centre (startX-1+x+0.5, startZ+1-z-0.5)) are these cells.
// - A cell is blocked when an enabled, carving NavMeshObstacle on an active object covers the cell's centre in XZ
//   (its box: transform position + center, size times the scale). Every other cell is walkable floor. The blocked
//   cells are taken once a frame, so an obstacle that appears or goes shows from the next frame (Unity carves late).
//   Colliders do not block: in Unity they only shape the bake, and the map's blocks all carry obstacles.
// - A path search is bounded by the box around every blocked cell, the start and the target, widened by one cell,
//   so a map ringed by walls is searched inside the ring only.
// - SamplePosition: the point itself when its cell is walkable, else the centre of the nearest walkable cell whose
//   centre lies within maxDistance. Distances are horizontal and the result keeps the query's height.
// - CalculatePath: breadth-first search over 4-neighbour walkable cells. Corners: the start point, the centre of
//   each cell where the path turns, the target point. An unreachable target gives a partial path to the reached
//   cell nearest to it; a target on a blocked cell gives no path.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public float distance;
		public bool hit;
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];

		public NavMeshPath() { status = NavMeshPathStatus.PathInvalid; }

		public NavMeshPathStatus status { get; internal set; }

		internal void Set(Vector3[] corners, NavMeshPathStatus st)
		{
			m_Corners = corners;
			status = st;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			HashSet<long> blocked = NavGrid.BlockedCells();
			int cx = NavGrid.Cell(sourcePosition.x), cz = NavGrid.Cell(sourcePosition.z);
			if (!blocked.Contains(NavGrid.Key(cx, cz)))
			{
				hit.position = sourcePosition;
				hit.distance = 0f;
				hit.hit = true;
				return true;
			}
			int reach = Mathf.CeilToInt(maxDistance) + 1;
			float best = float.MaxValue;
			for (int x = cx - reach; x <= cx + reach; x++)
			{
				for (int z = cz - reach; z <= cz + reach; z++)
				{
					if (blocked.Contains(NavGrid.Key(x, z)))
						continue;
					float dx = x + 0.5f - sourcePosition.x, dz = z + 0.5f - sourcePosition.z;
					float d = Mathf.Sqrt(dx * dx + dz * dz);
					if (d <= maxDistance && d < best)
					{
						best = d;
						hit.position = new Vector3(x + 0.5f, sourcePosition.y, z + 0.5f);
						hit.distance = d;
						hit.hit = true;
					}
				}
			}
			if (!hit.hit)
				hit.distance = Mathf.Infinity;
			return hit.hit;
		}
	}

	// The grid search behind NavMesh and NavMeshAgent.
	internal static class NavGrid
	{
		internal static int Cell(float v) { return Mathf.FloorToInt(v); }

		internal static long Key(int x, int z) { return ((long)x << 32) ^ (uint)z; }

		internal static Vector3 Centre(int x, int z, float y) { return new Vector3(x + 0.5f, y, z + 0.5f); }

		static HashSet<long> s_Blocked;
		static int s_BlockedFrame;

		static NavGrid() { Engine.Resetting += () => s_Blocked = null; }

		// Taken once a frame: a change of the obstacles shows from the next frame on (Unity's carving is not immediate).
		internal static HashSet<long> BlockedCells()
		{
			if (s_Blocked != null && s_BlockedFrame == Time.frameCount)
				return s_Blocked;
			HashSet<long> set = new HashSet<long>();
			foreach (NavMeshObstacle o in NavMeshObstacle.Carving())
			{
				float x0, z0, x1, z1;
				o.FootprintXZ(out x0, out z0, out x1, out z1);
				for (int x = Mathf.CeilToInt(x0 - 0.5f); x + 0.5f <= x1; x++)
					for (int z = Mathf.CeilToInt(z0 - 0.5f); z + 0.5f <= z1; z++)
						set.Add(Key(x, z));
			}
			s_Blocked = set;
			s_BlockedFrame = Time.frameCount;
			return set;
		}

		// Fills path from start to target; false when no path exists (target on a blocked cell).
		internal static bool FindPath(Vector3 start, Vector3 target, NavMeshPath path)
		{
			HashSet<long> blocked = BlockedCells();
			int tx = Cell(target.x), tz = Cell(target.z);
			if (blocked.Contains(Key(tx, tz)))
			{
				path.Set(new Vector3[0], NavMeshPathStatus.PathInvalid);
				return false;
			}
			int sx = Cell(start.x), sz = Cell(start.z);
			// bounds of the search
			int minX = Mathf.Min(sx, tx), maxX = Mathf.Max(sx, tx), minZ = Mathf.Min(sz, tz), maxZ = Mathf.Max(sz, tz);
			foreach (long k in blocked)
			{
				int bx = (int)(k >> 32), bz = (int)(uint)k;
				if (bx < minX) minX = bx;
				if (bx > maxX) maxX = bx;
				if (bz < minZ) minZ = bz;
				if (bz > maxZ) maxZ = bz;
			}
			minX--; maxX++; minZ--; maxZ++;

			// An agent standing on a blocked cell is taken to the nearest walkable neighbour, as Unity keeps
			// agents on the mesh.
			if (blocked.Contains(Key(sx, sz)))
			{
				NavMeshHit h;
				if (!NavMesh.SamplePosition(start, out h, 1.5f, NavMesh.AllAreas))
				{
					path.Set(new Vector3[0], NavMeshPathStatus.PathInvalid);
					return false;
				}
				sx = Cell(h.position.x);
				sz = Cell(h.position.z);
			}

			Dictionary<long, long> from = new Dictionary<long, long>();
			Queue<long> queue = new Queue<long>();
			long startKey = Key(sx, sz), targetKey = Key(tx, tz);
			from[startKey] = startKey;
			queue.Enqueue(startKey);
			long nearest = startKey;
			float nearestD = DistSq(sx, sz, target);
			int[] dx = { 1, -1, 0, 0 }, dz = { 0, 0, 1, -1 };
			while (queue.Count > 0)
			{
				long k = queue.Dequeue();
				if (k == targetKey)
				{
					nearest = k;
					break;
				}
				int x = (int)(k >> 32), z = (int)(uint)k;
				for (int i = 0; i < 4; i++)
				{
					int nx = x + dx[i], nz = z + dz[i];
					if (nx < minX || nx > maxX || nz < minZ || nz > maxZ)
						continue;
					long nk = Key(nx, nz);
					if (blocked.Contains(nk) || from.ContainsKey(nk))
						continue;
					from[nk] = k;
					queue.Enqueue(nk);
					float d = DistSq(nx, nz, target);
					if (d < nearestD)
					{
						nearestD = d;
						nearest = nk;
					}
				}
			}

			bool complete = nearest == targetKey;
			List<long> cells = new List<long>();
			for (long k = nearest; ; k = from[k])
			{
				cells.Add(k);
				if (k == startKey)
					break;
			}
			cells.Reverse();

			List<Vector3> corners = new List<Vector3>();
			corners.Add(start);
			for (int i = 0; i < cells.Count; i++)
			{
				int x = (int)(cells[i] >> 32), z = (int)(uint)cells[i];
				Vector3 c = Centre(x, z, start.y);
				if (i == cells.Count - 1)
				{
					corners.Add(complete ? new Vector3(target.x, start.y, target.z) : c);
					break;
				}
				// keep a cell centre only where the way turns
				int px = i > 0 ? (int)(cells[i - 1] >> 32) : x, pz = i > 0 ? (int)(uint)cells[i - 1] : z;
				int qx = (int)(cells[i + 1] >> 32), qz = (int)(uint)cells[i + 1];
				bool straight = i > 0 && (qx - x == x - px) && (qz - z == z - pz);
				if (!straight)
					corners.Add(c);
			}
			RemoveRepeats(corners);
			path.Set(corners.ToArray(), complete ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial);
			return true;
		}

		static float DistSq(int x, int z, Vector3 p)
		{
			float dx = x + 0.5f - p.x, dz = z + 0.5f - p.z;
			return dx * dx + dz * dz;
		}

		static void RemoveRepeats(List<Vector3> corners)
		{
			for (int i = corners.Count - 1; i > 0; i--)
			{
				Vector3 d = corners[i] - corners[i - 1];
				if (d.x * d.x + d.z * d.z < 1e-8f && corners.Count > 2)
					corners.RemoveAt(i == corners.Count - 1 ? i - 1 : i);
			}
		}

		// True when a walk along the corners from index `from` crosses a blocked cell other than the one at `skip`.
		internal static bool Crosses(Vector3 pos, Vector3[] corners, int from, HashSet<long> blocked)
		{
			long skip = Key(Cell(pos.x), Cell(pos.z));
			Vector3 a = pos;
			for (int i = from; i < corners.Length; i++)
			{
				Vector3 b = corners[i];
				float len = Mathf.Sqrt((b.x - a.x) * (b.x - a.x) + (b.z - a.z) * (b.z - a.z));
				int steps = Mathf.CeilToInt(len / 0.25f);
				for (int s = 1; s <= steps; s++)
				{
					float t = (float)s / steps;
					long k = Key(Cell(a.x + (b.x - a.x) * t), Cell(a.z + (b.z - a.z) * t));
					if (k != skip && blocked.Contains(k))
						return true;
				}
				a = b;
			}
			return false;
		}
	}
}
