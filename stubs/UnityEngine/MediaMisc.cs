// Stand-in for Unity's ParticleSystem, Terrain, GUIText, Gyroscope, Handheld (full-screen movies) and
// TextAsset. Particles and movies are not shown: they log "[particles] ..." and "[movie] path".
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;

		public void Play() { isPlaying = true; Debug.Log("[particles] " + name + " play"); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Emit(int count) { Debug.Log("[particles] " + name + " emit " + count + " " + startColor); }
	}

	public class Terrain : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	// The stand-in phone has a gyroscope; the host may set attitude.
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("[movie] " + path);
			return true;
		}
	}

	public class TextAsset : Object
	{
		string textField;
		byte[] bytesField;

		public TextAsset() { }
		public TextAsset(string text) { textField = text; }

		public string text
		{
			get { return textField ?? (bytesField != null ? new StreamReader(new MemoryStream(bytesField), Encoding.UTF8).ReadToEnd() : ""); }
			set { textField = value; }
		}
		public byte[] bytes { get { return bytesField ?? Encoding.UTF8.GetBytes(text); } set { bytesField = value; } }
		public override string ToString() { return text; }
	}
}
