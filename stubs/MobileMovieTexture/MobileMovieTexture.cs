// Stand-in for MobileMovieTexture, a movie player that renders onto a material. A stand-in movie file is a text
// holding the movie's length in seconds; onFinished fires once that much unpaused game time has played.
using System.Globalization;
using System.IO;
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	public delegate void OnFinished(MobileMovieTexture sender);
	public event OnFinished onFinished;

	// A file path, or a path under Application.streamingAssetsPath.
	public string MoviePath;

	bool mPlaying, mPause;
	float mLength, mTime;

	public bool isPlaying { get { return mPlaying && !mPause; } }

	public bool pause
	{
		get { return mPause; }
		set
		{
			if (mPlaying && value != mPause) Debug.Log("[movietexture] " + (value ? "pause " : "resume ") + MoviePath);
			mPause = value;
		}
	}

	public void Play()
	{
		string path = MoviePath;
		if (!Path.IsPathRooted(path)) path = Path.Combine(Application.streamingAssetsPath, path);
		float length;
		if (!File.Exists(path) || !float.TryParse(File.ReadAllText(path).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out length))
		{
			Debug.LogError("[movietexture] cannot open " + MoviePath);
			mPlaying = false;
			return;
		}
		mLength = length;
		mTime = 0f;
		mPause = false;
		mPlaying = true;
		Debug.Log("[movietexture] play " + MoviePath);
	}

	void Update()
	{
		if (!mPlaying || mPause) return;
		mTime += Time.deltaTime;
		if (mTime < mLength) return;
		mPlaying = false;
		Debug.Log("[movietexture] end " + MoviePath);
		if (onFinished != null) onFinished(this);
	}
}
