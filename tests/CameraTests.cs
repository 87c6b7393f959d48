// Camera modes (UIAction / CameraSetAction), lens, flash, focus, extended tracking, device orientation (Gravity),
// RTSCam's orbit limits and LookCam's pinch.
using UnityEngine;
using Xunit;

public class CameraTests
{
	static Transform T(string path) => App.Find(path).transform;
	static Transform Cam => T("ARCamera");
	static bool On<C>(string path) where C : Behaviour => App.Find(path).GetComponent<C>().enabled;

	// An angle in degrees as -180..180.
	static float Deg(float a) => ((a + 180) % 360 + 360) % 360 - 180;

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", got " + actual);

	[Fact]
	public void OrbitResetAndBackToAR()
	{
		using var app = new App();
		app.Do("see cartarget cartarget", "wait 1", "lose");
		var body = T("CloudRecoTarget/cloudroot/car(Clone)/body").GetComponent<MeshRenderer>();
		Assert.False(body.enabled);

		// Orbit mode shows the content without the picture and hands the camera to the orbit rig.
		app.Do("press Actions/UIAction SwitchL_Camera", "wait 1");
		Assert.Equal((publicvirable.CamMod.L_Camera, T("L_Camera/L_Camera_Target")), (publicvirable.CameraMod, Cam.parent));
		Assert.True(body.enabled && On<RTSCam>("ARCamera") && publicvirable.CanChangeL_camera);
		Assert.False(On<CloudRecoBehaviour>("CloudReco") || On<ImageTargetBehaviour>("CloudRecoTarget"));
		Near(new Vector3(0, 0, -1.5f), Cam.localPosition);

		app.Do("drag 40 0", "mfdrag 100 0", "wait 2");
		Assert.True(Mathf.Abs(Deg(T("L_Camera").eulerAngles.y)) > 20 && T("L_Camera").position.magnitude > 0.03f);

		// Reset puts the rig back at the preset.
		app.Do("press Actions/UIAction ReSetCameraaAgain");
		Assert.True(Mathf.Abs(Deg(T("L_Camera").eulerAngles.y)) < 1);
		Near(Vector3.zero, T("L_Camera").position);

		App.PA.CamSet.defaltL_Camera.HaveBG = true; // an orbit preset with a background, re-applied on the way
		app.Do("wait 1", "press Actions/UIAction SwithAR_Camera");
		Assert.Equal((publicvirable.CamMod.ARCamera, (Transform)null), (publicvirable.CameraMod, Cam.parent));
		Assert.True(On<CloudRecoBehaviour>("CloudReco") && On<ImageTargetBehaviour>("CloudRecoTarget") && On<QCARBehaviour>("ARCamera"));
		Assert.False(On<RTSCam>("ARCamera") || body.enabled);
		app.Do("see cartarget cartarget", "wait 0.2");
		Assert.True(body.enabled);                                  // tracked again without a lose first
		Near(new Vector3(0, 2, 0), Cam.position);                   // and the camera posed over it
	}

	[Fact]
	public void TouchModeMovesTurnsAndScalesContent()
	{
		using var app = new App();
		var root = T("CloudRecoTarget/cloudroot");
		app.Do("press Actions/UIAction SwitchP_Camera", "wait 1");
		Assert.Equal((publicvirable.CamMod.P_Camera, T("P_CameraRig/P_Camera")), (publicvirable.CameraMod, Cam.parent));
		Assert.True(On<gy_Camera>("ARCamera") && On<P_CameraTap>("CloudRecoTarget/cloudroot"));
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.False(On<RTSCam>("ARCamera") || On<CloudRecoBehaviour>("CloudReco"));
		// The floor is shown, and the first tap (from the view's centre) puts the content on it.
		Near(new Vector3(0, 0.27f, 0), T("pos").position);
		Near(new Vector3(0, 0.275f, 0), root.localPosition);

		app.Do("drag 40 0", "pinch -5000", "wait 2");
		Assert.True(Mathf.Abs(Deg(root.eulerAngles.y)) > 20);
		Assert.Equal(3.4f, root.localScale.x, 3);

		// A long tap on the floor moves the content there.
		app.Do("longtap 600 640", "wait 1");
		Assert.True(Mathf.Abs(root.localPosition.x) > 0.1f);
		Assert.InRange(root.localPosition.y, 0.27f, 0.28f);

		app.Do("press Actions/UIAction SwithAR_Camera");
		Assert.False(On<gy_Camera>("ARCamera") || On<P_CameraTap>("CloudRecoTarget/cloudroot"));
		Assert.Null(App.Find("pos"));
		Near(Vector3.zero, root.localPosition);
		Near(Vector3.one, root.localScale);
	}

	[Fact]
	public void PanoramaRepositionAndQRAR()
	{
		using var app = new App();
		var cs = App.PA.CamSet;
		var pano = new Texture2D(2, 2) { name = "pano" };
		var sphere = cs.panosphere;

		// The panorama touch mode: its preset first, then the switch (as Lod and P_CameraPanoMarker do).
		cs.Set_Defalt_P_PanoCameraInfo();
		app.Do("press Actions/UIAction SwitchP_CameraPano", "wait 0.1");
		Assert.Equal((publicvirable.CamMod.P_Camera, T("P_CameraRig/P_Camera")), (publicvirable.CameraMod, Cam.parent));
		Assert.Equal("panorama", sphere.transform.renderer.material.mainTexture.name);
		Assert.True(sphere.activeSelf && cs.cameraScale.enabled && On<P_CameraTap>("CloudRecoTarget/cloudroot") && !publicvirable.PenableRotate);
		Assert.False(Cam.GetComponent<Camera>().enabled || On<QCARBehaviour>("ARCamera"));

		// A panorama view (PanoView_CameraMarker): the orbit rig at the sphere's centre.
		cs.gotoPanoView(new _PanoView { panotexture = pano });
		app.Do("wait 0.1");
		Assert.True(sphere.activeSelf && cs.cameraScale.enabled && On<LookCam>("ARCamera/cameraScale") && On<RTSCam>("ARCamera"));
		Assert.False(Cam.GetComponent<Camera>().enabled || On<QCARBehaviour>("ARCamera") || On<CloudRecoBehaviour>("CloudReco"));
		Assert.Same(pano, sphere.transform.renderer.material.mainTexture);
		Near(new Vector3(0, 100, 0), sphere.transform.position);
		Assert.Same(T("L_Camera/L_Camera_Target"), Cam.parent);
		Near(new Vector3(0, 100, 0), Cam.position, 0.2f);
		Assert.Equal((-90f, 90f), (publicvirable.minRotX, publicvirable.maxRotX));

		// Gyro panorama: the camera sits on the touch rig at the sphere's centre.
		cs.gotoPanoView(new _PanoView { ifgycamera = true, panotexture = pano });
		app.Do("wait 0.1");
		Assert.True(Cam.parent == T("P_CameraRig/P_Camera") && On<gy_Camera>("ARCamera") && !On<RTSCam>("ARCamera"));
		Near(new Vector3(0, 100, 0), Cam.position);

		// Reposition inside a panorama: the rig already holding the camera glides to the spot.
		cs.gotoReposView(new _ReposObj { ifgycamera = true, bgtexture = pano }, new Vector3(5, 0, 0));
		app.Do("wait 0.4");
		float halfway = T("P_CameraRig").position.x;
		app.Do("wait 0.6");
		Assert.InRange(halfway, 0.5f, 4.5f);
		Near(new Vector3(5, 0, 0), T("P_CameraRig").position);
		Near(Vector3.zero, sphere.transform.position);

		// Another panorama in between: going back to the first shows it again.
		cs.gotoPanoView(new _PanoView { ifgycamera = true, panotexture = new Texture2D(2, 2) });
		cs.gotoReposView(new _ReposObj { ifgycamera = true, bgtexture = pano }, new Vector3(5, 0, 0));
		Assert.Same(pano, sphere.transform.renderer.material.mainTexture);

		// Reposition without a panorama (QR mode): live camera, no sphere, the orbit rig jumps to the spot.
		cs.gotoReposView(new _ReposObj(), new Vector3(1, 0, 0));
		app.Do("wait 0.1");
		Assert.False(sphere.activeSelf || cs.cameraScale.enabled);
		Assert.True(Cam.GetComponent<Camera>().enabled && On<QCARBehaviour>("ARCamera") && On<RTSCam>("ARCamera"));
		Assert.Same(T("L_Camera/L_Camera_Target"), Cam.parent);
		Near(new Vector3(1, 0, 0), T("L_Camera").position);

		cs.ChangeToQRARCamera();
		app.Do("wait 0.1");
		Assert.Equal((publicvirable.CamMod.QRARCamera, (Transform)null), (publicvirable.CameraMod, Cam.parent));
		Assert.True(On<CloudRecoBehaviour>("CloudReco") && On<ImageTargetBehaviour>("CloudRecoTarget"));
		Assert.False(On<RTSCam>("ARCamera") || On<LookCam>("ARCamera/cameraScale"));
	}

	[Fact]
	public void LensFlashFocusAndExtendedTracking()
	{
		using var app = new App();
		var uia = App.PA.UIA;
		int m = app.Log.Length;
		app.Do("press Actions/UIAction SwitchCamera", "wait 0.1");
		Assert.False(publicvirable.IsBackCamera);
		app.Do("press Actions/UIAction SwitchCamera", "wait 0.1", "press Actions/UIAction SwitchFlash");
		Assert.True(publicvirable.IsBackCamera && publicvirable.IsFlashOn);
		app.Do("press Actions/UIAction SwitchFlash", "press Actions/UIAction SwitchAutoFoucus");
		Assert.Equal(("AutofocusT", false), (uia.BTautofoucus.spriteName, publicvirable.IsFlashOn));
		Assert.Matches("(?s)lens front.*lens back.*torch on.*torch off.*focus FOCUS_MODE_CONTINUOUSAUTO", app.LogSince(m));

		// A focus tap triggers once, then returns to continuous focus only while auto focus is on.
		m = app.Log.Length;
		app.Do("press Actions/UIAction TapTofocuce", "wait 1.2", "press Actions/UIAction SwitchAutoFoucus",
			"press Actions/UIAction TapTofocuce", "wait 1.2");
		Assert.Equal("AutofocusF", uia.BTautofoucus.spriteName);
		Assert.Equal("[camera] focus FOCUS_MODE_TRIGGERAUTO\n[camera] focus FOCUS_MODE_CONTINUOUSAUTO\n"
			+ "TRY TO CHANGEED TO FOUCUS OFF\n[camera] focus FOCUS_MODE_TRIGGERAUTO\n[camera] focus FOCUS_MODE_TRIGGERAUTO\n", app.LogSince(m));

		app.Do("press Actions/UIAction SwitchExtendTrack");
		Assert.Equal(("ExtendTrackF", false), (uia.BTextenttrack.spriteName, publicvirable.IsExtendTrack));
		app.Do("press Actions/UIAction SwitchExtendTrack");
		Assert.Equal(("ExtendTrackT", true), (uia.BTextenttrack.spriteName, publicvirable.IsExtendTrack));

		// In touch mode the lens stays and a message says why.
		m = app.Log.Length;
		app.Do("press Actions/UIAction SwitchP_Camera", "press Actions/UIAction SwitchCamera", "wait 0.2");
		Assert.DoesNotContain("[camera] lens", app.LogSince(m));
		Assert.Equal(GetInfo.info_dic["switchcaminfo"], App.PA.PM.MessageLabel.text);
	}

	[Fact]
	public void DeviceOrientationTurnsIconsAndCamera()
	{
		using var app = new App();
		var icon = T("UI/HUD/Menu/Photo");
		app.Do("tilt 1 0 0", "wait 1");
		// Between the bands the last orientation stays.
		app.Do("tilt 0.5 0.5 0", "wait 1");
		Assert.Equal(90f, icon.localEulerAngles.z, 1);
		Assert.Equal((publicvirable.Rotation.Right, publicvirable.Rotation.Right), (publicvirable.ICOOrientInfo, publicvirable.DeviceOrientInfo));
		app.Do("tilt 0 1 0", "wait 1");
		Assert.Equal(180f, icon.localEulerAngles.z, 1);
		Assert.Equal(publicvirable.Rotation.HalfCircle, publicvirable.DeviceOrientInfo);

		// The orbit camera rolls to the device: on switching, and on turning while in orbit mode.
		app.Do("tilt -1 0 0", "wait 1", "press Actions/UIAction SwitchL_Camera", "wait 1");
		Assert.Equal(270f, icon.localEulerAngles.z, 1);
		Assert.Equal(90f, Cam.localEulerAngles.z, 1);
		app.Do("tilt 0 -1 0", "wait 1");
		Assert.Equal(0f, icon.localEulerAngles.z, 1);
		Assert.Equal(0f, Deg(Cam.localEulerAngles.z), 1);

		// Without CameraRote only the icons follow.
		publicvirable.CameraRote = false;
		app.Do("tilt 1 0 0", "wait 1");
		Assert.Equal((publicvirable.Rotation.Right, publicvirable.Rotation.none), (publicvirable.ICOOrientInfo, publicvirable.DeviceOrientInfo));
		Assert.Equal(0f, Deg(Cam.localEulerAngles.z), 1);
	}

	[Fact]
	public void RTSCamClampsPitchAndZoom()
	{
		using var app = new App();
		var pivot = T("L_Camera/L_Camera_Target");
		app.Do("press Actions/UIAction SwitchL_Camera", "wait 1");
		publicvirable.maxRotX = 60;
		app.Do("drag 0 1000", "wait 1");
		Assert.Equal(10f, pivot.localEulerAngles.x, 2);
		app.Do("drag 0 -1000", "wait 1");
		Assert.Equal(60f, pivot.localEulerAngles.x, 2);
		// A pitch below the horizon reads as 350 and is kept as -10, not clamped to the top.
		publicvirable.minRotX = -20;
		pivot.localEulerAngles = new Vector3(350, 0, 0);
		app.Do("wait 0.2");
		Assert.Equal(-10f, Deg(pivot.localEulerAngles.x), 1);

		app.Do("pinch -1000", "wait 3");
		Assert.Equal(-0.4f, publicvirable.dist);
		Assert.Equal(-0.4f, Cam.localPosition.z, 2);
		app.Do("pinch 1000", "wait 3");
		Assert.Equal(-2.1f, publicvirable.dist);
	}
}
