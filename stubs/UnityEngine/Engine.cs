// Stand-in for the Unity engine's own loop (the host side, not a Unity API): frame loop, object registry and lifecycle calls,
// driven by the player (stubs/Player) and by tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Type> s_types;

		/// <summary>Set by Application.Quit; the player stops when it sees it.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Number of WWW requests started and not finished.</summary>
		public static int RequestsInFlight { get { return WWW.InFlight; } }

		/// <summary>Blocks (real time, game time stands still) until no WWW request is in flight or the timeout passes.</summary>
		public static bool WaitForRequests(int timeoutMs)
		{
			System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
			while (RequestsInFlight > 0 && sw.ElapsedMilliseconds < timeoutMs) System.Threading.Thread.Sleep(2);
			return RequestsInFlight == 0;
		}

		/// <summary>The last exception thrown by game code called from the engine (also printed to stderr).</summary>
		public static Exception LastException { get; private set; }

		/// <summary>Every live GameObject, in creation order.</summary>
		public static IList<GameObject> Objects { get { return s_objects.FindAll(o => !o.m_destroyed); } }

		/// <summary>Runs one frame: Start for new behaviours, Update, coroutines, LateUpdate, destroys.</summary>
		public static void Frame()
		{
			Time.Advance(FrameTime);
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || mb.m_started || !mb.m_awoken || !mb.isActiveAndEnabled) continue;
				mb.m_started = true;
				CallLifecycle(mb, "Start");
			}
			RunPhase("Update");
			Coroutines.Tick();
			RunPhase("LateUpdate");
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray())
				if (d.Value <= Time.time) { s_destroyQueue.Remove(d); DestroyNow(d.Key); }
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			Input.EndFrame();
		}

		/// <summary>What Unity does when the application quits: OnApplicationQuit on the behaviours of active objects.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) CallLifecycle(mb, "OnApplicationQuit");
		}

		/// <summary>Drops every object (no callbacks), coroutine, cached prefab, input, time and PlayerPrefs value
		/// (the file is left as it is): a clean start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_destroyQueue.Clear();
			Coroutines.Reset();
			Prefabs.Clear();
			PlayerPrefs.Clear();
			Time.Reset();
			Input.Reset();
			Random.ResetSeed();
			AudioListener.pause = false;
			QuitRequested = false;
			LastException = null;
		}

		static void RunPhase(string name)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled) CallLifecycle(mb, name);
		}

		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			object r = Call(mb, m, new object[0]);
			if (r is IEnumerator && !mb.m_destroyed) mb.StartCoroutine((IEnumerator)r);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException, target, m.Name); return null; }
		}

		internal static void LogException(Exception e, object where, string what)
		{
			LastException = e;
			Console.Error.WriteLine("Exception in " + (where == null ? "" : where.GetType().Name + ".") + what + ": " + e);
		}

		internal static void RegisterObject(GameObject go) { s_objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.m_isAsset) return;
			s_behaviours.Add(mb);
			if (!c.gameObject.activeInHierarchy) return;
			Wake(mb);
		}

		internal static void Register(List<MonoBehaviour> behaviours) { s_behaviours.AddRange(behaviours); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				CallLifecycle(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) CallLifecycle(mb, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || !mb.gameObject.IsLive || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Wake(mb);
			else if (mb.m_awoken) CallLifecycle(mb, "OnDisable");
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.m_children.ToArray()) Subtree(t.gameObject, list);
		}

		// Runs a change of active flag or parent, then Awake/OnEnable or OnDisable where activeInHierarchy changed.
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> list = new List<GameObject>();
			Subtree(root, list);
			bool[] before = list.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			if (!root.IsLive) return;
			for (int i = 0; i < list.Count; i++)
			{
				GameObject g = list[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g.m_destroyed) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					if (now) { if (g.activeInHierarchy) Wake(mb); }
					else
					{
						if (mb.m_awoken && mb.m_enabled) CallLifecycle(mb, "OnDisable");
						Coroutines.StopAll(mb);
					}
				}
			}
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> list = new List<GameObject>();
				Subtree(go, list);
				bool[] active = list.ConvertAll(g => g.activeInHierarchy).ToArray();
				for (int i = 0; i < list.Count; i++)
					foreach (Component c in list[i].m_components.ToArray()) DestroyComponent(c, active[i]);
				Transform t = go.transform;
				if ((object)t.m_parent != null) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
				foreach (GameObject g in list) { g.m_destroyed = true; g.transform.m_destroyed = true; }
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { Console.Error.WriteLine("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (comp != null)
			{
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed || c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c.gameObject.m_isAsset)
			{
				if (mb.m_awoken && mb.m_enabled && active) CallLifecycle(mb, "OnDisable");
				if (mb.m_awoken) CallLifecycle(mb, "OnDestroy");
				Coroutines.StopAll(mb);
			}
			c.m_destroyed = true;
		}

		// Components (or GameObjects) of that type on live active objects, in creation order.
		internal static List<Object> FindLive(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { r.Add(go); continue; }
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		// An active live object by name, or by path "A/B/C" (A anywhere; with a leading '/', A is a root).
		internal static GameObject FindGameObject(string name)
		{
			if (name.Contains("/"))
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_objects)
				{
					if (go.m_destroyed || go.name != rootName || (fromRoot && (object)go.transform.m_parent != null)) continue;
					Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
					if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>A top-level class of the game's assembly by its name, or null.</summary>
		public static Type FindGameType(string name)
		{
			if (s_types == null)
			{
				Dictionary<string, Type> types = new Dictionary<string, Type>();
				foreach (Type t in typeof(Engine).Assembly.GetTypes())
					if (!t.IsNested && (t.Namespace == null || !types.ContainsKey(t.Name))) types[t.Name] = t;
				s_types = types;
			}
			Type r;
			return s_types.TryGetValue(name, out r) ? r : null;
		}
	}
}
