// Stand-in for the engine (Unity 4 API), not the engine: a particle emitter's settings; no particles are made.
namespace UnityEngine {
	public class ParticleEmitter : Component {
		public bool emit = true;
		public float maxEmission;
	}
}
