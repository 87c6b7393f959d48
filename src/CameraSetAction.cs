/*
 * Switches one AR camera transform between live AR tracking, a QR variant, an orbit-style L mode
 * under L_Camera_Target, a P mode under P_Camera, and panorama or reposition views drawn on a
 * textured sphere. Each mode method turns the tracking components and the RTSCam and gy_Camera
 * scripts on or off, reparents ARCamera, and copies a settings object into static fields on
 * publicvirable. Set_L_CameraInfo and Set_P_CameraInfo share the background logic: with HaveBG the
 * AR camera stops and cameraScale draws either the sphere texture or a flat colour. L transitions
 * tween for 0.8 s, and only the tween's completion callback re-enables RTSCam and
 * CanChangeL_camera. Awake must find mPublicActions before any mode method runs, because most of
 * them call through mPA.
 */
using UnityEngine;
using System.Collections;

public class CameraSetAction : MonoBehaviour {

	/// <summary>
	/// Filled in Awake; if the scene has no mPublicActions it stays null, and every method that
	/// calls ConM or UIA then throws.
	/// </summary>
	mPublicActions mPA;

	void Awake(){
		// Done in Awake so the reference exists before any Start runs, including this script's
		// own.
		mPA=GameObject.FindObjectOfType(typeof(mPublicActions)) as mPublicActions;
	}

	void Start () {
		
		// Only records the defaults as the current settings, so ResetL_Camera and other readers of
		// NowL_CameraInfo have a value before any mode change; nothing is applied to the scene
		// here.
		publicvirable.NowL_CameraInfo=defaltL_Camera;
		publicvirable.NowP_CameraInfo=defaltP_Camera;
	}
	/// <summary>
	/// Applies the default L settings without the tween, reparenting or tracking switches of
	/// ChangeToL_Camera; ChangeToARCamera uses it to restore defaults.
	/// </summary>
	public void SetDefaltL_CameraInfo(){
		Set_L_CameraInfo(defaltL_Camera);
	}

	public void ChangeToDefaltL_Camera(){

		ChangeToL_Camera(defaltL_Camera);
	}

	/// <summary>
	/// Applies the settings, turns off AR tracking and the P-mode scripts, parents ARCamera under
	/// L_Camera_Target, then tweens it into place. RTSCam is not enabled here: it and
	/// CanChangeL_camera come back only when the rotate tween finishes and calls setUPlocateCamera.
	/// </summary>
	public void ChangeToL_Camera(L_CameraInfo caminfo){
		publicvirable.CameraMod=publicvirable.CamMod.L_Camera;
		Set_L_CameraInfo(caminfo);

		// Clears any offset, rotation or scale that P mode put on cloudroot.
		resetcloudroot();

		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		FramMarkersEnable(false);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;
		//set viewass
		mPA.ConM.AssetUIEnable(true);
		cloudroot.GetComponent<P_CameraTap>().enabled=false;

		ARCamera.GetComponent<gy_Camera>().enabled=false;
		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

		publicvirable.CanChangeL_camera=false;

		// Reparenting keeps the world pose, so the tweens below start from wherever the camera was
		// and move in L_Camera_Target's local space.
		ARCamera.parent=L_Camera_Target;
		
		
		Vector3 rotetemp;
		// With CameraRote the rotation follows the stored device orientation. Otherwise the
		// settings' fixed orientation is used and also written back to DeviceOrientInfo, so later
		// readers see that value.
		if(caminfo.CameraRote){
			rotetemp=GetCameratote(publicvirable.DeviceOrientInfo);
		}else{
			rotetemp=GetCameratote(caminfo.StaticCameraRoteInfo);
			publicvirable.DeviceOrientInfo=caminfo.StaticCameraRoteInfo;
		}


		// Both tweens last 0.8 s, but only the rotate tween has oncomplete. iTween calls that
		// method by its string name on this gameObject, so the string must match setUPlocateCamera
		// exactly.
		iTween.MoveTo(ARCamera.gameObject, iTween.Hash("time",0.8,"position",caminfo.L_CameraLocalPos,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",true));

		iTween.RotateTo(ARCamera.gameObject,iTween.Hash("time",0.8,"rotation",rotetemp,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",true,
		                                                "oncomplete","setUPlocateCamera",
		                                                "oncompletetarget",gameObject));

	}


	/// <summary>
	/// Resets the L rig to the world origin, with L_Camera_Target at local (90,0,0), and places the
	/// camera 2 units back on local -Z without any tween or settings object. setUPlocateCamera is
	/// not called, so RTSCam stays off and CanChangeL_camera stays false.
	/// </summary>
	public void ReadyTolodManual(){
		L_Camera_Target.parent.position=new Vector3(0,0,0);

		L_Camera_Target.parent.eulerAngles=new Vector3(0,0,0);

		L_Camera_Target.localPosition=new Vector3(0,0,0);

		L_Camera_Target.localEulerAngles=new Vector3(90,0,0);

		ARCamera.GetComponent<RTSCam>().enabled=false;
		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;

		FramMarkersEnable(false);

		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

		publicvirable.CanChangeL_camera=false;
		
		ARCamera.parent=L_Camera_Target;
		
		
		// For Rotation.none this gives (0,0,0), except on an Android front camera, where it gives
		// (0,0,180).
		Vector3 rotetemp=GetCameratote(publicvirable.Rotation.none);

		ARCamera.localPosition=new Vector3(0,0,-2);
		
		ARCamera.localRotation=Quaternion.Euler(rotetemp);

	}

	/// <summary>
	/// The true argument includes inactive children, so markers on disabled objects are switched as
	/// well.
	/// </summary>
	void FramMarkersEnable(bool se){

		MarkerBehaviour[] Markers=FrameMarkers.GetComponentsInChildren<MarkerBehaviour>(true);


		DefaultTrackableEventHandler[] DefaultTrackables=FrameMarkers.GetComponentsInChildren<DefaultTrackableEventHandler>(true);

		foreach(var ma in Markers){
			ma.enabled=se;
		}

		foreach(var defau in DefaultTrackables){
			defau.enabled=se;
		}
	}

	/// <summary>
	/// Maps an orientation to a rotation about Z only. For example, Left gives 90 on the back
	/// camera and on an Android front camera, but 270 on other front cameras. Any value other than
	/// none, Left or Right falls to the last branch.
	/// </summary>
	public  Vector3	GetCameratote(publicvirable.Rotation rot ){

		Vector3 temres;
		
		if(publicvirable.IsBackCamera){
			
			if(rot==publicvirable.Rotation.none){
				
				
				temres=new Vector3(0,0,0);
				
			}else if(rot==publicvirable.Rotation.Left){
				
				temres=new Vector3(0,0,90);
				
			}else if(rot==publicvirable.Rotation.Right){
				
				temres=new Vector3(0,0,270);
				
			}else{
				
				temres=new Vector3(0,0,180);
			}
			
		}else{

			if(Application.platform==RuntimePlatform.Android){
				if(rot==publicvirable.Rotation.none){

					temres=new Vector3(0,0,180);

				}else if(rot==publicvirable.Rotation.Left){

					temres=new Vector3(0,0,90);

				}else if(rot==publicvirable.Rotation.Right){

					temres=new Vector3(0,0,270);

				}else{

					temres=new Vector3(0,0,0);
				}
			}else{
				if(rot==publicvirable.Rotation.none){
					
					
					temres=new Vector3(0,0,0);
					
				}else if(rot==publicvirable.Rotation.Left){
					
					temres=new Vector3(0,0,270);
					
				}else if(rot==publicvirable.Rotation.Right){
					
					temres=new Vector3(0,0,90);
					
				}else{
					
					temres=new Vector3(0,0,180);
				}
			}

		}
		return temres;
		
	}


	/// <summary>
	/// Completion target for the tweens in ChangeToL_Camera and ResetL_Camera. It must stay a
	/// method of this component, since iTween reaches it by name.
	/// </summary>
	void setUPlocateCamera(){
		ARCamera.GetComponent<RTSCam>().enabled=true;
		publicvirable.CanChangeL_camera=true;
	}


	/// <summary>
	/// The check compares against Lod_Camera, so applying Lod_Camera changes the scene but leaves
	/// NowL_CameraInfo on the previous settings. ResetL_Camera then returns to those previous
	/// settings.
	/// </summary>
	public void Set_L_CameraInfo(L_CameraInfo caminfo){
		if(caminfo!=Lod_Camera){

			publicvirable.NowL_CameraInfo=caminfo;
		
		}

		// Hides the marker that only Set_P_CameraInfo shows.
		_pos.gameObject.SetActive(false);



		// Moves the sphere back from gotoPanoView's (0,100,0) and hides it; the HaveBG branch may
		// show it again.
		panosphere.transform.position=new Vector3(0,0,0);
		panosphere.SetActive(false);


		// In background mode the AR camera stops rendering and tracking and cameraScale draws
		// instead, showing the sphere texture when bgtexture is set and bgcolor otherwise. LookCam
		// follows enableBGscale.
		if(caminfo.HaveBG){

			ARCamera.camera.enabled=false;

			cameraScale.enabled=true;
			if(ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=false;
			}
			if(caminfo.enableBGscale){
				cameraScale.GetComponent<LookCam>().enabled=true;
			}else{
				cameraScale.GetComponent<LookCam>().enabled=false;
			}

			if(caminfo.bgtexture!=null){
				panosphere.SetActive(true);
				panosphere.transform.renderer.material.mainTexture=caminfo.bgtexture;
				// Stored so that gotoReposView can skip reassigning the same texture.
				lastSphereTexture=caminfo.bgtexture;
			}else{
				cameraScale.backgroundColor=caminfo.bgcolor;
			}
		}
		else{

			// Without a background, the live AR camera view and QCARBehaviour are restored.
			panosphere.SetActive(false);


			ARCamera.camera.enabled=true;
			cameraScale.enabled=false;
			if(!ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=true;
			}
		}
		
		
		// Control flags, speeds and limits stay in publicvirable's static fields until another
		// mode method overwrites them.
		publicvirable.CanCameraComeOut=caminfo.CanCameraComeOut;
		publicvirable.CameraRote=caminfo.CameraRote;
		publicvirable.enableMove=caminfo.enableMove;
		publicvirable.enableRote=caminfo.enableRote;
		publicvirable.enableZoom=caminfo.enableZoom;
		
		publicvirable.movedirV=caminfo.movdirV;
		
		publicvirable.movedirH=caminfo.movdirH;
		
		publicvirable.rotXSpeedModifier=caminfo.rotXSpeedModifier;
		
		publicvirable.rotYSpeedModifier=caminfo.rotYSpeedModifier;
		
		publicvirable.zoomSpeedModifier=caminfo.zoomSpeedModifier;
		
		publicvirable.minRotX=caminfo.minRotX;
		
		publicvirable.maxRotX=caminfo.maxRotX;
		
		publicvirable.mindis=caminfo.mindis;
		publicvirable.maxdis=caminfo.maxdis;
		
		publicvirable.panSpeedModifier=caminfo.panSpeedModifier;
		publicvirable.panClamp=caminfo.panClamp;

		// Distance is taken from the default settings' L_CameraLocalPos.z whatever caminfo is, so
		// every L mode starts at the same distance.
		publicvirable.dist=defaltL_Camera.L_CameraLocalPos.z;
		
		// The rig has two levels: the parent holds the world position and rotation, and
		// L_Camera_Target holds a local offset and rotation. ARCamera hangs below L_Camera_Target.
		L_Camera_Target.parent.position=caminfo.L_CamerarootPos;
		
		L_Camera_Target.parent.eulerAngles=caminfo.L_CamerarootEuler;
		
		L_Camera_Target.localPosition=caminfo.L_CameraParentLocalPos;
		
		L_Camera_Target.localEulerAngles=caminfo.L_CameraParentLocalEuler;
	}

	/// <summary>
	/// Tweens the rig's world position and L_Camera_Target's local rotation back to NowL_CameraInfo
	/// over 0.8 s. The camera's own local pose and L_Camera_Target's local position are left as
	/// they are.
	/// </summary>
	public void ResetL_Camera(){


		

		iTween.MoveTo(L_Camera_Target.parent.gameObject,iTween.Hash("time",0.8,"position",publicvirable.NowL_CameraInfo.L_CamerarootPos,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",false));

		iTween.RotateTo(L_Camera_Target.gameObject,iTween.Hash("time",0.8,"rotation",publicvirable.NowL_CameraInfo.L_CameraParentLocalEuler,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",true,
		                                                "oncomplete","setUPlocateCamera",
		                                                "oncompletetarget",gameObject));
	}
	
	public void ChangeToDefaltP_Camera(){
		ChangeToP_Camera(defaltP_Camera);
	}

	public void Set_Defalt_P_CameraInfo(){

		Set_P_CameraInfo(defaltP_Camera);

	}

	public void Set_Defalt_P_PanoCameraInfo(){
		
		Set_P_CameraInfo(defaltP_Panocamera);
		
	}

	/// <summary>
	/// Moves ARCamera onto P_Camera, enables gy_Camera and P_CameraTap, and scales cloudroot
	/// uniformly by scalvalue. The scale is set last because Set_P_CameraInfo calls resetcloudroot,
	/// which would otherwise set the scale back to 1.
	/// </summary>
	public void ChangeToP_Camera(P_CameraInfo pcaminfo){
		publicvirable.CameraMod=publicvirable.CamMod.P_Camera;

		Set_P_CameraInfo(pcaminfo);


		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		FramMarkersEnable(false);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;


		ARCamera.GetComponent<RTSCam>().enabled=false;

		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

		// AssetUIEnable(false) runs unless scalvalue equals both scaleDown and scaleUp.
		if(pcaminfo.scalvalue!=pcaminfo.scaleDown||pcaminfo.scalvalue!=pcaminfo.scaleUp){
		//set viewass
		mPA.ConM.AssetUIEnable(false);
		}
		
		// The position is copied before parenting so the camera sits exactly on P_Camera; its
		// rotation is kept.
		ARCamera.position=P_Camera.position;
		
		ARCamera.parent=P_Camera;
		

		ARCamera.GetComponent<gy_Camera>().enabled=true;

		cloudroot.GetComponent<P_CameraTap>().enabled=true;
		// FirstTap runs 0.25 s later, after this frame's enabling and scaling.
		StartCoroutine(IEFirstTap());
		cloudroot.localScale=new Vector3(pcaminfo.scalvalue,pcaminfo.scalvalue,pcaminfo.scalvalue);

	}

	IEnumerator IEFirstTap(){

		yield return new WaitForSeconds(0.25f);

        cloudroot.GetComponent<P_CameraTap>().FirstTap();

	}


	/// <summary>
	/// Same as ChangeToP_Camera, except there is no AssetUIEnable call and no delayed FirstTap, and
	/// cloudroot rendering is enabled after scaling.
	/// </summary>
	public void ChangeToP_CameraPano(P_CameraInfo pcaminfo){
		publicvirable.CameraMod=publicvirable.CamMod.P_Camera;
		
		Set_P_CameraInfo(pcaminfo);
		
		
		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		FramMarkersEnable(false);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;
		
		
		ARCamera.GetComponent<RTSCam>().enabled=false;
		


		ARCamera.position=P_Camera.position;
		
		ARCamera.parent=P_Camera;
		
		
		ARCamera.GetComponent<gy_Camera>().enabled=true;
		
		cloudroot.GetComponent<P_CameraTap>().enabled=true;
		
		cloudroot.localScale=new Vector3(pcaminfo.scalvalue,pcaminfo.scalvalue,pcaminfo.scalvalue);


		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

		Debug.LogWarning("VISIBLE");
		
		

	}

	/// <summary>
	/// Unlike the L version, every settings object passed in, including the defaults, becomes
	/// NowP_CameraInfo.
	/// </summary>
	public void Set_P_CameraInfo(P_CameraInfo pcaminfo){



		publicvirable.NowP_CameraInfo=pcaminfo;
		panosphere.SetActive(false);
		panosphere.transform.position=new Vector3(0,0,0);
		// Runs before any caller scales cloudroot, so callers must set the scale afterwards.
		resetcloudroot();

		// The background choice mirrors Set_L_CameraInfo: the sphere shows bgtexture when it is
		// set, and cameraScale shows bgcolor otherwise.
		if(pcaminfo.HaveBG){
			
			ARCamera.camera.enabled=false;
			
			cameraScale.enabled=true;
			if(ARCamera.GetComponent<QCARBehaviour>().enabled){
				ARCamera.GetComponent<QCARBehaviour>().enabled=false;
			}
			if(pcaminfo.enableBGScale){
				cameraScale.GetComponent<LookCam>().enabled=true;
			}else{
				cameraScale.GetComponent<LookCam>().enabled=false;
			}

			if(pcaminfo.bgtexture!=null){

				panosphere.SetActive(true);
				panosphere.transform.renderer.material.mainTexture=pcaminfo.bgtexture;
				lastSphereTexture=pcaminfo.bgtexture;
			}else{
			cameraScale.backgroundColor=pcaminfo.bgcolor;
			}
		}
		else{
			panosphere.SetActive(false);
			ARCamera.camera.enabled=true;
			cameraScale.enabled=false;
			if(!ARCamera.GetComponent<QCARBehaviour>().enabled){
				ARCamera.GetComponent<QCARBehaviour>().enabled=true;
			}
		}


		P_Camera.parent.position=pcaminfo.P_CameraPos;
		
		
		// P mode shows _pos at the position and scale from the settings; Set_L_CameraInfo hides it
		// again.
		_pos.gameObject.SetActive(true);
		_pos.position=pcaminfo.posPosition;
		_pos.localScale=pcaminfo.posScale;
		
		publicvirable.PenableRotate=pcaminfo.PenableRotate;
		publicvirable.P_CameraPos=pcaminfo.P_CameraPos;
		publicvirable.posPosition=pcaminfo.posPosition;
		publicvirable.posScale=pcaminfo.posScale;

		publicvirable.newscalevalue=pcaminfo.newscalevalue;
		publicvirable.scalvalue=pcaminfo.scalvalue;
		
		publicvirable.scaleDown=pcaminfo.scaleDown;
		publicvirable.scaleUp=pcaminfo.scaleUp;
		
		publicvirable.panclamp=pcaminfo.panclamp;
		publicvirable.PpanSpeedModifier=pcaminfo.PpanSpeedModifier;
		publicvirable.PmovedirV=pcaminfo.PmovedirV;
		publicvirable.PmovedirH=pcaminfo.PmovedirH;

	}

	/// <summary>
	/// Returns to live tracking by enabling cloud recognition, frame markers and the image target,
	/// unparenting ARCamera and reapplying both default settings. Those defaults may have HaveBG,
	/// so the final lines force the sphere hidden, cameraScale off, and the AR camera and
	/// QCARBehaviour on. Moving those lines above the defaults would let the defaults override
	/// them.
	/// </summary>
	public void ChangeToARCamera(){

		publicvirable.CameraMod=publicvirable.CamMod.ARCamera;
		publicvirable.IsReadyScanQR=true;
		
		
		panosphere.SetActive(false);

		mPA.ConM.renderenable(mPA.ConM.cloudroot,false);

		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=true;
		FramMarkersEnable(true);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=true;


		
		if(!ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=true;
		}
		
		ARCamera.transform.parent=null;
		// P defaults are applied first and L defaults second, so Set_L_CameraInfo hides the _pos
		// that Set_P_CameraInfo showed.
		Set_Defalt_P_CameraInfo();
		SetDefaltL_CameraInfo();
		
		
		ARCamera.GetComponent<RTSCam>().enabled=false;
		ARCamera.GetComponent<gy_Camera>().enabled=false;
		
		resetcloudroot();
		cloudroot.GetComponent<P_CameraTap>().enabled=false;

		// When IsExtendTrack is set, ExtendedTracking is called with false and then true, so it
		// ends enabled.
		if(publicvirable.IsExtendTrack){

			mPA.UIA.ExtendedTracking(false);
			
			mPA.UIA.ExtendedTracking(true);
		}

		panosphere.SetActive(false);
		
		cameraScale.enabled=false;
		ARCamera.camera.enabled=true;
		ARCamera.GetComponent<QCARBehaviour>().enabled=true;
		cameraScale.GetComponent<LookCam>().enabled=false;
	}
	/// <summary>
	/// QR variant of ChangeToARCamera. It does not set IsReadyScanQR, reapply the defaults or stop
	/// cloudroot rendering, and it ends by enabling rendering of ConM.CloudTarget.
	/// </summary>
	public void ChangeToQRARCamera(){
		
		publicvirable.CameraMod=publicvirable.CamMod.QRARCamera;
		
		
		panosphere.SetActive(false);

		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=true;
		FramMarkersEnable(true);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=true;



		if(!ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=true;
		}

		ARCamera.transform.parent=null;
		
		
		ARCamera.GetComponent<RTSCam>().enabled=false;
		ARCamera.GetComponent<gy_Camera>().enabled=false;
		
		resetcloudroot();
		cloudroot.GetComponent<P_CameraTap>().enabled=false;

		if(publicvirable.IsExtendTrack){
			
			mPA.UIA.ExtendedTracking(false);
			
			mPA.UIA.ExtendedTracking(true);
		}

		panosphere.SetActive(false);
		
		cameraScale.enabled=false;
		ARCamera.camera.enabled=true;
		cameraScale.GetComponent<LookCam>().enabled=false;

		mPA.ConM.renderenable(mPA.ConM.CloudTarget,true);
	}
	/// <summary>
	/// Sets cloudroot's world position and rotation to zero and its local scale to 1.
	/// </summary>
	public void resetcloudroot(){

		cloudroot.position=new Vector3(0,0,0);
		
		cloudroot.rotation=Quaternion.Euler(new Vector3(0, 0, 0));

		cloudroot.localScale=new Vector3(1,1,1);

	}

	/// <summary>
	/// Puts the sphere at (0,100,0) with pv.panotexture and moves the camera rig there. With
	/// ifgycamera the camera rides P_Camera with gy_Camera. Otherwise it sits 0.1 units behind
	/// L_Camera_Target with RTSCam, rotation enabled, move and zoom disabled, and pitch limited to
	/// -90..90. CameraMod is not changed.
	/// </summary>
	public void gotoPanoView(_PanoView pv){
		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		FramMarkersEnable(false);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;
		mPA.ConM.AssetUIEnable(true);
		cloudroot.GetComponent<P_CameraTap>().enabled=false;
		
		ARCamera.GetComponent<gy_Camera>().enabled=false;
		
		
		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

		if(ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=false;

		}

		
		cameraScale.GetComponent<LookCam>().enabled=true;

		panosphere.transform.position=new Vector3(0,100,0);
		panosphere.transform.renderer.material.mainTexture=pv.panotexture;
		lastSphereTexture=pv.panotexture;

		if(pv.ifgycamera){
			
			// The P rig goes to the sphere's position before the camera copies P_Camera's
			// position.
			P_Camera.parent.position=new Vector3(0,100,0);
			ARCamera.position=P_Camera.position;
			
			ARCamera.parent=P_Camera;
			
			ARCamera.GetComponent<gy_Camera>().enabled=true;
			ARCamera.GetComponent<RTSCam>().enabled=false;

		}else{

		publicvirable.enableMove=false;
		
		publicvirable.enableRote=true;
		
		publicvirable.enableZoom=false;
		
		publicvirable.mindis=-0.1f;
		publicvirable.maxdis=-0.1f;
		
		publicvirable.minRotX=-90f;
		publicvirable.maxRotX=90f;

		L_Camera_Target.parent.position=new Vector3(0,100,0);
	
		ARCamera.parent=L_Camera_Target;

		ARCamera.transform.localPosition=new Vector3(0,0,-0.1f);
		
		// ARCamera.parent was just set to L_Camera_Target, so the first check always holds here.
		// The local rotation is zeroed only in ARCamera mode; in other modes the current view
		// direction is kept.
		if(ARCamera.parent!=P_Camera && publicvirable.CameraMod==publicvirable.CamMod.ARCamera){
			ARCamera.localRotation=Quaternion.Euler(new Vector3(0, 0, 0));
		}
		
		ARCamera.GetComponent<gy_Camera>().enabled=false;
		ARCamera.GetComponent<RTSCam>().enabled=true; 

		}

		ARCamera.camera.enabled=false;
		cameraScale.enabled=true;

		panosphere.SetActive(true);
		
	}


	/// <summary>
	/// With rep.bgtexture this works like gotoPanoView, but the sphere is at the origin and the rig
	/// goes to posit. Without it, tracking stays off, QCARBehaviour and the AR camera render, and
	/// the sphere is hidden. In both branches, a camera already under the matching rig gets a 0.8 s
	/// world-space tween to posit instead of a jump.
	/// </summary>
	public void gotoReposView(_ReposObj rep,Vector3 posit){
		_pos.gameObject.SetActive(false);

		if(rep.bgtexture!=null){


		CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		FramMarkersEnable(false);
		CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;
		mPA.ConM.AssetUIEnable(true);
		cloudroot.GetComponent<P_CameraTap>().enabled=false;
		
		ARCamera.GetComponent<gy_Camera>().enabled=false;
		
		
		mPA.ConM.renderenable(mPA.ConM.cloudroot,true);
		
		if(ARCamera.GetComponent<QCARBehaviour>().enabled){
			ARCamera.GetComponent<QCARBehaviour>().enabled=false;
			
		}
		
		
		cameraScale.GetComponent<LookCam>().enabled=true;
		
		panosphere.transform.position=new Vector3(0,0,0);

		// The texture is reassigned only when it differs from the last one put on the sphere.
		if(rep.bgtexture!=lastSphereTexture){
		panosphere.transform.renderer.material.mainTexture=rep.bgtexture;
			lastSphereTexture=rep.bgtexture;
		}
		
		if(rep.ifgycamera){
			
			if(ARCamera.parent==P_Camera){
				iTween.MoveTo(P_Camera.parent.gameObject,iTween.Hash("time",0.8,"position",posit,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",false));

			}else{

			P_Camera.parent.position=posit;
			ARCamera.position=P_Camera.position;
			
			ARCamera.parent=P_Camera;

			}
			ARCamera.GetComponent<gy_Camera>().enabled=true;
			ARCamera.GetComponent<RTSCam>().enabled=false;
			
		}else{
			
			publicvirable.enableMove=false;
			
			publicvirable.enableRote=true;
			
			publicvirable.enableZoom=false;
			
			publicvirable.mindis=-0.1f;
			publicvirable.maxdis=-0.1f;
			
			publicvirable.minRotX=-90f;
			publicvirable.maxRotX=90f;

			if(ARCamera.parent==L_Camera_Target){

				iTween.MoveTo(L_Camera_Target.parent.gameObject,iTween.Hash("time",0.8,"position",posit,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",false));

			}else{

			L_Camera_Target.parent.position=posit;

			ARCamera.parent=L_Camera_Target;
			// The rotation is reset only on a fresh reparent in ARCamera mode; a tween from an
			// existing L parent keeps the view direction.
			if(publicvirable.CameraMod==publicvirable.CamMod.ARCamera){
				ARCamera.localRotation=Quaternion.Euler(new Vector3(0, 0, 0));
			}
			}

			// Runs on both paths, so the 0.1 offset snaps immediately even while the rig tweens.
			ARCamera.transform.localPosition=new Vector3(0,0,-0.1f);

			ARCamera.GetComponent<gy_Camera>().enabled=false;
			ARCamera.GetComponent<RTSCam>().enabled=true;
		}
		ARCamera.camera.enabled=false;
		cameraScale.enabled=true;
		
		panosphere.SetActive(true);

		}else{

			//QR MOD
			
			CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
			FramMarkersEnable(false);
			CloudTarget.GetComponent<ImageTargetBehaviour>().enabled=false;
			mPA.ConM.AssetUIEnable(true);
			cloudroot.GetComponent<P_CameraTap>().enabled=false;
			
			ARCamera.GetComponent<gy_Camera>().enabled=false;
			
			
			mPA.ConM.renderenable(mPA.ConM.cloudroot,true);

			if(!ARCamera.GetComponent<QCARBehaviour>().enabled){
				ARCamera.GetComponent<QCARBehaviour>().enabled=true;
				
			}
		

			panosphere.SetActive(false);
			cameraScale.GetComponent<LookCam>().enabled=false;
			
			if(rep.ifgycamera){
				
				if(ARCamera.parent==P_Camera){
					iTween.MoveTo(P_Camera.parent.gameObject,iTween.Hash("time",0.8,"position",posit,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",false));
				
				}else{

				P_Camera.parent.position=posit;
				ARCamera.position=P_Camera.position;
				
				ARCamera.parent=P_Camera;
				
				}
				ARCamera.GetComponent<gy_Camera>().enabled=true;
				ARCamera.GetComponent<RTSCam>().enabled=false;
				
			}else{
				
				publicvirable.enableMove=false;
				
				publicvirable.enableRote=true;
				
				publicvirable.enableZoom=false;
				
				publicvirable.mindis=-0.1f;
				publicvirable.maxdis=-0.1f;
				
				publicvirable.minRotX=-90f;
				publicvirable.maxRotX=90f;


				if(ARCamera.parent==L_Camera_Target){
					iTween.MoveTo(L_Camera_Target.parent.gameObject,iTween.Hash("time",0.8,"position",posit,"easeType",iTween.EaseType.easeInOutQuad,"loopType","none","islocal",false));
				
				}else{

				L_Camera_Target.parent.position=posit;
				
				ARCamera.parent=L_Camera_Target;
				if(publicvirable.CameraMod==publicvirable.CamMod.ARCamera){
					ARCamera.localRotation=Quaternion.Euler(new Vector3(0, 0, 0));
				}
				}
				ARCamera.transform.localPosition=new Vector3(0,0,-0.1f);
				
				ARCamera.GetComponent<gy_Camera>().enabled=false;
				ARCamera.GetComponent<RTSCam>().enabled=true;
			}
			ARCamera.camera.enabled=true;
			cameraScale.enabled=false;

		}
		
	}


	/// <summary>
	/// Hides only the flagged objects; unflagged ones keep their current state, and SHOWAPPUI
	/// reactivates all six.
	/// </summary>
	public void HIDEAPPUI(_CustumUIHideInfo cusuiinfo){
		if (cusuiinfo.hideCamera) {
			cusuihidobj.hideCamera.SetActive(false);
		}
		
		if (cusuiinfo.hideMenu) {
			cusuihidobj.hideMenu.SetActive(false);
		}
		
		if (cusuiinfo.hideMessage) {
			cusuihidobj.hideMessage.SetActive(false);
		}
		if (cusuiinfo.hideARcamBT) {
			cusuihidobj.hideARcamBT.SetActive(false);
		}

		if (cusuiinfo.hideLcamBT) {
			cusuihidobj.hideLcamBT.SetActive(false);
		}
		if (cusuiinfo.hidePcamBT) {
			cusuihidobj.hidePcamBT.SetActive(false);
		}
		
		
	}

	public void SHOWAPPUI(){
		
		cusuihidobj.hideCamera.SetActive(true);
		
		cusuihidobj.hideMenu.SetActive(true);
		
		cusuihidobj.hideMessage.SetActive(true);

		cusuihidobj.hideARcamBT.SetActive(true);
		
		cusuihidobj.hideLcamBT.SetActive(true);

		cusuihidobj.hidePcamBT.SetActive(true);
		
	}

	/// <summary>
	/// The mode methods use these fields without null checks, so all of them must be set before any
	/// mode method runs.
	/// </summary>
	public Transform ARCamera;

	public Transform L_Camera_Target;

	public GameObject CloudReco;

	public GameObject CloudTarget;

	public Transform FrameMarkers;

	public Transform P_Camera;

	public Transform _pos;

	public Transform cloudroot;

	/// <summary>
	/// Shared by the background and panorama modes; its position switches between the origin and
	/// (0,100,0).
	/// </summary>
	public GameObject panosphere;

	public Camera cameraScale;

	public _CustumUIHideObjs cusuihidobj;

	public L_CameraInfo defaltL_Camera;
	
	/// <summary>
	/// Applied like any L settings, but never recorded as NowL_CameraInfo (see Set_L_CameraInfo).
	/// </summary>
	public L_CameraInfo Lod_Camera;
	

	public P_CameraInfo defaltP_Camera;

	public P_CameraInfo defaltP_Panocamera;

	/// <summary>
	/// Last texture put on the sphere; only gotoReposView reads it, to skip redundant assignments.
	/// </summary>
	private Texture2D lastSphereTexture;
}
