// Stand-in for the engine (Unity 4 API), not the engine: colliders as axis-aligned boxes, segment tests and a plain physics step
// (falls, moves stopped by what is in the way, trigger and collision contacts); no rotation, bounce or friction.
using System.Collections.Generic;

namespace UnityEngine {
	public enum CollisionFlags { None = 0 }

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// Centre and size in the collider's own space; each kind gives its own.
		internal virtual Vector3 LocalCenter { get { return new Vector3(0, 0, 0); } }
		internal virtual Vector3 LocalSize { get { return new Vector3(1, 1, 1); } }

		// The axis-aligned box around the collider, from the transform's position, rotation and scale.
		public Bounds bounds {
			get {
				Transform t = transform;
				Vector3 s = new Vector3(1, 1, 1);
				for (Transform p = t; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
				Vector3 c = LocalCenter, size = LocalSize;
				Vector3 center = t.position + t.rotation * Vector3.Scale(s, c);
				Vector3 half = Vector3.Scale(s, size) * 0.5f;
				Vector3 ax = Abs(t.rotation * new Vector3(half.x, 0, 0));
				Vector3 ay = Abs(t.rotation * new Vector3(0, half.y, 0));
				Vector3 az = Abs(t.rotation * new Vector3(0, 0, half.z));
				return new Bounds { center = center, size = (ax + ay + az) * 2f };
			}
		}

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform p = transform; p != null; p = p.parent) {
					Rigidbody r = p.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider {
		public Vector3 center = new Vector3(0, 0, 0);
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = new Vector3(0, 0, 0);
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(2 * radius, System.Math.Max(height, 2 * radius), 2 * radius); } }
	}

	public class SphereCollider : Collider {
		public Vector3 center = new Vector3(0, 0, 0);
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(2 * radius, 2 * radius, 2 * radius); } }
	}

	public class CharacterController : Collider {
		public Vector3 center = new Vector3(0, 0, 0);
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(2 * radius, System.Math.Max(height, 2 * radius), 2 * radius); } }

		// Moves the transform by motion until what is in the way; each collider that stops it gets an OnControllerColliderHit.
		public CollisionFlags Move(Vector3 motion) {
			List<RaycastHit> hits = new List<RaycastHit>();
			Physics.Move(transform, new List<Collider> { this }, motion, Physics.World(), hits);
			foreach (RaycastHit h in hits)
				SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = h.collider, point = h.point, moveDirection = motion.normalized },
					SendMessageOptions.DontRequireReceiver);
			return CollisionFlags.None;
		}
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	// Built by the physics step when it delivers OnCollisionEnter/Stay.
	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 impactForceSum;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// Built by CharacterController.Move when it delivers OnControllerColliderHit.
	public class ControllerColliderHit {
		public Collider collider;
		public Vector3 point;
		public Vector3 moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			Vector3 d = end - start;
			float len = d.magnitude;
			return Cast(start, len > 0 ? d / len : d, len, 0f, layerMask, out hitInfo);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			return Cast(origin, direction.normalized, distance, radius, layerMask, out hitInfo);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { ignored.Add(Pair(collider1, collider2)); }

		// A collider of the scene and its box, as one physics step sees it.
		internal class Box {
			public Collider c;
			public Bounds b;
			public Rigidbody body;
		}

		// Overlaps this thin on a side do not stop a move, so boxes slide over the seams of flush floors.
		const float Skin = 0.001f;
		const float Gravity = -9.81f;
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		// The impulse (mass x velocity dropped) with which each body was stopped in this step.
		static readonly Dictionary<Rigidbody, Vector3> stopped = new Dictionary<Rigidbody, Vector3>();

		static (Collider, Collider) Pair(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

		// The enabled colliders of active scene objects.
		internal static List<Box> World() {
			List<Box> world = new List<Box>();
			foreach (GameObject go in EngineHost.SceneObjects)
				foreach (Collider c in CollidersOf(go))
					if (c.enabled) world.Add(new Box { c = c, b = c.bounds, body = c.attachedRigidbody });
			return world;
		}

		// The step after FixedUpdate: non-kinematic bodies fall and move by their velocity, then the contacts are reported.
		internal static void Step() {
			float dt = Time.fixedDeltaTime;
			List<Box> world = World();
			stopped.Clear();
			foreach (GameObject go in EngineHost.SceneObjects) {
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r == null || r.isKinematic) continue;
				if (r.useGravity) r.velocity.y += Gravity * dt;
				List<Collider> shape = new List<Collider>();
				foreach (Collider c in CollidersOf(go)) if (c.enabled) shape.Add(c);
				Vector3 want = r.velocity * dt, made = Move(go.transform, shape, want, world, null), v = r.velocity;
				if (made.x != want.x) r.velocity.x = 0;
				if (made.y != want.y) r.velocity.y = 0;
				if (made.z != want.z) r.velocity.z = 0;
				stopped[r] = (v - r.velocity) * r.mass;
				if (made.x == 0 && made.y == 0 && made.z == 0) continue;
				foreach (Box o in world) if (o.c.transform.IsChildOf(go.transform)) o.b = o.c.bounds;
			}

			// Pairs of touching boxes with a body or a character controller on one side.
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Box m in world) {
				if (m.body == null && !(m.c is CharacterController)) continue;
				foreach (Box o in world) {
					if (o.c.gameObject == m.c.gameObject || (m.body != null && m.body == o.body) || Side(m.b, o.b, -1) < 0) continue;
					(Collider, Collider) key = Pair(m.c, o.c);
					if (ignored.Contains(key) || now.Contains(key)) continue;
					if (m.c.isTrigger || o.c.isTrigger || Moving(m.body) || Moving(o.body)) now.Add(key);
				}
			}
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now) {
				string when = before.Contains((a, b)) ? "Stay" : "Enter";
				if (a.isTrigger || b.isTrigger) {
					Tell(a, "OnTrigger" + when, b);
					Tell(b, "OnTrigger" + when, a);
				} else {
					Tell(a, "OnCollision" + when, Hit(a, b));
					Tell(b, "OnCollision" + when, Hit(b, a));
				}
			}
			// As the engine does, a contact ended by a destroy, a switch-off or a deactivation sends no exit.
			foreach ((Collider a, Collider b) in before)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && On(a) && On(b)) {
					Tell(a, "OnTriggerExit", b);
					Tell(b, "OnTriggerExit", a);
				}
		}

		static bool Moving(Rigidbody r) { return r != null && !r.isKinematic; }
		static bool On(Collider c) { return !c.destroyed && c.enabled && c.gameObject.Live; }

		// The message to the collider's object, and to its body's object when that is another.
		static void Tell(Collider c, string message, object arg) {
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// What c's object hears of its contact with other: the normal points from other's box to c's, across the thinnest overlap.
		static Collision Hit(Collider c, Collider other) {
			Bounds a = c.bounds, b = other.bounds;
			float[] ac = Arr(a.center), bc = Arr(b.center), ah = Arr(a.extents), bh = Arr(b.extents), n = new float[3];
			int axis = 0;
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float overlap = System.Math.Min(ac[i] + ah[i], bc[i] + bh[i]) - System.Math.Max(ac[i] - ah[i], bc[i] - bh[i]);
				if (overlap < least) { least = overlap; axis = i; }
			}
			n[axis] = ac[axis] >= bc[axis] ? 1 : -1;
			return new Collision { collider = other, contacts = new[] { new ContactPoint { normal = new Vector3(n[0], n[1], n[2]) } }, impactForceSum = Impact(c) + Impact(other) };
		}

		static Vector3 Impact(Collider c) {
			Vector3 i;
			return c.attachedRigidbody != null && stopped.TryGetValue(c.attachedRigidbody, out i) ? i : new Vector3(0, 0, 0);
		}

		// The least overlap of the boxes on the axes but skip (negative when apart, 0 when touching).
		static float Side(Bounds a, Bounds b, int skip) {
			float[] alo = Arr(a.min), ahi = Arr(a.max), blo = Arr(b.min), bhi = Arr(b.max);
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
				if (i != skip) least = System.Math.Min(least, System.Math.Min(ahi[i], bhi[i]) - System.Math.Max(alo[i], blo[i]));
			return least;
		}

		// Moves mover by motion one axis at a time, y first. On each axis the box around shape stops at the nearest
		// non-trigger collider ahead of it (not the mover's own or its children's, not an ignored pair); a collider
		// it already overlaps is not in the way, but one it sank into from above, by less than they overlap on the
		// other axes, lifts it on top. Returns the move made; hits gets the colliders that stopped it.
		internal static Vector3 Move(Transform mover, List<Collider> shape, Vector3 motion, List<Box> world, List<RaycastHit> hits) {
			float[] m = Arr(motion);
			if (shape.Count == 0) { mover.position = mover.position + motion; return motion; }
			Bounds box = shape[0].bounds;
			foreach (Collider c in shape) box = Union(box, c.bounds);
			foreach (int i in new[] { 1, 0, 2 }) {
				if (m[i] == 0) continue;
				float[] lo = Arr(box.min), hi = Arr(box.max);
				float mid = (lo[i] + hi[i]) / 2, d = m[i], lift = 0;
				Box by = null;
				foreach (Box o in world) {
					if (o.c.isTrigger || o.c.transform.IsChildOf(mover) || Ignored(shape, o.c)) continue;
					float side = Side(box, o.b, i), olo = Arr(o.b.min)[i], ohi = Arr(o.b.max)[i];
					if (side <= Skin) continue;
					if (d > 0 && mid <= olo && olo - hi[i] >= 0 && olo - hi[i] < d) { d = olo - hi[i]; by = o; }
					else if (d < 0 && mid >= ohi && ohi - lo[i] <= 0 && ohi - lo[i] > d) { d = ohi - lo[i]; by = o; }
					else if (d < 0 && mid >= ohi && i == 1 && ohi - lo[i] > lift && ohi - lo[i] < side) { lift = ohi - lo[i]; by = o; }
				}
				if (lift > 0) d = lift;
				m[i] = d;
				float[] shift = new float[3];
				shift[i] = d;
				box.center = box.center + new Vector3(shift[0], shift[1], shift[2]);
				if (by != null && hits != null) {
					float[] at = Arr(box.center), blo = Arr(by.b.min), bhi = Arr(by.b.max);
					for (int j = 0; j < 3; j++) at[j] = System.Math.Max(blo[j], System.Math.Min(bhi[j], at[j]));
					hits.Add(new RaycastHit { collider = by.c, point = new Vector3(at[0], at[1], at[2]) });
				}
			}
			Vector3 made = new Vector3(m[0], m[1], m[2]);
			mover.position = mover.position + made;
			return made;
		}

		static bool Ignored(List<Collider> shape, Collider other) {
			if (ignored.Count > 0) foreach (Collider c in shape) if (ignored.Contains(Pair(c, other))) return true;
			return false;
		}

		static Bounds Union(Bounds a, Bounds b) {
			float[] alo = Arr(a.min), ahi = Arr(a.max), blo = Arr(b.min), bhi = Arr(b.max);
			for (int i = 0; i < 3; i++) { alo[i] = System.Math.Min(alo[i], blo[i]); ahi[i] = System.Math.Max(ahi[i], bhi[i]); }
			Vector3 lo = new Vector3(alo[0], alo[1], alo[2]), hi = new Vector3(ahi[0], ahi[1], ahi[2]);
			return new Bounds { center = (lo + hi) * 0.5f, size = hi - lo };
		}

		static float[] Arr(Vector3 v) { return new[] { v.x, v.y, v.z }; }

		internal static void Clear() {
			ignored.Clear();
			touching.Clear();
			stopped.Clear();
		}

		// Nearest entry of the ray into a collider's bounds grown by radius; colliders around the start are not hit.
		static bool Cast(Vector3 start, Vector3 dir, float length, float radius, int layerMask, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			bool found = false;
			float[] s = { start.x, start.y, start.z }, d = { dir.x, dir.y, dir.z };
			foreach (GameObject go in EngineHost.SceneObjects) {
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in CollidersOf(go)) {
					if (!c.enabled || c.isTrigger) continue;
					Bounds b = c.bounds;
					float[] lo = { b.center.x - b.size.x / 2, b.center.y - b.size.y / 2, b.center.z - b.size.z / 2 };
					float[] hi = { b.center.x + b.size.x / 2, b.center.y + b.size.y / 2, b.center.z + b.size.z / 2 };
					float t;
					if (!Enter(s, d, lo, hi, radius, out t) || t > length || (found && t >= hitInfo.distance)) continue;
					float[] at = new float[3];
					for (int i = 0; i < 3; i++) at[i] = radius > 0 ? System.Math.Max(lo[i], System.Math.Min(hi[i], s[i] + d[i] * t)) : s[i] + d[i] * t;
					hitInfo.collider = c;
					hitInfo.distance = t;
					hitInfo.point = new Vector3(at[0], at[1], at[2]);
					found = true;
				}
			}
			return found;
		}

		static bool Enter(float[] s, float[] d, float[] lo, float[] hi, float grow, out float t) {
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float l = lo[i] - grow, h = hi[i] + grow;
				if (System.Math.Abs(d[i]) < 1e-9f) {
					if (s[i] < l || s[i] > h) { t = 0; return false; }
					continue;
				}
				float t1 = (l - s[i]) / d[i], t2 = (h - s[i]) / d[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
			}
			t = tmin;
			return tmin >= 0 && tmin <= tmax;
		}

		static IEnumerable<Collider> CollidersOf(GameObject go) {
			foreach (Component c in go.components) if (c is Collider && !c.destroyed) yield return (Collider)c;
		}
	}
}
