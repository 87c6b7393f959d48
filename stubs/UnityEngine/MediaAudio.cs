// Stand-in for Unity's AudioSource and AudioClip. No sound: a source plays its clip for the clip's length of
// game time (Time.time), or until stopped when it loops, and logs "[audio] ..." for what it would play.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip clipField;
		float volumeField = 1f;
		bool playing, paused;
		float startTime, pausedAt, oneShotEnd;

		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp01(value); } }

		// A new clip stops what was playing.
		public AudioClip clip
		{
			get { return clipField; }
			set { if (!ReferenceEquals(value, clipField)) { playing = paused = false; } clipField = value; }
		}

		public bool isPlaying
		{
			get { return (playing && (loop || Time.time - startTime < clipField.length)) || Time.time < oneShotEnd; }
		}

		// Resumes after Pause, otherwise starts the clip from the beginning.
		public void Play()
		{
			if (clipField == null) return;
			startTime = paused ? Time.time - pausedAt : Time.time;
			playing = true; paused = false;
			Debug.Log("[audio] " + name + " play " + clipField.name + (loop ? " (loop)" : ""));
		}

		public void Pause()
		{
			if (!playing || !isPlaying) return;
			pausedAt = Time.time - startTime;
			if (loop && clipField.length > 0) pausedAt %= clipField.length;
			playing = false; paused = true;
			Debug.Log("[audio] " + name + " pause " + clipField.name);
		}

		public void Stop()
		{
			bool was = isPlaying;
			playing = paused = false;
			oneShotEnd = 0;
			if (was) Debug.Log("[audio] " + name + " stop");
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
			Debug.Log("[audio] " + name + " oneshot " + clip.name);
		}
	}
}
