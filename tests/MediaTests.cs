// Movies, paint capture, sprite sheets, flow map, the weapons table and URL textures: each through a bundle
// (the prefab served for cartarget's arm) naming the app's own components, as content reaches the scripts.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a car prefab as JSON, starts an App serving it as the car bundle, drives time,
/// presses and camera input through app.Do, and then checks the objects spawned under Root and the
/// lines written to app.Log.
/// </summary>
public class MediaTests
{
	/// <summary>
	/// The car bundle's instance lands at this path once cartarget is seen, so Obj and C resolve
	/// child paths relative to it.
	/// </summary>
	public const string Root = "CloudRecoTarget/cloudroot/car(Clone)";
	/// <summary>
	/// This marks the car's arm as carrying movies beside its bundle, as TapTests.MovData does. The
	/// Replace needs the exact text with its spacing, or movpath silently stays "0".
	/// </summary>
	static readonly string MovData = Content.Data().Replace("\"movpath\": \"0\"", "\"movpath\": \"1\"");

	/// <summary>A fresh app whose car bundle is this prefab (root components, children), cartarget just seen.</summary>
	public static App Load(string comps, string children = "", string data = null, params (string, string)[] extra)
	{
		// comps and children are spliced in as raw JSON, so each must be a comma-separated list of
		// objects with no trailing comma. The empty defaults give empty arrays.
		var prefab = "{ \"name\": \"car\", \"components\": [" + comps + "], \"children\": [" + children + "] }";
		// The car bundle goes first in the file list, ahead of extra files such as a movie served
		// under car/. data stays null unless a test passes its own server data.
		var app = new App(data, Content.Files(extra.Prepend(("car/acar.unity3d", prefab)).ToArray()));
		// One second lets start-up finish before the target is seen, so the prefab is already
		// instantiated under Root when a test begins.
		app.Do("wait 1", "see cartarget cartarget");
		return app;
	}

	/// <summary>
	/// Transform.Find returns null for a missing child, so a wrong path fails here with a
	/// NullReferenceException rather than with a false assertion.
	/// </summary>
	public static GameObject Obj(string path) => App.Find(Root).transform.Find(path).gameObject;
	public static T C<T>(string path) where T : Component => Obj(path).GetComponent<T>();
	/// <summary>
	/// This counts non-overlapping occurrences by how much the log shrinks when they are removed:
	/// for "ab ab" and "ab", (5 - 1) / 2 = 2.
	/// </summary>
	public static int Count(string log, string s) => (log.Length - log.Replace(s, "").Length) / s.Length;
	/// <summary>
	/// Serializing the sprite-sheet JSON as a JSON string escapes its quotes, so the whole sheet
	/// can sit as the value of "text" inside the prefab.
	/// </summary>
	static string Q(string s) => System.Text.Json.JsonSerializer.Serialize(s);
	/// <summary>
	/// This is a sibling that end events point at by name. When it is triggered, the log shows its
	/// openurl line, which is how the tests see those events fire.
	/// </summary>
	const string End = @"{ ""name"": ""end"", ""components"": [ {""type"": ""HTMLlinkMarker"", ""url"": ""http://127.0.0.1/end""} ] }";

	/// <summary>
	/// This builds a "screen" child carrying the movie component of the given type, followed by
	/// End, so callers pass it as the children list. The tests read the switch between the "first"
	/// and "movie" materials from sharedMaterial.name.
	/// </summary>
	static string MovieObj(string type, string fields) => @"{ ""name"": ""screen"", ""components"": [ {""type"": ""MeshRenderer""}, {""type"": ""AudioSource""},
		{""type"": ""MobileMovieTexture""}, {""type"": """ + type + @""", ""PlayAfterLoad"": true, ""loadingObjPos"": ""screen"", ""MtPlanefirst"": ""first"",
		""MtPlaneMovie"": ""movie"", " + fields + "} ] }, " + End;

	/// <summary>
	/// This follows one movie from download through its loading bar, playback, a pause that holds
	/// back the end, resume, the end event and a replay.
	/// </summary>
	[Fact]
	public void PlaneMovieDownloadsWithItsBarPlaysPausesAndEnds()
	{
		// The served movie's body is the single character "1", which is later compared against the
		// written file.
		using var app = Load("", MovieObj("MovieMarker", @"""MovieName"": ""movie.mp4"", ""LoadAtStart"": true, ""CanPause"": true,
			""HaveEndEnvent"": true, ""EnventObj"": [""end""]"), MovData, ("car/movie.mp4", "1"));
		// This polls in 0.034 s steps for at most 30 steps, about one second, and stops as soon as
		// the loading bar child appears.
		for (int i = 0; i < 30 && App.Find(Root + "/screen/loadingy") == null; i++) app.Do("wait 0.034");
		Assert.NotNull(App.Find(Root + "/screen/loadingy").GetComponent<LoadingProgress>());
		app.Do("press " + Root + "/screen TogglePlay"); // while it downloads
		app.Do("wait 0.3");
		// The download is expected beside the database file: a path ending in ar.db becomes the
		// same folder plus car/movie.mp4.
		string movie = App.PA.ardb.dbManager.DatabasePath.Replace("ar.db", "car/movie.mp4");
		Assert.Null(App.Find(Root + "/screen/loadingy"));
		Assert.Equal("1", File.ReadAllText(movie));
		Assert.Contains("[movietexture] play " + movie, app.Log);
		Assert.Equal("movie", C<Renderer>("screen").sharedMaterial.name);
		app.Do("press " + Root + "/screen TogglePlay");
		Assert.Contains("[movietexture] pause", app.Log);
		// While paused, 1.2 s passes with no end line, so the pause stops the movie's progress.
		app.Do("wait 1.2");
		Assert.DoesNotContain("[movietexture] end", app.Log);
		// After resuming, the next 1.2 s reaches the end, which opens End's link and puts the
		// "first" material back.
		app.Do("press " + Root + "/screen TogglePlay", "wait 1.2");
		Assert.Contains("[movietexture] resume", app.Log);
		Assert.Contains("[movietexture] end", app.Log);
		Assert.Contains("[openurl] http://127.0.0.1/end", app.Log);
		Assert.Equal("first", C<Renderer>("screen").sharedMaterial.name);
		app.Do("press " + Root + "/screen TogglePlay");
		// The press after the end gives a second play line, yet files/car/movie.mp4 was requested
		// once, so the replay reads the downloaded file.
		Assert.Equal(2, Count(app.Log, "[movietexture] play"));
		Assert.Equal(1, Count(app.Log, "files/car/movie.mp4"));
	}

	/// <summary>
	/// With IsLoop, the load-end event fires when loading finishes, and a press only starts the
	/// movie again instead of pausing it.
	/// </summary>
	[Fact]
	public void LoopingMovie2SignalsLoadEndAndTogglesOnlyToStart()
	{
		using var app = Load("", MovieObj("MovieMarker2", @"""MovieName"": ""movie.mp4"", ""LoadAtStart"": true, ""IsLoop"": true,
			""HaveLodEndEvent"": true, ""EndEventObj"": [""end""]"), MovData, ("car/movie.mp4", "1"));
		app.Do("wait 0.3");
		// Within 0.3 s and before any press, the load-end event has already opened End's link.
		Assert.Contains("[openurl] http://127.0.0.1/end", app.Log);
		// The press logs no pause. The end line and a second play line show the toggle restarted
		// the movie, and the material stays "movie".
		app.Do("press " + Root + "/screen TogglePlay", "wait 1");
		Assert.DoesNotContain("[movietexture] pause", app.Log);
		Assert.Contains("[movietexture] end", app.Log);
		Assert.Equal(2, Count(app.Log, "[movietexture] play"));
		Assert.Equal("movie", C<Renderer>("screen").sharedMaterial.name);
	}

	// A movie whose download fails or whose name leads out of the cache folder is neither written nor played.
	[Theory]
	[InlineData("missing.mp4")]
	[InlineData("../escape.mp4")]
	public void MovieDownloadErrorsLeaveNothing(string name)
	{
		// escape.mp4 sits at the content root, one folder above car/, so the second case names a
		// file that really exists there; missing.mp4 is not served at all.
		using var app = Load("", MovieObj("MovieMarker", @"""MovieName"": """ + name + @""", ""LoadAtStart"": true"), MovData, ("escape.mp4", "1"));
		app.Do("wait 0.5");
		Assert.Contains(name, app.Log);
		// No DownloadMOV object is left under cloudroot after the failed attempt.
		Assert.Null(App.Find("CloudRecoTarget/cloudroot/DownloadMOV"));
		Assert.DoesNotContain("[movietexture] play", app.Log);
		// This searches the whole folder holding the database, subfolders included, so a movie
		// written anywhere there fails the test.
		Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(App.PA.ardb.dbManager.DatabasePath), "*.mp4", SearchOption.AllDirectories));
	}

	// A movie arm's movie is downloaded once and plays full screen, the screen turned to landscape and back;
	// the next run on the same phone plays it from the cache.
	[Fact]
	public void FullScreenMovieDownloadsOnceThenPlaysFromCache()
	{
		// A MovieLink on the prefab's root, with no loading object, is given clip.mp4 with the
		// body "2".
		var files = Content.Files(("car/acar.unity3d", @"{ ""name"": ""car"", ""components"": [ {""type"": ""MovieLink"", ""MovieName"": ""clip.mp4"",
			""LoadAtStart"": true, ""PlayAfterLoad"": true, ""style"": ""Minimal"", ""loadingObj"": """"} ] }"), ("car/clip.mp4", "2"));
		// This is null on the first run. Afterwards it holds that run's data folder, so the second
		// app starts with those downloads.
		string dir = null;
		for (int run = 0; run < 2; run++)
		{
			using var app = new App(MovData, files, dataDir: dir);
			app.Do("wait 1", "see cartarget cartarget", "wait 1");
			dir = app.DataDir;
			// The expression 1 - run expects one request for the clip on run 0 and none on run 1.
			Assert.Equal(1 - run, Count(app.Log, "files/car/clip.mp4"));
			Assert.Equal(1, Count(app.Log, "[movie] " + dir + "/car/clip.mp4"));
			Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
		}
	}

	// A card of half size hx by hz (world units; the camera sees about 0.65 by 1.15) under a paint component.
	static App Card(string type, float hx, float hz, string fields)
	{
		// Each corner is a named child at (x, 0, z) ending in a comma, so the four chain straight
		// into the plane and the remaining children.
		string corner(int i, float x, float z) => $@"{{ ""name"": ""c{i}"", ""position"": [{x}, 0, {z}] }}, ";
		// The corners go c0 (-hx, -hz), c1 (-hx, hz), c2 (hx, hz), c3 (hx, -hz), round the
		// rectangle in order. The plane shows "ok" or "notok", and the 8 by 8 extracted size is
		// what the capture tests measure.
		return Load(@"{""type"": """ + type + @""", ""cornerPoints"": [""c0"", ""c1"", ""c2"", ""c3""], ""RecPlane"": ""plane"", ""isOK"": ""ok"", ""notOK"": ""notok"",
			""extractedTexWidth"": 8, ""extractedTexHeight"": 8, ""ActionObj"": ""act"", ""PreShowObjs"": [""pre""], ""ReadyShowObjs"": [""ready""],
			""ActionMessageObj"": ""end"", " + fields + "}",
			corner(0, -hx, -hz) + corner(1, -hx, hz) + corner(2, hx, hz) + corner(3, hx, -hz) + @"{ ""name"": ""plane"", ""components"": [ {""type"": ""MeshRenderer""} ] },
			{ ""name"": ""act"", ""components"": [ {""type"": ""MeshRenderer"", ""materials"": [""paint""]} ] }, { ""name"": ""pre"" }, { ""name"": ""ready"" }, { ""name"": ""wait"" }, " + End);
	}

	// The card is ready when all four corners are inside the screen and it covers AreaPercent of it.
	[Theory]
	[InlineData(0.6f, 1.1f, true)]
	[InlineData(0.3f, 0.6f, false)]
	[InlineData(0.7f, 1.1f, false)]
	public void PaintCardAreaTest(float hx, float hz, bool ready)
	{
		// Against a view of about 0.65 by 1.15, hx 0.6 and hz 1.1 fit and cover 0.66 / 0.75,
		// roughly 88%. A 0.3 by 0.6 card covers about 24%, and hx 0.7 puts the corners past the
		// side edges.
		using var app = Card("ReTex", hx, hz, @"""ActionMaterial"": ""paint""");
		app.Do("wait 0.2");
		Assert.Equal(ready ? "ok" : "notok", C<Renderer>("plane").sharedMaterial.name);
		Assert.Equal(ready, Obj("ready").activeSelf);
		Assert.Equal(!ready, Obj("pre").activeSelf);
		app.Do("press " + Root + " StartPaint", "wait 0.2");
		Assert.Equal(ready, Obj("act").activeSelf); // a capture starts only from a ready card
	}

	[Fact]
	public void PaintCaptureTakesTheCardAndRepaintResets()
	{
		using var app = Card("ReTex", 0.6f, 1.1f, @"""ActionMaterial"": ""paint""");
		// The "qr" step gives the camera a single green pixel, so all 64 samples of the 8 by 8
		// capture read green.
		app.Do("qr " + Content.Picture("green", 1, 1, new byte[] { 0, 255, 0, 255 }), "wait 0.2", "press " + Root + " StartPaint", "wait 0.2");
		var tex = (Texture2D)C<Renderer>("act").sharedMaterial.mainTexture;                 // the painted texture on the content
		Assert.Equal(8, tex.width);
		Assert.All(tex.GetPixels32(), c => Assert.Equal(new Color32(0, 255, 0, 255), c));   // sampled from the camera's picture
		Assert.True(Obj("act").activeSelf);
		Assert.False(Obj("plane").activeSelf || Obj("pre").activeSelf || Obj("ready").activeSelf);
		Assert.NotNull(App.Find("UI/HUD"));
		Assert.Contains("[openurl] http://127.0.0.1/end", app.Log);
		// RePaint hides the painted content and brings the plane back for another try.
		app.Do("press " + Root + " RePaint", "wait 0.1");
		Assert.False(Obj("act").activeSelf);
		Assert.True(Obj("plane").activeSelf);
	}

	[Fact]
	public void AutoPaintWaitsThenPaintsEveryMaterial()
	{
		using var app = Card("ReTex2", 0.6f, 1.1f, @"""ActionMaterial"": [""m1"", ""m2""], ""AutoPaint"": true, ""waitPaintTime"": 1, ""WaitReadyObj"": ""wait""");
		// At 0.5 s the one-second countdown is still running: "wait" is shown and nothing is
		// painted.
		app.Do("wait 0.5");
		Assert.True(Obj("wait").activeSelf);
		Assert.False(Obj("act").activeSelf);
		app.Do("wait 1");
		Assert.True(Obj("act").activeSelf);
		Assert.False(Obj("wait").activeSelf);
		var mats = App.Find(Root).GetComponent<ReTex2>().ActionMaterial;
		// Both listed materials get a texture of the 8-pixel extracted width.
		Assert.All(mats, m => Assert.Equal(8, m.mainTexture.width));
		Assert.Contains("[openurl] http://127.0.0.1/end", app.Log);
		app.Do("press " + Root + " RePaint", "wait 0.5");
		Assert.False(Obj("act").activeSelf); // the card still in view: the wait starts over
		app.Do("wait 1");
		Assert.True(Obj("act").activeSelf);
	}

	// A sheet of four 10x10 frames side by side; frame 2 is trimmed (spriteSourceSize).
	static string Sprite(string name, string type, string fields) => @"{ ""name"": """ + name + @""", ""components"": [ {""type"": """ + type + @""", ""fps"": 1,
		""jsons"": {""text"": " + Q(@"{""meta"": {""size"": {""w"": 40, ""h"": 10}}, ""frames"": [ {""frame"": {""x"": 0, ""y"": 0, ""w"": 10, ""h"": 10}},
			{""frame"": {""x"": 10, ""y"": 0, ""w"": 10, ""h"": 10}}, {""frame"": {""x"": 20, ""y"": 0, ""w"": 10, ""h"": 10}, ""spriteSourceSize"": {""x"": 5, ""y"": 2}},
			{""frame"": {""x"": 30, ""y"": 0, ""w"": 10, ""h"": 10}} ]}") + @"}, " + fields + @"} ],
		""children"": [ { ""name"": ""quad"", ""components"": [ {""type"": ""MeshRenderer""} ] } ] }";

	// The frame each sprite shows (from its texture offset), sampled once a second for n seconds.
	static string Frames(App app, string[] names, int n)
	{
		var sb = new System.Text.StringBuilder();
		// The wait sits in the loop's iterator, so each pass samples first and then advances one
		// second, and n passes take n seconds.
		for (int i = 0; i < n; i++, app.Do("wait 1"))
			foreach (var s in names)
				sb.Append(s).Append((int)System.Math.Round(C<Renderer>(s + "/quad").sharedMaterial.GetTextureOffset("_MainTex").x * 4)).Append(' ');
		return sb.ToString();
	}

	[Fact]
	public void SpriteSheetPlaysItsClip()
	{
		// startclip 1 picks the second clip, which covers sheet frames 1 to 3 counted from 0. At
		// fps 1 the clip steps one frame a second.
		using var app = Load("", Sprite("s", "fl_sprite_json", @"""clips"": [[1, 2], [1, 3]], ""startclip"": 1, ""startframe"": 9, ""enableTransform"": true, ""enableScalse"": true"));
		app.Do("wait 2.5");
		var quad = Obj("s/quad").transform;
		Assert.Equal(new Vector2(0.5f, 0), C<Renderer>("s/quad").sharedMaterial.GetTextureOffset("_MainTex")); // frame 2 (clip 1..3 started at its last, 3)
		Assert.Equal(new Vector2(0.25f, -1), C<Renderer>("s/quad").sharedMaterial.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector3(0.1f, 0, -0.04f), quad.localPosition); // trimmed by (5, 2)
		Assert.Equal(new Vector3(0.02f, 1, 0.02f), quad.localScale);
		// Sampling at 2.5 to 5.5 s gives 2, 3, 1, 2: the clip wraps from its last frame, 3, to its
		// first, 1, and never shows frame 0.
		Assert.Equal("s2 s3 s1 s2 ", Frames(app, new[] { "s" }, 4));
	}

	[Fact]
	public void SpriteSheetPingPongReverseAndPlayOnce()
	{
		// pp has no clips and bounces across the whole sheet. rev runs [1, 3] backwards, and once
		// runs [1, 3] a single time before triggering End.
		using var app = Load("", Sprite("pp", "fl_sprite_json", @"""pingpong"": true, ""clips"": []") + ", " +
			Sprite("rev", "fl_sprite_json", @"""reverse"": true, ""clips"": [[1, 3]]") + ", " +
			Sprite("once", "fl_sprite_json_envent", @"""playonce"": true, ""clips"": [[1, 3]], ""EnventObject"": [""end""]") + ", " + End);
		app.Do("wait 0.5");
		// Read per sheet: pp goes 0 1 2 3 2 1 0 without repeating its ends, rev goes 1 3 2 1 3 2 1
		// wrapping within its clip, and once goes 1 2 3 and holds 3.
		Assert.Equal("pp0 rev1 once1 pp1 rev3 once2 pp2 rev2 once3 pp3 rev1 once3 pp2 rev3 once3 pp1 rev2 once3 pp0 rev1 once3 ",
			Frames(app, new[] { "pp", "rev", "once" }, 7));
		Assert.Equal(1, Count(app.Log, "[openurl] http://127.0.0.1/end"));
	}

	[Fact]
	public void FlowMapPhases()
	{
		// Each flow object has two materials, and the offsets are read from the second.
		string flow(string name, string fields) => @"{ ""name"": """ + name + @""", ""components"": [ {""type"": ""MeshRenderer"", ""materials"": [""a"", ""b""]},
			{""type"": ""FlowController"", " + fields + "} ] }";
		using var app = Load("", flow("fwd", @"""speed"": 0.1") + ", " + flow("back", @"""speed"": -0.1") + ", " + flow("special", @"""speed"": 1, ""useSpecial"": true,
			""alphaCurve"": {""keys"": [{""time"": 0, ""value"": 1}, {""time"": 0.25, ""value"": 1}, {""time"": 0.5, ""value"": 0.5}]}"));
		Vector4 V(string n) => C<Renderer>(n).sharedMaterials[1].GetVector("_FlowMapOffset");
		app.Do("wait 0.1");
		// The first readings are taken at 0.1 s, so the next ones, one second later, measure a
		// whole second of motion.
		var f1 = V("fwd"); var b1 = V("back");
		app.Do("wait 1");
		Vector4 f = V("fwd"), b = V("back"), s = V("special");
		Assert.Equal(0.1f, f.x - f1.x, 3); // speed per second
		Assert.Equal(f.x + 0.25f, f.y, 3); // half a phase behind
		// z weighs the two layers by how far x is from 0.25: with x = 0.15, y = 0.4 and z = (0.25
		// - 0.15) / 0.25 = 0.4.
		Assert.Equal(System.Math.Abs(0.25f - f.x) / 0.25f, f.z, 3);
		// A negative speed moves y down by 0.1 a second, with x trailing 0.25 below it and z
		// measured from -0.25.
		Assert.Equal(-0.1f, b.y - b1.y, 3);
		Assert.Equal(b.y - 0.25f, b.x, 3);
		Assert.Equal(System.Math.Abs(0.25f + b.x) / 0.25f, b.z, 3);
		Assert.False(C<FlowController>("special").enabled); // one phase, then off
		// With useSpecial at speed 1, both offsets are equal once it stops, and alpha sits near
		// the curve's 0.5 at time 0.5.
		Assert.Equal(s.x, s.y);
		Assert.InRange(C<Renderer>("special").sharedMaterials[1].GetColor("_FlowColor").a, 0.45f, 0.6f); // faded along alphaCurve
	}

	// The weapons a fresh phone ships: the join leaves out the one of no known type; then the first with WeaponID > 4,
	// or none once they are gone.
	[Fact]
	public void WeaponsTable()
	{
		// The table's dbManager and outputText are left empty in the prefab, and no server data is
		// given, yet its listing appears on the root's GUIText.
		using var app = new App(null, Content.Files(("car/acar.unity3d", @"{ ""name"": ""car"", ""components"": [ {""type"": ""SimpleSQLManager""}, {""type"": ""GUIText""},
			{""type"": ""SimpleTable"", ""dbManager"": """", ""outputText"": """"} ] }")));
		app.Do("wait 1", "see cartarget cartarget", "wait 0.2");
		Assert.Equal("Weapons\n\nName: 'Sword' Damage:10 Cost:5 Weight:3 Type:Blade\nName: 'Longbow' Damage:7.5 Cost:12 Weight:1 Type:Bow\n" +
			"Name: 'Oak Staff' Damage:6 Cost:8 Weight:2 Type:Staff\nName: 'Dagger' Damage:4 Cost:2 Weight:0.5 Type:Blade\n" +
			"Name: 'Crossbow' Damage:9 Cost:15 Weight:4 Type:Bow\n\nFirst record where the WeaponID > 4: Crossbow\n", App.Find(Root).GetComponent<GUIText>().text);
		// This deletes the rows with WeaponID above 4 straight through the app's database manager,
		// which removes Crossbow.
		App.PA.ardb.dbManager.Execute("DELETE FROM Weapon WHERE WeaponID > ?", 4);
		// A second SimpleTable, wired by hand to the same database and text, runs its queries
		// again over the trimmed table.
		var table = App.Find(Root).AddComponent<SimpleTable>();
		table.dbManager = App.PA.ardb.dbManager;
		table.outputText = App.Find(Root).GetComponent<GUIText>();
		app.Do("wait 0.1");
		Assert.EndsWith("Type:Blade\n\nFirst record where the WeaponID > 4: No record found\n", table.outputText.text);
	}

	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg=="; // 2x2 red

	[Fact]
	public void UrlTextureAndTextDownloadOntoContent()
	{
		// The PNG is binary, so it is written as bytes straight into the served car folder rather
		// than passed as one of Content.Files' string contents.
		Directory.CreateDirectory(Path.Combine(App.ContentDir, "files", "car"));
		File.WriteAllBytes(Path.Combine(App.ContentDir, "files", "car", "pic.png"), System.Convert.FromBase64String(Png));
		string url = App.ServerUrl + "files/car/";
		// The root's marker fetches pic.png onto board with a loading bar, and "bad" asks for the
		// unserved none.png. "text" fills one label from note.txt, served as "Hello", and one from
		// the unserved none.txt.
		using var app = Load(@"{""type"": ""URLTextureMarker"", ""urltexture"": {""ObjTexture"": true, ""URLTextureObjs"": [""board""], ""url"": """ + url + @"pic.png"",
			""haveLoading"": true, ""loadT"": [0, 0.1, 0], ""size"": 8}}", @"{ ""name"": ""board"", ""components"": [ {""type"": ""MeshRenderer""} ] },
			{ ""name"": ""bad"", ""components"": [ {""type"": ""URLTextureMarker"", ""urltexture"": {""ObjTexture"": true, ""URLTextureObjs"": [""board""],
			  ""url"": """ + url + @"none.png"", ""haveLoading"": true, ""size"": 8}} ] },
			{ ""name"": ""text"", ""components"": [ {""type"": ""URLTextMarker"", ""urltext"": {""lables"": [""text/label"", ""text/label2""], ""TextURLs"": [""" + url + @"note.txt"", """ + url + @"none.txt""]}} ],
			  ""children"": [ { ""name"": ""label"", ""components"": [ {""type"": ""UILabel""} ] }, { ""name"": ""label2"", ""components"": [ {""type"": ""UILabel"", ""text"": ""old""} ] } ] }", null, ("car/note.txt", "Hello"));
		// The first ActionStart starts the download and shows the loading bar; the second, after
		// it has finished, puts the texture on board.
		app.Do("wait 0.2", "press " + Root + " ActionStart");
		Assert.NotNull(App.Find("CloudRecoTarget/cloudroot/loading"));
		app.Do("wait 0.2", "press " + Root + " ActionStart", "wait 0.2");
		var tex = (Texture2D)C<Renderer>("board").sharedMaterial.mainTexture;
		// The texture has the picture's own 2-pixel width, not the size of 8 given to the marker.
		Assert.Equal(2, tex.width);
		Assert.Equal(new Color32(255, 0, 0, 255), tex.GetPixels32()[0]);
		Assert.Null(App.Find("CloudRecoTarget/cloudroot/loading"));
		Assert.Equal(1, Count(app.Log, "Download URLTexture")); // loadonce
		app.Do("press " + Root + "/bad ActionStart", "wait 0.2");
		Assert.Null(App.Find("CloudRecoTarget/cloudroot/loading")); // a failed download takes its loading bar away
		app.Do("press " + Root + "/text ActionStart", "wait 0.2");
		Assert.Equal("Hello", C<UILabel>("text/label").text);
		Assert.NotNull(C<UILabel>("text/label").font);
		Assert.Equal("old", C<UILabel>("text/label2").text); // a failed request leaves its label
	}
}
