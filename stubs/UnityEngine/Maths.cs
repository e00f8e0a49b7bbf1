// Stand-in for the engine (Unity 4 API), not the engine: Mathf, Random, LayerMask, Resolution.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float value) {
			return a != b ? Clamp01((value - a) / (b - a)) : 0f;
		}
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random {
		static readonly System.Random rng = new System.Random();

		// In [0, 1], both ends included.
		public static float value { get { return (float)(rng.NextInt64(0, (1L << 24) + 1) / (double)(1L << 24)); } }

		// max is left out; min when max <= min.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		// Both ends included; min > max is fine.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.value = intVal; return m; }
	}

	public struct Resolution {
		public int width, height;
	}
}
