// Stand-in for the engine (Unity 4 API), not the engine: Application, RuntimePlatform, Debug.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application {
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform {
			get {
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// As the program closes, at the end of the frame.
		public static void Quit() { EngineHost.Quit(); }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }

		// Nothing is drawn, so the shot is a blank 1x1 PNG.
		public static void CaptureScreenshot(string filename) {
			try {
				File.WriteAllBytes(filename, Convert.FromBase64String(
					"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC"));
			} catch (Exception e) {
				Debug.LogError("CaptureScreenshot failed: " + e.Message);
			}
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
