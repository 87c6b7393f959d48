// Stand-in for Unity's Resources: "x/y" loads Engine.ResourcesPath/x/y.prefab as a template GameObject
// (see Prefab), or x/y.txt/.xml/.json as a TextAsset.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			Object o;
			if (File.Exists(file + ".prefab")) o = Prefab.Parse(File.ReadAllText(file + ".prefab"));
			else
			{
				string ext = new[] { ".txt", ".xml", ".json" }.FirstOrDefault(x => File.Exists(file + x));
				if (ext == null) return null;
				o = new TextAsset(File.ReadAllText(file + ext));
			}
			o.name = Path.GetFileName(path);
			return o;
		}

		public static void UnloadUnusedAssets() { }
	}
}
