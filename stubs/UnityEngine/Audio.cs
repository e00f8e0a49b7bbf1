// Stand-in for the engine (Unity 4 API), not the engine: audio sources keep their state and time; no sound is played.
namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public bool ignoreListenerVolume;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; time = 0; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

		// Each frame, a playing source's time advances.
		internal static void Advance(float dt) {
			foreach (GameObject go in EngineHost.SceneObjects)
				foreach (Component c in go.components)
					if (c is AudioSource && ((AudioSource)c).playing && c.IsEnabled) ((AudioSource)c).time += dt;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}
