// Loading content: cloud recognition, loadkind camera modes, rescan, tracking, manual, QR, arm, offline.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs each loading path end to end on a fresh App: recognition, manual entry through Lod, QR
/// pictures, loading by arm number, and loading with the server gone. Host lines script what the
/// camera sees and how time passes. The tests then check the clones under the cloud root, the
/// camera mode, the cached bundles in the data directory, the local database rows and the log.
/// Content.Data supplies the served data, with loadkind or ignor edited per test.
/// </summary>
public class LoadingTests
{
	/// <summary>
	/// Loaded bundles appear under this prefix as name(Clone).
	/// </summary>
	const string Root = "CloudRecoTarget/cloudroot/";

	static int Rows(string sql, params object[] args) => App.PA.ardb.dbManager.QueryGeneric(sql, args).rows.Count;

	/// <summary>
	/// The cached bundle path, for example DataDir/car/acar.unity3d, which is the a-prefixed bundle
	/// name that Content.Files serves.
	/// </summary>
	static string Cached(App app, string name) => Path.Combine(app.DataDir, name, "a" + name + ".unity3d");

	/// <summary>
	/// A message as it appears in the log, built from the same GetInfo text the app shows.
	/// </summary>
	static string Msg(string key) => "Message: " + GetInfo.info_dic[key];

	[Fact]
	public void CloudReco_LoadsOnline_CachesAndRecords()
	{
		using var app = new App();
		app.Do("wait 1", "see cartarget cartarget", "wait 1");
		var car = App.Find(Root + "car(Clone)");
		Assert.True(car.transform.Find("body").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(Content.Car, File.ReadAllText(Cached(app, "car")));
		// carmindex "1" is the car's arm number; the linked housetarget index and house arm are
		// recorded as well, though neither is shown.
		Assert.Equal(1, Rows("SELECT * FROM arindex WHERE cindexname = ? AND chash = ? AND carmindex = ?", "cartarget", "qr-car", "1"));
		Assert.Equal(1, Rows("SELECT * FROM arindex WHERE cindexname = ?", "housetarget")); // linked index
		Assert.Equal(1, Rows("SELECT * FROM ararm WHERE cindex = 1 AND cname = 'car' AND cversion = '1'"));
		Assert.Equal(1, Rows("SELECT * FROM ararm WHERE cindex = 2 AND cname = 'house'")); // linked arm
		Assert.Equal(1, Rows("SELECT * FROM arlink WHERE cname = 'cartarget' AND clinkarm = '1'"));
		// With the house bundle gone from the served files, the manual load below fails at
		// download.
		File.Delete(Path.Combine(App.ContentDir, "files", "house", "ahouse.unity3d"));
		app.Do("press Actions/Lod LodSourceManual housetarget", "wait 0.5");
		Assert.Null(App.Find(Root + "loading")); // a bundle the server lacks takes its loading bar away
	}

	// Rule: manual/QR entry takes the camera mode from loadkind; automatic recognition always uses AR.
	[Theory]
	[InlineData("1", false, "ARCamera")]
	[InlineData("0", true, "ARCamera")]
	[InlineData("1", true, "L_Camera")]
	[InlineData("2", true, "P_Camera")]
	[InlineData("3", true, "P_Camera pano")]
	[InlineData("4", true, "QRARCamera")]
	[InlineData("9", true, "ARCamera")]
	public void LoadKind_ChoosesTheCameraMode(string loadkind, bool manual, string mode)
	{
		using var app = new App(Content.Data(carLoadkind: loadkind));
		app.Do("wait 1", manual ? "press Actions/Lod LodSourceManual cartarget" : "see cartarget cartarget", "wait 1");
		Assert.NotNull(App.Find(Root + "car(Clone)"));
		// Adds " pano" when a PanoSphere exists, so that loadkind 2 and 3, which are both
		// P_Camera, can be told apart.
		Assert.Equal(mode, publicvirable.CameraMod + (App.Find("PanoSphere") != null ? " pano" : ""));
	}

	[Fact]
	public void Rescan_SameTarget_ReplaysWithoutReloading()
	{
		using var app = new App();
		app.Do("wait 1", "see cartarget cartarget", "wait 1");
		var car = App.Find(Root + "car(Clone)");
		int mark = app.Log.Length;
		app.Do("lose", "wait 1", "see cartarget cartarget", "wait 1");
		// The mark confines this to the second sighting, which logs its metadata again.
		Assert.Contains("MetaData: cartarget", app.LogSince(mark));
		Assert.Same(car, App.Find(Root + "car(Clone)"));
		// A destroyed Unity object converts to false, so this proves the first clone is still
		// alive and not merely still referenced.
		Assert.True(car);
	}

	[Fact]
	public void Tracking_LostHidesContent_FoundShowsIt()
	{
		using var app = new App();
		app.Do("wait 1", "see car-picture cartarget", "wait 1");
		Assert.False(publicvirable.IsReadyScanQR); // a tracked picture (not a frame marker) stops QR scanning
		app.Do("lose");
		var body = App.Find(Root + "car(Clone)/body").GetComponent<MeshRenderer>();
		var box = App.Find(Root + "car(Clone)").GetComponent<BoxCollider>();
		// Losing the target disables the renderer and the collider but keeps the clone, so the
		// same references are checked after the next sighting.
		Assert.False(body.enabled);
		Assert.False(box.enabled);
		Assert.True(publicvirable.IsReadyScanQR);
		app.Do("see car-picture cartarget", "wait 1");
		Assert.True(body.enabled);
		Assert.True(box.enabled);
		Assert.False(publicvirable.IsReadyScanQR);
	}

	[Fact]
	public void Manual_LoadsThePlacedContent()
	{
		using var app = new App();
		app.Do("wait 1", "press Actions/Lod LodSourceManual housetarget", "wait 1");
		var house = App.Find(Root + "house(Clone)").transform; // iflocation "1": placed by the arm's location
		// These values come from the house arm's location in Content.Data: t (0, 0.5, 0), r (0,
		// 90, 0) and s (2, 2, 2).
		Assert.Equal(new Vector3(0, 0.5f, 0), house.position);
		Assert.Equal(90f, house.eulerAngles.y, 3);
		Assert.Equal(new Vector3(2, 2, 2), house.localScale);
		// housetarget's loadkind is "1", and manual entry follows it into orbit mode.
		Assert.Equal(publicvirable.CamMod.L_Camera, publicvirable.CameraMod);
	}

	static string QrPicture(string text)
	{
		// Encodes text as a 200 by 200 QR image and writes it as a PNG through Content.Picture,
		// returning the file's path.
		var qr = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 200, Height = 200 } }.Write(text);
		return Content.Picture(text, qr.Width, qr.Height, qr.Pixels);
	}

	// A QR picture loads the index its hash names; in QR-AR mode (loadkind 4) losing the frame marker lets the next one load.
	[Fact]
	public void Qr_LoadsTheIndexItsHashNames()
	{
		using var app = new App(Content.Data(carLoadkind: "4"));
		// The marker, an empty qr line and lose come between the two pictures; the second picture
		// must then load housetarget by its hash, qr-house.
		app.Do("wait 1", "qr " + QrPicture("qr-car"), "wait 1", "marker FrameMarker0", "qr", "lose", "qr " + QrPicture("qr-house"), "wait 1");
		Assert.Contains("QR: qr-car", app.Log);
		Assert.Contains("QR: qr-house", app.Log);
		Assert.NotNull(App.Find(Root + "house(Clone)"));
	}

	[Fact]
	public void Arm_LoadsByArmIndex()
	{
		using var app = new App();
		app.Do("wait 1");
		// Calls LodArm directly with arm index "2" and recognises no target first.
		App.PA.ld.LodArm("2", "arm");
		app.Do("wait 1");
		Assert.NotNull(App.Find(Root + "house(Clone)"));
		Assert.True(File.Exists(Cached(app, "house")));
		Assert.Equal(1, Rows("SELECT * FROM ararm WHERE cindex = 2 AND cname = 'house'"));
	}

	[Fact]
	public void Offline_ServerGone_SameTargetLoadsFromDatabaseAndCache()
	{
		using var app = new App(Content.Data(carLoadkind: "1"));
		app.Do("wait 1", "see cartarget cartarget", "wait 1");
		var first = App.Find(Root + "car(Clone)");
		app.Do("press Actions/Lod LodSourceManual mystery", "wait 5"); // nothing found: the next load starts afresh
		// From here the served data isn't JSON, and the asserts below show the app going offline.
		StartupTests.ServerData("not json");
		int mark = app.Log.Length;
		app.Do("lose", "see cartarget cartarget", "wait 2");
		var car = App.Find(Root + "car(Clone)");
		Assert.NotNull(car);
		Assert.Equal(publicvirable.CamMod.ARCamera, publicvirable.CameraMod); // automatic recognition: AR, whatever the loadkind
		// A new clone is built from the database and cache, unlike the replay in the rescan test.
		Assert.NotSame(first, car);
		// Checks only lines after the mark: the offline path offers no update.
		Assert.DoesNotContain("Download New Version", app.LogSince(mark));
		Assert.False(publicvirable.IsInternet);
		Assert.Contains("TRY to Conect:", app.LogSince(mark)); // the version check starts over
		Assert.Contains(Msg("offlinemod"), app.LogSince(mark));
		// housetarget is recorded (linked from cartarget) but its bundle was never downloaded.
		app.Do("press Actions/Lod LodSourceManual housetarget", "wait 6"); // after the offline message's 6 s
		Assert.Contains(Msg("noofflinesource"), app.LogSince(mark));
		// After the failed housetarget load the car clone is gone as well.
		Assert.Null(App.Find(Root + "car(Clone)"));
	}

	[Theory]
	[InlineData(true, "noonlinesource")]
	[InlineData(false, "noofflinesource")]
	public void UnknownTarget_TheAppSaysSo(bool online, string message)
	{
		// Online uses the working server URL and offline uses DeadUrl; the same unknown target is
		// seen either way.
		using var app = new App(servers: new[] { online ? App.ServerUrl : StartupTests.DeadUrl() });
		app.Do("wait 1", "see mystery mystery", "wait 6"); // offline: after the offline message's 6 s
		Assert.Equal(online, publicvirable.IsInternet);
		Assert.Contains(Msg(message), app.Log);
		// includeInactive is true, so hidden content counts too, and an empty result means nothing
		// was loaded.
		Assert.Empty(App.Find("CloudRecoTarget/cloudroot").GetComponentsInChildren<Collider>(true));
	}

	// Rule: an arm in the index's ignor list is downloaded and cached but not shown.
	[Fact]
	public void IgnoredArm_IsCachedButNotShown()
	{
		// The replaced text occurs only in cartarget's entry, the one that links housetarget, and
		// its ignor "3,1" contains arm 1, the car.
		using var app = new App(Content.Data().Replace("\"ignor\": \"\", \"search\": \"\", \"icopath\": \"\", \"links\": [\"housetarget\"]",
			"\"ignor\": \"3,1\", \"search\": \"\", \"icopath\": \"\", \"links\": [\"housetarget\"]"));
		app.Do("wait 1", "see cartarget cartarget", "wait 1");
		Assert.True(File.Exists(Cached(app, "car")));
		Assert.Null(App.Find(Root + "car(Clone)"));
	}
}
