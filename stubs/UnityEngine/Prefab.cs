// Stand-in for Unity's prefab and asset-bundle serialization: reads DESIGN.md's JSON prefab format into a
// template GameObject (outside the scene, no life cycle) that Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Prefab
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public;
		// The named assets of the prefab being read: one per type and name, however often it is referenced.
		static Dictionary<(Type, string), object> assets;

		public static GameObject Parse(string json)
		{
			using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				var links = new List<Action<GameObject>>(); // references by path, set once the tree exists
				assets = new Dictionary<(Type, string), object>();
				var root = Build(doc.RootElement, null, links);
				foreach (var link in links) link(root);
				return root;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, List<Action<GameObject>> links)
		{
			var go = new GameObject(Str(e, "name") ?? "GameObject", false);
			if (parent != null) go.transform.AttachTo(parent);
			if (Str(e, "tag") != null) go.tag = Str(e, "tag");
			if (e.TryGetProperty("active", out var active)) go.activeSelfFlag = active.GetBoolean();
			var t = go.transform;
			if (e.TryGetProperty("position", out var p)) t.lpos = (Vector3)Convert(p, typeof(Vector3), links);
			if (e.TryGetProperty("rotation", out var r)) t.lrot = Quaternion.Euler((Vector3)Convert(r, typeof(Vector3), links));
			if (e.TryGetProperty("scale", out var s)) t.lscale = (Vector3)Convert(s, typeof(Vector3), links);
			var listed = new List<Component>();
			if (e.TryGetProperty("components", out var comps))
				foreach (var ce in comps.EnumerateArray())
				{
					string typeName = Str(ce, "type");
					var type = typeName == null ? null : Engine.FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogWarning("The referenced script (" + typeName + ") on " + go.name + " is missing!");
						continue;
					}
					// one already there (the Transform, or one that another component requires) stands for this entry
					var c = go.components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
					listed.Add(c);
					foreach (var prop in ce.EnumerateObject())
						if (prop.Name != "type") SetMember(c, prop.Name, prop.Value, links);
				}
			if (e.TryGetProperty("children", out var children))
				foreach (var ce in children.EnumerateArray()) Build(ce, t, links);
			return go;
		}

		static string Str(JsonElement e, string key)
		{
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		// A public field or a property with a public setter.
		static MemberInfo Member(Type type, string name)
		{
			// Public settable properties are written here too, and private [SerializeField] fields
			// are not, unlike Unity's serializer, which writes only fields (public ones or marked
			// ones) and never properties.
			var f = type.GetField(name, Members);
			if (f != null && !f.IsInitOnly) return f;
			var pi = type.GetProperty(name, Members);
			return pi?.GetSetMethod() != null ? pi : null;
		}

		static void SetMember(object target, string name, JsonElement v, List<Action<GameObject>> links)
		{
			var m = Member(target.GetType(), name);
			if (m == null)
			{
				Debug.LogWarning("prefab: " + target.GetType().Name + " has no field " + name);
				return;
			}
			var f = m as FieldInfo;
			var pi = m as PropertyInfo;
			Type type = f != null ? f.FieldType : pi.PropertyType;
			Action<object> set = val => { if (f != null) f.SetValue(target, val); else pi.SetValue(target, val); };
			if (IsSceneRef(type) && v.ValueKind == JsonValueKind.String) links.Add(root => set(Resolve(root, v.GetString(), type)));
			else set(Convert(v, type, links));
		}

		static bool IsSceneRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		// "" is the root; "a/b" a path below it; a GameObject, its Transform or its component of that type.
		static object Resolve(GameObject root, string path, Type type)
		{
			var t = path == "" ? root.transform : root.transform.Find(path);
			if (t == null)
			{
				Debug.LogWarning("prefab: no object at path '" + path + "' in " + root.name);
				return null;
			}
			if (type == typeof(GameObject)) return t.gameObject;
			return t.gameObject.GetComponent(type);
		}

		static object Convert(JsonElement v, Type type, List<Action<GameObject>> links)
		{
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
			if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
			if (v.ValueKind == JsonValueKind.Array && type.IsValueType)
			{
				var n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
				if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
				if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
				if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				var elemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = v.EnumerateArray().ToList();
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elemType));
				for (int i = 0; i < items.Count; i++)
				{
					list.Add(elemType.IsValueType ? Activator.CreateInstance(elemType) : null);
					if (IsSceneRef(elemType) && items[i].ValueKind == JsonValueKind.String)
					{
						int at = i; string path = items[i].GetString();
						links.Add(root => list[at] = Resolve(root, path, elemType));
					}
					else list[i] = Convert(items[i], elemType, links);
				}
				if (!type.IsArray) return list;
				var arr = Array.CreateInstance(elemType, items.Count);
				links.Add(root => list.CopyTo(arr, 0)); // after the path references are in
				list.CopyTo(arr, 0);
				return arr;
			}
			// assets (AudioClip, AnimationClip, Texture2D, Material, TextAsset, ...) and [Serializable] classes/structs:
			// an object whose keys set members; an asset may also be just its name
			string assetName = !typeof(Object).IsAssignableFrom(type) ? null : v.ValueKind == JsonValueKind.String ? v.GetString() : Str(v, "name");
			if (assetName != null && assets.TryGetValue((type, assetName), out var shared)) return shared;
			object obj = Activator.CreateInstance(type, true);
			if (assetName != null) assets[(type, assetName)] = obj;
			if (v.ValueKind == JsonValueKind.String && obj is Object named) { named.name = v.GetString(); return obj; }
			foreach (var prop in v.EnumerateObject()) SetMember(obj, prop.Name, prop.Value, links);
			return obj;
		}
	}
}
