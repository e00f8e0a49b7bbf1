// Stand-in for the engine (Unity 4 API), not the engine: resources are the files under <dataPath>/Resources, loaded as audio clips.
using System;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		// An AudioClip for each file under Resources/<path> (subfolders too), named after the file.
		public static Object[] LoadAll(string path) {
			string dir = Path.Combine(EngineHost.DataPath ?? "", "Resources", path);
			if (!Directory.Exists(dir)) return new Object[0];
			string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			Object[] found = new Object[files.Length];
			for (int i = 0; i < files.Length; i++) found[i] = new AudioClip { name = Path.GetFileNameWithoutExtension(files[i]) };
			return found;
		}
	}
}
