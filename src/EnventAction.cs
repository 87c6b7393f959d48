/*
 * Unity components that pass "ActionStart" messages between scene objects and carry out what a
 * touched AR object is configured to do. EnventAction.ActionStart waits delayTime, then reads the
 * ARMarkers2 and ARMarkers components on ActionObject and runs each enabled feature: movies,
 * chained messages, asset loads, audio, links, scale and move tweens, and colour and texture
 * cycling. StartDelayEnvent, ActionEventControl and ARACTION_Marker start such chains, while
 * EventActionRecieve, AR_CameraMarker, ActiveObjMarker and AssetBundleMarker answer ActionStart.
 * ReTex waits until four corner points are on screen and large enough, then captures the screen
 * and resamples that quad into a texture. Selection state is shared through static publicvirable
 * fields (lastScalObj, lastactionobj, actionobj), which EnventAction reads and rewrites on every
 * hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AR触发对象 的动作类
/// </summary>

public class EnventAction : MonoBehaviour
{

	/// <summary>
	/// Start fills these scene-wide helpers by type search, so they must exist in the scene before
	/// ActionStart first runs.
	/// </summary>
	private PublicMessage PM;
	private animation_action AA;
	private audio_action audioA;
	private tap_action ta;
	private ContentManager mContentManager;


	/// <summary>
	/// The transform whose ARMarkers2 and ARMarkers components describe what each hit does; it must
	/// be assigned.
	/// </summary>
	public Transform ActionObject;
	/// <summary>
	/// Seconds IEActionStart waits before it reads the markers.
	/// </summary>
	public float delayTime = 0;
	/// <summary>
	/// Per-instance flags that record whether this component last enlarged a scale object or moved
	/// an action object, so the next hit knows to restore it.
	/// </summary>
	bool isScaleOn;
	bool isActionOn;
	/// <summary>
	/// Holds ARMarkers2.EnventObject between starting a clip and the audio callback that uses it in
	/// SendEnventAction.
	/// </summary>
	Transform[] TempEnventObjects;

	// Use this for initialization
	void Start ()
	{
		PM = (PublicMessage)FindObjectOfType (typeof(PublicMessage));
		ta = (tap_action)FindObjectOfType (typeof(tap_action));
		AA = (animation_action)FindObjectOfType (typeof(animation_action));
		audioA = (audio_action)FindObjectOfType (typeof(audio_action));

		mContentManager = (ContentManager)FindObjectOfType (typeof(ContentManager));

	}

	/// <summary>
	/// Audio completion callback handed to PlayWithCallback; it forwards ActionStart to the objects
	/// stored when the clip was started.
	/// </summary>
	void SendEnventAction ()
	{

		foreach (Transform obj in TempEnventObjects) {
			obj.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Entry point reached through SendMessage("ActionStart"); a coroutine is used so that the
	/// delays and chained waits never block the frame.
	/// </summary>
	public void ActionStart ()
	{
		StartCoroutine (IEActionStart ());
	}

	IEnumerator IEActionStart ()
	{

		yield return new WaitForSeconds (delayTime);

		// Both marker blocks can run in one call, ARMarkers2 first; each flag only records whether
		// its component is present.
		bool objMarkerCanTouch = true;
		bool objMovMarkerCanTouch = true;
        
		if (ActionObject.gameObject.GetComponent<ARMarkers> () == null) {
			objMarkerCanTouch = false;
		}
		if (ActionObject.gameObject.GetComponent<ARMarkers2> () == null) {
			objMovMarkerCanTouch = false;
		}



		if (objMovMarkerCanTouch) {
			ARMarkers2 armark2 = ActionObject.gameObject.GetComponent<ARMarkers2> ();

			if (armark2.HavePlaneMovie) {

				MovieMarker movmark = armark2.PlaneMovieObj.GetComponent<MovieMarker> ();
				movmark.TogglePlay ();
			}

			if (armark2.HaveScreenMovie) {
				MovieLink movlik = armark2.ScreenMovieObj.GetComponent<MovieLink> ();
				movlik.PlayMov ();
			}

			// Chained sends are spaced by DelaySendTime: with three objects and 0.5 s they fire at
			// 0, 0.5 and 1.0 s, and one more 0.5 s wait follows before the later steps.
			if (armark2.HaveEnventAction) {//加载多个env

				foreach (Transform child in armark2.EnventAcionObjs) {
					child.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
					yield return new WaitForSeconds (armark2.DelaySendTime);
				}
			}
			// DestroyAll optionally clears loaded content first; after that, each asset index gets
			// its own new GameObject with a LodByArm that loads from SourceTableName.
			if (armark2.haveOtherAssets) {//加载多个 场景不同
				if (armark2.DestroyOthers) {
					mContentManager.DestroyAll ();
				}
				foreach (string ss in armark2.assetIndex) {
					GameObject newLoadByARMThread = new GameObject ("newLoadByARMThread");
					newLoadByARMThread.AddComponent<LodByArm> ().LodARMSource (ss, armark2.SourceTableName);
				}
			}
			//audios
			if (armark2.HaveEnventAudios) {//audio
				AudioClip tempaudio;

				// Integer Random.Range excludes its upper bound, so with 4 clips the index is 0 to
				// 3; without random play the first clip is always used.
				if (armark2.IsRandomPlay) {
					tempaudio = armark2.Audios [UnityEngine.Random.Range (0, armark2.Audios.Length)];
				} else {
					tempaudio = armark2.Audios [0];
				}
				Debug.LogWarning (tempaudio.name);
				// Only the IsAudioEnvent case stores EnventObject and passes a callback, so
				// ActionStart reaches those objects when the audio callback fires.
				if (armark2.IsAudioEnvent) {
					TempEnventObjects = armark2.EnventObject;
					audioA.PlayWithCallback (tempaudio, armark2.IsAudioLoop, armark2.IsRandomPlay, SendEnventAction);
				} else {
					audioA.PlayWithCallback (tempaudio, armark2.IsAudioLoop, armark2.IsRandomPlay, null);
				}

			}
			if (armark2.HaveHtmlLink) {
				// The page address is tempAssetURL with htmlName appended.
				Application.OpenURL (publicvirable.tempAssetURL + armark2.htmlName);
			}

			if (armark2.HaveRotTransObj) {
			
				// tap_action settings are replaced only when a different object becomes the
				// target. The scale limits are copied only when down ≤ 1 ≤ up: 0.5 and 2 are
				// accepted, but 1.2 and 2 are ignored and the previous limits stay.
				if (publicvirable.actionobj != armark2.RotTransObj) {
					publicvirable.actionobj = armark2.RotTransObj;
					ta.EnableRotate = armark2.IsRotTransObjEnableRotate;
					ta.NewScaleValue = armark2.RotTransObjScalValue;
					ta.scalValue = armark2.RotTransObjScalValue;
					if (armark2.ScaleDownValue <= 1 && armark2.ScaleUpValue >= 1) {
						ta.ScaleDown = armark2.ScaleDownValue;
						ta.ScalUp = armark2.ScaleUpValue;
					}
				}
			
			}

			if (armark2.HaveMessageObj) {
				// Builds the message from text, the literal "1", link, show time and target
				// object, then queues it in PublicMessage.
				MessageObj MesObj = new MessageObj (armark2.MessageTxt.text, "1", armark2.MessageLink, armark2.MessageshowTime, armark2.MessageEnventActionObj);

				PM.InsertOneMessage (MesObj);

			}
		}

		if (objMarkerCanTouch) {
			ARMarkers armark = ActionObject.gameObject.GetComponent<ARMarkers> ();
			// The enlarged and the moved objects carry their own settings, so lastarmark and
			// lastactionmark restore them whatever was hit since.
			ARMarkers lastarmark = publicvirable.lastScalObj.GetComponent<ARMarkers> ();//上个动画对象的ARmarker脚本
			// Both lastScalObj and lastactionobj are dereferenced on every ARMarkers hit, even
			// when no scale or action object is configured, so both must already be set.
			ARMarkers lastactionmark = publicvirable.lastactionobj.GetComponent<ARMarkers> ();//上个动作对象的ARmarker脚本

			publicvirable.lastHitObj = ActionObject;


			// Flips Is2DOn, then stops or plays the sprite animation on each child's parent
			// through whichever sprite component it has. The flag is set inside the loop, so an
			// empty Ani2Ds leaves it unchanged.
			if (armark.HaveAni2D && armark.Is2DToggle) {
			
				if (armark.Is2DOn) { //如果上一次动作开启，则关闭动作  
					foreach (Transform child in armark.Ani2Ds) {
						if (child.parent.GetComponent<fl_sprite_json> ()) {
							child.parent.GetComponent<fl_sprite_json> ().stopAnimation ();
						}
						if (child.parent.GetComponent<fl_sprite_json_envent> ()) {
							child.parent.GetComponent<fl_sprite_json_envent> ().stopAnimation ();
						}
						armark.Is2DOn = false;
					}
				
				} else {
					foreach (Transform child in armark.Ani2Ds) {
						if (child.parent.GetComponent<fl_sprite_json> ()) {
							child.parent.GetComponent<fl_sprite_json> ().playAnimation ();
						}
						if (child.parent.GetComponent<fl_sprite_json_envent> ()) {
							child.parent.GetComponent<fl_sprite_json_envent> ().playAnimation ();
						}
						armark.Is2DOn = true;

					}
				}
			}


			// Two steps both run: first a toggle or restart of animation 0, then either a random
			// clip or the named clip when AniClipName is non-empty, which overrides the first
			// step.
			if (armark.HaveAni3D) {

				if (armark.Is3DToggle) {
					foreach (Transform child in armark.Ani3Ds) {
						AA.SwitchAnimation (child, 0);
					}
				} else {
					foreach (Transform child in armark.Ani3Ds) {
						AA.PlayAnimation (child, 0);

					}
				}

				if (armark.Is3DRandom) {
					foreach (Transform child in armark.Ani3Ds) {
						AA.RandomPlay (child);
					}
				} else if (armark.AniClipName.Length > 0) {
					foreach (Transform child in armark.Ani3Ds) {

						AA.PlayAniByname (child, armark.AniClipName);
					}
				}

			}



			// Toggle mode lets a second hit stop the clip; otherwise each hit plays it again.
			if (armark.HaveAudio) {
				if (armark.IsAudioToggle) {
					audioA.TogglePlay (armark.AudioC, armark.IsAudioLoop);
				} else {
					audioA.PlayAudio (armark.AudioC, armark.IsAudioLoop);
				}
			}

			// Each hit flips IsToggleOn; all ToggleObjs are hidden when it was on and shown when
			// it was off.
			if (armark.HaveToggle) { //如果开启Toggle选项
				if (armark.IsToggleOn) { 

					foreach (Transform child in armark.ToggleObjs) {
						child.gameObject.SetActive (false);
					}
					armark.IsToggleOn = false;
				
				} else {
					foreach (Transform child in armark.ToggleObjs) {
						child.gameObject.SetActive (true);
					}

					armark.IsToggleOn = true;
				}
			}

			if (armark.HaveScaleObj) {

				// ST1 and ST2 are Transforms used as rest and enlarged targets. Trace: hit A moves
				// A to ST2 and records it; hit B returns A to its own ST1 through lastarmark and
				// moves B to ST2; hit B again returns B to ST1 and clears isScaleOn.
				publicvirable.nowScalObj = armark.ScaleObj;
				//归位上一个变化位置的物体
				if (isScaleOn) {

					if (publicvirable.lastScalObj == publicvirable.nowScalObj) {
						iTween.ScaleTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "scale", armark.ST1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "position", armark.ST1, "easeType", "easeOutBack", "loopType", "none"));
						isScaleOn = false;
					} else {
						iTween.ScaleTo (publicvirable.lastScalObj.gameObject, iTween.Hash ("time", 1, "scale", lastarmark.ST1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.lastScalObj.gameObject, iTween.Hash ("time", 1, "position", lastarmark.ST1, "easeType", "easeOutBack", "loopType", "none"));

						iTween.ScaleTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "scale", armark.ST2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "position", armark.ST2, "easeType", "easeOutBack", "loopType", "none"));
						publicvirable.lastScalObj = publicvirable.nowScalObj;
					}
					
				} else {
					iTween.ScaleTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "scale", armark.ST2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
					iTween.MoveTo (publicvirable.nowScalObj.gameObject, iTween.Hash ("time", 1, "position", armark.ST2, "easeType", "easeOutBack", "loopType", "none"));
					isScaleOn = true;

					publicvirable.lastScalObj = armark.ScaleObj;
				}
			}

			if (armark.HaveActionObj) {
				// Same rest/enlarged cycle with AT1 and AT2. tap_action scale values are also set
				// to AT2's x scale so pinch scaling starts from the new size; deselecting the same
				// object sets actionobj to null but leaves lastactionobj.
				publicvirable.actionobj = armark.ActionObj;
				//归位上一个变化位置的物体
				if (isActionOn) {
					
					if (publicvirable.actionobj == publicvirable.lastactionobj) {
						iTween.ScaleTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "scale", armark.AT1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "position", armark.AT1, "easeType", "easeOutBack", "loopType", "none"));
						isActionOn = false;
						publicvirable.actionobj=null;
					} else {
						iTween.ScaleTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "scale", armark.AT2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "position", armark.AT2, "easeType", "easeOutBack", "loopType", "none"));

						ta.NewScaleValue = armark.AT2.localScale.x;
						ta.scalValue = armark.AT2.localScale.x;

						iTween.ScaleTo (publicvirable.lastactionobj.gameObject, iTween.Hash ("time", 1, "scale", lastactionmark.AT1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
						iTween.MoveTo (publicvirable.lastactionobj.gameObject, iTween.Hash ("time", 1, "position", lastactionmark.AT1, "easeType", "easeOutBack", "loopType", "none"));

						publicvirable.lastactionobj = publicvirable.actionobj;
					}

				} else {
					iTween.ScaleTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "scale", armark.AT2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
					iTween.MoveTo (publicvirable.actionobj.gameObject, iTween.Hash ("time", 1, "position", armark.AT2, "easeType", "easeOutBack", "loopType", "none"));
				
					ta.NewScaleValue = armark.AT2.localScale.x;
					ta.scalValue = armark.AT2.localScale.x;
				
					isActionOn = true;

					publicvirable.lastactionobj = publicvirable.actionobj;
				}
			}

			if (armark.HaveColorObj) {

				// Colour index advances and wraps: with 3 colours it goes 0→1→2→0, and the colour
				// applied is the new index. GetComponentsInChildren(true) also recolours inactive
				// children.
				int maxcolorNom = armark.col.Length;
				Renderer[] rendererComponents = armark.ColorObj.GetComponentsInChildren<Renderer> (true);

				if (armark.ColorIndex < maxcolorNom - 1) {

					foreach (Renderer component in rendererComponents) {
						component.material.color = armark.col [armark.ColorIndex + 1];
					}

					armark.ColorIndex++;
				} else {
					foreach (Renderer component in rendererComponents) {
						component.material.color = armark.col [0];
					}
					armark.ColorIndex = 0;
				}
		
			}

			if (armark.HaveTextureObj) {
				
				// Texture index wraps the same way as the colour index, on TextureObj's own
				// renderer only.
				int maxTextureNom = armark.textr.Length;


				if (armark.TextureIndex < maxTextureNom - 1) {
					armark.TextureObj.renderer.material.mainTexture = armark.textr [armark.TextureIndex + 1];
					armark.TextureIndex++;
				} else {
					armark.TextureObj.renderer.material.mainTexture = armark.textr [0];
					armark.TextureIndex = 0;
				}
			
			}

			// Opens wwwLink as given.
			if (armark.HaveLinkObj) {

				//显示网址
				

				Application.OpenURL (armark.wwwLink);

			}
		}
	}

}




/// <summary>
/// Plays the ARMarkers clip on this object at Start through the background audio player found in
/// Awake at path "Actions/AudioActionBG".
/// </summary>
public class OnARStart : MonoBehaviour
{

	audio_actionbg audiobg;
	// Use this for initialization
	void Awake ()
	{
		audiobg = GameObject.Find ("Actions/AudioActionBG").GetComponent<audio_actionbg> ();
	}
	
	void Start ()
	{
		if (transform.GetComponent<ARMarkers> ()) {
			ARMarkers armark = transform.GetComponent<ARMarkers> ();
			if (armark.HaveAudio) {

				audiobg.PlayAudio (armark.AudioC, armark.IsAudioLoop);
			}
		}
	}
	
}

/// <summary>
/// Start runs as a coroutine, so after DelayTime each ActionObject receives one ActionStart; this
/// happens once per component lifetime.
/// </summary>
public class StartDelayEnvent : MonoBehaviour
{

	
	public float DelayTime;
	public Transform[] ActionObject;

	void Awake ()
	{
	
	}
	
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (DelayTime);

		foreach (Transform obj in ActionObject) {
			obj.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
		}
	}
}




/// <summary>
/// Each frame while nothing is shown, Update tests whether the four corner points are in view and
/// cover enough screen, swaps RecPlane's material, and switches between the prompt objects.
/// StartPaint then captures the frame and resamples the quad into extractedTex, and RePaint returns
/// to the waiting state.
/// </summary>
public class ReTex : MonoBehaviour
{
	/// <summary>
	/// Needs four points ordered around the quad: AreaMatch walks them 0,1,2,3, and
	/// interpolateTargetSurfaceInWorldSpace treats 0→1 and 3→2 as opposite edges.
	/// </summary>
	public Transform[] cornerPoints;
	public GameObject RecPlane;
	public Material ActionMaterial;
	public Material isOK;
	public Material notOK;
	public int extractedTexHeight = 512;
	public int extractedTexWidth = 512;
	/// <summary>
	/// Share of screen area, in percent, that the projected quad must cover: 50 on a 1920×1080
	/// screen requires 1,036,800 px².
	/// </summary>
	public float AreaPercent = 50f;
	
	private Texture2D extractedTex;
	private bool ReadyToShow;
	private bool Showing;

	PhotoAction pa;
	public GameObject ActionObj;
	public GameObject[] PreShowObjs;
	public GameObject[] ReadyShowObjs;
	public GameObject[] PainMessageObjs;
	public GameObject ActionMessageObj;
	void Start ()
	{
		pa = (PhotoAction)FindObjectOfType (typeof(PhotoAction));
		ActionObj.SetActive (false);
		RecPlane.SetActive (true);
		RecPlane.transform.renderer.material = notOK;
		foreach (GameObject obj in PreShowObjs) {
			obj.SetActive (true);
		}
		foreach (GameObject obj in ReadyShowObjs) {
			obj.SetActive (false);
		}
	}

	public void RePaint ()
	{
		// Acts only after a capture and restores the same state Start sets up.
		if (Showing) {
			Showing = false;
			ReadyToShow = false;
			ActionObj.SetActive (false);
			RecPlane.SetActive (true);
			RecPlane.transform.renderer.material = notOK;
			foreach (GameObject obj in PreShowObjs) {
				obj.SetActive (true);
			}
			foreach (GameObject obj in ReadyShowObjs) {
				obj.SetActive (false);
			}
		}
	}

	public void StartPaint ()
	{
		// Requires a ready quad and no capture in progress; Showing is set before the coroutine
		// starts, so repeated calls start only one capture.
		if (!Showing && ReadyToShow) {
			Showing = true;

			foreach (GameObject obj in PreShowObjs) {
				obj.SetActive (false);
			}
			foreach (GameObject obj in ReadyShowObjs) {
				obj.SetActive (false);
			}
			StartCoroutine (take ());
		}
	}

	void Update ()
	{
		if (!Showing) {
			//test if cornerPoints are in camera view and if they are, test if the target card area is big enough
			if (CheckReadyToShow ()) {
				ReadyToShow = true;
				RecPlane.transform.renderer.material = isOK;
				foreach (GameObject obj in PreShowObjs) {
					obj.SetActive (false);
				}
				foreach (GameObject obj in ReadyShowObjs) {
					obj.SetActive (true);
					// When the height exceeds 512, capture starts automatically; later iterations
					// call StartPaint again, but Showing blocks them.
					if(extractedTexHeight >512){StartPaint ();}
				}
	
			} else {
				ReadyToShow = false;
				RecPlane.transform.renderer.material = notOK;
				foreach (GameObject obj in PreShowObjs) {
					obj.SetActive (true);
				}
				foreach (GameObject obj in ReadyShowObjs) {
					obj.SetActive (false);
				}
			}
		}
	}
	
	//if so, copy texure of target card, extract the player card
	IEnumerator take ()
	{
		
		// Hides the UI and RecPlane and waits for the end of the frame, so the pixels read back
		// hold only the camera image and scene.
		pa.HideUI (true);

		if (extractedTexHeight > 512) {
			yield return new WaitForSeconds (.5f);
		}
		RecPlane.SetActive (false);
		
		yield return new WaitForEndOfFrame ();
		// Create a texture the size of the screen, RGB24 format
		Texture2D photoTex = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);

		
		yield return new WaitForEndOfFrame ();

		// Read screen contents into the texture
		photoTex.ReadPixels (new Rect (0, 0, Screen.width * 1f, Screen.height * 1f), 0, 0);
		photoTex.Apply ();

		// The pixel array is row-major from the bottom row, index = y·Screen.width + x, so the
		// screen texture can be destroyed right after copying.
		Color32[] mycolor = photoTex.GetPixels32 (); 
		Destroy (photoTex);

		// Extract the player's card
		Color32[] colors = new Color32[extractedTexWidth * extractedTexHeight];
		// Each output pixel maps to u,v in 0..1 (x/(width−1), so for 512 pixels x=511 gives 1),
		// then onto the world quad, then to screen. Points off screen keep the default all-zero
		// colour.
		for (int y = 0; y < extractedTexHeight; y++) {
			for (int x = 0; x < extractedTexWidth; x++) {
				float u = x / (extractedTexWidth - 1f);
				float v = y / (extractedTexHeight - 1f);
				Vector3 pos = interpolateTargetSurfaceInWorldSpace (u, v);

				Vector3 screenpos = Camera.main.WorldToScreenPoint (pos);

				// y is truncated before multiplying: screen y 100.7 with width 1080 gives row
				// offset 108000.
				int lineY = (int)screenpos.y * Screen.width;

				if (screenpos.x > 0 && screenpos.x < Screen.width && screenpos.y > 0 && screenpos.y < Screen.height) {
					colors [y * extractedTexWidth + x] = mycolor [lineY + (int)screenpos.x];
				}
			}
		}
		// Set the texture of our plane material to the texture of the player's card
		if (extractedTex != null) Destroy (extractedTex);
		// Any previous extracted texture is destroyed before this one replaces it, so repeated
		// captures don't pile up textures.
		extractedTex = new Texture2D (extractedTexWidth, extractedTexHeight, TextureFormat.RGB24, false);
		extractedTex.filterMode = FilterMode.Bilinear;
		extractedTex.SetPixels32 (colors);
		extractedTex.Apply ();

		ActionObj.SetActive (true);
		// ActionMaterial is assigned directly, so every renderer sharing this material shows the
		// capture.
		ActionMaterial.mainTexture = extractedTex;

		pa.HideUI (false);
		// Showing stays true until RePaint, which keeps Update from testing or swapping materials
		// meanwhile.
		ReadyToShow = false;
		if(ActionMessageObj != null){
			ActionMessageObj.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
		}

	}
	
	/// <summary>
	/// Projects each corner to screen; a corner counts only when strictly inside the screen, and
	/// all four must count before the area test.
	/// </summary>
	bool CheckReadyToShow ()
	{
		int inView = 0;
		
		Vector2[] corners2D = new Vector2[4];
		
		for (int i = 0; i < 4; i++) {
			//check if in camera view
			
			Vector3 pos = Camera.main.WorldToScreenPoint (cornerPoints [i].position);
			
			corners2D [i] = new Vector2 (pos.x, pos.y);
			
			if (pos.x > 0 && pos.y > 0 && pos.x < Screen.width && pos.y < Screen.height)
				inView++;
		}
		
		//if the 4 anchor points are all in the camera view
		if (inView == 4) {
			//if the paper is big enough
			if (AreaMatch (corners2D))
				return true;
			else
				return false;
		} else {
			return false;
		}
	}
	
	bool AreaMatch (Vector2[] vt2)
	{
		
		float x1 = vt2 [0].x;
		float y1 = vt2 [0].y;
		float x2 = vt2 [1].x;
		float y2 = vt2 [1].y;
		float x3 = vt2 [2].x;
		float y3 = vt2 [2].y;
		float x4 = vt2 [3].x;
		float y4 = vt2 [3].y;
		
		// Shoelace formula over the corners in order; a 400×300 screen rectangle gives 120,000,
		// well under the 1,036,800 needed at 50% of 1920×1080.
		float area = Mathf.Abs ((x1 * y2 + x2 * y3 + x3 * y4 + x4 * y1 - x2 * y1 - x3 * y2 - x4 * y3 - x1 * y4) / 2);
        
		if (area < ((AreaPercent * (Screen.width * Screen.height) / 100f))) {
			return false;
		} else {
			return true;
		}
        
	}

	
	/// <summary>
	/// Bilinear blend: v moves along edges 0→1 and 3→2, and u moves between them. (0,0) gives
	/// corner 0, (0,1) corner 1, (1,1) corner 2 and (1,0) corner 3.
	/// </summary>
	Vector3 interpolateTargetSurfaceInWorldSpace (float u, float v)
	{
		Vector3 xDirPrim = cornerPoints [0].position + (cornerPoints [1].position - cornerPoints [0].position) * v;
		Vector3 xDirSecond = cornerPoints [3].position + (cornerPoints [2].position - cornerPoints [3].position) * v;
		return xDirPrim + (xDirSecond - xDirPrim) * u;
	}

}













/// <summary>
/// Rotates the icons about local z to follow orientation codes from the Gravity.gS event, starting
/// upright; unknown codes leave them unchanged.
/// </summary>
public class icoRotate : MonoBehaviour
{

	public GameObject[] ICOs;
	void OnEnable ()
	{
		Gravity.gS += new Gravity.GSet (MsetRotate);
	}


	void OnDisable ()
	{
		Gravity.gS -= new Gravity.GSet (MsetRotate);	
	}





	// Use this for initialization
	void Start ()
	{
		MsetRotate ("PT");
	}
	
	public void MsetRotate (string info)
	{
		print (info);
		switch (info) {
		case "LL":
			foreach (GameObject go in ICOs) {
				iTween.RotateTo (go, iTween.Hash ("time", 0.5, "z", -90, "easeType", iTween.EaseType.easeOutCubic, "loopType", "none", "islocal", true));
			}
			break;
		case "LR":
			foreach (GameObject go in ICOs) {
				iTween.RotateTo (go, iTween.Hash ("time", 0.5, "z", 90, "easeType", iTween.EaseType.easeOutCubic, "loopType", "none", "islocal", true));
			}
			break;
		case "PT":
			foreach (GameObject go in ICOs) {
				iTween.RotateTo (go, iTween.Hash ("time", 0.5, "z", 0, "easeType", iTween.EaseType.easeOutCubic, "loopType", "none", "islocal", true));
			}
			break;
		case "RP":
			foreach (GameObject go in ICOs) {
				iTween.RotateTo (go, iTween.Hash ("time", 0.5, "z", 180, "easeType", iTween.EaseType.easeOutCubic, "loopType", "none", "islocal", true));
			}
			break;
		}
	}
   
}





/// <summary>
/// Sends ActionStart to ActionObjects after DelayTime on start, on enable, or when either loader
/// reports an instance. instantOnece limits the instance trigger to its first event per component,
/// while ActionWhenInstantAgain fires on every event; with both set, the first event starts two
/// sends.
/// </summary>
public class ActionEventControl : MonoBehaviour
{
	public Transform[] ActionObjects;
	public float DelayTime;
	public bool ActionWhenStart;
	public bool ActionWhenInstant;
	public bool instantOnece;
	bool Isinstant;
	public bool ActionWhenInstantAgain;
	public bool ActionWhenEnabled;

	void Start ()
	{
		if (ActionWhenStart) {
			StartCoroutine (IEDoAction ());
		}
	}

	void OnEnable ()
	{
		DownloadAndInstance.instdone += OninstanceDone;
		LodIndexSource.instdone += OninstanceDone;
		if (ActionWhenEnabled) {
			StartCoroutine (IEDoAction ());
		}
	}
	void OnDisable ()
	{
		
		DownloadAndInstance.instdone -= OninstanceDone;
		LodIndexSource.instdone -= OninstanceDone;
	}	
	
	public void OninstanceDone (GameObject gm, publicvirable.CamMod mCamod)
	{
		if (ActionWhenInstant) {
			
			if (instantOnece) {
				if (!Isinstant) {
					StartCoroutine (IEDoAction ());
					Debug.LogWarning ("INSTANT Done");
					Isinstant = true;
				}
			} else {
				StartCoroutine (IEDoAction ());
				Debug.LogWarning ("INSTANT Done");
			}
		}
		if (ActionWhenInstantAgain) {
			StartCoroutine (IEDoAction ());
			Debug.LogWarning ("INSTANTAGAIN Done");
		}
		
	}
	
	IEnumerator IEDoAction ()
	{
		yield return new WaitForSeconds (DelayTime);
		foreach (Transform obj in ActionObjects) {
			obj.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	
}




/// <summary>
/// Turns each received message name into its configured action string and passes it to a PlayMaker
/// FSM event, to messageObjs as a message, and to objects found by name. An empty action string
/// sends nothing.
/// </summary>
public class EventActionRecieve : MonoBehaviour
{
	public PlayMakerFSM targetFSM;
	public Transform[] messageObjs;
	public string[] FindMessageObjname;
	public string[] FindMessageFunction;
	public string[] FindMessageParams;
	public string EnventAction;
	public string ShottapEvent;
	public string LongtapEvent;
	public string DoubletapEvent;
	public string DoublecountEvent;

	void Start ()
	{
		
	}

	void ActionStart ()
	{
		doaction (EnventAction);

	}
	void ShottapAction ()
	{
		doaction (ShottapEvent);
		
	}
	void LongtapAction ()
	{
		doaction (LongtapEvent);
		
	}
	void DoubletapAction ()
	{
		doaction (DoubletapEvent);
		
	}
	void DoublecountAction ()
	{
		doaction (DoublecountEvent);
		
	}
	void doaction (string action)
	{
		if (action.Length > 0) {
			if (targetFSM != null) {
				targetFSM.SendEvent (action);
			}
			if (messageObjs.Length > 0) {
				foreach (Transform child in messageObjs) {
					child.SendMessage (action, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (FindMessageObjname.Length > 0) {
				for (int i = 0; i < FindMessageObjname.Length; i++) {
					
					// FindMessageFunction and FindMessageParams are read by the same index, so
					// they must be at least as long as FindMessageObjname.
					GameObject.Find (FindMessageObjname [i]).SendMessage (FindMessageFunction [i], FindMessageParams [i], SendMessageOptions.DontRequireReceiver);
				}

			}
		}
	}
}

/// <summary>
/// While enabled, listens to mPublicActions.marenvent and forwards ActionStart to recieveActionObj
/// only when the event value equals maract.
/// </summary>
public class ARACTION_Marker : MonoBehaviour
{
	public publicvirable.ARACTIONS maract;
	public Transform[] recieveActionObj;

	void OnEnable ()
	{
		mPublicActions.marenvent += doAction;
	}

	void OnDisable ()
	{
		mPublicActions.marenvent -= doAction;
	
	}

	public void doAction (publicvirable.ARACTIONS act)
	{
		if (recieveActionObj.Length > 0) {
			if (act == maract) {
				foreach (Transform child in recieveActionObj) {
					
					child.SendMessage ("ActionStart", SendMessageOptions.DontRequireReceiver);
					
					
				}
				
				
			}
		}
	}

}
/// <summary>
/// On ActionStart, switches to the AR camera and/or restores the default camera info through the
/// scene's CameraSetAction, each behind its own flag.
/// </summary>
public class AR_CameraMarker : MonoBehaviour
{
	public bool ChangeToAR_Camera;
	public bool SetDefaltL_CameraInfo;
	
	CameraSetAction CamSetAct;

	void Awake ()
	{
		CamSetAct = (CameraSetAction)FindObjectOfType (typeof(CameraSetAction));
	}

	public void ActionStart ()
	{
		
		if (ChangeToAR_Camera) {
			CamSetAct.ChangeToARCamera ();
		}
		
		if (SetDefaltL_CameraInfo) {
			CamSetAct.SetDefaltL_CameraInfo ();
		}
		
	}

}
/// <summary>
/// Passes the configured _ActiveObjInfo to the scene's mPublicActions on each ActionStart.
/// </summary>
public class ActiveObjMarker : MonoBehaviour
{
	public _ActiveObjInfo activeobjs;
	private mPublicActions mPA;

	void Awake ()
	{
		mPA = (mPublicActions)FindObjectOfType (typeof(mPublicActions));
	}

	public void ActionStart ()
	{
		mPA.ActiveObjAction (activeobjs);
	}

}

/// <summary>
/// Starts a load on ActionStart: loading by index takes precedence over loading by arm, and index
/// mode loads only for the Cloud or Manual kinds.
/// </summary>
public class AssetBundleMarker : MonoBehaviour
{
	public bool loadBYIndex;
	public publicvirable.LodKind mlodkind;
	public string loadindex;
	public bool loadBYArm;
	public string armindex;
	public string armtablename;


	private mPublicActions mPA;

	void Awake ()
	{
		mPA = (mPublicActions)FindObjectOfType (typeof(mPublicActions));
	}

	public void ActionStart ()
	{
		if (loadBYIndex) {
			if (mlodkind == publicvirable.LodKind.Cloud) {

				mPA.ld.LodSource (loadindex);
				
			} else if (mlodkind == publicvirable.LodKind.Manual) {
				mPA.ld.LodSourceManual (loadindex);
			}
			
		} else if (loadBYArm) {
			mPA.ld.LodArm (armindex, armtablename);
		}
		
		
	}
}





/// <summary>
/// Turns this transform to face obj every frame.
/// </summary>
public class CameraLookMarker: MonoBehaviour
{

	public Transform obj;

	void Update ()
	{
		transform.LookAt (obj);
	}

}

/// <summary>
/// Every frame, copies obj's yaw and roll but not its pitch, and sits mheight above obj.
/// </summary>
public class CameraPosLookMarker : MonoBehaviour
{

	public float mheight;
	public Transform obj;

	void Update ()
	{
		transform.rotation = Quaternion.Euler(0,obj.eulerAngles.y,obj.eulerAngles.z);
		transform.position = new Vector3 (obj.position.x, obj.position.y+mheight, obj.position.z);
	}
	
}
