/*
 * Drives the on-screen controls of an AR camera view. It slides the icon menu and camera-mode
 * buttons with iTween, shows and hides the help map, photo panel and M panel, and changes camera
 * direction, flash, focus and extended tracking. Most public handlers first report their action
 * through mPA.setARACTION, then animate UI objects or call helpers reached through mPA (pa for
 * photos, sa for sharing, audioA for sound, CamSet for camera modes). Hiding panels are
 * deactivated only in iTween oncomplete callbacks, so a bool flag flips at once while its object
 * stays active until the tween ends. Camera mode, flash, focus and tracking state live in static
 * publicvirable fields that other scripts share.
 */
using UnityEngine;
using System.Collections;

public class UIAction : MonoBehaviour {
	
	public GameObject Helpmap;
	
	/// <summary>
	/// IsOn records whether the icon menu is expanded; only SwitchMenu flips it.
	/// </summary>
	public bool IsOn = false;
	public bool HelpIsOn=false;
	public bool PhotoPanelIsOn=false;
	public bool MpanelIsOn=false;
	
	/// <summary>
	/// camIsOut records whether the camera-mode buttons are fanned out. cameraComeOut and
	/// cameraGoBack set it even when they skip the animation.
	/// </summary>
	public bool camIsOut=false;
	
	/// <summary>
	/// Each entry needs a ButtonLocationMarker: t1 is its tucked local position and t2 its shown
	/// one. Entries animate in array order.
	/// </summary>
	public GameObject[] ICOs;
	
	public GameObject MenuButton;

	public GameObject CameraButton;
	public GameObject ARCameraButton;
	public GameObject L_CameraButton;
	public GameObject P_CameraButton;

	public UISprite BTcangecamera;
	public UISprite BTturnFlash;
	public UISprite BTautofoucus;
	public UISprite BTextenttrack;
	public UISprite BTshare;
	public UISprite BTturnLandscape;
	public UISprite BTswitchmod;
	
	public UITexture PhotoTexture;
	
	public GameObject MPanel;
	public GameObject PhotoPanel;
	public Transform PhotoButtons;
	public Transform PhotoCancleButton;
	public Transform ShareInfo;
	
	
	public AudioClip CameraSound;
	public Transform CameraUI;

	public Transform MenuUI;


	public GameObject ARtarget;
	public GameObject CloudReco;	
	public GameObject CloudTarget;
	public GameObject ARcamera;


	/// <summary>
	/// Looked up once in Awake, so a mPublicActions object must be in the scene by then. Every
	/// handler reaches the other services through it.
	/// </summary>
	private mPublicActions mPA;

	/// <summary>
	/// Fixed local slots for the camera-mode buttons. st1 and st2 are tucked slots at x -26; et1,
	/// et2 and et3 are shown slots at x 24, stacked by rising y.
	/// </summary>
	Vector3 st1 = new Vector3(-26f, 24.5f, 0f);
	Vector3 st2 = new Vector3(-26f, 57f, 0f);
	Vector3 et1 = new Vector3(24f, 24.5f, 0f);
	Vector3 et2 = new Vector3(24f, 69f, 0f);
	Vector3 et3 = new Vector3(24f, 114f, 0f);
	
	
	
	void Awake(){
		mPA = (mPublicActions) FindObjectOfType(typeof(mPublicActions));
	}
	

	void Start () {
		// The horizontal offset grows with aspect ratio. On a 1920x1080 screen widts is
		// 1920/1080*0.3, about 0.533. PhotoButtons sits at y -0.3 and the cancel button at y 0.3.
		float widts=(float)Screen.width/(float)Screen.height*0.3f;
		PhotoButtons.localPosition=new Vector3(widts, -0.3f, 0f);
		PhotoCancleButton.localPosition=new Vector3(widts, 0.3f, 0f);
	}
	
	
	public void SwitchMenu()
	{
		// quitPanelexit runs on every toggle, before the menu state is checked.
		mPA.QCtrl.quitPanelexit ();
		if (IsOn){
			// Closing restores the MenuButton x scale to 1. Opening sets it to -1, which mirrors
			// the button.
			iTween.ScaleTo(MenuButton, iTween.Hash("x", 1, "time", 0.6, "easetype", iTween.EaseType.easeOutElastic));
			StartCoroutine(icoGoBack());
			IsOn=false;
		}
		else{
			iTween.ScaleTo(MenuButton, iTween.Hash("x", -1, "time", 0.6,"easetype", iTween.EaseType.easeOutElastic));
			StartCoroutine(icoComeOut());
			IsOn=true;
		}
	}
	
	/// <summary>
	/// Starts a 0.5 s tween per icon every 0.1 s, so with five icons the last one starts 0.4 s
	/// after the first. The tweens overlap.
	/// </summary>
	IEnumerator icoComeOut()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mIcoComeout);
		
		foreach (GameObject go in ICOs)
		{
			Vector3 vt2=go.GetComponent<ButtonLocationMarker>().t2;
			iTween.MoveTo(go, iTween.Hash("time", 0.5, "position", vt2, "easeType", iTween.EaseType.easeInOutBack, "loopType", "none", "islocal", true));
			yield return new WaitForSeconds(0.1f);
		}

	}
	
	/// <summary>
	/// Mirror of icoComeOut, using a shorter 0.3 s ease-in toward each marker's t1.
	/// </summary>
	IEnumerator icoGoBack()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mIcoGoback);
		
		foreach (GameObject go in ICOs)
		{
			Vector3 vt1=go.GetComponent<ButtonLocationMarker>().t1;
			iTween.MoveTo(go, iTween.Hash("time", 0.3, "position", vt1, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "islocal", true));
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return null;
	}
	
	
	public void SwitchHelp()
	{
		if (HelpIsOn){ helpGoBack(); } else{ helpComeout(); }
	}
	
	/// <summary>
	/// Slides Helpmap to local x -1 over 0.5 s. OnHelpgoBackComplete then deactivates it, so it
	/// stays visible during the slide.
	/// </summary>
	public void helpGoBack()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mHelpGobakc);
		
		Vector3 vt = new Vector3(-1f, 0f, 0f);
		iTween.MoveTo(Helpmap, iTween.Hash("time", 0.5, "position", vt, "easeType", iTween.EaseType.linear, "loopType", "none", "islocal", true, "oncomplete", "OnHelpgoBackComplete", "oncompletetarget", gameObject));
		HelpIsOn=false;
	}
	
	public void helpComeout()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mHelpComeout);
		
		// Activated before the tween so the map can be seen while it moves to the origin.
		Helpmap.SetActive(true);
		Vector3 vt = new Vector3(0f, 0f, 0f);
		iTween.MoveTo(Helpmap, iTween.Hash("time", 0.5, "position", vt, "easeType", iTween.EaseType.easeOutQuad, "loopType", "none", "islocal", true));
		HelpIsOn=true;
	}
	
	/// <summary>
	/// iTween calls this by the name in helpGoBack's oncomplete string, so a rename must change
	/// both places.
	/// </summary>
	void OnHelpgoBackComplete()
	{
		Helpmap.SetActive(false);
	}
////////Controlled By buttons///////////////////////////////////////////
	
	public void TakePhoto()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTakePhoto);
		// SetMt is the callback that receives the captured texture. The shutter sound is started
		// here, not when the texture arrives.
		mPA.pa.TakePhoto(SetMt);
		mPA.audioA.PlayAudioOneShot(CameraSound);
	}

	void SetMt(Texture2D tex)
	{
		PhotoPanel.SetActive(true);
		PhotoPanelIsOn=true;
		// The panel starts at x scale 0 and grows to 1, so it opens horizontally from its centre
		// line.
		PhotoPanel.transform.localScale=new Vector3(0f, 1f, 1f);
		iTween.ScaleTo(PhotoPanel, iTween.Hash("time", 0.4, "x", 1, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		PhotoTexture.mainTexture=tex;
	}

	public void SavePhoto()
	{
		mPA.pa.SavePhoto();
		// Closes like CancelPhoto, but without checking PhotoPanelIsOn and without reporting an
		// action.
		iTween.ScaleTo(PhotoPanel, iTween.Hash("time", 0.2, "x", 0, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncomplete", "OnScaleCompleate", "oncompletetarget", gameObject));
		PhotoPanelIsOn=false;
	}

	public void Sharelink()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mShareLink);
		mPA.sa.Sharelink();
	}
	
	public void Shareimage()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mShareImage);
		// The photo helper calls preshare to show ShareInfo and aftershare to hide it. aftershare
		// then passes the file path it received to the share helper.
		mPA.pa.Sharephoto(preshare, aftershare);
	}
	
	void preshare()
	{
		ShareInfo.gameObject.SetActive(true);
	}
	
	void aftershare(string path)
	{
		ShareInfo.gameObject.SetActive(false);
		mPA.sa.Shareimage(path);
	}
	
	
	public void CancelPhoto()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mCancelPhoto);
		// The guard stops a second close tween from starting on a panel that is already closing or
		// closed.
		if (PhotoPanelIsOn){
			iTween.ScaleTo(PhotoPanel, iTween.Hash("time", 0.2, "x", 0, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncomplete", "OnScaleCompleate", "oncompletetarget", gameObject));
			PhotoPanelIsOn=false;
		}
	}
	
	/// <summary>
	/// Named in the oncomplete strings of SavePhoto and CancelPhoto. It deactivates the panel once
	/// its x scale reaches 0.
	/// </summary>
	void OnScaleCompleate()
	{
		PhotoPanel.SetActive(false);
	}
	
	
	/// <summary>
	/// Fans the mode buttons out from et1 upward. In AR mode the AR button is left out, so L takes
	/// et1 and P takes et2; otherwise AR, L and P take et1, et2 and et3. P moves only while it is
	/// active.
	/// </summary>
	public void cameraComeOut()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mCameraComeout);
		if (!camIsOut)
		{
			Vector3 vt2=CameraButton.GetComponent<ButtonLocationMarker>().t2;
			if(publicvirable.CameraMod==publicvirable.CamMod.ARCamera)
			{
				buttonMove(CameraButton, vt2);
				buttonMove(L_CameraButton, et1);
				if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, et2);				
			}else
			{
				buttonMove(CameraButton, vt2);
				buttonMove(ARCameraButton, et1);
				buttonMove(L_CameraButton, et2);
				if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, et3);
			}
			
		}
		// Set whether or not the buttons moved, so a repeated call only reports the action.
		camIsOut=true;
	}
	
	public void cameraGoBack()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mCameraGoback);
		if (camIsOut)
		{
			if (CameraButton!=null)
			{
				Vector3 vt1=CameraButton.GetComponent<ButtonLocationMarker>().t1;
				buttonMove(CameraButton, vt1);
			}
			
			// AR and L both return to st1 and P goes to st2, so the tucked buttons share slots.
			buttonMove(ARCameraButton, st1);
			buttonMove(L_CameraButton, st1);
			if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, st2);
		}
		
		camIsOut=false;
	}
	
	/// <summary>
	/// Any exception thrown while starting a tween is discarded, so the caller's remaining buttons
	/// still move.
	/// </summary>
	void buttonMove(GameObject bt, Vector3 vt)
	{
		try{
		iTween.MoveTo(bt, iTween.Hash("time", 0.3, "position", vt, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "islocal", true));
		}
		catch{};
	}
	
	/// <summary>
	/// The L button tucks to st1 because L becomes the current mode. AR takes et1 and P takes et2,
	/// then CamSet switches using the stored L camera info.
	/// </summary>
	public void SwitchL_Camera()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mSwitchL_Camera);
		
		if (L_CameraButton.activeSelf==true) buttonMove(L_CameraButton, st1);
		if (ARCameraButton.activeSelf==true) buttonMove(ARCameraButton, et1);
		if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, et2);
		
		mPA.CamSet.ChangeToL_Camera (publicvirable.NowL_CameraInfo);
		
	}
	
	
	/// <summary>
	/// P takes et3 while AR and L take et1 and et2; then CamSet switches to P mode.
	/// </summary>
	public void SwitchP_Camera()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mSwitchP_Camera);
		
		if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, et3);
		if (ARCameraButton.activeSelf==true) buttonMove(ARCameraButton, et1);
		if (L_CameraButton.activeSelf==true) buttonMove(L_CameraButton, et2);
		
		mPA.CamSet.ChangeToP_Camera (publicvirable.NowP_CameraInfo);
		
	}
	
	/// <summary>
	/// Same layout and same reported action as SwitchP_Camera; only the CamSet call differs.
	/// </summary>
	public void SwitchP_CameraPano()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mSwitchP_Camera);
		
		if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, et3);
		if (ARCameraButton.activeSelf==true) buttonMove(ARCameraButton, et1);
		if (L_CameraButton.activeSelf==true) buttonMove(L_CameraButton, et2);
		
		mPA.CamSet.ChangeToP_CameraPano (publicvirable.NowP_CameraInfo);
		
	}
	
	
	
	/// <summary>
	/// Switches the mode first, then tucks every mode button: P and AR to st1, L to st2.
	/// </summary>
	public void SwithAR_Camera()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mSwitchAR_Camera);
		
		mPA.CamSet.ChangeToARCamera();
		if (P_CameraButton.activeSelf==true) buttonMove(P_CameraButton, st1);
		if (L_CameraButton.activeSelf==true) buttonMove(L_CameraButton, st2);
		if (ARCameraButton.activeSelf==true) buttonMove(ARCameraButton, st1);
	}
	
	
	/// <summary>
	/// Re-runs the switch handler for the current CameraMod. A mode not listed matches no case and
	/// does nothing.
	/// </summary>
	public void ReSetCameraaAgain()
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mResetCamera);
		
		Debug.LogWarning(publicvirable.CameraMod.ToString());
		
		switch (publicvirable.CameraMod)
		{
		case publicvirable.CamMod.ARCamera:
			SwithAR_Camera();
			break;
		case publicvirable.CamMod.L_Camera:
			SwitchL_Camera();
			break;
		case publicvirable.CamMod.P_Camera:
			SwitchP_Camera();
			break;
		}
	}
	
	
	public void SwitchCamera() 
	{
		// Front/back swapping runs only outside P mode. In P mode a "switchcaminfo" message is
		// queued instead.
		if (publicvirable.CameraMod!=publicvirable.CamMod.P_Camera)
		{
			if (publicvirable.IsBackCamera) StartCoroutine(TurnFRONTCamera());
			else StartCoroutine (TrunBACKCamera());
		}
		else{
			mPA.PM.InsertOneMessage( new MessageObj(GetInfo.info_dic["switchcaminfo"], "0", string.Empty, "2", null));
		}
		
	}
	
	/// <summary>
	/// Tries the front camera and falls back to the back camera if that fails. On either path, L
	/// mode is reapplied afterward; only the front path waits for the end of the frame first.
	/// </summary>
	IEnumerator TurnFRONTCamera()
	{
		if (ChangeCameraDirection(CameraDevice.CameraDirection.CAMERA_FRONT))
		{
			mPA.setARACTION(publicvirable.ARACTIONS.mTurnFrontCamera);
			publicvirable.IsBackCamera=false;
			
			yield return new WaitForEndOfFrame();
			
			if (publicvirable.CameraMod == publicvirable.CamMod.L_Camera)
			{
				mPA.CamSet.ChangeToL_Camera(publicvirable.NowL_CameraInfo);
				
			}
		}else if (ChangeCameraDirection(CameraDevice.CameraDirection.CAMERA_BACK))
		{
			mPA.setARACTION(publicvirable.ARACTIONS.mTurnBackCamera);
			publicvirable.IsBackCamera=true;
			if (publicvirable.CameraMod  ==  publicvirable.CamMod.L_Camera)
			{
				mPA.CamSet.ChangeToL_Camera(publicvirable.NowL_CameraInfo);
				
			}
		}
	}
	
	/// <summary>
	/// The action is reported and L mode is reapplied even if Init fails. In that case IsBackCamera
	/// keeps its old value.
	/// </summary>
	IEnumerator TrunBACKCamera()
	{
		
		mPA.setARACTION(publicvirable.ARACTIONS.mTurnBackCamera);
		
		if (ChangeCameraDirection(CameraDevice.CameraDirection.CAMERA_BACK))
		{
			publicvirable.IsBackCamera=true;
			
		}
		yield return new WaitForEndOfFrame();
		
		if (publicvirable.CameraMod == publicvirable.CamMod.L_Camera)
		{
			mPA.CamSet.ChangeToL_Camera(publicvirable.NowL_CameraInfo);
			
		}
	}
	
	
	/// <summary>
	/// Stops, deinitialises and reinitialises the device camera in the requested direction. In AR
	/// mode cloud recognition is disabled during this. Start is called even when Init fails, and
	/// only Init's result is returned.
	/// </summary>
	bool ChangeCameraDirection(CameraDevice.CameraDirection direction)
	{
		if (publicvirable.CameraMod==publicvirable.CamMod.ARCamera) CloudReco.GetComponent<CloudRecoBehaviour>().enabled=false;
		bool sucess = false;
		CameraDevice.Instance.Stop();
		CameraDevice.Instance.Deinit();
		if (CameraDevice.Instance.Init(direction))
		{
			sucess = true;
		}
		CameraDevice.Instance.Start();
		
		if (publicvirable.CameraMod==publicvirable.CamMod.ARCamera) CloudReco.GetComponent<CloudRecoBehaviour>().enabled=true;
		
		print(sucess);
		print(publicvirable.IsBackCamera);
		return sucess;
	}
	
	
	
	public void SwitchFlash()
	{
		if (publicvirable.IsFlashOn)
		{
			TurnOffFlash();
		}
		else
		{
			TurnOnFlash();
		}
	}
	
	
	
	/// <summary>
	/// IsFlashOn becomes true only when the torch call succeeds. TurnOffFlash clears it whatever
	/// the call returns.
	/// </summary>
	public void TurnOnFlash() 
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTurnOnFlash);
		if (CameraDevice.Instance.SetFlashTorchMode(true )){
			publicvirable.IsFlashOn=true;
		}
	}
	public void TurnOffFlash() 
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTurnOffFlash);
		CameraDevice.Instance.SetFlashTorchMode(false);
		publicvirable.IsFlashOn=false;
	}
	
	public void SwitchExtendTrack()
	{
		if (publicvirable.IsExtendTrack)
		{
			TurnOffExtendTrack();
		}
		else
		{
			TurnOnExtendTrack();
		}
	}
	
	/// <summary>
	/// The flag and the button sprite change only when every image target accepted the change.
	/// </summary>
	public void TurnOnExtendTrack() 
	{
		if (ExtendedTracking(true))
		{
			mPA.setARACTION(publicvirable.ARACTIONS.mTurnOnExtendTrack);
			publicvirable.IsExtendTrack=true;
			BTextenttrack.spriteName="ExtendTrackT";
		}
	}
	
	public void TurnOffExtendTrack() 
	{
		if (ExtendedTracking(false))
		{
			mPA.setARACTION(publicvirable.ARACTIONS.mTurnOFFExtendTrack);
			publicvirable.IsExtendTrack=false;
			BTextenttrack.spriteName="ExtendTrackF";
		}
	}
	
	/// <summary>
	/// Applies start or stop to each image target known to the state manager and skips other
	/// trackable kinds. It keeps going after a failure, so the rest still change, and returns false
	/// if any target failed. With no image targets it returns true.
	/// </summary>
	public bool ExtendedTracking(bool tf)
	{
		StateManager sm = TrackerManager.Instance.GetStateManager();
		bool retVal = true;
		
		foreach (TrackableBehaviour tb in sm.GetTrackableBehaviours())
		{
			ImageTargetBehaviour itb = tb as ImageTargetBehaviour;
			if (itb != null)
			{
				if (tf){
					if (!itb.ImageTarget.StartExtendedTracking())
					{
						retVal = false;
					}
				}else
				{
					if (!itb.ImageTarget.StopExtendedTracking())
					{
						retVal = false;
					}
				}
			}
		}
		
		if (!retVal)
		{
			Debug.LogWarning("Extended Tracking Failed!");
		}
		return retVal;
	}
	
	
	public void TapTofocuce() 
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTapTofocuce);
		StartCoroutine (SetFocusModeToTriggerAuto());
	}
	
	/// <summary>
	/// Runs one triggered focus pass, waits one second, then returns to continuous focus if
	/// auto-focus is enabled, so the camera does not stay in trigger mode.
	/// </summary>
	IEnumerator SetFocusModeToTriggerAuto()
	{
		if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO)){
		}
		yield return new WaitForSeconds(1);
		if (publicvirable.IsAutoFoucus)
		{
			SetFocusModeToContinuousAuto();
		}
	}
	
	private void SetFocusModeToContinuousAuto()
	{
		if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)){
		}
	}
	
	public void SwitchAutoFoucus()
	{
		if (publicvirable.IsAutoFoucus)
		{
			TurnOffAutoFoucus();
		}
		else
		{
			TurnOnAutoFoucus();
		}
	}
	
	/// <summary>
	/// The flag and the sprite follow only a successful focus-mode change; a refused change leaves
	/// both as they were.
	/// </summary>
	public void TurnOnAutoFoucus() 
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTurnOnAutoFoucus);
		Debug.Log("TRY TO CHANGEED TO FOUCUS ON");
		if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
		{
			publicvirable.IsAutoFoucus=true;
			BTautofoucus.spriteName="AutofocusT";
		}
	}
	
	public void TurnOffAutoFoucus() 
	{
		mPA.setARACTION(publicvirable.ARACTIONS.mTurnOffAutoFoucus);
		Debug.Log("TRY TO CHANGEED TO FOUCUS OFF");
		if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO)){
			publicvirable.IsAutoFoucus=false;
			BTautofoucus.spriteName="AutofocusF";
		}
	}
	
	public void Openyouni()
	{
		Application.OpenURL ("http://www.studio-site.example");
	}
	
	public void switchMpanel()
	{
		if (!MpanelIsOn) MpanelOn(); else MpanelOff();
	}
	
	
	/// <summary>
	/// Activated before scaling so the growth is visible. MpanelOff deactivates it only through
	/// OnMpanelScaleCompleate, once its x scale reaches 0.
	/// </summary>
	public void MpanelOn()
	{
		MPanel.SetActive(true);
		MpanelIsOn=true;
		iTween.ScaleTo(MPanel, iTween.Hash("time", 0.2, "x", 1, "easetype", iTween.EaseType.easeInBack, "islocal", true));
	}
	
	public void MpanelOff()
	{
		iTween.ScaleTo(MPanel, iTween.Hash("time", 0.2, "x", 0, "easetype", iTween.EaseType.easeInBack, "islocal", true, "oncomplete", "OnMpanelScaleCompleate", "oncompletetarget", gameObject));
		MpanelIsOn=false;
	}
	
	void OnMpanelScaleCompleate()
	{
		MPanel.SetActive(false);
	}
	
	
	public void Quit()
	{
		// Stops all running iTween tweens before asking the application to quit.
		iTween.Stop();
		Application.Quit();
		print("XXXXXX");
	}
	
}
