// Stand-in for the engine (Unity 4 API), not the engine: message dispatch by method name (reflection, cached).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	static class Messages {
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The scripts' own methods of that name, any access, most derived first (none of the stand-in's own types).
		static MethodInfo[] Candidates(Type type, string name) {
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) list.Add(m);
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount) {
			foreach (MethodInfo m in Candidates(type, name)) if (m.GetParameters().Length == argCount) return m;
			return null;
		}

		static bool Fits(MethodInfo m, object value) {
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return true;
			Type pt = ps[0].ParameterType;
			return value == null ? !pt.IsValueType : pt.IsInstanceOfType(value);
		}

		// Calls name on c; an IEnumerator result runs as a coroutine. Exceptions are logged, as the engine does.
		internal static void Invoke(Component c, MethodInfo m, object[] args) {
			try {
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) Scheduler.Start((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				EngineHost.Report(e.InnerException ?? e);
			}
		}

		// Frame and lifecycle messages: a method with no parameter, if the component has one.
		internal static void Call(Component c, string name) {
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null) Invoke(c, m, null);
		}

		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options) {
			if (go == null || !go.Live) return;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed) continue;
				MethodInfo chosen = null;
				foreach (MethodInfo m in Candidates(c.GetType(), name))
					if (m.GetParameters().Length == 1 && hasArg && Fits(m, value)) { chosen = m; break; }
				if (chosen == null) chosen = FindMethod(c.GetType(), name, 0);
				if (chosen == null) {
					if (Candidates(c.GetType(), name).Length > 0) {
						Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong parameters");
						received = true;
					}
					continue;
				}
				received = true;
				Invoke(c, chosen, chosen.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
