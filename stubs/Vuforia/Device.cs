// Stand-in for Vuforia's (QCAR's) camera device and runtime: CameraDevice (a phone with front and back lenses,
// a torch and both focus modes), QCARAbstractBehaviour, QCARRuntimeUtilities and the component factory.
using UnityEngine;

public class CameraDevice
{
	public enum CameraDirection { CAMERA_BACK, CAMERA_FRONT }

	public enum FocusMode { FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }

	static readonly CameraDevice sInstance = new CameraDevice();
	public static CameraDevice Instance { get { return sInstance; } }

	public bool Init(CameraDirection direction)
	{
		Debug.Log("[camera] lens " + (direction == CameraDirection.CAMERA_FRONT ? "front" : "back"));
		return true;
	}

	public bool Deinit() { return true; }

	public bool Start() { return true; }

	public bool Stop() { return true; }

	public bool SetFlashTorchMode(bool on)
	{
		Debug.Log("[camera] torch " + (on ? "on" : "off"));
		return true;
	}

	public bool SetFocusMode(FocusMode mode)
	{
		Debug.Log("[camera] focus " + mode);
		return true;
	}
}

public class AndroidUnityPlayer { }

// The AR camera: while it is disabled, the camera sees nothing (see ARCameraFeed).
public abstract class QCARAbstractBehaviour : MonoBehaviour
{
	protected AndroidUnityPlayer mAndroidUnityPlayer;
	Vector3 scenePosition;
	Quaternion sceneRotation;

	void Awake()
	{
		scenePosition = transform.position;
		sceneRotation = transform.rotation;
	}

	// A tracked target sets the pose of a camera that no rig holds: back where the scene put it.
	internal void TrackingPose()
	{
		if (transform.parent != null) return;
		transform.position = scenePosition;
		transform.rotation = sceneRotation;
	}
}

public static class QCARRuntimeUtilities
{
	public static bool IsQCAREnabled() { return true; }
}

public abstract class BehaviourComponentFactory
{
	public static BehaviourComponentFactory Instance { get; set; }
}

public class VuforiaBehaviourComponentFactory : BehaviourComponentFactory { }
