// Stand-in for Vuforia's (QCAR's) trackable behaviours: image targets, frame markers and the other target kinds,
// with the state changes their event handlers receive, and the SDK's other component base classes.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public abstract class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	// The found target's name (TargetFinder.EnableTracking); a frame marker goes by its object's name.
	internal string mTrackableName = "";
	Status mStatus = Status.UNKNOWN;
	readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

	public Status CurrentStatus { get { return mStatus; } }

	public string TrackableName
	{
		get { return this is MarkerAbstractBehaviour ? name : mTrackableName; }
	}

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
	{
		if (!mHandlers.Contains(handler)) mHandlers.Add(handler);
	}

	// What the camera reports for this target; handlers hear of every change. Tracking poses the AR camera.
	internal void SetStatus(Status status)
	{
		if (status == mStatus) return;
		Status previous = mStatus;
		mStatus = status;
		if (status == Status.TRACKED)
			foreach (var camera in Vuforia.SceneComponents.All<QCARAbstractBehaviour>()) camera.TrackingPose();
		foreach (var h in mHandlers.ToArray()) h.OnTrackableStateChanged(previous, status);
	}

	// A disabled target is no longer tracked.
	void OnDisable()
	{
		if (mStatus == Status.TRACKED) SetStatus(Status.NOT_FOUND);
	}
}

public interface ExtendedTrackable
{
	bool StartExtendedTracking();
	bool StopExtendedTracking();
}

public interface ImageTarget : ExtendedTrackable { }

public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
{
	// The stand-in phone can track every target beyond the picture: switching it always succeeds.
	class Target : ImageTarget
	{
		public bool StartExtendedTracking() { return true; }
		public bool StopExtendedTracking() { return true; }
	}

	public ImageTarget ImageTarget { get; } = new Target();
}

public abstract class MarkerAbstractBehaviour : TrackableBehaviour { }
public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
public abstract class WordAbstractBehaviour : TrackableBehaviour { }
public abstract class PropAbstractBehaviour : TrackableBehaviour { }
public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }
public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
public abstract class BGRenderingAbstractBehaviour : MonoBehaviour { }
public abstract class KeepAliveAbstractBehaviour : MonoBehaviour { }
public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour { }
public abstract class SmartTerrainAbstractBehaviour : MonoBehaviour { }
public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
public abstract class WebCamAbstractBehaviour : MonoBehaviour { }

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
	public Material maskMaterial;
}

public class WireframeBehaviour : MonoBehaviour { }
