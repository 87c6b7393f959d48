// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and WrapMode. Nothing moves: each
// state's time runs with game time (Time.time) at its speed and ends (or wraps, when looping) at the
// clip's ends; Play logs "[animation] ...".
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		float t, spd = 1f, last;
		bool on;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get { Sync(); return spd; } set { Sync(); spd = value; } }
		public float time { get { Sync(); return t; } set { Sync(); t = value; } }
		public bool enabled { get { Sync(); return on; } set { Sync(); on = value; } }

		// Brings the time up to Time.time; a clip that is not looping stops (back at 0) when it runs past an end.
		void Sync()
		{
			float dt = Math.Max(0f, Time.time - last);
			last = Time.time;
			if (!on || dt == 0) return;
			t += dt * spd;
			if (t >= 0 && t <= length) return;
			if (wrapMode == WrapMode.Loop && length > 0) t = Mathf.Repeat(t, length);
			else if (wrapMode == WrapMode.ClampForever) t = Mathf.Clamp(t, 0, length);
			else { on = false; t = 0; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		WrapMode wrap;
		// as in Unity, setting it sets every state's wrap mode
		public WrapMode wrapMode { get { return wrap; } set { wrap = value; foreach (var s in states) s.wrapMode = value; } }

		// The prefab loader's way in: the component's clips (the first is the default clip unless one is set).
		public AnimationClip[] clips
		{
			get { return states.ConvertAll(s => s.clip).ToArray(); }
			set { states.Clear(); foreach (var c in value) AddClip(c, c.name); if (clip == null && value.Length > 0) clip = value[0]; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrap });
		}
		public int GetClipCount() { return states.Count; }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the other states; the played one goes on from its current time (as Unity does).
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var s in states) if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			Debug.Log("[animation] " + name + " play " + animation + (state.speed < 0 ? " (reverse)" : ""));
			return true;
		}

		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
	}
}
