// Stand-in for the engine (Unity 4 API), not the engine: Quaternion value type (rotations).
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		// Applied z first, then x, then y, as the engine does.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Angles in [0, 360); float noise near a whole degree is snapped to it, so 0 stays 0.
		public Vector3 eulerAngles {
			get {
				double m12 = 2.0 * ((double)y * z - (double)w * x);
				double ax, ay, az;
				if (Math.Abs(m12) < 0.999999) {
					ax = Math.Asin(-m12);
					ay = Math.Atan2(2.0 * ((double)x * z + (double)w * y), 1.0 - 2.0 * ((double)x * x + (double)y * y));
					az = Math.Atan2(2.0 * ((double)x * y + (double)w * z), 1.0 - 2.0 * ((double)x * x + (double)z * z));
				} else {
					ax = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ay = Math.Atan2(-2.0 * ((double)x * z - (double)w * y), 1.0 - 2.0 * ((double)y * y + (double)z * z));
					az = 0.0;
				}
				return new Vector3(Tidy(ax), Tidy(ay), Tidy(az));
			}
		}

		static float Tidy(double radians) {
			double d = radians * 180.0 / Math.PI;
			double r = Math.Round(d);
			if (Math.Abs(d - r) < 1e-3) d = r;
			d %= 360.0;
			if (d < 0) d += 360.0;
			if (d >= 360.0) d -= 360.0;
			if (d == 0.0) d = 0.0; // no -0
			return (float)d;
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r.sqrMagnitude == 0f) r = Vector3.Cross(Vector3.right, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			double t = m00 + m11 + m22, s;
			if (t > 0) {
				s = Math.Sqrt(t + 1.0) * 2.0;
				return Q(0.25 * s, (m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s);
			}
			if (m00 > m11 && m00 > m22) {
				s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				return Q((m21 - m12) / s, 0.25 * s, (m01 + m10) / s, (m02 + m20) / s);
			}
			if (m11 > m22) {
				s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				return Q((m02 - m20) / s, (m01 + m10) / s, 0.25 * s, (m12 + m21) / s);
			}
			s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
			return Q((m10 - m01) / s, (m02 + m20) / s, (m12 + m21) / s, 0.25 * s);
		}
		static Quaternion Q(double w, double x, double y, double z) {
			return new Quaternion((float)x, (float)y, (float)z, (float)w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
