// Stand-in for Unity's SendMessage/BroadcastMessage: methods found by name through reflection on every component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_argCache = new Dictionary<(Type, string, Type), MethodInfo>();

		// A method of that name with that many parameters, declared on the type or a base class, any visibility.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (s_cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
			s_cache[key] = found;
			return found;
		}

		// A one-parameter method of that name whose parameter accepts the value (null: any reference type).
		static MethodInfo FindMethodFor(Type type, string name, object value)
		{
			(Type, string, Type) key = (type, name, value == null ? null : value.GetType());
			MethodInfo found;
			if (s_argCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1) continue;
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { found = m; break; }
				}
			s_argCache[key] = found;
			return found;
		}

		internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = null;
				object[] args = new object[0];
				if (hasValue)
				{
					m = FindMethodFor(c.GetType(), name, value);
					if (m != null) args = new object[] { value };
				}
				if (m == null) m = FindMethod(c.GetType(), name, 0);
				if (m == null) continue;
				received = true;
				object r = Engine.Call(c, m, args);
				if (r is IEnumerator && c.gameObject.activeInHierarchy) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			return received;
		}

		static void Check(bool received, string name, SendMessageOptions options)
		{
			// A message that finds no receiver is written to standard error here, whereas Unity
			// reports it as an error in its log.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Check(Deliver(go, name, value, hasValue), name, options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) received |= Deliver(g, name, value, hasValue);
			Check(received, name, options);
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.m_children.ToArray()) Collect(t.gameObject, all);
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.transform; (object)t != null; t = t.m_parent) received |= Deliver(t.gameObject, name, value, hasValue);
			Check(received, name, options);
		}
	}
}
