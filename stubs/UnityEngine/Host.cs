// Stand-in for the engine (Unity 4 API), not the engine: EngineHost, the stand-in's own handle for the program hosting the game (not engine API).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class EngineHost {
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> clicks = new List<string>();
		static string pendingLevel;
		static bool inFrame, quitting;
		internal static int holdRefresh;

		public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
		public static bool QuitRequested { get; private set; }
		public static int FrameCount { get; private set; }
		// Exceptions thrown by scripts; logged and the frame goes on, as the engine does.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static void Register(GameObject go) { all.Add(go); }

		internal static List<GameObject> All { get { return all; } }

		// Active scene objects (not prefabs), as a snapshot.
		internal static IEnumerable<GameObject> SceneObjects {
			get { return all.FindAll(go => go.Live); }
		}

		public static void MarkPrefab(GameObject go) {
			go.prefab = true;
			foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		public static void Press(string key) { Input.Set(Input.KeyName(key), true); }
		public static void Release(string key) { Input.Set(Input.KeyName(key), false); }
		public static void PressMouse(int button) { Input.Set("mouse " + button, true); }
		public static void ReleaseMouse(int button) { Input.Set("mouse " + button, false); }

		public static void Click(string label) { clicks.Add(label); }
		internal static bool TakeClick(string label) { return clicks.Remove(label); }
		// Typed text for the next frame (Input.inputString); '\b' is a backspace.
		public static void Type(string text) { Input.typed += text; }
		// Gives the focus to the nth text field (from 0) of an OnGUI call, or to none (-1).
		public static void Focus(int field) { GUILayout.focus = field; GUILayout.selectAll = true; }
		// Points the mouse at an object, or at nothing (null).
		public static void Point(GameObject go) { Input.pointed = go; }

		// The program closes: OnApplicationQuit to every script, PlayerPrefs saved, the host told to stop.
		public static void Close() {
			if (QuitRequested) return;
			foreach (Component c in LiveComponents()) Messages.Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		// Application.Quit: the program closes at the end of the frame.
		internal static void Quit() { quitting = true; }

		internal static void Report(Exception e) {
			Exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		// Runs one frame. Objects made since the last frame (outside scripts) come alive first.
		public static void Frame(float deltaTime) {
			inFrame = true;
			try {
				FrameCount++;
				foreach (GameObject go in all.ToArray()) if (go.transform.parent == null) Refresh(go);
				Time.Advance(deltaTime);
				AudioSource.Advance(deltaTime);
				for (int pass = 0; pass < 10 && StartPending(); pass++) { }
				Time.fixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step();
				Time.fixedStep = false;
				Input.Pointer();
				Broadcast("Update");
				Scheduler.RunFrame();
				Broadcast("LateUpdate");
				Renderer.Cull();
				Broadcast("OnGUI", () => GUILayout.field = 0);
				RunDestroys();
				if (pendingLevel != null) LoadPending();
				if (quitting) Close();
			} finally {
				inFrame = false;
				Input.EndFrame();
				clicks.Clear();
			}
		}

		static IEnumerable<Component> LiveComponents() {
			foreach (GameObject go in all.ToArray()) {
				if (!go.Live) continue;
				foreach (Component c in go.components.ToArray()) yield return c;
			}
		}

		static bool StartPending() {
			bool any = false;
			foreach (Component c in LiveComponents()) {
				if (c.started || !c.awoken || !c.IsEnabled || c.destroyed || !c.gameObject.Live) continue;
				c.started = true;
				any = true;
				Messages.Call(c, "Start");
			}
			return any;
		}

		static void Broadcast(string message, Action before = null) {
			foreach (Component c in LiveComponents())
				if (c.started && c.IsEnabled && !c.destroyed && c.gameObject.Live) {
					if (before != null) before();
					Messages.Call(c, message);
				}
		}

		// Brings the components of go's hierarchy in line with its activation: Awake and OnEnable
		// when they come alive, OnDisable when they go. Outside a frame, Awake of new components
		// (and their first OnEnable) waits for the next frame, so the host can set their fields first.
		internal static void Refresh(GameObject go) {
			if (holdRefresh > 0 || go.destroyed || go.prefab) return;
			bool live = go.Live;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || (!c.awoken && !inFrame)) continue;
				if (live) {
					if (!c.awoken) { c.awoken = true; Messages.Call(c, "Awake"); }
					if (c.IsEnabled && !c.enabledState && !c.destroyed && go.Live) { c.enabledState = true; Messages.Call(c, "OnEnable"); }
					else if (!c.IsEnabled && c.enabledState) { c.enabledState = false; Messages.Call(c, "OnDisable"); }
				} else if (c.enabledState) {
					c.enabledState = false;
					Messages.Call(c, "OnDisable");
				}
			}
			if (!live) Scheduler.StopDead();
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void QueueDestroy(Object obj, float when) {
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void RunDestroys() {
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= Time.time);
			destroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Disable(c);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.transform.Unlink();
				all.Remove(go);
			} else if (comp != null && !(comp is Transform)) {
				Disable(comp);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			} else if (comp == null) {
				obj.destroyed = true;
			}
		}

		static void Disable(Component c) {
			if (c.enabledState) { c.enabledState = false; Messages.Call(c, "OnDisable"); }
			if (c is MonoBehaviour) Scheduler.StopAll((MonoBehaviour)c);
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		static void LoadPending() {
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in all.ToArray())
				if (!go.prefab && !go.keepOnLoad && go.transform.parent == null && !go.destroyed) DestroyNow(go);
			Action builder;
			if (!scenes.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' is not registered."); return; }
			inFrame = false;
			try { builder(); } finally { inFrame = true; }
		}

		public static void Reset() {
			foreach (GameObject go in all) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			all.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			clicks.Clear();
			GUILayout.focus = -1;
			pendingLevel = null;
			quitting = false;
			holdRefresh = 0;
			QuitRequested = false;
			FrameCount = 0;
			Exceptions.Clear();
			Physics.Clear();
			Scheduler.Clear();
			Input.Clear();
			Time.Clear();
		}
	}
}
