// Stand-in for the engine (Unity 4 API), not the engine: camera settings, screen and quality settings; nothing is drawn.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		// The camera on the first active scene object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.SceneObjects) {
					if (go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}

		// In front of the camera, within its vertical field of view and the screen's width.
		internal bool Sees(Vector3 position) {
			Quaternion q = transform.rotation;
			Vector3 d = new Quaternion(-q.x, -q.y, -q.z, q.w) * (position - transform.position);
			float half = d.z * (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			return d.z > 0 && System.Math.Abs(d.y) <= half && System.Math.Abs(d.x) <= half * Screen.width / Screen.height;
		}

		// Screen pixels (x, y) at distance z in front of the camera, through its field of view.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float half = position.z * (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			float h = Screen.height / 2f;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / h * half, (position.y - h) / h * half, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
		public static bool showCursor = true;

		public static Resolution[] resolutions {
			get {
				int[] wh = { 640, 480, 800, 600, 1024, 768, 1280, 720, 1920, 1080 };
				Resolution[] list = new Resolution[wh.Length / 2];
				for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = wh[2 * i], height = wh[2 * i + 1] };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}
}
