// Stand-in for iTween, the tweening library: MoveTo, ScaleTo, RotateTo and ValueTo add a tween component to the
// object that moves it over the frames (Time.deltaTime) with the named easing, sends "onupdate" with each value of
// a ValueTo, and "oncomplete" to "oncompletetarget" or the object at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs each tween as its own component, updated every frame and destroyed when it ends. Unlike
/// iTween, this stub reads no onstart, onupdatetarget, oncompleteparams, looptype or speed
/// arguments, and ValueTo tweens only floats, where iTween also takes vectors, colours and rects.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eleven curves exist here; iTween has more, such as spring and punch. Any other
	/// easetype name makes Enum.Parse throw in this stub.
	/// </summary>
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeOutCubic, easeInQuart, easeOutQuart, easeInBack, easeOutBack, easeInOutBack, easeOutElastic, easeOutExpo }

	string kind;
	Dictionary<string, object> args;
	EaseType ease;
	float duration, delay, elapsed;
	bool started, done, local;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	// Stops every tween in the scene.
	public static void Stop()
	{
		foreach (var go in Engine.AllObjects())
			foreach (var t in go.GetComponents<iTween>()) t.Finish();
	}

	static void Launch(GameObject target, string kind, Hashtable table)
	{
		var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in table) a[e.Key.ToString()] = e.Value;
		// A new tween of a kind replaces the one running on the object.
		foreach (var old in target.GetComponents<iTween>()) if (old.kind == kind) old.Finish();
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.duration = Number(a, "time", 1f);
		t.delay = Number(a, "delay", 0f);
		t.local = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
		t.ease = a.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), a["easetype"].ToString(), true) : EaseType.easeOutExpo;
	}

	static float Number(Dictionary<string, object> a, string key, float otherwise)
	{
		return a.ContainsKey(key) ? Convert.ToSingle(a[key], CultureInfo.InvariantCulture) : otherwise;
	}

	void Finish()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done) return;
		if (delay > 0f) { delay -= Time.deltaTime; if (delay > 0f) return; }
		if (!started) { Begin(); started = true; }
		elapsed += Time.deltaTime;
		float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(Ease(ease, p));
		if (p < 1f) return;
		Finish();
		if (!args.ContainsKey("oncomplete")) return;
		GameObject target = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
		if (target == null) return;
		target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	// Start and end values, taken when the tween starts (after its delay).
	void Begin()
	{
		Transform tr = transform;
		if (kind == "value")
		{
			fromValue = Number(args, "from", 0f);
			toValue = Number(args, "to", 0f);
			return;
		}
		string key = kind == "move" ? "position" : kind == "scale" ? "scale" : "rotation";
		if (kind == "move") from = local ? tr.localPosition : tr.position;
		else if (kind == "scale") from = tr.localScale;
		else from = local ? tr.localEulerAngles : tr.eulerAngles;
		to = from;
		if (args.ContainsKey(key))
		{
			object v = args[key];
			Transform t = v as Transform;
			if (t == null) to = (Vector3)v;
			else if (kind == "move") to = local ? t.localPosition : t.position;
			else if (kind == "scale") to = t.localScale;
			else to = local ? t.localEulerAngles : t.eulerAngles;
		}
		to = new Vector3(Number(args, "x", to.x), Number(args, "y", to.y), Number(args, "z", to.z));
		// Rotations take the short way round.
		if (kind == "rotate") to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
	}

	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
	}

	void Apply(float e)
	{
		if (kind == "value")
		{
			if (args.ContainsKey("onupdate"))
				gameObject.SendMessage((string)args["onupdate"], fromValue + (toValue - fromValue) * e, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		if (kind == "move") { if (local) transform.localPosition = v; else transform.position = v; }
		else if (kind == "scale") transform.localScale = v;
		else if (local) transform.localRotation = Quaternion.Euler(v);
		else transform.rotation = Quaternion.Euler(v);
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: t -= 1f; return 1f - t * t * t * t;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
				{
					const float s2 = s * 1.525f;
					t *= 2f;
					if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				}
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * (2 * Math.PI) / 0.3f) + 1);
			default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
