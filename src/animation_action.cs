/*
 * Plays and reverses legacy Animation clips on touched objects, choosing a clip by its index in
 * the order the Animation component enumerates its states. SwitchAnimation and SwitchAnimationCall
 * use the object's ARMarkers.Is3DOn flag as a toggle: they play forward when it is false and
 * backward when it is true, then flip it, and they record the object and clip name in
 * publicvirable. SwitchAnimationCall also schedules a callback for when a reverse play should
 * reach the start. PlayAnimation, PlayAniByname and RandomPlay play forward only and leave the
 * flags alone.
 */
using UnityEngine;
using System.Collections;

public class animation_action : MonoBehaviour {
	
	
	void Start () {
		// Seeds LastAniamtionObj with this object's transform at start.
		publicvirable.LastAniamtionObj=transform;
	}

	public void SwitchAnimation(Transform TouchObj, int number)
	{
		publicvirable.NowAnimationObj=TouchObj;
		
		int clipCount= TouchObj.animation.GetClipCount();
		if (clipCount>0){
			// Names are collected in enumeration order, and that order gives number its meaning.
			ArrayList alist=new ArrayList();
			int n=0;
			foreach (AnimationState s in TouchObj.animation)
			{
				alist.Add(s.clip.name);
				
				n++;
			}
			
			// Out-of-range indexes are clamped: with 3 clips, 7 selects index 2 and -1 selects
			// index 0.
			number=(int)Mathf.Clamp(number, 0, clipCount-1);
			
			string aniname=alist[number].ToString();
			
			publicvirable.NowAniName=aniname;
			
			// TouchObj must carry an ARMarkers component, because its Is3DOn flag chooses the play
			// direction.
			ARMarkers _armarker=TouchObj.GetComponent<ARMarkers>();
			
			// When idle, a reverse play must start from the end, so time is set to the clip
			// length. When already playing, only the speed flips, and the clip runs back from its
			// current point.
			if (!publicvirable.NowAnimationObj.animation.isPlaying){
				if (!_armarker.Is3DOn){
					TouchObj.animation[aniname].speed=1.0f;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=true;
				}else{
					TouchObj.animation[aniname].speed=-1.0f;
					TouchObj.animation[aniname].time = TouchObj.animation[aniname].length;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=false;
				}
				
			}else{
				if (!_armarker.Is3DOn){
					TouchObj.animation[aniname].speed=1.0f;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=true;
				}else{
					TouchObj.animation[aniname].speed=-1.0f;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=false;
				}
			}
		}else{
			Debug.LogWarning("NoAnimation");
		}
	}
	
	public void SwitchAnimationCall(Transform TouchObj, int number, AnimaCallback callback)
	{
		publicvirable.NowAnimationObj=TouchObj;
		
		int clipCount= TouchObj.animation.GetClipCount();
		if (clipCount>0){
			ArrayList alist=new ArrayList();
			int n=0;
			foreach (AnimationState s in TouchObj.animation)
			{
				alist.Add(s.clip.name);
				n++;
			}
			
			number=(int)Mathf.Clamp(number, 0, clipCount-1);
			
			string aniname=alist[number].ToString();
			
			publicvirable.NowAniName=aniname;
			
			ARMarkers _armarker=TouchObj.GetComponent<ARMarkers>();
			
			if (!publicvirable.NowAnimationObj.animation.isPlaying)
			{
				if (!_armarker.Is3DOn){
					TouchObj.animation[aniname].speed=1.0f;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=true;
				}else
				{
					
					TouchObj.animation[aniname].speed=-1.0f;
					
					TouchObj.animation[aniname].time = TouchObj.animation[aniname].length;
					
					TouchObj.animation.Play(aniname);
					
					// Reversing from the end takes the whole length, so the callback waits length
					// seconds.
					float delay=TouchObj.animation[aniname].length;
					
					StartCoroutine(DelayCallback(delay, callback));
					
					_armarker.Is3DOn=false;
				}
				
			}else{
				
				if (!_armarker.Is3DOn)
				{
					TouchObj.animation[aniname].speed=1.0f;
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=true;
					
				}else{
					
					
					TouchObj.animation[aniname].speed=-1.0f;
					
					// This reduces to the current time: a 2 s clip at time 1.5 needs 1.5 s at
					// speed -1 to reach 0.
					float delay=TouchObj.animation[aniname].length-(TouchObj.animation[aniname].length-TouchObj.animation[aniname].time);
					
					StartCoroutine(DelayCallback(delay, callback));
					
					TouchObj.animation.Play(aniname);
					_armarker.Is3DOn=false;
				}
			}
		}else{
			Debug.LogWarning("NoAnimation");
		}
	}
	
	/// <summary>
	/// Runs callback after time seconds, whether or not the clip was stopped or restarted
	/// meanwhile.
	/// </summary>
	public IEnumerator DelayCallback(float time, AnimaCallback callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
	
	public delegate void AnimaCallback();
	
	
	
	public void PlayAniByname(Transform tr, string aniname)
	{
		tr.animation[aniname].speed=1.0f;
		tr.animation.Play(aniname);
	}
	
	public void PlayAnimation(Transform TouchObj, int number)
	{
		int clipCount= TouchObj.animation.GetClipCount();
		if (clipCount>0){
			ArrayList alist=new ArrayList();
			int n=0;
			foreach (AnimationState s in TouchObj.animation)
			{
				alist.Add(s.clip.name);
				n++;
			}
			
			number=(int)Mathf.Clamp(number, 0, clipCount-1);
			string aniname=alist[number].ToString();
			TouchObj.animation[aniname].speed=1.0f;
			TouchObj.animation.Play(aniname);
			
		}else{
			Debug.LogWarning("NoAnimation");
		}
	}
	
	public void RandomPlay(Transform TouchObj)
	{
		int clipCount= TouchObj.animation.GetClipCount();
		if (clipCount>0){
			ArrayList alist=new ArrayList();
			int n=0;
			foreach (AnimationState s in TouchObj.animation)
			{
				alist.Add(s.clip.name);
				
				n++;
			}
			
			// Random.Range with int arguments excludes the upper bound, so any index from 0 to
			// clipCount-1 can be drawn.
			string aniname=alist[Random.Range(0, clipCount)].ToString();
			print(aniname);
			TouchObj.animation[aniname].speed=1.0f;
			TouchObj.animation.Play(aniname);
		}else{
			Debug.LogWarning("NoAnimation");
		}
	}
	

}
