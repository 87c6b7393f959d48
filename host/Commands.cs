// Plays the phone's part: each command line of DESIGN.md's table goes to the stand-in that delivers
// it (camera, touch, tilt, keys, web page), then frames of 1/30 s run; "dump" prints the scene.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Delivers each input, then runs one frame so the scene reacts before the next line is read; quit,
/// wait, dump, blank or comment lines and the three rejection messages return without that frame.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Thirty frames make one simulated second, matching the factor in wait: "wait 2" runs 60
	/// frames.
	/// </summary>
	const float FrameTime = 1f / 30f;
	/// <summary>
	/// Kept after Start because the level loader rebuilds the scene from this list on later loads.
	/// </summary>
	static string[] servers;

	/// <summary>Builds the main scene for these servers and runs its first frame.</summary>
	public static void Start(string[] serverUrls)
	{
		servers = serverUrls;
		// The engine asks for a level once the frame is over; this build holds the main scene only.
		Engine.LevelLoader = name =>
		{
			// Only "0" and "Cloud" rebuild; any other name is logged and the current scene stays.
			if (name != "0" && name != "Cloud") { Debug.LogWarning("[level] this build has no scene " + name); return; }
			// The old objects go first so the rebuilt scene does not sit beside them.
			Engine.UnloadScene();
			SceneBuilder.Build(servers);
		};
		SceneBuilder.Build(servers);
		Engine.Run(1, FrameTime);
	}

	/// <summary>
	/// Invariant culture keeps "0.5" meaning one half whatever the machine's locale; malformed text
	/// throws and Execute reports it.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static Vector2 V2(string[] a) { return new Vector2(F(a[1]), F(a[2])); }

	/// <summary>Runs one command line; false when the host should end.</summary>
	public static bool Execute(string line)
	{
		// Runs of spaces or tabs count as one separator, so "tap  10 20" yields three tokens.
		var a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank and # lines keep the host going without running a frame.
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		try
		{
			switch (a[0])
			{
				case "quit": return false;
				// Seconds become rounded frames, so "wait 0.5" runs 15; it returns at once,
				// without the extra frame below.
				case "wait": Engine.Run((int)Math.Round(F(a[1]) * 30), FrameTime); return !Engine.QuitRequested;
				// The path is everything after "dump " on the trimmed line, so names with spaces
				// survive: "dump UI/HUD/Message" walks only that branch.
				case "dump": Console.Out.Write(Dump(a.Length > 1 ? line.Trim().Substring(5).Trim() : null)); return true;
				// Tokens after the first argument are rejoined with single spaces; with none the
				// text is empty.
				case "see": ARCameraFeed.See(a[1], a.Length > 2 ? string.Join(" ", a.Skip(2)) : ""); break;
				case "marker": ARCameraFeed.ShowMarker(a[1]); break;
				case "lose": ARCameraFeed.LoseAll(); break;
				case "qr": ARCameraFeed.ShowPicture(a.Length > 1 ? a[1] : null); break;
				case "tap": Gesture.MultiTap(new Tap(V2(a), a.Length > 3 ? int.Parse(a[3]) : 1)); break;
				case "doubletap": Gesture.DoubleTap(V2(a)); break;
				case "longtap": Gesture.LongTap(new Tap(V2(a))); break;
				case "drag":
					bool mouse = a.Length > 3 && a[3] == "mouse";
					// "drag 5 5 mouse 1" drags with mouse button 1; the button number is read only
					// after "mouse", otherwise it is 0.
					Gesture.Dragging(new DragInfo(V2(a), mouse, mouse && a.Length > 4 ? int.Parse(a[4]) : 0));
					break;
				case "mfdrag": Gesture.MFDragging(new DragInfo(V2(a))); break;
				case "pinch": Gesture.Pinch(new PinchInfo(F(a[1]))); break;
				case "scroll": Input.SetAxis("Mouse ScrollWheel", F(a[1])); break;
				case "tilt": Input.acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); break;
				case "key":
					if (a[1] != "escape") { Console.WriteLine("unknown key " + a[1]); return true; }
					Input.PressKey(KeyCode.Escape);
					break;
				case "gui": GUI.Click(V2(a)); break;
				case "press":
					// GameObject.Find skips inactive objects, so a hidden panel reports "no active
					// object".
					var go = GameObject.Find(a[1]);
					if (go == null) { Console.WriteLine("no active object " + a[1]); return true; }
					// Tokens from the fourth on become one string argument; without them the
					// message is sent with none.
					if (a.Length > 3) go.SendMessage(a[2], string.Join(" ", a.Skip(3)));
					else go.SendMessage(a[2]);
					break;
				case "webmsg": UniWebView.DeliverMessage(a[1]); break;
				default: Console.WriteLine("unknown command " + a[0]); return true;
			}
		}
		catch (Exception e)
		{
			// Bad arguments and exceptions thrown by the command land here, and the frame below
			// still runs.
			Console.WriteLine("ERROR: " + a[0] + ": " + e.Message);
		}
		Engine.Run(1, FrameTime);
		return !Engine.QuitRequested;
	}

	// ---- dump ----

	// Members that tell what a component shows, read when the component has them.
	static readonly string[] Shown = { "text", "spriteName", "mainTexture", "clip", "isPlaying", "volume", "TrackableName", "CurrentStatus", "url", "MoviePath", "fieldOfView" };

	/// <summary>The active objects (of the branch at path, or the whole scene), their components and what they show.</summary>
	static string Dump(string path)
	{
		var sb = new StringBuilder();
		if (path != null)
		{
			var go = GameObject.Find(path);
			if (go == null) return "no active object " + path + "\n";
			DumpObject(go, 0, sb);
		}
		else
			foreach (var go in Engine.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
				DumpObject(go, 0, sb);
		return sb.ToString();
	}

	/// <summary>
	/// Writes one line per object, indented two spaces per depth, e.g. UI/HUD/Message begins "
	/// Message pos(0,-560,0)", then recurses into its children.
	/// </summary>
	static void DumpObject(GameObject go, int depth, StringBuilder sb)
	{
		var t = go.transform;
		sb.Append(' ', depth * 2).Append(go.name);
		if (go.tag != "Untagged") sb.Append(" #").Append(go.tag);
		if (t.localPosition != Vector3.zero) sb.Append(" pos").Append(V(t.localPosition));
		// Rotation prints as Euler angles with at most one decimal, so ARCamera's tilt shows as
		// rot(90,0,0).
		if (t.localRotation != Quaternion.identity) sb.Append(" rot").Append(V(t.localEulerAngles, "0.#"));
		if (t.localScale != Vector3.one) sb.Append(" scale").Append(V(t.localScale));
		foreach (var c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			sb.Append(" [").Append(c.GetType().Name);
			// Renderer and Collider do not derive from Behaviour, so each needs its own enabled
			// check.
			if (c is Behaviour b && !b.enabled) sb.Append(" off");
			if (c is Renderer r && !r.enabled) sb.Append(" off");
			if (c is Collider col && !col.enabled) sb.Append(" off");
			foreach (var m in Shown) Show(c, m, sb);
			// A renderer's texture lives on its material, so it is read there and reported under
			// the same member name.
			if (c is Renderer rr && rr.sharedMaterial != null) Show(rr.sharedMaterial, "mainTexture", sb);
			sb.Append(']');
		}
		sb.Append('\n');
		// Children are filtered by activeSelf; their parent is already active, so this matches
		// activeInHierarchy.
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) DumpObject(child.gameObject, depth + 1, sb);
	}

	static void Show(object c, string member, StringBuilder sb)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
		var type = c.GetType();
		object v;
		// Public instance members only; a property wins over a field of the same name, and a
		// missing or throwing member adds nothing.
		var p = type.GetProperty(member, flags);
		var f = p == null ? type.GetField(member, flags) : null;
		if (p == null && f == null) return;
		try { v = p != null ? p.GetValue(c) : f.GetValue(c); }
		catch { return; }
		// Unity's bool conversion treats destroyed objects as null; live ones print their name, or
		// their type when unnamed, so Tex("help") prints mainTexture=help.
		if (v is UnityEngine.Object o) v = !o ? null : o.name != "" ? o.name : o.GetType().Name;
		if (v == null) return;
		// Quotes and escaped newlines keep each object on one output line.
		if (v is string s) v = "\"" + s.Replace("\n", "\\n") + "\"";
		// Floats print with at most two decimals: 0.333 prints 0.33, 3 prints 3.
		if (v is float x) v = x.ToString("0.##", CultureInfo.InvariantCulture);
		sb.Append(' ').Append(member).Append('=').Append(v);
	}

	static string V(Vector3 v, string f = "0.##")
	{
		Func<float, string> s = x => x.ToString(f, CultureInfo.InvariantCulture);
		return "(" + s(v.x) + "," + s(v.y) + "," + s(v.z) + ")";
	}
}
