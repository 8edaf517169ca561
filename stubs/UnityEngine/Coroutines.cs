// Stand-in for Unity's coroutine scheduler: Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get { return true; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		internal object m_wait;          // what the routine waits on
		internal int m_waitFrame;        // yield null: resume in a later frame
		internal float m_waitUntil;      // WaitForSeconds
		internal Coroutine m_caller;     // set when started by `yield return <IEnumerator>`: part of the caller
	}

	internal static class Coroutines
	{
		static List<Coroutine> s_running = new List<Coroutine>();
		internal static void Reset() { s_running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine caller = null)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName, m_caller = caller };
			s_running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_running.ToArray())
				if (c.m_owner == (object)owner && match(c)) Finish(c);
			// a nested routine is part of its caller: it stops with it
			foreach (Coroutine c in s_running.ToArray())
				for (Coroutine p = c.m_caller; p != null; p = p.m_caller)
					if (p.m_done) { Finish(c); break; }
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_running.ToArray())
				if ((object)c.m_owner == owner) Finish(c);
		}

		static void Finish(Coroutine c) { c.m_done = true; s_running.Remove(c); }

		static bool Ready(Coroutine c)
		{
			object w = c.m_wait;
			if (w == null) return Time.frameCount > c.m_waitFrame;
			if (w is WaitForSeconds) return Time.time >= c.m_waitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any other yielded value waits one frame here, whereas Unity gives values such as
			// WaitForEndOfFrame and WaitForFixedUpdate their own timing.
			return Time.frameCount > c.m_waitFrame;
		}

		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { Finish(c); return; }
				bool more;
				try { more = c.m_routine.MoveNext(); }
				catch (Exception e) { Engine.LogException(e, c.m_owner, "coroutine"); more = false; }
				if (!more)
				{
					Finish(c);
					foreach (Coroutine w in s_running.ToArray())
						if (w.m_wait == c && !w.m_done) Step(w);
					return;
				}
				object y = c.m_routine.Current;
				c.m_wait = y;
				c.m_waitFrame = Time.frameCount;
				if (y is WaitForSeconds) c.m_waitUntil = Time.time + ((WaitForSeconds)y).m_seconds;
				else if (y is IEnumerator)
				{
					Coroutine nested = Start(c.m_owner, (IEnumerator)y, null, c);
					c.m_wait = nested;
					if (nested == null) return;
				}
				if (!(c.m_wait is Coroutine) || !Ready(c)) return;
			}
		}

		// Resumes every coroutine whose wait is over; run once per frame after Update.
		internal static void Tick()
		{
			foreach (Coroutine c in s_running.ToArray())
				if (!c.m_done && Ready(c)) Step(c);
		}
	}
}
