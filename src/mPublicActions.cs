/*
 * Collects handlers for scene actions: downloading text and textures into labels and renderers,
 * switching objects on and off, destroying them after a delay, event-driven audio, opening links,
 * fetching messages, and mapping DOARACTIONS values onto UIAction and ContentManager calls.
 * ARACTIONS values are broadcast to any listener through the static marenvent event. Texture
 * downloads run on a new GameObject that carries DownloadURLTexture, and they report back through
 * a static event that this component subscribes to only while enabled. The serializable classes
 * below carry the inspector-set parameters that these handlers read.
 */
using UnityEngine;
using System.Collections;

public class mPublicActions : MonoBehaviour {
	
	public PhotoAction pa;
	public ShareAction sa;
	public QuitControl QCtrl;
	public CameraSetAction CamSet;
	public PublicMessage PM;
	public UIAction UIA;
	public ContentManager ConM;
	public Lod ld;
	public tap_action ta;
	public audio_actionbg audioAB;
	public audio_action audioA;
	public animation_action AA; 
	
	public ARDBManager ardb;
	public versionContorl VC;
	public CloudRecoEventHandler CREH;
	public CloudRecoBehaviour CRB;
	public UniWebAction uwa;
	public VuforiaScanner VufS;
	
	public UIFont uif;
	
	public  delegate void ARACTIONdelegate(publicvirable.ARACTIONS maction);
	
	
	/// <summary>
	/// Static, so all instances share one subscription list; setARACTION raises it only when at
	/// least one handler is attached.
	/// </summary>
	public static event ARACTIONdelegate marenvent;
			
	void OnEnable()
	{		
	// The event is static, so every enabled instance receives every completed download, including
	// ones started by another instance; unsubscribing on disable stops calls into a disabled or
	// destroyed component.
	DownloadURLTexture.URLTexDownloadDone+=OnDownloadTextureDone;
	}	
	
	void OnDisable()
	{	
	DownloadURLTexture.URLTexDownloadDone-=OnDownloadTextureDone;
	}
		
	
	 public void setARACTION(publicvirable.ARACTIONS maction)
	{
		if(marenvent!=null)
		{
		marenvent(maction);		
		}
	}
	
	  public void URLTextAction(_URLTextInfo urltext)
	{
		
		// Starts one request per URL; the requests run in parallel and finish in any order, and
		// each writes only to the label with its own index.
		for(int i=0;i<urltext.TextURLs.Length;i++)
		{
			StartCoroutine(IEgetURLtext(urltext,i));
		}
	}
	
	IEnumerator IEgetURLtext(_URLTextInfo urltext,int i)
	{		
		WWW gettext = new WWW(urltext.TextURLs[i]);
		yield return gettext;
		 // A failed request leaves that label's font and text unchanged.
		 if (gettext.error == null)
			{	
		urltext.lables[i].font=uif;				
		urltext.lables[i].text = gettext.text;
			}
	}
	
		  public void DownloadTexture(_URLTextureInfo urltexture)
	{		
		var go= new GameObject("URLTexturDownload");
		// The result of the download comes back through URLTexDownloadDone to
		// OnDownloadTextureDone, not from this call.
		go.AddComponent<DownloadURLTexture>().Download(urltexture);
	}
	
	private void OnDownloadTextureDone(_URLTextureInfo urltexture,Texture2D tex)
	{		
		// ObjTexture chooses the target: true sets the main material texture of each listed
		// Transform's renderer, and false sets each listed UITexture.
		if(urltexture.ObjTexture)
		{
			foreach(Transform t in urltexture.URLTextureObjs)
		{
			t.renderer.material.mainTexture = tex;
		}
		
		}else{
			foreach(UITexture ut in urltexture.URLUItextures)
			{
				ut.mainTexture = tex;	
			}
			
		}
	}
	
	 public void ActiveObjAction(_ActiveObjInfo activeobj )
	{		
		if(activeobj.ActiveObjs.Length>0)
		{
		foreach(GameObject go in activeobj.ActiveObjs)
		{
			go.SetActive(true);
		}		
		}
		
		// Deactivation runs after activation, so an object listed in both arrays ends up inactive.
		if(activeobj.DeActiveObjs.Length>0)
		{
				foreach(GameObject go in activeobj.DeActiveObjs)
		{
			go.SetActive(false);
		}
		}
		
	}
	
	 public void EnventAudioAction(_EventAudioInfo audioinfo )
	 {
		
		audioAB.PlayWithCallback(audioinfo);
	 }
	
	public void HTMLlinkAction(string url,bool openbyuniweb,bool ifscale)
	{
		// Links open either in the in-app UniWebAction view or, when openbyuniweb is false,
		// through the system's URL handler.
		if(openbyuniweb)
		{
			Rect fixsize = new Rect(0,0,0,0);
			uwa.OpenURL(false,fixsize,true,url,delegate {},true,false,ifscale);
		}
		else
		{
						Application.OpenURL(url);
		}
	}
	
	  public void WaitAndDestroyAction(GameObject[] destroyobj,float waittime)
	{
		StartCoroutine(IEWaitAndDestroyAction(destroyobj,waittime));
	}
	IEnumerator IEWaitAndDestroyAction(GameObject[] destroyobj,float waittime)
	{
			// All objects in the array are destroyed together once waittime seconds have passed.
			yield return new WaitForSeconds (waittime);
		
		foreach(GameObject child in destroyobj)
		{
			Destroy(child);
		}
	}
	
	 public void GetMEssageAction(string index)
	{
		PM.RecieveOneMessageByIndex(index);
	}
	
	  public void DOARACTION_Action (publicvirable.DOARACTIONS mdoaract){
		
		// Each of the 20 DOARACTIONS values has its own case, so default is reached only by a
		// value outside the named members.
		switch (mdoaract){
		case publicvirable.DOARACTIONS.mCancelPhoto:
			UIA.CancelPhoto();
			break;
		case publicvirable.DOARACTIONS.mHelpComeout:
			UIA.helpComeout();
			break;
		case publicvirable.DOARACTIONS.mHelpGobakc:
			UIA.helpGoBack();
			break;
			
		case publicvirable.DOARACTIONS.mRenderDisabled:
			// Rendering is switched on or off under ContentManager's cloudroot transform rather
			// than through UIAction.
			ConM.renderenable(ConM.cloudroot.transform, false);
			break;
		case publicvirable.DOARACTIONS.mRenderEnabled:
			ConM.renderenable(ConM.cloudroot.transform, true);
			break;
		case publicvirable.DOARACTIONS.mResetCamera:
			UIA.ReSetCameraaAgain();
			break;
		case publicvirable.DOARACTIONS.mShareImage:
			UIA.Shareimage();
			break;
		case publicvirable.DOARACTIONS.mShareLink:
			UIA.Sharelink();
			break;
		case publicvirable.DOARACTIONS.mSwitchAR_Camera:
			UIA.SwithAR_Camera();
			break;
		case publicvirable.DOARACTIONS.mSwitchL_Camera:
			UIA.SwitchL_Camera();
			break;
		case publicvirable.DOARACTIONS.mSwitchP_Camera:
			UIA.SwitchP_Camera();
			break;
		case publicvirable.DOARACTIONS.mTakePhoto:
			UIA.TakePhoto();
			break;
			
		case publicvirable.DOARACTIONS.mTapTofocuce:
			UIA.TapTofocuce();
			break;
			
		case publicvirable.DOARACTIONS.mSwitchCamera:
			UIA.SwitchCamera();
			break;
		case publicvirable.DOARACTIONS.mSwitchAutoFoucus:
			UIA.SwitchAutoFoucus();
			break;
		case publicvirable.DOARACTIONS.mTurnOnFlash:
			UIA.TurnOnFlash();
			break;
		case publicvirable.DOARACTIONS.mTurnOffFlash:
			UIA.TurnOffFlash();
			break;
		case publicvirable.DOARACTIONS.mSwitchExtendTrack:
			UIA.SwitchExtendTrack();
			break;
		case publicvirable.DOARACTIONS.mTurnOnExtendTrack:
			UIA.TurnOnExtendTrack();
			break;
		case publicvirable.DOARACTIONS.mTurnOffExtendTrack:
			UIA.TurnOffExtendTrack();
			break;
		default :
			break;
		}
	}
	
	 
}

/// <summary>
/// Per-scene settings for the L_Camera mode; many field names match publicvirable statics, but
/// several defaults differ, for example minRotX is 10 here against -10 there, and mindis is -2.1
/// against -1.8.
/// </summary>
[System.Serializable]
public class L_CameraInfo
{	
	public bool HaveBG;
	public Color bgcolor;
	public Texture2D bgtexture;
	public bool enableBGscale;
	public Vector3 L_CamerarootPos;
	public publicvirable.Rotation StaticCameraRoteInfo;
	public Vector3 L_CamerarootEuler;
	public Vector3 L_CameraParentLocalEuler = new Vector3(25,0,0);
	public Vector3 L_CameraParentLocalPos;
	public Vector3 L_CameraLocalPos = new Vector3(0,0,-1.5f);
	public bool CanCameraComeOut = true;
	public bool CameraRote = true;
	public bool enableZoom = true;
	public bool enableRote = true;
	public bool enableMove= true;
	
	public Vector3 movdirV = new Vector3(0,1,0);
	public Vector3 movdirH = new Vector3(1,0,0);
	
	public float rotXSpeedModifier = 0.25f;
	public float rotYSpeedModifier = 0.25f;
	public float zoomSpeedModifier = 1.0f;
	public float minRotX = 10.0f;
	public float maxRotX = 90;
	public float mindis = -2.1f;
	public float maxdis = -0.4f;
	public float panSpeedModifier = 0.02f; 
	public float panClamp = 2.0f;
}




/// <summary>
/// Settings for the P_Camera mode; the fields from posPosition onward share names and defaults with
/// publicvirable statics, except PpanSpeedModifier, which is 0.04 here and 0.1 there.
/// </summary>
[System.Serializable]
public class P_CameraInfo
{
	
	public bool HaveBG;
	public Color bgcolor;
	public Texture2D bgtexture;
	public bool enableBGScale;
	public Vector3 P_CameraPos;
	public bool PenableRotate = true;
	public Vector3 posPosition = new Vector3(0,0.27f,0);
	public Vector3 posScale = new Vector3(3,3,3);
	public float newscalevalue = 1.0f;
	public float scalvalue = 1.0f;
	public float scaleDown = 0.4f;
	public float scaleUp = 3.4f;
	public float  panclamp = 50;
	public float PpanSpeedModifier = 0.04f;
	public Vector3 PmovedirV = Vector3.forward;
	public Vector3 PmovedirH = Vector3.right;
	
}



[System.Serializable]
public class _CustumUIHideInfo
{
	public bool hideMessage ;
	public bool hideMenu ;
	public bool hideCamera ;
	public bool hideARcamBT ;
	public bool hideLcamBT ;
	public bool hidePcamBT;
}


/// <summary>
/// Pairs field by field with _CustumUIHideInfo: each flag there has a GameObject of the same name
/// here.
/// </summary>
[System.Serializable]
public class _CustumUIHideObjs
{
	public GameObject hideMessage ;
	public GameObject hideMenu ;
	public GameObject hideCamera ;
	public GameObject hideARcamBT ;
	public GameObject hideLcamBT ;
	public GameObject hidePcamBT;
}


[System.Serializable]
public class _CameraBGinfo
{
	public bool HaveBGColor;
	public Color bgcolor;
	public bool HavePanoSphere;
	public Texture2D panospheretex;
	public bool HavePanoFlat;
	public Texture2D panoflatGroundtex;
	public float groundtiling ;
	public Texture2D panoflatSkytex;				
}


/// <summary>
/// lables and TextURLs are parallel arrays: URLTextAction writes the text from TextURLs[i] into
/// lables[i], so lables needs at least as many entries as TextURLs.
/// </summary>
[System.Serializable]
public class _URLTextInfo
{
	public UILabel[] lables;
	public string[] TextURLs;
}

[System.Serializable]
public class _URLTextureInfo
{
	public bool ObjTexture;
	public Transform[] URLTextureObjs;
	public UITexture[] URLUItextures;
	public string url;
	public bool haveLoading;
	public Vector3 loadT = new Vector3(0,0,0);
		public Vector3 loadR = new Vector3(0,0,0);
			public Vector3 loadS = new Vector3(1,1,1);
	
	public int size;

	public bool loadonce = true;
	
	public int URLtextureAnisoLevel;
}

[System.Serializable]
public class _ActiveObjInfo
{
	public GameObject[] ActiveObjs;
	public GameObject[] DeActiveObjs;
	
}

/// <summary>
/// PlayWithCallback reads Audios[0] or a random entry, so Audios must hold at least one clip; the
/// callback goes to EnventObject.
/// </summary>
[System.Serializable]
public class _EventAudioInfo
{
	public bool IsAudioLoop;
	public bool IsRandomPlay;
	public AudioClip[] Audios;
	public Transform EnventObject;
}

[System.Serializable]
public class _PanoView
{
	public bool ifgycamera;
	public Texture2D panotexture;
}

[System.Serializable]
public class _ReposObj
{
	
	public bool ifgycamera;
	public float cameraheight ;
	public Vector3 staticPosition;
	public Texture2D bgtexture;
}
