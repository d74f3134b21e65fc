// Stand-in for UnityEngine.Collider, BoxCollider and CollisionFlags. Colliders take part in physics while they
// are enabled, on an active object, not destroyed and not on the UI layer (5) nor under an object on it: NGUI's
// button colliders live there and are hit by UICamera, not by the world's physics (in Unity every NGUI object is
// on that layer; the stand-in prefabs need only set it on the top object, e.g. "UI Root").
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal bool Live
		{
			get
			{
				if (this == null || !m_Enabled || !gameObject.activeInHierarchy)
					return false;
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.layer == UILayer)
						return false;
				return true;
			}
		}

		const int UILayer = 5;

		// Every live collider in the scene.
		internal static List<Collider> AllLive()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.SceneComponents<Collider>())
				if (c.Live)
					list.Add(c);
			return list;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// The box in world space, axis-aligned (the rotation's effect is taken in, as Unity's Collider.bounds).
		internal Bounds WorldBounds()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 c = t.position + r * Vector3.Scale(center, s);
			Vector3 e = Vector3.Scale(size, s) * 0.5f;
			// extents of the rotated box along the world axes
			Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(c, ext * 2f);
		}
	}
}
