// Stand-in for the touch-gesture package (InputTouches): the gesture events the scripts listen to, raised by the
// host for what the fingers do, and the tap detector's charge mode.
using UnityEngine;

public class Tap
{
	public Vector2 pos;
	public int count;
	public Tap(Vector2 pos, int count = 1) { this.pos = pos; this.count = count; }
}

public class DragInfo
{
	public Vector2 delta;
	public bool isMouse;
	// Mouse button of a mouse drag (1: right button, standing in for two fingers).
	public int index;
	public DragInfo(Vector2 delta, bool isMouse = false, int index = 0) { this.delta = delta; this.isMouse = isMouse; this.index = index; }
}

public class PinchInfo
{
	public float magnitude;
	public PinchInfo(float magnitude) { this.magnitude = magnitude; }
}

public enum _ChargeMode { One, Three, Five, While }

public class TapDetector : MonoBehaviour
{
	public _ChargeMode chargeMode;
}

public static class Gesture
{
	public delegate void MultiTapHandler(Tap tap);
	public delegate void DoubleTapHandler(Vector2 pos);
	public delegate void LongTapHandler(Tap tap);
	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void MFDraggingHandler(DragInfo dragInfo);
	public delegate void PinchHandler(PinchInfo pinchInfo);

	public static event MultiTapHandler onMultiTapE;
	public static event DoubleTapHandler onDoubleTapE;
	public static event LongTapHandler onLongTapE;
	public static event DraggingHandler onDraggingE;
	public static event MFDraggingHandler onMFDraggingE;
	public static event PinchHandler onPinchE;

	// Listeners subscribe in OnEnable and leave in OnDisable (which the engine also runs on Destroy).
	public static void MultiTap(Tap tap) { onMultiTapE?.Invoke(tap); }
	public static void DoubleTap(Vector2 pos) { onDoubleTapE?.Invoke(pos); }
	public static void LongTap(Tap tap) { onLongTapE?.Invoke(tap); }
	public static void Dragging(DragInfo dragInfo) { onDraggingE?.Invoke(dragInfo); }
	public static void MFDragging(DragInfo dragInfo) { onMFDraggingE?.Invoke(dragInfo); }
	public static void Pinch(PinchInfo pinchInfo) { onPinchE?.Invoke(pinchInfo); }
}
