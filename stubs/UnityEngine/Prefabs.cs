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
					o = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
						? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
					o.name = name;
				}
				s_cache[key] = o;
			}
			if (!typeof(Component).IsAssignableFrom(type)) return o;
			GameObject go = (GameObject)o;
			return go.GetComponent(type) ?? Add(go, type, 0);
		}

		internal static Type ClassFor(string assetName)
		{
			string cls;
			if (PrefabTable.Classes.TryGetValue(assetName, out cls)) return Engine.FindGameType(cls);
			Type t = Engine.FindGameType(assetName);
			if (t == null) t = Engine.FindGameType(Regex.Replace(assetName, "(_[0-9]+)+$", ""));
			return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}

		static GameObject Build(string name)
		{
			GameObject go = new GameObject(name, true);
			Type t = ClassFor(name);
			if (t != null) Add(go, t, 0);
			string with;
			if (PrefabTable.With.TryGetValue(name, out with)) Add(go, Engine.FindGameType(with), 0);
			return go;
		}

		// The component, filled, with the components its class always comes with in the project (PrefabTable.With).
		static Component Add(GameObject go, Type t, int depth)
		{
			Component c = Fill(go.AddComponent(t), depth);
			if (PrefabTable.Disabled.Contains(t.Name)) ((Behaviour)c).enabled = false;
			if (PrefabTable.OnTk2dLayer.Contains(t.Name)) go.layer = PrefabTable.Tk2dLayer;
			for (Type b = t; b != null; b = b.BaseType)
			{
				string with;
				if (!PrefabTable.With.TryGetValue(b.Name, out with)) continue;
				Type wt = Engine.FindGameType(with);
				if (go.GetComponent(wt) == null) Add(go, wt, depth);
			}
			return c;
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

		// Serialized fields of Component/GameObject type: a child object named after the field; null lists/arrays: empty,
		// or the elements the prefab holds (PrefabTable.Counts); null strings: PrefabTable.Strings or ""; null curves:
		// PrefabTable.Curves or empty; null [Serializable] classes: a new instance (as Unity's deserializer leaves them),
		// its fields filled under a child named after the field (inside the panel PrefabTable.Under names),
		// at the owner's depth as they belong to the same object; numbers the prefab sets: PrefabTable.Numbers.
		static Component Fill(Component c, int depth)
		{
			Fill(c, c.transform, depth);
			return c;
		}

		// The fields of a component, or of a [Serializable] element of a list, whose objects go under owner.
		static void Fill(object o, Transform owner, int depth)
		{
			for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(o);
					int count;
					PrefabTable.Counts.TryGetValue(t.Name + "." + f.Name, out count);
					float number;
					if (PrefabTable.Numbers.TryGetValue(t.Name + "." + f.Name, out number)) { f.SetValue(o, Convert.ChangeType(number, ft)); continue; }
					if (v is IList && ((IList)v).Count == 0 && !((IList)v).IsFixedSize && count > 0) { Items(owner, t.Name, f.Name, Element(t.Name + "." + f.Name, ft.GetGenericArguments()[0]), count, (IList)v, depth); continue; }
					if (v != null) continue;
					if (ft.IsArray && ft.GetArrayRank() == 1) { f.SetValue(o, Items(owner, t.Name, f.Name, ft.GetElementType(), count, Array.CreateInstance(ft.GetElementType(), count), depth)); continue; }
					if (ft.IsArray) { f.SetValue(o, Array.CreateInstance(ft.GetElementType(), new int[ft.GetArrayRank()])); continue; }
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(o, Items(owner, t.Name, f.Name, ft.GetGenericArguments()[0], count, (IList)Activator.CreateInstance(ft), depth)); continue; }
					if (ft == typeof(string)) { string text; PrefabTable.Strings.TryGetValue(t.Name + "." + f.Name, out text); f.SetValue(o, text ?? ""); continue; }
					if (ft == typeof(AnimationCurve)) { AnimationCurve curve; PrefabTable.Curves.TryGetValue(t.Name + "." + f.Name, out curve); f.SetValue(o, curve ?? new AnimationCurve()); continue; }
					if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) { object inst = Activator.CreateInstance(ft); if (depth < MaxDepth) Fill(inst, Child(Panel(owner, t.Name + "." + f.Name), f.Name), depth); f.SetValue(o, inst); continue; }
					if (depth >= MaxDepth || PrefabTable.Empty.Contains(t.Name + "." + f.Name)) continue;
					if (ft == typeof(GameObject)) { f.SetValue(o, Child(owner, f.Name).gameObject); continue; }
					if (!typeof(Component).IsAssignableFrom(ft)) continue;
					Type ct = Concrete(Element(t.Name + "." + f.Name, ft));
					if (ct == null) continue;
					Transform child = Child(Panel(owner, t.Name + "." + f.Name), f.Name);
					string beside;
					if (PrefabTable.With.TryGetValue(t.Name + "." + f.Name, out beside)) Add(child.gameObject, Engine.FindGameType(beside), depth + 1);
					if (ct == typeof(Transform)) { f.SetValue(o, child); continue; }
					Component made = Add(child.gameObject, ct, depth + 1);
					f.SetValue(o, made);
					SetValues(made, t.Name + "." + f.Name + ".");
					string handler;
					if (PrefabTable.OnChange.TryGetValue(t.Name + "." + f.Name, out handler))
						((IList)ct.GetField("onChange").GetValue(made)).Add(Activator.CreateInstance(Engine.FindGameType("EventDelegate"), o, handler));
				}
			}
		}

		// The class of a field's object or a list's elements: the field's type, or a subclass the prefab holds there
		// (PrefabTable.Classes).
		static Type Element(string field, Type et)
		{
			string cls;
			return PrefabTable.Classes.TryGetValue(field, out cls) ? Engine.FindGameType(cls) : et;
		}

		// The elements of a serialized list the project's prefab holds (PrefabTable.Counts): child objects "<field><i>",
		// holding the element's component, or the objects of a plain element's fields, PrefabTable.Steps apart.
		static IList Items(Transform owner, string cls, string field, Type et, int count, IList list, int depth)
		{
			Vector3 step;
			PrefabTable.Steps.TryGetValue(cls + "." + field, out step);
			for (int i = 0; i < count; i++)
			{
				Transform child = Child(owner, field + i);
				child.localPosition = step * i;
				object item = et == typeof(GameObject) ? child.gameObject : et == typeof(Transform) ? child
					: typeof(Component).IsAssignableFrom(et) ? (object)Add(child.gameObject, Concrete(et), depth + 1) : Activator.CreateInstance(et);
				if (!(item is Object)) Fill(item, child, depth + 1);
				SetValues(item, cls + "." + field + i + ".");
				if (list.IsFixedSize) list[i] = item; else list.Add(item);
			}
			return list;
		}

		// The members the prefab gives the object whose "Class.field." (or "Class.field<i>." for a list's element) is prefix
		// (PrefabTable.Values).
		static void SetValues(object o, string prefix)
		{
			foreach (KeyValuePair<string, object> value in PrefabTable.Values)
				if (value.Key.StartsWith(prefix))
					o.GetType().GetField(value.Key.Substring(prefix.Length)).SetValue(o, value.Value);
		}

		// The object a group of widgets (or one widget of a group, or of a group class) lies under (PrefabTable.Under): that
		// panel's child of owner, else owner.
		static Transform Panel(Transform owner, string field)
		{
			string panel;
			if (!PrefabTable.Under.TryGetValue(field, out panel) && !PrefabTable.Under.TryGetValue(field.Remove(field.IndexOf('.')), out panel)) return owner;
			foreach (Transform c in owner.m_children) if (c.name == panel) return c;
			return Child(owner, panel);
		}

		static Transform Child(Transform owner, string name)
		{
			GameObject g = new GameObject(name, true);
			g.transform.m_parent = owner;
			owner.m_children.Add(g.transform);
			return g.transform;
		}
	}
}
