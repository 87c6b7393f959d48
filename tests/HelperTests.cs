// The small helpers (look, camera followers, LookCam, effectScale, Target, f, Back, ChargeModeSwitcher, loadscean),
// each on content loaded through a bundle, driven by frames and host lines.
using UnityEngine;
using Xunit;
using static MediaTests;

/// <summary>
/// Loads small scenes through a bundle, drives them with wait, press, pinch, scroll and gui lines,
/// and checks transforms, field of view, particle settings and log text. Near compares positions by
/// distance. Turned compares rotations by the absolute quaternion dot product, so q and -q count as
/// the same rotation. Each test owns an App and disposes of it at the end.
/// </summary>
public class HelperTests
{
	/// <summary>
	/// Passes when the positions are less than 0.01 apart, which absorbs small float drift from
	/// frame updates.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual);
	/// <summary>
	/// A |dot| above 0.9999 means cos(θ/2) &gt; 0.9999, so the two rotations differ by less than
	/// about 1.6 degrees.
	/// </summary>
	static void Turned(Vector3 euler, Transform t) => Assert.True(Mathf.Abs(Quaternion.Dot(Quaternion.Euler(euler), t.rotation)) > 0.9999f, "expected " + euler + " got " + t.eulerAngles);

	[Fact]
	public void FollowersTrackTheCameraAndTheirTargets()
	{
		using var app = Load("", @"{ ""name"": ""look"", ""position"": [1, 0, 0], ""components"": [ {""type"": ""look""} ] },
			{ ""name"": ""pos"", ""components"": [ {""type"": ""CameraPosMarker""} ] },
			{ ""name"": ""looker"", ""components"": [ {""type"": ""CameraLookMarker"", ""obj"": ""look""} ] },
			{ ""name"": ""follow"", ""components"": [ {""type"": ""CameraPosLookMarker"", ""mheight"": 0.5, ""obj"": ""tgt""} ] },
			{ ""name"": ""tgt"", ""position"": [0.2, 0.1, 0.3], ""rotation"": [30, 40, 50] }");
		app.Do("wait 0.2");
		Turned(new Vector3(0, 270, 0), Obj("look").transform); // turns about y only, toward the camera
		// pos takes on the camera's pose: two units up, pitched 90 degrees to look down.
		Near(new Vector3(0, 2, 0), Obj("pos").transform.position);
		Turned(new Vector3(90, 0, 0), Obj("pos").transform);
		// looker stands at the origin and faces look at (1, 0, 0), a 90-degree turn about y.
		Turned(new Vector3(0, 90, 0), Obj("looker").transform);
		// follow sits mheight above tgt, (0.2, 0.1 + 0.5, 0.3), and keeps tgt's y and z angles
		// while dropping its 30-degree x.
		Near(new Vector3(0.2f, 0.6f, 0.3f), Obj("follow").transform.position);
		Turned(new Vector3(0, 40, 50), Obj("follow").transform);
	}

	[Fact]
	public void LookCamZoomsThePanoramaWithinItsClamp()
	{
		// The marker's preset enables background scaling; its ActionStart press switches to the
		// panorama camera on cameraScale.
		using var app = Load(@"{""type"": ""P_CameraPanoMarker"", ""Have_P_PanoCameraInfo"": true, ""ChangeP_PanoCamera"": true,
			""_P_CameraInfo"": {""HaveBG"": true, ""enableBGScale"": true}}");
		app.Do("wait 0.2", "press " + Root + " ActionStart", "wait 0.5");
		var cam = App.Find("ARCamera/cameraScale").GetComponent<Camera>();
		Assert.True(cam.enabled);
		// Starts with the opening field of view, then adds one reading, rounded to 0.1, after each
		// input and 2 s to settle.
		var fov = new System.Collections.Generic.List<double> { cam.fieldOfView };
		foreach (var line in new[] { "pinch 100", "scroll 1", "pinch 1000", "pinch -1000" })
		{
			app.Do(line, "wait 2");
			fov.Add(System.Math.Round(cam.fieldOfView, 1));
		}
		// 30 is both the start and the lower clamp, 80 the upper: pinch 100 and scroll 1 widen it
		// step by step, pinch 1000 stops at 80 and pinch -1000 stops at 30.
		Assert.Equal(new[] { 30, 48.7, 67.5, 80, 30 }, fov);
	}

	[Fact]
	public void EffectScaleTargetAndShow()
	{
		using var app = Load("", @"{ ""name"": ""fx"", ""components"": [ {""type"": ""effectScale""} ], ""children"": [ { ""name"": ""p"", ""components"": [ {""type"": ""ParticleSystem""} ] } ] },
			{ ""name"": ""target"", ""position"": [1, 0, 0.5], ""components"": [ {""type"": ""Target"", ""hitEffect"": ""boom"", ""minX"": 2, ""maxX"": 3, ""minY"": -1, ""maxY"": 1} ] },
			{ ""name"": ""boom"", ""components"": [ {""type"": ""ParticleSystem""} ] }, { ""name"": ""f"", ""components"": [ {""type"": ""f""} ] }");
		app.Do("wait 0.2");
		Obj("fx").transform.localScale = new Vector3(2, 2, 2);
		app.Do("wait 0.1");
		var p = C<ParticleSystem>("fx/p");
		// The values follow the scale linearly: going from scale 2 to 0.5 divides both by four (10
		// to 2.5, 2 to 0.5), which matches Unity's default start speed 5 and size 1 at scale 1.
		Assert.Equal((10f, 2f), (p.startSpeed, p.startSize));
		Obj("fx").transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		app.Do("wait 0.1");
		Assert.Equal((2.5f, 0.5f), (p.startSpeed, p.startSize));

		// The trigger plays boom at the target's old position, then moves the target to a point
		// inside minX..maxX and minY..maxY with z at 0.
		app.Do("press " + Root + "/target OnTriggerEnter");
		Assert.Contains("[particles] boom emit 30", app.Log);
		Near(new Vector3(1, 0, 0.5f), Obj("boom").transform.position);
		var t = Obj("target").transform.position;
		Assert.True(t.x >= 2 && t.x <= 3 && t.y >= -1 && t.y <= 1 && t.z == 0, t.ToString());

		app.Do("press " + Root + "/f show hello");
		Assert.Contains("WARNING: hello", app.Log);
	}

	[Fact]
	public void GuiButtonsSwitchChargeModeAndLoadLevels()
	{
		// TapDetector starts in Five, and ChargeModeSwitcher's tapDetector field is empty, yet the
		// clicks below still change the TapDetector on the same root.
		using var app = Load(@"{""type"": ""TapDetector"", ""chargeMode"": ""Five""}, {""type"": ""ChargeModeSwitcher"", ""tapDetector"": """"}, {""type"": ""Back""}, {""type"": ""loadscean""}");
		app.Do("wait 0.2");
		var modes = "";
		// Three clicks at one spot step the mode from Five to While, One and Three, each read
		// after its click.
		for (int i = 0; i < 3; i++) { app.Do("gui 600 50"); modes += App.Find(Root).GetComponent<TapDetector>().chargeMode + " "; }
		Assert.Equal("While One Three ", modes);
		// This spot asks for a Menu scene the build lacks, so the app only logs it and the root
		// object stays.
		app.Do("gui 50 20");
		Assert.Contains("[level] this build has no scene Menu", app.Log);
		Assert.NotNull(App.Find(Root));
		int mark = app.Log.Length;
		// LoadScean builds the main scene again, which removes the loaded root; the mark confines
		// the startup check to lines after the press.
		app.Do("press " + Root + " LoadScean", "wait 0.5");
		Assert.Null(App.Find(Root));
		Assert.Contains("TRY to Conect", app.LogSince(mark)); // the main scene was built again and starts over
	}
}
