// Stand-in for Unity's ParticleSystem, Terrain, GUIText, Gyroscope, Handheld (full-screen movies) and
// TextAsset. Particles and movies are not shown: they log "[particles] ..." and "[movie] path".

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = new Color(1, 1, 1);
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;

		public void Emit(int count) { Debug.Log("[particles] " + name + " emit " + count + " " + startColor); }
	}

	public class Terrain : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	// The stand-in phone has a gyroscope that stays still.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; } = Quaternion.identity;
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("[movie] " + path);
			return true;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }

		public string text { get; set; } = "";
	}
}
