// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with its components, references into the
// original hierarchy remapped to the clone; the clone is live (Awake/OnEnable when active).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcGo, null, map, pairs);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform, st = srcGo.transform;
			rt.localPosition = position ?? st.position;
			rt.localRotation = rotation ?? st.rotation;
			rt.localScale = st.localScale;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			Activate(root);
			return original is Component ? (Object)map[original] : root;
		}

		// Builds the clone as an asset first (no callbacks), so every field is set before Awake runs.
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			if ((object)parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c.m_destroyed || c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.m_children.ToArray())
				CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void Activate(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject g in all) { g.m_isAsset = false; Engine.RegisterObject(g); }
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject g in all)
				foreach (Component c in g.m_components)
					if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			Engine.Register(behaviours);
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Engine.Wake(mb);
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.m_children) Collect(t.gameObject, all);
		}

		static bool EngineState(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (EngineState(t)) continue;
				// Every instance field is copied, private and unserialized ones included, and any
				// class from this assembly is deep-copied. Unity's Instantiate copies only
				// serialized fields and leaves the rest as the clone's constructor set them.
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), f.GetValue(dst), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
		}

		// Objects in the cloned hierarchy -> their clones; arrays, lists and instances of the game's own plain classes
		// copied with their references remapped (once each, so shared data stays shared); other reference types
		// kept from the clone's own constructor when it made one (so clones share no dictionaries).
		static object Remap(object v, object own, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			Type vt = v.GetType();
			if (v is Object || vt.IsValueType || v is string || v is Delegate) return v;
			if (vt.IsArray && vt.GetArrayRank() > 1) return ((Array)v).Clone();
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), null, map), i);
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(vt);
				map[v] = copy;
				foreach (object e in (IList)v) copy.Add(Remap(e, null, map));
				return copy;
			}
			if (vt.Assembly == typeof(Cloner).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(vt);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return own ?? v;
		}
	}
}
