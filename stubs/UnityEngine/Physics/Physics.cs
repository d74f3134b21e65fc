// Stand-in for UnityEngine.Physics and RaycastHit: rays against live BoxColliders (their world boxes) and
// CharacterControllers (upright cylinders of the capsule's height), and the table of collider pairs told to
// ignore each other, which CharacterController.Move honours. As in Unity, a ray starting inside a collider does
// not hit it, and ignored pairs do not affect rays.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Raycast tests the ray against each live collider and keeps the nearest hit within
	/// maxDistance; IsIgnored serves CharacterController.Move from a pair set that matches either
	/// order and is emptied when the Engine resets.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		sealed class PairComparer : IEqualityComparer<KeyValuePair<Collider, Collider>>
		{
			public bool Equals(KeyValuePair<Collider, Collider> a, KeyValuePair<Collider, Collider> b)
			{
				return (ReferenceEquals(a.Key, b.Key) && ReferenceEquals(a.Value, b.Value))
					|| (ReferenceEquals(a.Key, b.Value) && ReferenceEquals(a.Value, b.Key));
			}

			public int GetHashCode(KeyValuePair<Collider, Collider> p)
			{
				return RuntimeHelpers.GetHashCode(p.Key) ^ RuntimeHelpers.GetHashCode(p.Value);
			}
		}

		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored =
			new HashSet<KeyValuePair<Collider, Collider>>(new PairComparer());

		static Physics() { Engine.Resetting += () => ignored.Clear(); }

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			ignored.RemoveWhere(p => p.Key == null || p.Value == null);
			if (collider1 == null || collider2 == null)
				return;
			KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(collider1, collider2);
			if (ignore)
				ignored.Add(pair);
			else
				ignored.Remove(pair);
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			return ignored.Contains(new KeyValuePair<Collider, Collider>(a, b));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			bool found = false;
			float best = maxDistance;
			// Only colliders from Collider.AllLive are tested. So this stub never hits anything on
			// or under layer 5, and it does hit the Ignore Raycast layer, unlike Unity's default
			// mask, which skips only the Ignore Raycast layer.
			foreach (Collider c in Collider.AllLive())
			{
				float t;
				Vector3 normal;
				if (!RayHits(c, origin, dir, out t, out normal) || t > best)
					continue;
				best = t;
				found = true;
				hitInfo.distance = t;
				hitInfo.point = origin + dir * t;
				hitInfo.normal = normal;
				hitInfo.collider = c;
			}
			return found;
		}

		static bool RayHits(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			BoxCollider box = c as BoxCollider;
			if (box != null)
			{
				Bounds b = box.WorldBounds();
				if (b.Contains(o))
					return false;
				Vector3 min = b.min, max = b.max;
				float tmin = 0f, tmax = float.MaxValue;
				int axis = -1;
				float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(dd[i]) < 1e-9f)
					{
						if (oo[i] < lo[i] || oo[i] > hi[i])
							return false;
						continue;
					}
					float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax)
						return false;
				}
				if (axis < 0)
					return false;
				t = tmin;
				float sign = dd[axis] > 0f ? -1f : 1f;
				normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
				return true;
			}
			CharacterController cc = c as CharacterController;
			if (cc != null)
			{
				Vector3 centre;
				float bottom, top;
				cc.Capsule(cc.transform.position, out centre, out bottom, out top);
				float r = cc.WorldRadius();
				float ox = o.x - centre.x, oz = o.z - centre.z;
				if (ox * ox + oz * oz <= r * r && o.y >= bottom && o.y <= top)
					return false;
				// side of the cylinder
				float a = d.x * d.x + d.z * d.z;
				if (a > 1e-12f)
				{
					float bq = 2f * (ox * d.x + oz * d.z), cq = ox * ox + oz * oz - r * r;
					float disc = bq * bq - 4f * a * cq;
					if (disc >= 0f)
					{
						float t1 = (-bq - Mathf.Sqrt(disc)) / (2f * a);
						float y = o.y + d.y * t1;
						if (t1 >= 0f && y >= bottom && y <= top)
						{
							t = t1;
							normal = new Vector3(ox + d.x * t1, 0f, oz + d.z * t1).normalized;
							return true;
						}
					}
				}
				// top or bottom cap
				if (Mathf.Abs(d.y) > 1e-9f)
				{
					float capY = d.y > 0f ? bottom : top;
					float tc = (capY - o.y) / d.y;
					float px = ox + d.x * tc, pz = oz + d.z * tc;
					if (tc >= 0f && px * px + pz * pz <= r * r)
					{
						t = tc;
						normal = new Vector3(0f, d.y > 0f ? -1f : 1f, 0f);
						return true;
					}
				}
			}
			return false;
		}
	}
}
