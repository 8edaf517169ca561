// Stand-in for Unity's prefab assets: a loaded GameObject asset is built on the spot from the class named like the asset,
// its serialized component/GameObject fields filled by child objects named after the fields. Assets are not live.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class Prefabs
	{
		const int MaxDepth = 3;
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void Clear() { s_cache.Clear(); }

		internal static Object Load(string path, Type type)
		{
			if (path == null) return null;
			if (type == null) type = typeof(GameObject);
			string name = path.Substring(path.LastIndexOf('/') + 1);
			bool isPrefab = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
			string key = isPrefab ? path : path + "|" + type.FullName;
			Object o;
			if (!s_cache.TryGetValue(key, out o) || Object.IsNull(o))
			{
				if (isPrefab) o = Build(name);
				else
				{
					o = (Object)Activator.CreateInstance(type, true);
					o.name = name;
				}
				s_cache[key] = o;
			}
			if (!typeof(Component).IsAssignableFrom(type)) return o;
			GameObject go = (GameObject)o;
			return go.GetComponent(type) ?? Fill(go.AddComponent(type), 0);
		}

		internal static Type ClassFor(string assetName)
		{
			string cls;
			if (PrefabTable.Classes.TryGetValue(assetName, out cls)) return Engine.FindGameType(cls);
			Type t = Engine.FindGameType(assetName);
			if (t == null) t = Engine.FindGameType(Regex.Replace(assetName, "_[0-9]+$", ""));
			return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}

		static GameObject Build(string name)
		{
			GameObject go = new GameObject(name, true);
			Type t = ClassFor(name);
			if (t != null) Fill(go.AddComponent(t), 0);
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static Type Concrete(Type t)
		{
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			return t.IsAbstract ? null : t;
		}

		// Serialized fields of Component/GameObject type: a child object named after the field; null lists/arrays: empty;
		// null strings: ""; null [Serializable] classes: a new instance (as Unity's deserializer leaves them).
		static Component Fill(Component c, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
					if (ft == typeof(string)) { f.SetValue(c, ""); continue; }
					if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
					if (depth >= MaxDepth) continue;
					if (ft == typeof(GameObject)) { f.SetValue(c, Child(c, f.Name).gameObject); continue; }
					if (!typeof(Component).IsAssignableFrom(ft)) continue;
					Type ct = Concrete(ft);
					if (ct == null) continue;
					Transform child = Child(c, f.Name);
					if (ct == typeof(Transform)) { f.SetValue(c, child); continue; }
					Component made = child.gameObject.AddComponent(ct);
					f.SetValue(c, made);
					Fill(made, depth + 1);
				}
			}
			return c;
		}

		static Transform Child(Component owner, string name)
		{
			GameObject g = new GameObject(name, true);
			g.transform.m_parent = owner.transform;
			owner.transform.m_children.Add(g.transform);
			return g.transform;
		}
	}
}
