// Builds the app's main scene ("Cloud") from the real classes, with the inspector values a designer
// would give them. Engine.LoadScene holds Awake back until every field is set, as Unity's scene load does.
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// Every object is made through Obj by path, so a helper can name an object before its parents
/// exist and later calls with that path return the same object.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Path to object for the build in progress; null outside Build, so the helpers work only while
	/// Objects runs.
	/// </summary>
	static Dictionary<string, GameObject> made;

	// The object at path ("A/B/C"), made with its parents as needed.
	static GameObject Obj(string path)
	{
		GameObject go;
		if (made.TryGetValue(path, out go)) return go;
		// For "UI/HUD/Message" the name is "Message" and "UI/HUD" is made first; a path without a
		// slash gives cut -1, so the whole path names a root object.
		int cut = path.LastIndexOf('/');
		go = new GameObject(path.Substring(cut + 1));
		// worldPositionStays false keeps the new object's local position, rotation and scale at
		// their defaults under the parent.
		if (cut >= 0) go.transform.SetParent(Obj(path.Substring(0, cut)).transform, false);
		// Cached so each path maps to one object; repeated Add calls stack components on it.
		made[path] = go;
		return go;
	}

	/// <summary>
	/// Deactivated objects still come back from Obj, unlike GameObject.Find, so the wiring below
	/// reaches hidden panels.
	/// </summary>
	static void Off(GameObject go) { go.SetActive(false); }

	/// <summary>
	/// Adds a fresh component on each call, so two calls give two components.
	/// </summary>
	static T Add<T>(string path) where T : Component { return Obj(path).AddComponent<T>(); }
	static Transform T(string path) { return Obj(path).transform; }

	static GameObject Place(string path, float x, float y, float z)
	{
		var go = Obj(path);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// An NGUI sprite button; t1/t2 give its hidden and shown places when it slides.
	static UISprite Button(string path, string sprite, Vector3? t1 = null, Vector3? t2 = null)
	{
		var s = Add<UISprite>(path);
		s.spriteName = sprite;
		// A sliding button starts at t1; t2 must be given along with t1, since t2.Value throws
		// when it is empty.
		if (t1.HasValue)
		{
			var m = Add<ButtonLocationMarker>(path);
			m.t1 = t1.Value;
			m.t2 = t2.Value;
			s.transform.localPosition = t1.Value;
		}
		return s;
	}

	static UILabel Label(string path, string text)
	{
		var l = Add<UILabel>(path);
		l.text = text;
		return l;
	}

	static Texture2D Tex(string name)
	{
		var t = new Texture2D(4, 4);
		// The name is what dump prints for this texture.
		t.name = name;
		return t;
	}

	/// <summary>Builds the main scene; servers is versionContorl's list of content servers.</summary>
	public static void Build(string[] servers)
	{
		// A fresh cache per build keeps a rebuild after a level load from handing out unloaded
		// objects.
		made = new Dictionary<string, GameObject>();
		Engine.LoadScene(() => Objects(servers));
		made = null;
	}

	static void Objects(string[] servers)
	{
		// ---- the AR camera, its background camera and the two camera rigs ----
		var arcam = Obj("ARCamera");
		arcam.tag = "MainCamera";
		// At the root, world values equal local ones: two units up, pitched 90 degrees about x.
		arcam.transform.position = new Vector3(0, 2, 0);
		arcam.transform.eulerAngles = new Vector3(90, 0, 0);
		Add<QCARBehaviour>("ARCamera");
		Add<ComponentFactoryStarterBehaviour>("ARCamera");
		Add<RTSCam>("ARCamera").enabled = false;
		Add<gy_Camera>("ARCamera").enabled = false;
		var camScale = Add<Camera>("ARCamera/cameraScale");
		// Both the AR camera and cameraScale carry the MainCamera tag; cameraScale starts
		// disabled.
		camScale.tag = "MainCamera";
		camScale.enabled = false;
		Add<LookCam>("ARCamera/cameraScale").enabled = false;

		// T creates L_Camera with its target here and only sets the target's 25 degree pitch.
		T("L_Camera/L_Camera_Target").localEulerAngles = new Vector3(25, 0, 0);
		// Made here so later lookups by this path, for LoadingManager and CameraSetAction, find
		// the object.
		T("P_CameraRig/P_Camera");
		T("P_CameraRig").position = new Vector3(0, 2, 0);

		var sphere = Obj("PanoSphere");
		sphere.transform.localScale = new Vector3(20, 20, 20);
		Add<MeshRenderer>("PanoSphere");
		Off(sphere);

		// The touch-mode floor: P_CameraTap moves content to where a tap meets it.
		var pos = Obj("pos");
		pos.tag = "tapBG";
		// A flat 3 by 3 box whose collider gives taps a surface; it starts hidden.
		pos.transform.localScale = new Vector3(3, 0.01f, 3);
		Add<BoxCollider>("pos");
		Off(pos);

		// ---- AR targets: the cloud target with its content root, and the frame markers ----
		var target = Add<ImageTargetBehaviour>("CloudRecoTarget");
		Add<CloudRecoTrackableEventHandler>("CloudRecoTarget");
		// P_CameraTap sits on cloudroot, the same transform later given to ContentManager and
		// CameraSetAction.
		var ptap = Add<P_CameraTap>("CloudRecoTarget/cloudroot");
		ptap.ARcamera = arcam.transform;
		ptap._pos = pos.transform;
		ptap.enabled = false;

		var cloudReco = Obj("CloudReco");
		var crb = Add<CloudRecoBehaviour>("CloudReco");
		var creh = Add<CloudRecoEventHandler>("CloudReco");
		// The cloud event handler gets the cloud image target as its template.
		creh.ImageTargetTemplate = target;

		// Ten markers, FrameMarker0 to FrameMarker9, each with its own event handler.
		for (int i = 0; i < 10; i++)
		{
			Add<MarkerBehaviour>("FrameMarkers/FrameMarker" + i);
			Add<DefaultTrackableEventHandler>("FrameMarkers/FrameMarker" + i);
		}

		// ---- the UI (NGUI) ----
		Add<UIPanel>("UI");
		Add<Camera>("UI/Camera");
		Add<UICamera>("UI/Camera");

		Add<UIPanel>("UI/HUD/Message");
		var messageLabel = Label("UI/HUD/Message/Label", "");
		// Placing after the label works because Place finds the existing object through the cache.
		Place("UI/HUD/Message", 0, -560, 0);

		var scanbox = Obj("UI/HUD/Scanebox");
		Off(scanbox);
		Button("UI/HUD/Scanebox", "scanbox");
		Label("UI/HUD/Scanebox/Label", "Scan a picture");

		Place("UI/HUD/Menu", 300, 580, 0);
		var menuButton = Button("UI/HUD/Menu/MenuButton", "menu").gameObject;
		// Parallel arrays: entry i of each names one menu icon, and the wiring below reads icos by
		// index (2 Share, 3 Flash, 4 Focus, 5 Lens, 6 ExtendTrack, 7 Landscape, 8 Mode), so
		// reordering changes which button does what.
		string[] icons = { "Photo", "Help", "Share", "Flash", "Focus", "Lens", "ExtendTrack", "Landscape", "Mode" };
		string[] iconSprites = { "TakePhoto", "Help", "Share", "FlashF", "AutofocusF", "SwitchCamera", "ExtendTrackT", "Landscape", "SwitchMod" };
		var icos = new GameObject[icons.Length];
		for (int i = 0; i < icons.Length; i++)
			icos[i] = Button("UI/HUD/Menu/" + icons[i], iconSprites[i], Vector3.zero, new Vector3(0, -70 * (i + 1), 0)).gameObject;
		Add<icoRotate>("UI/HUD/Menu").ICOs = icos;

		Place("UI/HUD/CameraButtons", -330, -450, 0);
		// Slides 50 units along x, from -26 to 24, at y -20.
		var camButton = Button("UI/HUD/CameraButtons/CameraButton", "Camera", new Vector3(-26, -20, 0), new Vector3(24, -20, 0)).gameObject;
		var arButton = Button("UI/HUD/CameraButtons/ARCameraButton", "ARCamera").gameObject;
		var lButton = Button("UI/HUD/CameraButtons/L_CameraButton", "L_Camera").gameObject;
		var pButton = Button("UI/HUD/CameraButtons/P_CameraButton", "P_Camera").gameObject;
		// The three camera-choice buttons share one place, (-26,24.5,0).
		foreach (var b in new[] { arButton, lButton, pButton }) b.transform.localPosition = new Vector3(-26f, 24.5f, 0f);

		var help = Place("UI/Helpmap", -1, 0, 0);
		Add<UITexture>("UI/Helpmap").mainTexture = Tex("help");
		Off(help);

		var photoPanel = Obj("UI/PhotoPanel");
		// X scale 0 squashes the panel flat; MPanel below starts the same way.
		photoPanel.transform.localScale = new Vector3(0, 1, 1);
		var photoTexture = Add<UITexture>("UI/PhotoPanel/Photo");
		Button("UI/PhotoPanel/PhotoButtons/Save", "Save");
		Button("UI/PhotoPanel/PhotoButtons/Share", "Share");
		Button("UI/PhotoPanel/PhotoCancleButton", "Cancel");
		Label("UI/PhotoPanel/ShareInfo", "Preparing the picture...");
		Off(photoPanel);
		// ShareInfo stays inactive itself even after its panel is turned on.
		Off(Obj("UI/PhotoPanel/ShareInfo"));

		var mpanel = Obj("UI/MPanel");
		mpanel.transform.localScale = new Vector3(0, 1, 1);
		Label("UI/MPanel/Label", "More");
		Off(mpanel);

		// Left active here; QuitControl.Start sets it from QuitPanelIsOn, false by default.
		var quitPanel = Obj("UI/QuitPanel");
		Label("UI/QuitPanel/Label", "Quit?");
		Button("UI/QuitPanel/OK", "OK");
		Button("UI/QuitPanel/Cancel", "Cancel");

		var downloadPanel = Place("UI/DownloadPanel", 0, 0.12f, 0);
		Label("UI/DownloadPanel/Label", "A new version is available");
		Button("UI/DownloadPanel/Download", "Download");
		Off(downloadPanel);

		var toolbar = Obj("UI/WebToolbar");
		Button("UI/WebToolbar/OnlinePanel", "online");
		Button("UI/WebToolbar/OfflinePanel", "offline");
		Button("UI/WebToolbar/LMenu", "webmenu");
		Button("UI/WebToolbar/MenuBG", "webmenubg");
		string[] webButtons = { "Back", "Forward", "Refresh", "ShareUrl", "OpenInBrowser", "Close" };
		var menutrans = new Transform[webButtons.Length];
		for (int i = 0; i < webButtons.Length; i++)
			menutrans[i] = Button("UI/WebToolbar/LMenu/" + webButtons[i], webButtons[i], Vector3.zero, new Vector3(0, -60 * (i + 1), 0)).transform;
		Off(toolbar);

		var font = Add<UIFont>("UI/Font");

		// ---- the app's action objects ----
		var mPA = Add<mPublicActions>("Actions");
		mPA.ta = Add<tap_action>("Actions/TapAction");
		// the "last" scale and action object until one is tapped: its poses are its own
		var tapMarks = Add<ARMarkers>("Actions/TapAction");
		tapMarks.ST1 = tapMarks.AT1 = T("Actions/TapAction");
		mPA.audioA = Add<audio_action>("Actions/AudioAction");
		Add<AudioSource>("Actions/AudioAction");
		mPA.audioAB = Add<audio_actionbg>("Actions/AudioActionBG");
		Add<AudioSource>("Actions/AudioActionBG");
		mPA.AA = Add<animation_action>("Actions/AnimationAction");

		var vc = mPA.VC = Add<versionContorl>("Actions/versionContorl");
		// Program adds a trailing slash to each server URL before it reaches here.
		vc.publicURLArray = servers;
		vc.appnameANDROID = "demo-android";
		vc.appnameIOS = "demo-ios";
		vc.linkindexAndroid = vc.linkindexIOS = "link";
		vc.AndroidNowversion = vc.iosNowversion = "1.0";
		vc.linkindexTableName = "index";
		vc.downloadPanel = downloadPanel;
		// icos[2] is the Share icon; icos[3] below is the Flash icon.
		vc.sharebutton = icos[2];

		var lm = Add<LoadingManager>("Actions/LoadingManager");
		lm.FlashLightButton = icos[3];
		lm.P_CameraButton = pButton;
		lm.PCamPos = T("P_CameraRig/P_Camera");
		Add<GetInfo>("Actions/GetInfo");
		Add<Gravity>("Actions/Gravity");

		var conM = mPA.ConM = Add<ContentManager>("Actions/ContentManager");
		conM.CloudTarget = target.transform;
		conM.cloudroot = T("CloudRecoTarget/cloudroot");
		conM.FramMarker = T("FrameMarkers");
		conM.Scanebox = scanbox;

		mPA.ld = Add<Lod>("Actions/Lod");
		mPA.ld.cloudtarget = target.transform;

		var uia = mPA.UIA = Add<UIAction>("Actions/UIAction");
		uia.Helpmap = help;
		uia.ICOs = icos;
		uia.MenuButton = menuButton;
		uia.CameraButton = camButton;
		uia.ARCameraButton = arButton;
		uia.L_CameraButton = lButton;
		uia.P_CameraButton = pButton;
		uia.BTcangecamera = icos[5].GetComponent<UISprite>();
		uia.BTturnFlash = icos[3].GetComponent<UISprite>();
		uia.BTautofoucus = icos[4].GetComponent<UISprite>();
		uia.BTextenttrack = icos[6].GetComponent<UISprite>();
		uia.BTshare = icos[2].GetComponent<UISprite>();
		uia.BTturnLandscape = icos[7].GetComponent<UISprite>();
		uia.BTswitchmod = icos[8].GetComponent<UISprite>();
		uia.PhotoTexture = photoTexture;
		uia.MPanel = mpanel;
		uia.PhotoPanel = photoPanel;
		uia.PhotoButtons = T("UI/PhotoPanel/PhotoButtons");
		uia.PhotoCancleButton = T("UI/PhotoPanel/PhotoCancleButton");
		uia.ShareInfo = T("UI/PhotoPanel/ShareInfo");
		uia.CameraSound = new AudioClip { name = "camera", length = 0.5f };
		uia.CameraUI = T("UI/HUD/CameraButtons");
		uia.MenuUI = T("UI/HUD/Menu");
		// ARtarget is the FrameMarkers root object, the parent of all ten markers.
		uia.ARtarget = Obj("FrameMarkers");
		uia.CloudReco = cloudReco;
		uia.CloudTarget = target.gameObject;
		uia.ARcamera = arcam;

		var cs = mPA.CamSet = Add<CameraSetAction>("Actions/CameraSetAction");
		cs.ARCamera = arcam.transform;
		cs.L_Camera_Target = T("L_Camera/L_Camera_Target");
		cs.CloudReco = cloudReco;
		cs.CloudTarget = target.gameObject;
		cs.FrameMarkers = T("FrameMarkers");
		cs.P_Camera = T("P_CameraRig/P_Camera");
		cs._pos = pos.transform;
		cs.cloudroot = T("CloudRecoTarget/cloudroot");
		cs.panosphere = sphere;
		cs.cameraScale = camScale;
		// Message, menu and the four camera buttons.
		cs.cusuihidobj = new _CustumUIHideObjs
		{
			hideMessage = Obj("UI/HUD/Message"), hideMenu = Obj("UI/HUD/Menu"), hideCamera = camButton,
			hideARcamBT = arButton, hideLcamBT = lButton, hidePcamBT = pButton
		};
		// The L_Camera presets keep their defaults (live camera picture); the panorama preset shows its
		// picture on the sphere.
		cs.defaltP_Camera = new P_CameraInfo { P_CameraPos = new Vector3(0, 2, 0), posScale = new Vector3(3, 0.01f, 3) };
		// Only HaveBG, its picture, the locked rotation and the floor scale are set here; other
		// fields keep their defaults.
		cs.defaltP_Panocamera = new P_CameraInfo { HaveBG = true, bgtexture = Tex("panorama"), PenableRotate = false, posScale = new Vector3(3, 0.01f, 3) };

		var pm = mPA.PM = Add<PublicMessage>("Actions/PublicMessage");
		pm.MessagePanel = Obj("UI/HUD/Message");
		pm.MessageLabel = messageLabel;
		mPA.pa = Add<PhotoAction>("Actions/PhotoAction");
		// Only the HUD hides for photos; the panels directly under UI keep their state.
		mPA.pa.UIObjs = new[] { Obj("UI/HUD") };
		mPA.sa = Add<ShareAction>("Actions/ShareAction");
		mPA.sa.ShareTitle = "AR";
		mPA.sa.ShareText = "Look at this";
		mPA.QCtrl = Add<QuitControl>("Actions/QuitControl");
		mPA.QCtrl.quitPanel = quitPanel;

		mPA.ardb = Add<ARDBManager>("Actions/ARDBManager");
		// SimpleSQLManager shares the ARDBManager object.
		mPA.ardb.dbManager = Add<SimpleSQLManager>("Actions/ARDBManager");

		var uwa = mPA.uwa = Add<UniWebAction>("Actions/UniWebAction");
		uwa.webtoolbar = toolbar;
		uwa.onlinepanel = Obj("UI/WebToolbar/OnlinePanel");
		uwa.offlinepanel = Obj("UI/WebToolbar/OfflinePanel");
		uwa.Lmenu = Obj("UI/WebToolbar/LMenu");
		uwa.menubg = Obj("UI/WebToolbar/MenuBG");
		uwa.menutrans = menutrans;

		mPA.VufS = Add<VuforiaScanner>("Actions/VuforiaScanner");
		// The cloud recognition components made earlier are handed to the action hub as well.
		mPA.CREH = creh;
		mPA.CRB = crb;
		mPA.uif = font;
	}
}
