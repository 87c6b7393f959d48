// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip. Nothing moves: each state's time
// runs with game time (Time.time) at its speed and the state stops (back at 0) when it runs past an end of
// its clip; Play logs "[animation] ...".
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		float t, spd = 1f, last;
		bool on;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip.length; } }
		public float speed { get { Sync(); return spd; } set { Sync(); spd = value; } }
		public float time { get { Sync(); return t; } set { Sync(); t = value; } }
		internal bool enabled { get { Sync(); return on; } set { Sync(); on = value; } }

		// Brings the time up to Time.time.
		void Sync()
		{
			float dt = Math.Max(0f, Time.time - last);
			last = Time.time;
			if (!on || dt == 0) return;
			t += dt * spd;
			if (t < 0 || t > length) { on = false; t = 0; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; private set; }

		// The prefab loader's way in: the component's clips (the first is the default clip).
		public AnimationClip[] clips
		{
			set
			{
				foreach (var c in value) states.Add(new AnimationState { name = c.name, clip = c });
				if (value.Length > 0) clip = value[0];
			}
		}

		public int GetClipCount() { return states.Count; }
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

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
	}
}
