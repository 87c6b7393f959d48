/*
 * Plays music through the attached AudioSource and records the name of the clip it started, so
 * TogglePlay can tell whether a request is for the clip already playing. Volume comes from the
 * "MusicVol" preference or from publicvirable.MusicVol, depending on the method. softStop fades
 * the volume out through iTween, and StopAudio then clears the stored name.
 */
using UnityEngine;
using System.Collections;
 
public class audio_actionbg : MonoBehaviour {
 
	private string PlayingName;
	
	  public void PlayAudioOneShot(AudioClip clipname)
	{
		audio.volume = PlayerPrefs.GetFloat("MusicVol");
		audio.PlayOneShot(clipname,publicvirable.MusicVol);
		PlayingName = clipname.name;		
	} 	
	
	  public void PlayAudio(AudioClip clipname, bool ifloop)
	{
		// Plays 0.25 below the stored preference; for example, a preference of 0.8 gives a volume
		// of 0.55.
		audio.volume = PlayerPrefs.GetFloat("MusicVol")-0.25f;
		audio.clip = clipname;
		audio.loop = ifloop;
		audio.Play();
		PlayingName = clipname.name;
	} 
	
	  public void StopAudio()
	{
		audio.Stop();
		PlayingName = null;
	} 
	
	private void ChangeVol(float s)
	{
		audio.volume =s; 
	}
	
	    public void softStop()
		{
    // iTween calls ChangeVol by name on every step and StopAudio at the end, so both methods must
    // keep these names.
    iTween.ValueTo(gameObject,iTween.Hash("name","clip","from",audio.volume,"to",0,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","ChangeVol","oncomplete","StopAudio"));

   		}
	
	  public void PlayWithCallback(_EventAudioInfo audioinfo )
	 {
		
		AudioClip NowPlayAudio;
		if(audioinfo.IsRandomPlay)
		{
			NowPlayAudio=audioinfo.Audios[Random.Range(0,audioinfo.Audios.Length)];
		}
		else
		{
			NowPlayAudio=audioinfo.Audios[0];
		}

		audio.volume = publicvirable.MusicVol;
		audio.clip=NowPlayAudio;
		audio.loop=audioinfo.IsAudioLoop;
		audio.Play();
		// The callback waits one clip length even when the clip loops, then sends ActionStart to
		// EnventObject, which does not need a receiver.
		StartCoroutine(DelayCallback(NowPlayAudio.length,audioinfo.EnventObject));
	 }
		IEnumerator DelayCallback(float time,Transform tr )
		{
		yield return new WaitForSeconds(time);
		tr.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);

		}
		
		private void AudioFinished()
		{
			Debug.LogWarning("Audio is Finished");
		}
		
	     public void TogglePlay(AudioClip clipname)
	{
	    if(audio.isPlaying)
		{		
			if(PlayingName==clipname.name)
			{
				softStop();
			}
			else
			{
				audio.volume = publicvirable.MusicVol;
				audio.clip = clipname;	
				audio.Play();		
				PlayingName = clipname.name;				
			}			
		}
		else
		{
		audio.volume = publicvirable.MusicVol;
		audio.clip = clipname;	
		audio.Play();		
		PlayingName = clipname.name;
		}
	} 
	
	
	 
}
