// Stand-in for the engine (Unity 4 API), not the engine: Transform (hierarchy, local and world placement).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion { w = 1f };
		public Vector3 localScale = new Vector3 { x = 1f, y = 1f, z = 1f };

		internal Transform() { }

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.ToWorld(localPosition); }
			set { localPosition = parentT == null ? value : parentT.FromWorld(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : Mul(parentT.rotation, localRotation); }
			set { localRotation = parentT == null ? value : Mul(Inv(parentT.rotation), value); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale {
			get { return parentT == null ? localScale : Scale(parentT.lossyScale, localScale); }
		}

		// Setting the parent keeps the world position, rotation and (roughly) scale.
		public Transform parent {
			get { return parentT; }
			set {
				if (value == parentT) return;
				for (Transform t = value; t != null; t = t.parentT) if (t == this) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Div(s, value.lossyScale);
				EngineHost.Refresh(gameObject);
			}
		}

		// Detach without keeping world placement (used when destroying).
		internal void Unlink() {
			if (parentT != null) parentT.children.Remove(this);
			parentT = null;
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, not Unity's
		/// own "Transform child out of bounds" error.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform FindChild(string name) {
			foreach (Transform c in children) if (c.gameObject.name == name) return c;
			return null;
		}

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.FindChild(part);
				if (t == null) return null;
			}
			return t;
		}

		public bool IsChildOf(Transform parent) {
			for (Transform t = this; t != null; t = t.parentT) if (t == parent) return true;
			return false;
		}

		public void LookAt(Transform target) {
			Vector3 f = Sub(target.position, position);
			float len = (float)Math.Sqrt(f.x * f.x + f.y * f.y + f.z * f.z);
			if (len < 1e-6f) return;
			rotation = FromForward(f.x / len, f.y / len, f.z / len);
		}

		Vector3 ToWorld(Vector3 v) {
			Vector3 p = Add(localPosition, Rotate(localRotation, Scale(localScale, v)));
			return parentT == null ? p : parentT.ToWorld(p);
		}

		Vector3 FromWorld(Vector3 w) {
			Vector3 p = parentT == null ? w : parentT.FromWorld(w);
			return Div(Rotate(Inv(localRotation), Sub(p, localPosition)), localScale);
		}

		// Plain vector maths kept here so the transform does not depend on optional operators.
		static Vector3 V(float x, float y, float z) { return new Vector3 { x = x, y = y, z = z }; }
		static Vector3 Add(Vector3 a, Vector3 b) { return V(a.x + b.x, a.y + b.y, a.z + b.z); }
		static Vector3 Sub(Vector3 a, Vector3 b) { return V(a.x - b.x, a.y - b.y, a.z - b.z); }
		static Vector3 Scale(Vector3 a, Vector3 b) { return V(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float D(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return V(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
		static Quaternion Inv(Quaternion q) { return new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w }; }
		static Quaternion Mul(Quaternion a, Quaternion b) {
			return new Quaternion {
				w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
				x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			};
		}
		static Vector3 Rotate(Quaternion q, Vector3 v) {
			Quaternion r = Mul(Mul(q, new Quaternion { x = v.x, y = v.y, z = v.z }), Inv(q));
			return V(r.x, r.y, r.z);
		}
		// Rotation turning +z to the unit direction f, keeping +y up.
		static Quaternion FromForward(float fx, float fy, float fz) {
			// right = up x f, up' = f x right
			float rx = fz, ry = 0f, rz = -fx;
			float rl = (float)Math.Sqrt(rx * rx + rz * rz);
			if (rl < 1e-6f) { rx = 1f; rz = 0f; } else { rx /= rl; rz /= rl; }
			float ux = fy * rz - fz * ry, uy = fz * rx - fx * rz, uz = fx * ry - fy * rx;
			// Matrix columns: right, up, forward.
			float m00 = rx, m01 = ux, m02 = fx, m10 = ry, m11 = uy, m12 = fy, m20 = rz, m21 = uz, m22 = fz;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f) {
				float s = (float)Math.Sqrt(tr + 1f) * 2f;
				q = new Quaternion { w = 0.25f * s, x = (m21 - m12) / s, y = (m02 - m20) / s, z = (m10 - m01) / s };
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion { w = (m21 - m12) / s, x = 0.25f * s, y = (m01 + m10) / s, z = (m02 + m20) / s };
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion { w = (m02 - m20) / s, x = (m01 + m10) / s, y = 0.25f * s, z = (m12 + m21) / s };
			} else {
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion { w = (m10 - m01) / s, x = (m02 + m20) / s, y = (m12 + m21) / s, z = 0.25f * s };
			}
			return q;
		}
	}
}
