// Stand-in for the engine (Unity 4 API), not the engine: yield instructions, Coroutine and the coroutine scheduler.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingOn;
		internal float resumeAt;
		internal int yieldFrame;
		internal Coroutine() { }
	}

	// Runs to the first yield at once, then resumes once a frame after Update.
	static class Scheduler {
		static readonly List<Coroutine> running = new List<Coroutine>();

		/// <summary>
		/// Starts even when the owner's object is inactive and runs to its first yield, unlike
		/// Unity, which logs an error and does not start the coroutine; RunFrame then ends it
		/// without resuming.
		/// </summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			running.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (System.Exception e) {
				EngineHost.Report(e);
				more = false;
			}
			if (!more) { Finish(co); return; }
			co.waitingOn = co.routine.Current;
			co.yieldFrame = EngineHost.FrameCount;
			WaitForSeconds w = co.waitingOn as WaitForSeconds;
			if (w != null) co.resumeAt = Time.time + w.seconds;
		}

		static void Finish(Coroutine co) {
			co.done = true;
			running.Remove(co);
		}

		static bool Ready(Coroutine co) {
			if (co.yieldFrame >= EngineHost.FrameCount) return false;
			object w = co.waitingOn;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w != null && w.GetType().Name == "WWW") {
				var isDone = w.GetType().GetProperty("isDone");
				return isDone == null || (bool)isDone.GetValue(w);
			}
			return true;
		}

		internal static void RunFrame() {
			foreach (Coroutine co in running.ToArray()) {
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.Live) { Finish(co); continue; }
				if (Ready(co)) Step(co);
			}
			// Those waiting on a coroutine that just ended go on in the same frame.
			foreach (Coroutine co in running.ToArray())
				if (!co.done && co.waitingOn is Coroutine && Ready(co) && co.owner != null && co.owner.gameObject.Live) Step(co);
		}

		internal static void StopAll(MonoBehaviour owner) {
			foreach (Coroutine co in running.ToArray()) if (ReferenceEquals(co.owner, owner)) Finish(co);
		}

		// Deactivated or destroyed objects lose their coroutines.
		internal static void StopDead() {
			foreach (Coroutine co in running.ToArray())
				if (co.owner == null || !co.owner.gameObject.Live) Finish(co);
		}

		internal static void Clear() { running.Clear(); }
	}
}
