// Stand-in for Unity's Object: names, Destroy at the end of the frame, Instantiate (deep copy of an object
// tree with references inside it remapped to the copies), FindObjectOfType; a destroyed Object equals null.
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
		internal bool m_Destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return o is null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && m_Destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject || obj is Component) Engine.toDestroy.Add(obj);
			else obj.m_Destroyed = true;
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) Engine.DestroyNow(go);
			else if (obj is Component c) Engine.DestroyNow(c);
			else obj.m_Destroyed = true;
		}

		// Like Unity: only objects of the scene that are active (components on active objects)
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.AllObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject is accepted here: any other Object fails this cast, whereas Unity
			// also clones a component (together with its whole GameObject) or an asset.
			var src = (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			Engine.AddToScene(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.lpos = st.lpos; t.lrot = st.lrot; t.lscale = st.lscale;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
				map[c] = nc;
			}
			foreach (var child in st.children) CopyTree(child.gameObject, map).transform.AttachTo(t);
			return go;
		}

		// Instance fields of a type and its bases, below the engine's own base classes.
		internal static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Fields Unity serializes on a script: public, not readonly, not [NonSerialized].
		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			// Private fields marked [SerializeField], which Unity also serializes, are left out
			// here.
			return AllFields(t).Where(f => f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false));
		}

		// The engine's own components (stand-ins) copy all their state; scripts copy their serialized fields.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			foreach (var f in engineType ? AllFields(from.GetType()) : SerializedFields(from.GetType()))
			{
				if (!engineType && !Serializable(f.FieldType)) continue;
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || Marked(t);
			return Marked(t) && !t.IsAbstract && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static bool Marked(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		internal static object CopyValue(object v, Dictionary<object, object> map, bool deep)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			// A plain object reached twice is copied once and both places share that copy, whereas
			// Unity's serializer gives each field holding a [Serializable] script class its own
			// separate copy.
			if (map.TryGetValue(v, out var seen)) return seen;
			Type t = v.GetType();
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep), i);
				return na;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in list) nl.Add(CopyValue(e, map, deep));
				return nl;
			}
			// own classes ([Serializable] ones of scripts; any of the stand-ins) are copied, library objects shared
			bool own = t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Program";
			if (!own || !(deep || Marked(t))) return v;
			var copy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, deep));
			return copy;
		}
	}
}
