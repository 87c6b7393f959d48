// Stand-in for Vuforia's (QCAR's) cloud recognition and trackers: CloudRecoAbstractBehaviour and its event handlers,
// TargetFinder, ImageTracker, TrackerManager and StateManager. What the camera sees comes from ARCameraFeed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	// The live components of a kind in the scene (the SDK's own bookkeeping).
	public static class SceneComponents
	{
		public static IEnumerable<T> All<T>() where T : Component
		{
			return Engine.AllObjects().SelectMany(g => g.GetComponents<T>()).ToList();
		}
	}
}

public interface ICloudRecoEventHandler
{
	void OnInitialized();
	void OnInitError(TargetFinder.InitState initError);
	void OnUpdateError(TargetFinder.UpdateState updateError);
	void OnStateChanged(bool scanning);
	void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult);
}

public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
{
	readonly List<ICloudRecoEventHandler> mHandlers = new List<ICloudRecoEventHandler>();
	bool mInitialized;

	public void RegisterEventHandler(ICloudRecoEventHandler handler)
	{
		if (mHandlers.Contains(handler)) return;
		mHandlers.Add(handler);
		if (mInitialized) handler.OnInitialized();
	}

	// The service starts with the scene and scans right away.
	protected void Start()
	{
		mInitialized = true;
		TargetFinder finder = TrackerManager.Instance.GetTracker<ImageTracker>().TargetFinder;
		finder.Init();
		Raise(h => h.OnInitialized());
		finder.StartRecognition();
	}

	protected void OnEnable()
	{
		if (mInitialized) TrackerManager.Instance.GetTracker<ImageTracker>().TargetFinder.StartRecognition();
	}

	protected void OnDisable()
	{
		if (mInitialized) TrackerManager.Instance.GetTracker<ImageTracker>().TargetFinder.Stop();
	}

	internal void Raise(System.Action<ICloudRecoEventHandler> call)
	{
		foreach (var h in mHandlers.ToArray()) call(h);
	}
}

public class TargetFinder
{
	public enum InitState { INIT_ERROR_NO_NETWORK_CONNECTION, INIT_ERROR_SERVICE_NOT_AVAILABLE }

	public enum UpdateState
	{
		UPDATE_ERROR_AUTHORIZATION_FAILED, UPDATE_ERROR_PROJECT_SUSPENDED, UPDATE_ERROR_NO_NETWORK_CONNECTION,
		UPDATE_ERROR_SERVICE_NOT_AVAILABLE, UPDATE_ERROR_BAD_FRAME_QUALITY, UPDATE_ERROR_UPDATE_SDK,
		UPDATE_ERROR_TIMESTAMP_OUT_OF_RANGE, UPDATE_ERROR_REQUEST_TIMEOUT
	}

	public struct TargetSearchResult
	{
		public string TargetName;
		public string MetaData;
	}

	bool mRequesting;
	// Targets enabled for tracking: the device tracks these itself, without asking the cloud again.
	readonly List<ImageTargetAbstractBehaviour> mEnabled = new List<ImageTargetAbstractBehaviour>();

	internal void Init()
	{
		mRequesting = false;
		mEnabled.Clear();
	}

	internal bool IsRequesting() { return mRequesting; }

	internal IEnumerable<ImageTargetAbstractBehaviour> EnabledTargets()
	{
		mEnabled.RemoveAll(t => t == null);
		return mEnabled.ToList();
	}

	public bool StartRecognition()
	{
		SetRequesting(true);
		return true;
	}

	public bool Stop()
	{
		SetRequesting(false);
		return true;
	}

	void SetRequesting(bool on)
	{
		if (mRequesting == on) return;
		mRequesting = on;
		foreach (var cr in Vuforia.SceneComponents.All<CloudRecoAbstractBehaviour>()) cr.Raise(h => h.OnStateChanged(on));
	}

	// The enabled targets are dropped: one being tracked is lost (callers keep the objects).
	public void ClearTrackables(bool destroyGameObjects)
	{
		foreach (var t in EnabledTargets()) t.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		mEnabled.Clear();
	}

	// The ImageTargetBehaviour on the given object takes the found target and tracks it from now on.
	public ImageTargetAbstractBehaviour EnableTracking(TargetSearchResult result, GameObject gameObject)
	{
		ImageTargetAbstractBehaviour target = gameObject.GetComponent<ImageTargetAbstractBehaviour>();
		if (target == null) return null;
		target.mTrackableName = result.TargetName;
		if (!mEnabled.Contains(target)) mEnabled.Add(target);
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		return target;
	}
}

public abstract class Tracker { }

public class ImageTracker : Tracker
{
	readonly TargetFinder mTargetFinder = new TargetFinder();
	public TargetFinder TargetFinder { get { return mTargetFinder; } }
}

public class StateManager
{
	public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
	{
		return Vuforia.SceneComponents.All<TrackableBehaviour>();
	}
}

public class TrackerManager
{
	static readonly TrackerManager sInstance = new TrackerManager();
	readonly ImageTracker mImageTracker = new ImageTracker();
	readonly StateManager mStateManager = new StateManager();

	public static TrackerManager Instance { get { return sInstance; } }

	public T GetTracker<T>() where T : Tracker { return mImageTracker as T; }

	public StateManager GetStateManager() { return mStateManager; }
}
