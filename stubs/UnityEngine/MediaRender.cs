// Stand-in for Unity's Renderer, MeshRenderer, MeshFilter and Material. Nothing is drawn: a renderer keeps
// its materials and whether it is enabled; a material keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

		// First access gives this renderer its own copy of the shared material (as in Unity).
		public Material material
		{
			get
			{
				if (mats.Length == 0) mats = new[] { new Material { name = "Default-Material" } };
				return Own(0);
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			if (mats[i] != null && mats[i].owner != this)
				mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
			return mats[i];
		}
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }

	public class Material : Object
	{
		internal Renderer owner;
		// shader properties by name; texture offset and scale under "name@offset" / "name@scale"
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { props["_MainTex"] = value; } }

		T Get<T>(string key, T fallback) { return props.TryGetValue(key, out var v) && v is T t ? t : fallback; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, new Color(1, 1, 1)); }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "@offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "@offset", default(Vector2)); }
		public void SetTextureScale(string name, Vector2 value) { props[name + "@scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "@scale", new Vector2(1, 1)); }
	}
}
