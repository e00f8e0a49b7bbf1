// Stand-in for the engine (Unity 4 API), not the engine: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, keepOnLoad;
		bool activeSelfFlag = true;
		readonly Transform transformComponent;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transformComponent = new Transform();
			transformComponent.gameObject = this;
			components.Add(transformComponent);
			EngineHost.Register(this);
		}

		public Transform transform { get { return transformComponent; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				Transform p = transformComponent.parent;
				return activeSelfFlag && (p == null || p.gameObject.activeInHierarchy);
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			EngineHost.Refresh(this);
		}

		public void SetActiveRecursively(bool state) {
			SetFlagDeep(this, state);
			EngineHost.Refresh(this);
		}
		static void SetFlagDeep(GameObject go, bool state) {
			go.activeSelfFlag = state;
			foreach (Transform c in go.transform.children.ToArray()) SetFlagDeep(c.gameObject, state);
		}

		// Live: in the scene (not a prefab asset), not destroyed, active in the hierarchy.
		internal bool Live { get { return !prefab && !destroyed && activeInHierarchy; } }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && FindComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Cloner.FillEmpty(c);
			EngineHost.Refresh(this);
			return c;
		}

		internal Component FindComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		/// <summary>
		/// Plain string comparison in this stub; Unity also logs an error when the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }

		/// <summary>
		/// Only an exact name matches in this stub; Unity also takes a slash-separated path down
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in EngineHost.All) if (go.Live && go.name == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.All) if (go.Live && go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}
}
