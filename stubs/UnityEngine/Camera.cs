// Stand-in for the engine (Unity 4 API), not the engine: camera settings, screen (kept between runs) and quality settings; nothing is drawn.
using System.IO;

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

	// The screen's size and mode, kept in "screen.txt" in the data folder as the engine's player keeps them between runs.
	public static class Screen {
		const string FileName = "screen.txt";
		static int w, h;
		static bool full;
		static string loadedFrom;
		public static bool showCursor = true;

		public static int width { get { Load(); return w; } }
		public static int height { get { Load(); return h; } }
		public static bool fullScreen { get { Load(); return full; } set { SetResolution(width, height, value); } }

		public static Resolution[] resolutions {
			get {
				int[] wh = { 640, 480, 800, 600, 1024, 768, 1280, 720, 1920, 1080 };
				Resolution[] list = new Resolution[wh.Length / 2];
				for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = wh[2 * i], height = wh[2 * i + 1] };
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) {
			Load();
			w = width;
			h = height;
			full = fullscreen;
			if (string.IsNullOrEmpty(loadedFrom)) return;
			Directory.CreateDirectory(loadedFrom);
			File.WriteAllText(Path.Combine(loadedFrom, FileName), w + " " + h + " " + (full ? 1 : 0));
		}

		// Read on first use, and again whenever the data folder has changed: 1024x768 windowed when nothing was kept.
		static void Load() {
			string dir = EngineHost.DataPath;
			if (dir == loadedFrom && w > 0) return;
			loadedFrom = dir;
			w = 1024;
			h = 768;
			full = false;
			string file = string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
			if (file == null || !File.Exists(file)) return;
			string[] f = File.ReadAllText(file).Split(' ');
			int kw, kh;
			if (f.Length != 3 || !int.TryParse(f[0], out kw) || !int.TryParse(f[1], out kh)) return;
			w = kw;
			h = kh;
			full = f[2].Trim() == "1";
		}
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}
}
