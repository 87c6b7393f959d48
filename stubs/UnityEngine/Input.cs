// Stand-in for Unity's Input, KeyCode, Screen and GUI.Button. The host feeds the device through the hooks
// (Input.acceleration, Input.PressKey, Input.SetAxis, GUI.Click, Screen.width/height/orientation);
// keys, axes and clicks count for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> pendingAxes = new Dictionary<string, float>(), axes = new Dictionary<string, float>();
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();

		// hooks: a key pressed / an axis value for the next frame
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		public static void SetAxis(string axisName, float value) { pendingAxes[axisName] = value; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }

		internal static void BeginFrame()
		{
			keys.UnionWith(pendingKeys); pendingKeys.Clear();
			foreach (var a in pendingAxes) axes[a.Key] = a.Value;
			pendingAxes.Clear();
		}
		internal static void EndFrame() { keys.Clear(); axes.Clear(); }
		internal static void Reset() { EndFrame(); pendingKeys.Clear(); pendingAxes.Clear(); acceleration = Vector3.zero; }
	}

	public static class Screen
	{
		static ScreenOrientation screenOrientation = ScreenOrientation.Portrait;

		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; }

		// Turning the phone: landscape makes the screen wider than high, portrait the other way round.
		public static ScreenOrientation orientation
		{
			get { return screenOrientation; }
			set
			{
				if (value == screenOrientation) return;
				screenOrientation = value;
				if ((value == ScreenOrientation.LandscapeLeft) == (height > width)) { int w = width; width = height; height = w; }
				Debug.Log("[orientation] " + value);
			}
		}

		internal static void Reset() { width = 720; height = 1280; sleepTimeout = 0; screenOrientation = ScreenOrientation.Portrait; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class GUI
	{
		static Vector2? pendingClick, click;

		// hook: a click at pos (x right, y down from the top left) reaches the next frame's OnGUI
		public static void Click(Vector2 pos) { pendingClick = pos; }

		// true when this frame's click is inside the button (the first such button takes it)
		public static bool Button(Rect position, string text)
		{
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		internal static void BeginFrame() { click = pendingClick; pendingClick = null; }
		internal static void EndFrame() { click = null; }
		internal static void Reset() { click = pendingClick = null; }
	}
}
