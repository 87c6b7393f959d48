/*
 * Plays sound through this object's AudioSource and keeps the current clip's name in PlayingName,
 * so a toggle can tell whether the clip already playing was asked for again. Music volume comes
 * from the MusicVol preference, which is saved as 0.9 on first run and copied into publicvirable.
 * Asking again for the clip that is playing fades it out through softStop instead of restarting
 * it, and PlayWithCallback can schedule a callback one second after the clip's length.
 */
using UnityEngine;
using System.Collections;

public class audio_action : MonoBehaviour {

	public delegate void AudioCallback();
	private string PlayingName;

	void Awake()
	{

	}
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey("MusicVol"))
		{
			publicvirable.MusicVol=PlayerPrefs.GetFloat("MusicVol");
		}else
		{
			PlayerPrefs.SetFloat("MusicVol", 0.9f);
			publicvirable.MusicVol=0.9f;
		}
	}
	
	public void PlayAudioOneShot(AudioClip clipname)
	{
		// Source volume 0.7 is scaled again by the 0.7 shot volume, giving about 0.49. Setting
		// PlayingName means a later toggle of the same clip fades out instead of replaying.
		this.audio.volume=0.7f;
		audio.PlayOneShot(clipname, 0.7f);
		PlayingName=clipname.name;
	}

	
	public void PlayAudio(AudioClip clipname, bool ifloop)
	{
		this.audio.volume=publicvirable.MusicVol;
		audio.clip=clipname;
		audio.loop=ifloop;
		audio.Play();
		PlayingName=clipname.name;
	}
	
	public void StopAudio()
	{
		audio.Stop();
		PlayingName=null;
	}
	
	private void ChangeVol(float s)
	{
		audio.volume=s;

	}
	
	public void softStop()
	{
		// Fades the volume from its current value to 0 over 0.5 s, calling ChangeVol on each
		// update; StopAudio then clears PlayingName. Both methods are reached through name
		// strings.
		iTween.ValueTo(gameObject, iTween.Hash("name", "clip", "from", audio.volume, "to", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeVol", "oncomplete", "StopAudio"));
		
	}

	public void callbakTogglePlay(AudioClip clipname)
	{
		PlayWithCallback(clipname, false, false, AudioFinished);
	}
	
	public void PlayWithCallback(AudioClip clipname, bool ifloop, bool ifRandom, AudioCallback callback)
	{
		if (audio.isPlaying)
		{
			// With ifRandom the clip always restarts, even if it is the one playing. Without it, a
			// repeated clip fades out and no callback is scheduled.
			if (ifRandom){
				this.audio.volume=publicvirable.MusicVol;
				audio.clip=clipname;
				audio.loop=ifloop;
				audio.Play();
				PlayingName=clipname.name;
				print(clipname.name+" Time Lenth:"+clipname.length);
				
				// The callback fires length + 1 seconds after start, for example 4 s for a 3 s
				// clip, even if the clip loops or is stopped earlier.
				if (callback!=null) StartCoroutine(DelayCallback(clipname.length+1, callback));
				
			}else{
				if (PlayingName==clipname.name)
				{
					softStop();
				}else{
					this.audio.volume=publicvirable.MusicVol;
					audio.clip=clipname;
					audio.loop=ifloop;
					audio.Play();
					PlayingName=clipname.name;
					print(clipname.name+" Time Lenth:"+clipname.length);
					
					if (callback!=null) StartCoroutine(DelayCallback(clipname.length+1, callback));
				}
			}
		}
		else
		{
			this.audio.volume=publicvirable.MusicVol;
			audio.clip=clipname;
			audio.loop=ifloop;
			audio.Play();
			PlayingName=clipname.name;
			print(clipname.name+" Time Lenth:"+clipname.length);
			
			if (callback!=null) StartCoroutine(DelayCallback(clipname.length+1, callback));
		}
		
	}
	
	IEnumerator DelayCallback(float time, AudioCallback callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
	
	void AudioFinished()
	{
		Debug.LogWarning("Audio is Finished");
	}

	/// <summary>
	/// The same toggle as PlayWithCallback without ifRandom, but with no callback and no logging.
	/// </summary>
	public void TogglePlay(AudioClip clipname, bool isloop)
	{
		if (audio.isPlaying)
		{
			if (PlayingName==clipname.name)
			{
				softStop();
			}else{
				this.audio.volume=publicvirable.MusicVol;
				audio.clip=clipname;
				audio.loop=isloop;
				audio.Play();		
				PlayingName=clipname.name;
			}
		}else
		{
			this.audio.volume=publicvirable.MusicVol;
			audio.clip=clipname;
			audio.loop=isloop;
			audio.Play();		
			PlayingName=clipname.name;
		}
	}
	
}
