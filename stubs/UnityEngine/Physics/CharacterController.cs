// Stand-in for UnityEngine.CharacterController: an upright capsule that moves with collide-and-slide in the XZ
// plane. The motion is cut into steps of at most half the radius; after each step the capsule is pushed out of
// every live BoxCollider and other CharacterController it overlaps in height and in XZ (a disc against boxes and
// discs), which keeps the motion along a wall and rounds corners. Pairs given to Physics.IgnoreCollision are
// skipped. There is no floor in these scenes: vertical motion is applied as given and SimpleMove has no gravity
// (the character counts as grounded). slopeLimit and stepOffset are kept but have nothing to act on.
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;

		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 pos = t.position;
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> others = new List<Collider>();
			if (Live)
			{
				foreach (Collider c in AllLive())
					if (!ReferenceEquals(c, this) && !Physics.IsIgnored(this, c))
						others.Add(c);
			}
			float r = WorldRadius();
			float len = Mathf.Sqrt(motion.x * motion.x + motion.z * motion.z);
			int steps = Mathf.Max(1, Mathf.CeilToInt(len / (r * 0.5f)));
			for (int i = 0; i < steps; i++)
			{
				pos.x += motion.x / steps;
				pos.z += motion.z / steps;
				if (others.Count > 0 && PushOut(ref pos, others))
					flags |= CollisionFlags.Sides;
			}
			pos.y += motion.y;
			t.position = pos;
			return flags;
		}

		// Moves at `speed` (units per second) for this frame; there is no gravity to add, see above.
		public bool SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
			return true;
		}

		internal float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
		}

		// Centre of the capsule and its lowest and highest points, for the transform at `pos`.
		internal void Capsule(Vector3 pos, out Vector3 c, out float bottom, out float top)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			c = pos + t.rotation * Vector3.Scale(center, s);
			float half = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, WorldRadius());
			bottom = c.y - half;
			top = c.y + half;
		}

		bool PushOut(ref Vector3 pos, List<Collider> others)
		{
			bool touched = false;
			float r = WorldRadius();
			for (int iter = 0; iter < 4; iter++)
			{
				bool moved = false;
				foreach (Collider other in others)
				{
					Vector3 c;
					float bottom, top;
					Capsule(pos, out c, out bottom, out top);
					Vector2 push;
					if (!Penetration(c, r, bottom, top, other, out push))
						continue;
					pos.x += push.x;
					pos.z += push.y;
					moved = touched = true;
				}
				if (!moved)
					break;
			}
			return touched;
		}

		// The XZ push that takes the disc (centre c, radius r, heights bottom..top) out of `other`.
		static bool Penetration(Vector3 c, float r, float bottom, float top, Collider other, out Vector2 push)
		{
			push = Vector2.zero;
			BoxCollider box = other as BoxCollider;
			if (box != null)
			{
				Bounds b = box.WorldBounds();
				Vector3 min = b.min, max = b.max;
				if (top <= min.y || bottom >= max.y)
					return false;
				float qx = Mathf.Clamp(c.x, min.x, max.x), qz = Mathf.Clamp(c.z, min.z, max.z);
				float dx = c.x - qx, dz = c.z - qz;
				float dist = Mathf.Sqrt(dx * dx + dz * dz);
				if (dist >= r)
					return false;
				if (dist > 1e-6f)
				{
					push = new Vector2(dx, dz) * ((r - dist) / dist);
					return true;
				}
				// centre inside the box: out through the nearest side
				float left = c.x - min.x + r, right = max.x - c.x + r, back = c.z - min.z + r, front = max.z - c.z + r;
				float m = Mathf.Min(Mathf.Min(left, right), Mathf.Min(back, front));
				if (m == left) push = new Vector2(-left, 0f);
				else if (m == right) push = new Vector2(right, 0f);
				else if (m == back) push = new Vector2(0f, -back);
				else push = new Vector2(0f, front);
				return true;
			}
			CharacterController cc = other as CharacterController;
			if (cc != null)
			{
				Vector3 oc;
				float ob, ot;
				cc.Capsule(cc.transform.position, out oc, out ob, out ot);
				if (top <= ob || bottom >= ot)
					return false;
				float rr = r + cc.WorldRadius();
				float dx = c.x - oc.x, dz = c.z - oc.z;
				float dist = Mathf.Sqrt(dx * dx + dz * dz);
				if (dist >= rr)
					return false;
				push = dist > 1e-6f ? new Vector2(dx, dz) * ((rr - dist) / dist) : new Vector2(rr, 0f);
				return true;
			}
			return false;
		}
	}
}
