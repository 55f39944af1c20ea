// Stand-in for the Unity engine's Object: names, fake-null after destruction, Instantiate (a deep copy), Destroy and finding objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// Returns the name alone, while Unity's ToString adds the type in parentheses, as in Name
		/// (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Copier.Copy(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copier.Copy(original, true, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Host.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Host.now + t));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject) Host.DestroyGameObject((GameObject)obj);
			else if (obj is Component) Host.DestroyComponent((Component)obj, true);
			else obj.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}

	// Instantiate's deep copy: the object tree, its components and their fields, references inside the tree pointing at the copies.
	static class Copier
	{
		public static Object Copy(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Only GameObjects and Components can be copied in this stub, and any other Object
			// throws ArgumentException, whereas Unity's Instantiate also clones other assets such
			// as materials.
			if (src == null) throw new ArgumentException("Instantiate: not a GameObject or Component: " + original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>(), srcs = new List<GameObject>();
			Host.suspend++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map, made, srcs);
				for (int k = 0; k < made.Count; k++)
					for (int i = 0; i < made[k].comps.Count; i++)
						CopyFields(srcs[k].comps[i], made[k].comps[i], map);
				copy.name = src.name + "(Clone)";
				if (place) { copy.transform.position = pos; copy.transform.rotation = rot; }
			}
			finally { Host.suspend--; }
			foreach (GameObject go in made) Host.Add(go);
			Host.Wake(made);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made, List<GameObject> srcs)
		{
			GameObject go = new GameObject(src.name, false);
			map[src] = go;
			made.Add(go);
			srcs.Add(src);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf0 = src.activeSelf0;
			foreach (Component c in src.comps)
			{
				Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				if (!(c is Transform)) go.Attach(n);
			}
			foreach (Transform child in src.transform.children.ToArray())
				CopyTree(child.gameObject, map, made, srcs).transform.SetParent(go.transform, false);
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			// Every non-readonly instance field is copied, private ones included unless marked
			// NonSerialized, while Unity copies only serialized fields, so there a private field
			// without SerializeField comes out at its default.
			for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = Value(f.GetValue(from), map);
				if (v != Skip) f.SetValue(to, v);
			}
		}

		static readonly object Skip = new object();

		// The copy of a field's value: objects of the tree remapped, arrays, lists and [Serializable] classes copied; other
		// framework collections are not copied (the copy keeps its own, as a scene file does not hold them).
		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) { object e = Value(a.GetValue(i), map); if (e != Skip) a.SetValue(e, i); }
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object o in (IList)v) { object e = Value(o, map); l.Add(e == Skip ? o : e); }
				return l;
			}
			if ((t.Namespace ?? "").StartsWith("System")) return Skip;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object e = Value(f.GetValue(v), map);
					f.SetValue(n, e == Skip ? f.GetValue(v) : e);
				}
			return n;
		}
	}
}
