/*
 * Plays a sprite-sheet animation from a JSON text asset the same way as fl_sprite_json, and also
 * notifies other objects when a play-once run finishes. ReadyStart fills dict and the sheet size
 * and must run before the other methods. Fl_Animation then maps the frame at index onto the
 * material of each child renderer and steps index. A repeating timer set by AnvancePlayAnimation
 * or Update, once PlayUpdateAnimation has run, calls it within the shared range
 * contmin..contmax-1. When forward play with playonce wraps past the last frame, playback stops
 * and each EnventObject receives "ActionStart".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;
public class fl_sprite_json_envent : MonoBehaviour {
	
	/// <summary>
	/// Transforms sent "ActionStart" at the end of a forward play-once run; a target without that
	/// method is ignored.
	/// </summary>
	public Transform[] EnventObject;
		
	/// <summary>
	/// JSON holding meta.size.w/h and a "frames" list of entries with a "frame" rect and an
	/// optional "spriteSourceSize".
	/// </summary>
	public TextAsset jsons;
	/// <summary>
	/// When false, ReadyStart must be called by hand before playback.
	/// </summary>
	public bool InstantOnStart = true;
	public bool animateOnStart = true;
	public bool enableTransform;
	public bool enableScalse;
	
	private float TextureWidth;
	private float TextureHight;
	
	public bool EnableUpdateAnimation;
	public bool animateUpdate;
	public bool playonce;
	public bool pingpong;
	public bool reverse;
	public bool randomfps;
	
	public Vector2 randfps;
	public float scalValue = 1.0f;
	
	public bool randomframe;
	public bool randomclip;
	public int startframe;
	public int startclip;
	public float fps = 24;
	/// <summary>
	/// Frame ranges, with x the first index and y the last, inclusive.
	/// </summary>
	public List<Vector2> clips;
	
	private bool isReverse;
	private float x;
	private float y;
	private float width;
	private float height;
	private float frameX;
	private float frameY;
	
	
	/// <summary>
	/// Range in use: contmin inclusive, contmax exclusive.
	/// </summary>
	private int contmax = 0;
	private int contmin = 0;
	private int lastindex;
	private int newindex;
	/// <summary>
	/// Frame used in Update mode while animateUpdate is false; it is clamped into the range each
	/// frame.
	/// </summary>
	public float changeindex;
	/// <summary>
	/// Phase offset added to the time-based frame number.
	/// </summary>
	private float randex;
	
	public int index = 0;
	public int FramCount = 0;
	
	private Dictionary<string,object> dict = new Dictionary<string, object>();
	
	private void Awake()
	{
		if(InstantOnStart)
		{
			ReadyStart();
		}
	}
	
	
	
	// Use this for initialization
	public void ReadyStart () {
		dict = Json.Deserialize(jsons.text) as Dictionary<string,object>;
		TextureWidth = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)dict["meta"])["size"])["w"].ToString());
		TextureHight = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)dict["meta"])["size"])["h"].ToString());
		FramCount = ((List<object>)dict["frames"]).Count;
		
		if(animateOnStart)
		{
			animateUpdate=false;
			EnableUpdateAnimation = false;
			playAnimation();
		}
		else
		{
			setrandomClip();
			setrandomFrame();
			Fl_Animation();
		}
		
		// Reached with animateUpdate true only when animateOnStart is false, since the other
		// branch clears it.
		if(animateUpdate)
			PlayUpdateAnimation();
	}
	
	private void Update()
	{
		if(EnableUpdateAnimation)
			UpdateAnimation();
	}
	
	private void setrandomClip()
	{
		if(clips.Count==0)
		{
			// No clips means every frame of the sheet is in play.
			contmax = ((List<object>)dict["frames"]).Count;
			contmin=0;
			startclip=0;
		}
		else
		{
			if(randomclip)
			{
				startclip = UnityEngine.Random.Range(0,clips.Count);
			}
			else
			{
				startclip = (int)Mathf.Clamp(startclip,0,clips.Count-1);
			}

			// The y+1 makes the last clip frame inclusive, capped at the frame count.
			contmax = (int)Mathf.Clamp(clips[startclip].y+1,0,((List<object>)dict["frames"]).Count);
			contmin = (int)clips[startclip].x;
		}
	}
	
	private void setrandomFrame()
	{
		if(randomframe)
		{
			// The integer maximum is exclusive, so index stays at or below contmax-1.
			index = UnityEngine.Random.Range(contmin,contmax);
		}
		else
		{
			index = (int)Mathf.Clamp(startframe,contmin,contmax-1);
		}
		
	}
	
	private void setrandomFps(float fp )
	{
		// With equal bounds a random pick is pointless, so fp is used.
		if(randomfps && randfps.x!=randfps.y)
		{
			fps = UnityEngine.Random.Range(randfps.x,randfps.y);
		}
		else
		{
			fps=fp;
		}
	}
	
	private void UpdateAnimation()
	{
		if(animateUpdate)
		{
			// Example: Time.time 1.0, fps 12 and randex 0 give 12; with contmin 4 and contmax 9,
			// 12 % 5 + 4 = 16 % ... no: 12 % 5 = 2, so frame 6.
			index = (int)( Time.time*(fps) + (randex));
			index = index%(contmax-contmin) + (contmin);
			newindex = index;
		}
		else
		{
			
			changeindex = Mathf.Clamp(changeindex,contmin,contmax-1);
			index = (int)changeindex;
			newindex = index;
		}
		
		// Skips redrawing when the computed frame is unchanged.
		if(newindex!=lastindex)
		{
			lastindex = index;
			Fl_Animation();
		}
		
		
	}
	
	
	public void playAnimation()
	{
		AnvancePlayAnimation(playonce,startframe,startclip,randomfps,fps,pingpong,reverse,randomframe,randomclip);
	}
	
	
	
	public void AnvancePlayAnimation(bool _playonce
	                                 ,int _startframe
	                                 ,int _startclip
	                                 ,bool _randomfps
	                                 ,float _fps
	                                 ,bool _pingpong
	                                 ,bool _reverse
	                                 ,bool _randomframe
	                                 ,bool _radomclip)
	{
		
		// Prevents a second InvokeRepeating loop from stacking on the first.
		stopAnimation();
		
		startframe	= _startframe;
		randomfps = _randomfps;
		animateUpdate = false;
		EnableUpdateAnimation = false;
		playonce	= _playonce;
		fps			=_fps;
		pingpong	= _pingpong;
		reverse = _reverse;
		randomframe=_randomframe;
		randomclip=_radomclip;
		setrandomFps(_fps);
		setrandomClip();
		setrandomFrame();
	
		// The interval uses fps after setrandomFps, so a random rate changes the timing too.
		InvokeRepeating("Fl_Animation",0,1/fps);
		
		
	}
	
	public void stopAnimation()
	{
		CancelInvoke("Fl_Animation");
		animateUpdate = false;
		EnableUpdateAnimation = false;
	}
	
	public void PlayUpdateAnimation()
	{
		// Hands playback from the timer to Update.
		CancelInvoke("Fl_Animation");
		
		if(randomframe)
		{
			randex = UnityEngine.Random.Range(contmin,contmax);
		}
		else
		{
			randex = startframe;
		}
	
		setrandomFps(fps);
		
		setrandomClip();
		setrandomFrame();
		animateUpdate = true;
		
		EnableUpdateAnimation = true;
		
	}
	
	public void SetNumberTo(int i)
	{
		// Freezes playback on frame i, which is not range-checked.
		stopAnimation();
		index = i;
		Fl_Animation();
	}
	
	private void Fl_Animation()
	{
		
		
		// The y value and, below, the height are negated, so the texture offset and scale are
		// flipped vertically against the JSON rect; a 64-pixel frame on a 512-pixel sheet gives
		// scale y -0.125.
		x = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["frame"])["x"].ToString());
		y = -float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["frame"])["y"].ToString());
		width = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["frame"])["w"].ToString());
		height = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["frame"])["h"].ToString());
		
		
		// A frame lacking spriteSourceSize throws, and its position offset becomes zero.
		try
		{
			frameX = float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["spriteSourceSize"])["x"].ToString());
			frameY = -float.Parse(((Dictionary<string,object>)((Dictionary<string,object>)((List<object>)dict["frames"])[index])["spriteSourceSize"])["y"].ToString());
		}
		catch
		{
			frameX=0;
			frameY=0;
		}
		
		
		float w = width/TextureWidth;
		float h = -height/TextureHight;
		Vector2 size = new Vector2(w,h);
		
		
		float tempx = x/TextureWidth;
		float tempy = y/TextureHight;
		Vector2 offset = new Vector2(tempx,tempy);
		
		
		// Example: scalValue 2 and a frame 250 pixels high give local scale z 1.0.
		float newPosX = (frameX*scalValue*1)/50;
		float newPosY = (frameY*scalValue*1)/50;
		
		float newScalx = (width*scalValue*1)/500;
		float newScaly = (height*scalValue*1)/500;
		
		
		// Only direct children are updated, and each needs a renderer.
		foreach(Transform tr in transform)
		{
			tr.renderer.material.SetTextureOffset("_MainTex",offset);
			tr.renderer.material.SetTextureScale("_MainTex",size);
			
			if(enableTransform)
			{
				tr.transform.localPosition = new Vector3(newPosX,0,newPosY);
			}
			
			if(enableScalse)
			{
				tr.transform.localScale = new Vector3(newScalx,1,newScaly);
			}	
			
		}
		
		// Bounces between the range ends instead of wrapping.
		if(pingpong)
		{	
			if(index==contmin)
			{
				isReverse = false;
			}
			
			if(index==contmax-1)
			{
				isReverse = true;
			}
			
			if(!isReverse)
			{
				index++;
			}
			else
			{
				index--;
			}
		}
		else if(reverse)
		{
			
			// Steps backwards and wraps from contmin to contmax-1.
			index--;
			if(index==contmin-1)
			{
				index = contmax-1;
			}
		}
		else
		{
			// Steps forwards and wraps to contmin; only this branch can end a play-once run.
			index++;
			if(index==contmax)
			{	
				index = contmin;
				if(playonce)
				{
					stopAnimation();
					
					// Only forward timer playback reaches this; pingpong, reverse and Update mode
					// never send the message.
					foreach(Transform t in EnventObject)
					{	
						
						t.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			
		}
	}
	
		
}
