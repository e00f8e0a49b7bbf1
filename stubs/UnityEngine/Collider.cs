// Stand-in for the engine (Unity 4 API), not the engine: colliders as boxes, contact records and segment tests; no contacts are simulated.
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

		// Moves the transform by motion; nothing is in the way.
		public CollisionFlags Move(Vector3 motion) {
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	// Built by the host when it delivers OnCollisionEnter/Stay.
	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 impactForceSum;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// Built by the host when it delivers OnControllerColliderHit.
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

		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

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
