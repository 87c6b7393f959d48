/*
 * Holds program-wide state as static fields: enums for actions, load source, orientation and
 * camera modes, plus mutable values for downloads, targets, photo and flash status, animation and
 * scaling targets, music volume and camera tuning. Any component can read or overwrite these
 * values at any time, so each one holds whatever the last writer left. The L_Camera and P_Camera
 * groups hold the active tuning values, alongside the NowL_CameraInfo and NowP_CameraInfo
 * references to the matching serializable types.
 */
using UnityEngine;
using System.Collections.Generic;

public class publicvirable {
	
	 /// <summary>
	 /// Values broadcast through mPublicActions.setARACTION to marenvent listeners.
	 /// </summary>
	 public enum ARACTIONS {
	mIcoComeout  ,
	mIcoGoback    ,
    mHelpComeout  ,
    mHelpGobakc   ,
    mTakePhoto    ,
    mShareLink    ,
    mShareImage    ,
	mCancelPhoto   ,
    mCameraComeout ,
    mCameraGoback  ,
	mSwitchL_Camera    ,
	mSwitchP_Camera      ,
	mSwitchAR_Camera    ,
	mResetCamera        ,
	mTurnFrontCamera       ,
	mTurnBackCamera,
	mTurnOnFlash ,
	mTurnOffFlash ,
	mTurnOnExtendTrack ,
	mTurnOFFExtendTrack ,
	mTapTofocuce ,
	mTurnOnAutoFoucus ,
	mTurnOffAutoFoucus ,
	mDeviceTurnLeft,
	mDeviceTurnRight,
	mDeviceTurnHalf,
	mDeviceTurnPortraint,
	mFindCloudTarget,
	mRenderEnabled,
	mRenderDisabled,
	mFrameMarkerFound,
	mFrameMarkerMiss
	}
	
	/// <summary>
	/// Values dispatched by mPublicActions.DOARACTION_Action. Names shared with ARACTIONS sit at
	/// different ordinal positions; for example, mHelpComeout is 2 there and 0 here, so a cast
	/// between the two enums does not keep the name.
	/// </summary>
	public enum DOARACTIONS
	{		
		mHelpComeout  ,
		mHelpGobakc   ,
    	mTakePhoto    ,
  		mShareLink    ,
    	mShareImage    ,
		mCancelPhoto   ,
		mSwitchL_Camera    ,
		mSwitchP_Camera      ,
		mSwitchAR_Camera    ,
		mResetCamera    ,   
		mSwitchCamera,
		mTurnOnFlash ,
		mTurnOffFlash ,
		mSwitchExtendTrack ,
		mTurnOnExtendTrack ,
		mTurnOffExtendTrack ,
		mTapTofocuce ,
		mSwitchAutoFoucus ,
		mRenderEnabled,
		mRenderDisabled,
	}
	
	
	
	
	
	public enum LodKind
	{
		Cloud,
		Manual,
		QrcodeL,
		QrcodeP
		
	}
	
	/// <summary>
	/// none is the starting value of DeviceOrientInfo and ICOOrientInfo.
	/// </summary>
	public enum  Rotation
	{
		Left,
		Right,
		HalfCircle,
		none
	}
	
	public  enum CamMod
	{
		ARCamera,
		QRARCamera,
		L_Camera,
		P_Camera,
		P_CameraPano,
		P_MCamera
	}
	
	
	
	
	public static  string  DownloadURL;	
	
	
	
	public static string publicURL = string.Empty;
	
	public static string appname = string.Empty;
	
	public static string PlatformKind;
	
	public static LodKind SourceLoadKind;
	
	public static bool LoadAssetOnline;
	
	public static bool IsIPAD = false;
	
	public static bool isMaker = false;
	
	public static string linkindex = string.Empty;
	
	public static string linkindexTableName = string.Empty;

	public static string tempmovpath = string.Empty;
	
	public static string tempAssetURL = string.Empty;
	
	public static string tempAssetVersion = string.Empty;
	
	public static string temAssetPath = string.Empty;
	
	public static string nowversion = "1.2"; 
	public static string DeviceId = "test"; 
	public static int OpenCount = 1;
	public static int RandomRatePer = 50;
	

	public static float ReciveMessageTime=100;
	
	public static bool IsInternet = true;
	
	public static bool IsLoaded = false;
	
	public static Transform actionobj;
	public static Transform lastactionobj;
	
	public static Rotation DeviceOrientInfo=Rotation.none;
	public static Rotation ICOOrientInfo = Rotation.none;
	
	/// <summary>
	/// Both lists are created with the class and are not replaced here, so callers add to and read
	/// from the same lists.
	/// </summary>
	public static List<MessageObj> _MessageList = new List<MessageObj>();
	
	public static List<AssetBundle> AllAssets = new List<AssetBundle>();
	
	public static bool IsActionObjClear = true;
	
	public static bool IsReadyScanQR = false;
	
	/// <summary>
	/// nowTargetName and lastTargetName start with different values, so they do not compare equal
	/// before either one is assigned.
	/// </summary>
	public static string nowTargetName = "a";
	public static string lastTargetName = "x";
	
	public static bool ActionIsStart = false;

	
	public static bool IsTakingPhoto = false;
	public static bool IsBackCamera = true;
	public static bool IsAutoFoucus = false;
	public static bool IsFlashOn = false;
	public static bool IsExtendTrack = true;
	
	public static Transform LastAniamtionObj;
	public static Transform NowAnimationObj;
	public static  string NowAniName;
	public static string LastAniName;
	
	//*****MUSIC VOl************//			
	public static float MusicVol ;
	
	public static Transform nowScalObj;
	public static Transform lastScalObj;
	public static Transform lastHitObj;
	
	//*******L_Camera**********//
	public static CamMod  CameraMod = CamMod.ARCamera;
	public static  bool CanChangeL_camera = true;
	/// <summary>
	/// dist starts at -1.5, which lies between mindis -1.8 and maxdis -0.8 below.
	/// </summary>
	public static  float dist = -1.5f;
	
	public static bool CanCameraComeOut = true;
	
	public static bool CameraRote = true;
	
	public static bool  enableZoom = true;
	public static bool  enableRote = true;
	public static bool  enableMove= true;
	
	public static Vector3 movedirV = Vector3.forward;
	public static Vector3 movedirH = Vector3.right;
	
	public static float rotXSpeedModifier = 0.12f;
	public static float rotYSpeedModifier = 0.12f;
	public static float zoomSpeedModifier = 1.5f;
	public static float minRotX  = -10.0f;
	public static float maxRotX  = 86;
	public static float mindis = -1.8f;
	public static float maxdis = -0.8f;
	
	public static float panSpeedModifier = 0.02f; 
	
	public static float panClamp = 15.0f;
	
	//****************P_camera*****************//
	public static bool  PenableRotate = true;
	
	public static Vector3  P_CameraPos = new Vector3(0,2,0);
	
	//******L_Camera******BG*********//
	
	public static L_CameraInfo NowL_CameraInfo;
	
	//******P_Camera******BG*********//
	public static P_CameraInfo NowP_CameraInfo;
	
	public static Vector3 posPosition = new Vector3(0,0.27f,0);
	
	public static Vector3 posScale = new Vector3(3,3,3);
	
	public static float newscalevalue = 1.0f;
	
	/// <summary>
	/// scalvalue and newscalevalue both start at 1.0, inside the range from scaleDown 0.4 to
	/// scaleUp 3.4.
	/// </summary>
	public static float scalvalue = 1.0f;
	
	public static float scaleDown = 0.4f;
	
	public static float scaleUp = 3.4f;
	public static float  panclamp = 50;
	public static float PpanSpeedModifier = 0.1f;
	public static Vector3 PmovedirV = Vector3.forward;
	public static Vector3 PmovedirH = Vector3.right;	
}
