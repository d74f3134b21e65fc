// Stand-in for UnityEngine.NavMeshObstacle: a carving obstacle blocks the grid cells whose centres its box covers
// (see NavMesh.cs for the grid model). Non-carving obstacles only matter for avoidance, which is not modelled.
using System.Collections.Generic;

namespace UnityEngine
{
	public class NavMeshObstacle : Behaviour
	{
		// Every obstacle made outside the prefab templates; the scene's are the live ones on active objects.
		static readonly List<NavMeshObstacle> s_All = new List<NavMeshObstacle>();

		// Unity's default box is 1x1x1 (the game never sets size).
		Vector3 m_Size = Vector3.one;

		public NavMeshObstacle() { if (m_GameObject != null && !m_GameObject.m_IsTemplate) s_All.Add(this); }

		public bool carving { get; set; }
		public Vector3 center { get; set; }

		// The live, enabled, carving obstacles in the scene.
		internal static List<NavMeshObstacle> Carving()
		{
			s_All.RemoveAll(o => !o.IsAlive);
			List<NavMeshObstacle> list = new List<NavMeshObstacle>();
			foreach (NavMeshObstacle o in s_All)
				if (o.carving && o.isActiveAndEnabled)
					list.Add(o);
			return list;
		}

		internal void FootprintXZ(out float x0, out float z0, out float x1, out float z1)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(center, s);
			float hx = Mathf.Abs(m_Size.x * s.x) * 0.5f, hz = Mathf.Abs(m_Size.z * s.z) * 0.5f;
			x0 = c.x - hx; x1 = c.x + hx;
			z0 = c.z - hz; z1 = c.z + hz;
		}
	}
}
