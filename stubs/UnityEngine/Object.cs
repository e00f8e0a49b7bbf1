// Stand-in for the engine (Unity 4 API), not the engine: Object (name, id, Instantiate, Destroy, null-when-destroyed).
using System;

namespace UnityEngine {
	public class Object {
		static int nextId;
		readonly int id = ++nextId;
		string ownName = "";
		internal bool destroyed;

		/// <summary>
		/// Reading or setting name on a destroyed object still works in this stub, unlike Unity,
		/// which throws a MissingReferenceException.
		/// </summary>
		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return ownName; }
		internal virtual void SetName(string value) { ownName = value; }

		public int GetInstanceID() { return id; }

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			// As the engine does, a prefab asset (or a part of one) is not destroyed.
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null && go.prefab) { Debug.LogError("Destroy ignored: " + go.name + " is a prefab asset"); return; }
			if (!ReferenceEquals(obj, null)) EngineHost.QueueDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null)) return !Alive(b);
			if (ReferenceEquals(b, null)) return !Alive(a);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object && this == (Object)other; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
