// Stand-in for Unity's Resources: "x/y" loads Engine.ResourcesPath/x/y.prefab as a template GameObject
// (see Prefab), or x/y.txt/.xml/.json/.bytes as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.Name;
			if (loaded.TryGetValue(key, out var o) && o) return o;
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
				o = Prefab.Parse(File.ReadAllText(file + ".prefab"));
			else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (var ext in new[] { ".txt", ".xml", ".json", ".bytes" })
					if (File.Exists(file + ext))
					{
						o = new TextAsset(File.ReadAllText(file + ext));
						break;
					}
			if (o == null) return null;
			o.name = Path.GetFileName(path);
			loaded[key] = o;
			return o;
		}

		public static void UnloadUnusedAssets() { }

		internal static void Reset() { loaded.Clear(); }
	}
}
