// Stand-in for the engine (Unity 4 API), not the engine: Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		GameObject owner;
		// Lifecycle state kept by the host.
		internal bool awoken, started, enabledState;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		internal override string GetName() { return owner.name; }
		internal override void SetName(string value) { owner.name = value; }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		// Whether the frame's messages go to this component (Behaviour adds its enabled flag).
		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				// Unity sends OnEnable or OnDisable at once; this stub re-checks the object and
				// its children through the host, and outside a frame a component not yet awoken
				// hears nothing until the next frame.
				if (gameObject != null) EngineHost.Refresh(gameObject);
			}
		}
		internal override bool IsEnabled { get { return enabledFlag; } }
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Scheduler.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) {
			var m = Messages.FindMethod(GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
