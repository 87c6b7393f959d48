// Every marker's ActionStart, on content loaded from a bundle as the server serves it.
using System.IO;
using UnityEngine;
using Xunit;
using static TapTests;

/// <summary>
/// Loads one car bundle whose children each hold a different marker, then presses each marker's
/// ActionStart in turn. After each press it checks the log, the scene, the camera mode or the
/// server's posts file. All steps share one App and one scene, so their order matters: each camera
/// marker starts from the mode the previous one left, and destroy and active change which children
/// later steps find. MovieMarker2, ARACTION_Marker and the delayed GetMessageMarker act without a
/// press, at load or on lose.
/// </summary>
public class MarkerTests
{
	/// <summary>
	/// Builds a child with one component. The component text is spliced in raw, so a caller can add
	/// fields after the type, or close the object and open a second component, as msg does.
	/// </summary>
	static string C(string name, string component) => "{'name': '" + name + "', 'components': [ {'type': " + component + "} ]}";

	[Fact]
	public void EachMarkerDoesItsAction()
	{
		// The post marker sends to this server, whose posts.txt the test reads back.
		string server = App.ServerUrl;
		using var app = Load(@"{ 'name': 'car', 'components': [ {'type': 'OnARStart'},
  {'type': 'ARMarkers', 'HaveAudio': true, 'IsAudioLoop': true, 'AudioC': {'name': 'music', 'length': 2}} ], 'children': [ " + string.Join(",\n", new[] {
			Echo("ar"), Echo("chimed"), "{'name': 'hidden', 'active': false}", "{'name': 'doomed'}", 
			C("aract", "'ARACTION_Marker', 'maract': 'mRenderDisabled', 'recieveActionObj': ['ar']"),
			C("msg", "'GetMessageMarker', 'index': '1'}, {'type': 'StartDelayEnvent', 'DelayTime': 0.5, 'ActionObject': ['msg']"),
			C("share", "'ShareMarker', 'title': 'Car', 'url': 'http://127.0.0.1/s'"),
			C("link", "'HTMLlinkMarker', 'url': 'http://127.0.0.1/h'"),
			C("web", "'WEBMarker', 'urlname': 'http://127.0.0.1/w', 'ifOnline': true, 'messageobj': [], 'targetFSM': []"),
			C("js", "'WEBEvalJSMarker', 'evaljs': 'go()'"),
			C("post", "'PostMessageMarker', 'url': '" + server + "link', 'content': 'posted by car'"),
			C("doar", "'DOARACTION_Marker', 'mdoaract': 'mHelpComeout'"),
			C("sound", "'EventAudioMarker', 'audioinfo': {'Audios': [{'name': 'chime', 'length': 0.5}], 'EnventObject': 'chimed'}"),
			C("destroy", "'WaitAndDestroyMarker', 'waittime': 0.5, 'destroyGameObj': ['doomed']"),
			C("active", "'ActiveObjMarker', 'activeobjs': {'ActiveObjs': ['hidden'], 'DeActiveObjs': ['share']}"),
			C("lcam", "'L_CameraMarker', 'HaveDefaltL_Camera': true, 'ChangeToDefaltL_Camera': true, 'HaveOwnUI': true, 'cusuihideinfo': {'hideMenu': true}"),
			C("arcam", "'AR_CameraMarker', 'ChangeToAR_Camera': true"),
			C("repo", "'RepoView_CameraMarker', 'rep': {'cameraheight': 1, 'staticPosition': [1,0,2], 'bgtexture': 'room'}"),
			C("pcam", "'P_CameraMarker', 'HaveDefaltP_Camera': true, 'ChangeToDefaltP_Camera': true"),
			C("pano", "'P_CameraPanoMarker', 'HaveDefaltP_Camera': true, 'ChangeToDefaltP_Camera': true"),
			C("panoview", "'PanoView_CameraMarker', 'pv': {'panotexture': 'sky'}"),
			"{'name': 'movie', 'components': [ {'type': 'MeshRenderer'}, {'type': 'AudioSource'}, {'type': 'MobileMovieTexture'}, {'type': 'MovieMarker2', "
				+ "'MovieName': 'movie.mp4', 'TestMoviePath': '', 'LoadAtStart': true, 'PlayAfterLoad': true, 'loadingObjPos': 'movie', 'MtPlanefirst': 'a', 'MtPlaneMovie': 'b'} ]}",
			C("asset", "'AssetBundleMarker', 'loadBYIndex': true, 'mlodkind': 'Cloud', 'loadindex': 'housetarget'"),
		}) + " ] }", MovData, ("car/movie.mp4", "5"));
		// Presses one marker, waits 0.1 s unless told otherwise, and returns only the log written
		// since the press, so each check sees that marker's output alone.
		string P(string marker, float wait = 0.1f) { int mark = app.Log.Length; app.Do("press car(Clone)/" + marker + " ActionStart", "wait " + wait); return app.LogSince(mark); }
		// The name of the panorama sphere's texture, or null when there is no PanoSphere.
		string sphere() => App.Find("PanoSphere")?.GetComponent<Renderer>().material.mainTexture.name;
		var cam = App.Find("ARCamera").transform;

		// Checked against the whole log, because the movie acts at load and not on a press.
		Assert.Contains("[movietexture] play " + app.DataDir + "/car/movie.mp4", app.Log);              // MovieMarker2 loads and plays at start
		Assert.Contains("[fsm] ar", app.Do("lose").Log);                                              // ARACTION_Marker
		Assert.Contains("Message: Welcome!", app.Log);                                                // GetMessageMarker (StartDelayEnvent)
		Assert.Contains("[share] Car | Look at this | http://127.0.0.1/s | ", P("share"));
		Assert.Contains("[openurl] http://127.0.0.1/h", P("link"));
		// The web marker adds the device id to the URL as the id query parameter.
		Assert.Contains("[webview] load http://127.0.0.1/w?id=" + publicvirable.DeviceId, P("web"));
		Assert.Contains("[webview] js go()", P("js"));
		P("post");
		// The post marker sends its content to the server's link path, and it lands in posts.txt
		// in the content directory.
		Assert.Contains("posted by car", File.ReadAllText(Path.Combine(App.ContentDir, "posts.txt")));
		P("doar");
		Assert.NotNull(App.Find("UI/Helpmap"));
		// The 0.6 s wait outlasts the 0.5 s chime.
		Assert.Contains("[audio] AudioActionBG play chime", P("sound", 0.6f));
		Assert.False(App.Find("Actions/AudioActionBG").audio.isPlaying);                            // once, after looping music
		Assert.Contains("[fsm] chimed", app.Log);
		// The 0.6 s wait outlasts the 0.5 s waittime before doomed is removed.
		P("destroy", 0.6f);
		Assert.Null(Car("doomed"));
		P("active");
		Assert.Equal((true, false), (Car("hidden") != null, Car("share") != null));
		P("lcam", 1);
		// hideMenu takes UI/HUD/Menu out of the scene while in orbit mode.
		Assert.Equal((publicvirable.CamMod.L_Camera, null), (publicvirable.CameraMod, App.Find("UI/HUD/Menu")));
		P("arcam");
		Assert.Equal((publicvirable.CamMod.ARCamera, null), (publicvirable.CameraMod, cam.parent));
		P("repo");
		// L_Camera goes to staticPosition raised by cameraheight, (1, 0 + 1, 2), and room is on
		// the sphere.
		Assert.Equal((new Vector3(1, 1, 2), "room"), (App.Find("L_Camera").transform.position, sphere()));
		P("pano", 1);
		Assert.Equal((publicvirable.CamMod.P_Camera, "P_Camera"), (publicvirable.CameraMod, cam.parent?.name));
		// Returns to AR so that pcam switches from AR rather than from the panorama mode.
		P("arcam");
		P("pcam", 1);
		Assert.Equal((publicvirable.CamMod.P_Camera, "P_Camera"), (publicvirable.CameraMod, cam.parent?.name));
		P("panoview");
		Assert.Equal("sky", sphere());
		// Loading housetarget by index replaces the car, and the P_Camera mode left by the earlier
		// markers stays.
		P("asset", 1);
		Assert.Equal((false, true, publicvirable.CamMod.P_Camera), (Car() != null, App.Find("cloudroot/house(Clone)") != null, publicvirable.CameraMod));
	}
}
