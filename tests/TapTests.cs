// Taps on content: ARMarkers through tap_action, ARMarkers2 through EnventAction, EventActionRecieve, spin and
// zoom, animation_action's toggle and clamp, sounds, and what ContentManager skips by tag.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads one car prefab through Load, acts on it with screen taps, gestures or direct
/// presses, and checks the scene and app.Log. Where the root has a BoxCollider, the centre tap at
/// 360, 640 hits it.
/// </summary>
public class TapTests
{
	/// <summary>The default data with the car's arm carrying movies beside its bundle (movpath "1").</summary>
	internal static string MovData => Content.Data().Replace("\"movpath\": \"0\", \"iflocation\": \"0\"", "\"movpath\": \"1\", \"iflocation\": \"0\"");

	/// <summary>Starts the app with prefab (' for ") as the car bundle, plus files, and shows it on cartarget; taps
	/// fetch no random server message.</summary>
	internal static App Load(string prefab, string data = null, params (string, string)[] files)
	{
		var app = new App((data ?? Content.Data()).Replace("\"randomrate\": \"50\"", "\"randomrate\": \"0\""), Content.Files(files.Append(("car/acar.unity3d", prefab.Replace('\'', '"'))).ToArray()));
		// One second to start, then cartarget is seen, and another second lets the bundle
		// instantiate before the test acts.
		app.Do("wait 1", "see cartarget cartarget", "wait 1");
		return app;
	}

	/// <summary>
	/// This returns the car instance, or the named child under it; with no child it returns the
	/// root itself.
	/// </summary>
	internal static GameObject Car(string child = null) => App.Find("cloudroot/car(Clone)" + (child == null ? "" : "/" + child));

	// A child that logs "[fsm] name" when it gets ActionStart.
	internal static string Echo(string name) => "{'name': '" + name + "', 'components': [ {'type': 'PlayMakerFSM'}, {'type': 'EventActionRecieve', 'targetFSM': '" + name
		+ "', 'EnventAction': '" + name + "', 'messageObjs': [], 'FindMessageObjname': []} ]}";

	/// <summary>
	/// One tap runs every ARMarkers action on the root. The colour and texture lists advance before
	/// showing, so the first tap shows entry 1 and the second wraps to entry 0.
	/// </summary>
	[Fact]
	public void TapRunsARMarkersActionsAndCyclesColourAndTexture()
	{
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'},
  {'type': 'ARMarkers', 'HaveAni3D': true, 'AniClipName': '', 'Ani3Ds': ['anim'], 'HaveAudio': true, 'AudioC': {'name': 'bell', 'length': 2},
   'HaveToggle': true, 'IsToggleOn': true, 'ToggleObjs': ['lamp'], 'HaveColorObj': true, 'ColorObj': 'paint', 'col': [[1,0,0],[0,1,0]],
   'HaveTextureObj': true, 'TextureObj': 'paint', 'textr': ['t0', 't1'], 'HaveLinkObj': true, 'wwwLink': 'http://127.0.0.1/car'} ],
  'children': [ {'name': 'anim', 'components': [ {'type': 'Animation', 'clips': [{'name': 'open', 'length': 1}]} ]},
    {'name': 'lamp'}, {'name': 'paint', 'components': [ {'type': 'MeshRenderer'} ]} ] }");
		// The renderer is captured before tapping so the same one is read after each tap.
		var paint = Car("paint").renderer;
		app.Do("tap 360 640");
		Assert.Contains("[animation] anim play open", app.Log);
		Assert.Contains("[audio] AudioAction play bell", app.Log);
		Assert.Contains("[openurl] http://127.0.0.1/car", app.Log);
		// The toggled lamp is no longer found once the first tap has switched it off.
		Assert.Null(Car("lamp"));
		Assert.Equal((new Color(0, 1, 0), "t1"), (paint.material.color, paint.material.mainTexture.name));
		app.Do("tap 360 640");
		Assert.Equal((new Color(1, 0, 0), "t0"), (paint.material.color, paint.material.mainTexture.name));
		Assert.NotNull(Car("lamp"));                                       // the toggle flips back
	}

	[Fact]
	public void TogglesPlayAndStopSpritesAndPlayAnimationForwardThenBack()
	{
		string sheetText = ("{'meta': {'size': {'w': 64, 'h': 8}}, 'frames': [" + string.Join(",", Enumerable.Range(0, 8).Select(i => "{'frame': {'x': " + i * 8
			+ ", 'y': 0, 'w': 8, 'h': 8}}")) + "]}").Replace("'", "\\u0022");   // a text inside the prefab
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'},
  {'type': 'ARMarkers', 'HaveAni2D': true, 'Is2DToggle': true, 'Ani2Ds': ['sheet/f'], 'HaveAni3D': true, 'Is3DToggle': true, 'Ani3Ds': ['anim']} ],
  'children': [ {'name': 'anim', 'components': [ {'type': 'ARMarkers'}, {'type': 'Animation', 'clips': [{'name': 'open', 'length': 2}, {'name': 'shut', 'length': 1}]} ]},
    {'name': 'sheet', 'components': [ {'type': 'fl_sprite_json', 'animateOnStart': false, 'fps': 10, 'clips': [], 'jsons': {'text': '" + sheetText + @"'}} ],
     'children': [ {'name': 'f', 'components': [ {'type': 'MeshRenderer'} ]} ] } ] }");
		var sheet = Car("sheet").GetComponent<fl_sprite_json>();
		var open = Car("anim").animation["open"];
		int frame = sheet.index;
		app.Do("tap 360 640", "wait 0.3");
		// At fps 10, 0.3 s steps about three frames, more than one past the start.
		Assert.True(sheet.index > frame + 1);                 // 2D toggle on: the sheet plays
		Assert.Contains("[animation] anim play open\n", app.Log);
		// The second tap reverses the 2-second clip about 0.3 s in and stops the sheet.
		app.Do("tap 360 640");
		frame = sheet.index;
		Assert.Contains("[animation] anim play open (reverse)", app.Log);
		Assert.InRange(open.time, 0.2f, 0.5f);                // a playing clip turns back from where it is
		app.Do("wait 1");
		Assert.Equal(frame, sheet.index);                      // 2D toggle off: the sheet stopped
		// The third tap plays open forward, 2.5 s lets it finish, and the fourth tap starts the
		// reverse from its end.
		app.Do("tap 360 640", "wait 2.5", "tap 360 640");
		Assert.InRange(open.time, 1.8f, 2f);                   // a stopped clip runs back from its end
		// With two clips, 5 is clamped down to the last, shut, and -3 up to the first, open.
		App.PA.AA.SwitchAnimation(Car("anim").transform, 5);   // the clip number is clamped into the clips
		Assert.EndsWith("[animation] anim play shut\n", app.Log);
		App.PA.AA.PlayAnimation(Car("anim").transform, -3);
		Assert.EndsWith("[animation] anim play open\n", app.Log);
	}

	/// <summary>
	/// Two scale objects each move between their ST1 and ST2 poses over about a second, and c is a
	/// plain ARMarkers object tapped in between. In the second bundle, h has an empty ST1.
	/// </summary>
	[Fact]
	public void ScaleObjectsTakeTurnsBetweenTheirTwoPoses()
	{
		using var app = Load(@"{ 'name': 'car', 'children': [
  {'name': 'a', 'position': [-0.4,0,0], 'scale': [0.5,0.5,0.5], 'components': [ {'type': 'BoxCollider'}, {'type': 'ARMarkers', 'HaveScaleObj': true, 'ScaleObj': 'a', 'ST1': 'a1', 'ST2': 'a2'} ]},
  {'name': 'b', 'position': [0.4,0,0], 'scale': [0.5,0.5,0.5], 'components': [ {'type': 'BoxCollider'}, {'type': 'ARMarkers', 'HaveScaleObj': true, 'ScaleObj': 'b', 'ST1': 'b1', 'ST2': 'b2'} ]},
  {'name': 'c', 'position': [0.07,0,0], 'scale': [0.1,0.1,0.1], 'components': [ {'type': 'BoxCollider'}, {'type': 'ARMarkers'} ]},
  {'name': 'a1', 'position': [-0.4,0,0], 'scale': [0.5,0.5,0.5]}, {'name': 'a2', 'position': [-0.4,0.3,0], 'scale': [0.8,0.8,0.8]},
  {'name': 'b1', 'position': [0.4,0,0], 'scale': [0.6,0.6,0.6]}, {'name': 'b2', 'position': [0.4,0.3,0], 'scale': [0.8,0.8,0.8]} ] }", null,
			("house/ahouse.unity3d", @"{ ""name"": ""house"", ""children"": [ {""name"": ""h"", ""components"": [ {""type"": ""BoxCollider""},
  {""type"": ""ARMarkers"", ""HaveScaleObj"": true, ""ScaleObj"": ""h"", ""ST1"": """", ""ST2"": ""h2""} ]}, {""name"": ""h2"", ""scale"": [0.5,0.5,0.5]} ] }"));
		Transform a = Car("a").transform, b = Car("b").transform;
		// The taps at x 107, 404 and 613 hit a at x -0.4, c at 0.07 and b at 0.4.
		app.Do("tap 107 640", "wait 1.2");
		Assert.Equal((new Vector3(-0.4f, 0.3f, 0), 0.8f), (a.position, a.localScale.x));   // a enlarged
		app.Do("tap 404 640", "wait 0.5", "tap 613 640", "wait 1.2");
		Assert.Equal((new Vector3(-0.4f, 0, 0), 0.5f), (a.position, a.localScale.x));      // c tapped between; a back, b enlarged
		Assert.Equal((new Vector3(0.4f, 0.3f, 0), 0.8f), (b.position, b.localScale.x));
		app.Do("tap 613 640", "wait 1.2");
		// b goes to its ST1 pose, scale 0.6, not to the 0.5 it started with.
		Assert.Equal((new Vector3(0.4f, 0, 0), 0.6f), (b.position, b.localScale.x));       // b tapped again: to its ST1
		// b is enlarged again before the car is lost, so the house loads while a car pose is held.
		// The log must show no ERROR line across that switch.
		app.Do("tap 613 640", "lose", "see housetarget housetarget", "wait 1", "tap 360 640", "wait 1.2");
		Assert.Equal(0.5f, App.Find("cloudroot/house(Clone)/h").transform.localScale.x);  // after a new load, h enlarged
		Assert.DoesNotContain("ERROR", app.Log);
	}

	/// <summary>
	/// The centre tap makes box the action object, with AT1 and AT2 as its poses. A drag turns it,
	/// and a pinch scales it within limits taken from AT2.
	/// </summary>
	[Fact]
	public void DragSpinsAndPinchZoomsTheActionObjectWithinItsLimits()
	{
		using var app = Load(@"{ 'name': 'car', 'children': [
  {'name': 'box', 'components': [ {'type': 'BoxCollider'}, {'type': 'ARMarkers', 'HaveActionObj': true, 'ActionObj': 'box', 'AT1': 'a1', 'AT2': 'a2'} ]},
  {'name': 'a1'}, {'name': 'a2', 'scale': [0.5,0.5,0.5]} ] }");
		var box = Car("box").transform;
		app.Do("tap 360 640", "drag 40 0", "wait 1");
		Assert.InRange(box.eulerAngles.y, 290f, 330f);       // a drag to the right turns it about 50 degrees back
		// A pinch of -3000 grows the box to the cap of 3.4 × 0.5 = 1.7. The later 6000 pinch
		// shrinks it to 0.4 × 0.5 = 0.2.
		app.Do("pinch -3000", "wait 2");
		Assert.Equal(0.5f * 3.4f, box.localScale.x, 4);      // zoom stops at ScalUp times AT2's scale
		app.Do("pinch 6000", "wait 3");
		Assert.Equal(0.5f * 0.4f, box.localScale.x, 4);      // and at ScaleDown times it
		// The second tap returns box to AT1, whose scale is 1.
		app.Do("tap 360 640", "wait 1.2");
		float y = box.eulerAngles.y;
		app.Do("drag 40 0", "wait 1");
		Assert.Equal((1f, y), (box.localScale.x, box.eulerAngles.y));  // tapped again: back to AT1, no more spin
	}

	[Fact]
	public void EnventActionRunsTheMarkers2Actions()
	{
		// A single tap through EnventAction runs all of ARMarkers2's actions: both movies, go's
		// FSM, another bundle, the horn, the page, the rotate object and the message. honked waits
		// for the horn.
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'}, {'type': 'EnventAction', 'ActionObject': ''},
  {'type': 'ARMarkers2', 'HavePlaneMovie': true, 'PlaneMovieObj': 'screen', 'HaveScreenMovie': true, 'ScreenMovieObj': 'film',
   'HaveEnventAction': true, 'EnventAcionObjs': ['go'], 'haveOtherAssets': true, 'assetIndex': ['2'],
   'HaveEnventAudios': true, 'IsAudioEnvent': true, 'Audios': [{'name': 'horn', 'length': 1}], 'EnventObject': ['honked'],
   'HaveHtmlLink': true, 'htmlName': 'page.html', 'HaveRotTransObj': true, 'RotTransObj': 'spin', 'RotTransObjScalValue': 2,
   'ScaleDownValue': 0.5, 'ScaleUpValue': 2, 'HaveMessageObj': true, 'MessageTxt': {'text': 'Hello car'}, 'MessageshowTime': '3'} ],
  'children': [ " + Echo("go") + ", " + Echo("honked") + @", {'name': 'spin'}, {'name': 'film', 'components': [ {'type': 'MovieLink', 'MovieName': 'movie.mp4', 'loadingObj': 'film'} ]},
    {'name': 'screen', 'components': [ {'type': 'MeshRenderer'}, {'type': 'AudioSource'}, {'type': 'MobileMovieTexture'},
      {'type': 'MovieMarker', 'MovieName': 'movie.mp4', 'loadingObjPos': 'screen', 'MtPlanefirst': 'first', 'MtPlaneMovie': 'movie'} ]} ] }",
			MovData, ("car/movie.mp4", "5"));
		app.Do("tap 360 640", "wait 1");
		Assert.Contains("[movietexture] play " + app.DataDir + "/car/movie.mp4", app.Log);
		Assert.Contains("LOAD Screen MOV", app.Log);
		Assert.Contains("[fsm] go", app.Log);
		// assetIndex '2' is what brings in the house bundle here.
		Assert.NotNull(App.Find("cloudroot/house(Clone)"));
		Assert.Contains("[audio] AudioAction play horn", app.Log);
		// htmlName is resolved under the server's files/car/ folder.
		Assert.Contains("[openurl] " + App.ServerUrl + "files/car/page.html", app.Log);
		// The rotate object and its three values go into publicvirable.actionobj and the tap
		// handler's scale settings.
		Assert.Equal((Car("spin").transform, 2f, 0.5f, 2f), (publicvirable.actionobj, App.PA.ta.NewScaleValue, App.PA.ta.ScaleDown, App.PA.ta.ScalUp));
		Assert.Contains("Message: Hello car", app.Log);
		Assert.DoesNotContain("[fsm] honked", app.Log);
		// The horn lasts 1 s, so honked is due 2 s after the tap: it is absent at 1 s and present
		// by 2.2 s.
		app.Do("wait 1.2");
		Assert.Contains("[fsm] honked", app.Log);                    // the audio's length + 1 s later
	}

	[Fact]
	public void EnventActionWaitsThenTogglesAndCyclesItsTargetsARMarkers()
	{
		// EnventAction passes the tap to target after delayTime, so target's ARMarkers act and the
		// root's own never do.
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'}, {'type': 'EnventAction', 'ActionObject': 'target', 'delayTime': 0.5},
  {'type': 'ARMarkers', 'HaveLinkObj': true, 'wwwLink': 'http://127.0.0.1/never'} ],
  'children': [ {'name': 'target', 'components': [ {'type': 'ARMarkers', 'HaveToggle': true, 'IsToggleOn': true, 'ToggleObjs': ['lamp'],
    'HaveColorObj': true, 'ColorObj': 'lamp', 'col': [[1,0,0],[0,1,0]]} ]}, {'name': 'lamp', 'components': [ {'type': 'MeshRenderer'} ]} ] }");
		var lamp = Car("lamp");
		app.Do("tap 360 640", "wait 0.3");
		Assert.True(lamp.activeSelf);                                          // not before delayTime
		app.Do("wait 0.3");
		// After 0.6 s in all, the lamp is toggled off and its colour has advanced to green.
		Assert.Equal((false, new Color(0, 1, 0)), (lamp.activeSelf, lamp.renderer.material.color));
		app.Do("tap 360 640", "wait 0.6");
		Assert.Equal((true, new Color(1, 0, 0)), (lamp.activeSelf, lamp.renderer.material.color));   // the toggle flips back, colours wrap
		Assert.DoesNotContain("[openurl]", app.Log);                           // the tapped object's own ARMarkers stay out
	}

	[Fact]
	public void EventActionRecieveGetsOneEventPerGesture()
	{
		// Each gesture yields a single event. A plain tap gives ShottapEvent and also notifies
		// messageObjs and UIAction's SwitchHelp, while the counted, double and long gestures each
		// give their own.
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'}, {'type': 'PlayMakerFSM'},
  {'type': 'EventActionRecieve', 'targetFSM': '', 'ShottapEvent': 'ActionStart', 'DoublecountEvent': 'twice', 'DoubletapEvent': 'dtap', 'LongtapEvent': 'long',
   'EnventAction': '', 'messageObjs': ['echo'], 'FindMessageObjname': ['Actions/UIAction'], 'FindMessageFunction': ['SwitchHelp'], 'FindMessageParams': ['']} ],
  'children': [ " + Echo("echo") + " ] }");
		// LogSince(mark) limits the checks to lines written after this point.
		int mark = app.Log.Length;
		app.Do("tap 360 640");
		Assert.Contains("[fsm] ActionStart\n[fsm] echo", app.LogSince(mark));   // the FSM, then messageObjs
		Assert.NotNull(App.Find("UI/Helpmap"));                                  // FindMessageObjname's function
		// A two-count tap logs only twice, without another ActionStart, and the three-count tap
		// logs nothing.
		app.Do("tap 360 640 2", "doubletap 360 640", "longtap 360 640", "tap 360 640 3");
		Assert.Equal(new[] { "ActionStart", "echo", "twice", "dtap", "long" },
			app.LogSince(mark).Split('\n').Where(l => l.StartsWith("[fsm] ")).Select(l => l.Substring(6)));
	}

	[Fact]
	public void SoundsToggleFadeAndCallBack()
	{
		// The background sound starts with the car. A second tap on the same clip fades it out,
		// and an event audio calls back after its length plus a second.
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'BoxCollider'}, {'type': 'OnARStart'},
  {'type': 'ARMarkers', 'HaveAudio': true, 'IsAudioToggle': true, 'AudioC': {'name': 'bell', 'length': 3}} ],
  'children': [ {'name': 'horn', 'components': [ {'type': 'EnventAction', 'ActionObject': 'horn'},
    {'type': 'ARMarkers2', 'HaveEnventAudios': true, 'IsAudioEnvent': true, 'Audios': [{'name': 'horn', 'length': 1}], 'EnventObject': ['echo']} ]}, " + Echo("echo") + " ] }");
		AudioSource fg = App.Find("Actions/AudioAction").audio, bg = App.Find("Actions/AudioActionBG").audio;
		Assert.Contains("[audio] AudioActionBG play bell", app.Log);      // OnARStart: background sound at the saved volume - 0.25
		// The saved volume is 0.9 here, so the background plays at 0.65.
		Assert.Equal(0.9f - 0.25f, bg.volume, 4);
		app.Do("tap 360 640");
		Assert.Equal(("bell", true, 0.9f), (fg.clip.name, fg.isPlaying, fg.volume));
		// Tapping while bell plays fades it: 0.2 s in, the volume is between 0.3 and 0.7, and by
		// 0.7 s it has stopped.
		app.Do("tap 360 640", "wait 0.2");
		Assert.InRange(fg.volume, 0.3f, 0.7f);                           // the same clip again fades out
		app.Do("wait 0.5");
		Assert.False(fg.isPlaying);
		int mark = app.Log.Length;
		// horn lasts 1 s, so echo is due 2 s after the press: it is missing at 1.9 s and logged by
		// 2.1 s.
		app.Do("press car(Clone)/horn ActionStart", "wait 1.9");
		Assert.Contains("[audio] AudioAction play horn", app.LogSince(mark));
		Assert.DoesNotContain("[fsm] echo", app.LogSince(mark));
		app.Do("wait 0.2");
		Assert.Contains("[fsm] echo", app.LogSince(mark));              // called back the clip's length + 1 s later
	}

	[Fact]
	public void HidingContentSkipsTaggedObjectsAndANewTargetReplacesIt()
	{
		using var app = Load(@"{ 'name': 'car', 'children': [
  {'name': 'body', 'components': [ {'type': 'MeshRenderer'}, {'type': 'BoxCollider'} ]},
  {'name': 'sign', 'tag': 'ignorObj', 'components': [ {'type': 'MeshRenderer'} ]},
  {'name': 'pad', 'tag': 'ignorCollider', 'components': [ {'type': 'BoxCollider'} ]},
  {'name': 'radio', 'components': [ {'type': 'AudioSource'} ]} ] }");
		Renderer body = Car("body").renderer, sign = Car("sign").renderer;
		Collider bodyc = Car("body").collider, pad = Car("pad").collider;
		var radio = Car("radio").audio;
		// Switching to the other camera and back hides the car's renderers and colliders and drops
		// its audio to 0.02 until cartarget is seen again.
		app.Do("press Actions/UIAction SwitchL_Camera", "wait 1", "press Actions/UIAction SwithAR_Camera");   // back in AR: hidden till found
		Assert.Equal((false, false, false, false, 0.02f), (body.enabled, sign.enabled, bodyc.enabled, pad.enabled, radio.volume));
		app.Do("lose", "see cartarget cartarget", "wait 1");
		Assert.Equal((true, true, true, true), (body.enabled, sign.enabled, bodyc.enabled, pad.enabled));
		// Once found, the audio is back at the saved 0.9 less 0.05, that is 0.85.
		Assert.Equal(0.9f - 0.05f, radio.volume, 4);
		// Seeing housetarget replaces the car instance with the house.
		app.Do("lose", "see housetarget housetarget", "wait 1");
		Assert.Null(Car());
		Assert.NotNull(App.Find("cloudroot/house(Clone)"));
	}
}
