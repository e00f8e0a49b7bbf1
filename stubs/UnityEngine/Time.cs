// Stand-in for the engine (Unity 4 API), not the engine: Time, set by the host's frame.
namespace UnityEngine {
	public static class Time {
		static float frameDelta;
		internal static bool fixedStep;

		// During FixedUpdate deltaTime reads the fixed step.
		public static float deltaTime { get { return fixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }

		internal static void Advance(float dt) { frameDelta = dt; time += dt; }
		internal static void Clear() { frameDelta = 0f; time = 0f; fixedStep = false; fixedDeltaTime = 0.02f; }
	}
}
