// Stand-in for what the phone's camera sees, as Vuforia (QCAR) reports it: the host says which cloud target,
// frame marker or picture is in view. Only while the AR camera (QCARBehaviour) runs.
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;

public static class ARCameraFeed
{
	// The current camera picture, RGBA with the top row first; null when none.
	public static int Width { get; private set; }
	public static int Height { get; private set; }
	public static byte[] Pixels { get; private set; }

	static bool CameraOn() { return Vuforia.SceneComponents.All<QCARAbstractBehaviour>().Any(Active); }

	static bool Active(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

	// A cloud target comes into view: an enabled target is tracked again at once, otherwise cloud
	// recognition (while it runs) reports it to the CloudRecoBehaviour's handlers.
	public static void See(string targetName, string metadata)
	{
		if (!CameraOn()) return;
		TargetFinder finder = TrackerManager.Instance.GetTracker<ImageTracker>().TargetFinder;
		var known = finder.EnabledTargets().FirstOrDefault(t => t.TrackableName == targetName);
		if (known != null)
		{
			if (Active(known)) known.SetStatus(TrackableBehaviour.Status.TRACKED);
			return;
		}
		if (!finder.IsRequesting()) return;
		var result = new TargetFinder.TargetSearchResult { TargetName = targetName, MetaData = metadata };
		foreach (var cr in Vuforia.SceneComponents.All<CloudRecoAbstractBehaviour>())
			if (Active(cr)) cr.Raise(h => h.OnNewSearchResult(result));
	}

	public static void ShowMarker(string name)
	{
		if (!CameraOn()) return;
		foreach (var m in Vuforia.SceneComponents.All<MarkerAbstractBehaviour>())
			if (Active(m) && m.TrackableName == name) m.SetStatus(TrackableBehaviour.Status.TRACKED);
	}

	public static void LoseAll()
	{
		if (!CameraOn()) return;
		foreach (var t in Vuforia.SceneComponents.All<TrackableBehaviour>())
			if (Active(t) && t.CurrentStatus == TrackableBehaviour.Status.TRACKED)
				t.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
	}

	// null or "" takes the picture away.
	public static void ShowPicture(string pngPath)
	{
		if (string.IsNullOrEmpty(pngPath)) { Pixels = null; Width = Height = 0; return; }
		ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(pngPath), ColorComponents.RedGreenBlueAlpha);
		Width = image.Width;
		Height = image.Height;
		Pixels = image.Data;
	}
}
