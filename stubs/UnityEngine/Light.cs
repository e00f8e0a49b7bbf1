// Stand-in for the engine (Unity 4 API), not the engine: a light's settings; nothing is lit.
namespace UnityEngine {
	public enum LightShadows { None, Hard }

	public class Light : Behaviour {
		public float intensity = 1f;
		public Color color = new Color(1, 1, 1, 1);
		public float range = 10f;
		public LightShadows shadows = LightShadows.None;
		public float shadowStrength = 1f;
	}
}
