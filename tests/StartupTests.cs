// Start-up and version check (versionContorl): online, update offer, next server, offline mode, back online.
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

public class StartupTests
{
	/// <summary>A loopback address nothing listens on.</summary>
	internal static string DeadUrl()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	internal static void ServerData(string json) => File.WriteAllText(Path.Combine(App.ContentDir, "data.json"), json);

	static string Offline => "Message: " + GetInfo.info_dic["offlinemod"];

	[Fact]
	public void Online_AppliesTheServersSettings()
	{
		var data = Content.Data().Replace("\"randomrate\": \"50\", \"messagetime\": \"100\"", "\"randomrate\": \"20\", \"messagetime\": \"30\"")
			.Replace("\"StartM\": \"0\"", "\"StartM\": \"1\"").Replace("\"StartA\": \"0\", \"Aname\": \"\"", "\"StartA\": \"1\", \"Aname\": \"cartarget\"");
		using var app = new App(data);
		app.Do("wait 1");
		Assert.Contains("TRY to Conect:" + App.ServerUrl + "link", app.Log);
		Assert.True(publicvirable.IsInternet);
		Assert.True(publicvirable.IsReadyScanQR);
		Assert.Equal(20, publicvirable.RandomRatePer);
		Assert.Equal(30f, publicvirable.ReciveMessageTime);
		Assert.Contains("Message: Welcome!", app.Log); // StartM
		Assert.NotNull(App.Find("CloudRecoTarget/cloudroot/car(Clone)")); // StartA loads Aname
		Assert.NotNull(App.Find("UI/HUD/Menu/Share"));
		Assert.Null(App.Find("UI/DownloadPanel")); // same version: no offer
		Assert.Null(App.Find("UI/HUD/Scanebox"));
	}

	[Theory]
	[InlineData("2.0", "files/app.apk")]
	[InlineData("0", "files/new.apk")] // "0": url names a JSON that holds the real url and version
	public void NewerVersion_OffersTheDownload(string version, string opened)
	{
		var data = Content.Data(version).Replace("{base}files/app.apk", version == "0" ? "{base}files/version.json" : "{base}files/app.apk");
		var files = Content.Files(("version.json", "{\"data\":{\"url\":\"" + App.ServerUrl + "files/new.apk\",\"version\":\"3.0\"}}"));
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a phone that writes decimals with a comma
		try
		{
			using var app = new App(data, files);
			app.Do("wait 3");
			Assert.NotNull(App.Find("UI/DownloadPanel"));
			app.Do("press Actions/versionContorl OpenURL");
			Assert.Contains("[openurl] " + App.ServerUrl + opened, app.Log);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void FailedServer_TriesTheNext()
	{
		using var app = new App(servers: new[] { DeadUrl(), App.ServerUrl });
		app.Do("wait 2");
		Assert.Contains("SWITCH_TO:" + App.ServerUrl, app.Log);
		Assert.Equal(App.ServerUrl, publicvirable.publicURL);
		Assert.True(publicvirable.IsInternet);
		Assert.DoesNotContain(Offline, app.Log);
	}

	[Fact]
	public void AllServersFail_OfflineMode_ThenBackOnlineRebuildsTheScene()
	{
		using var app = new App("not json"); // the server answers 500
		app.Do("wait 2");
		Assert.False(publicvirable.IsInternet);
		Assert.Contains(Offline, app.Log);
		Assert.NotNull(App.Find("UI/HUD/Scanebox"));
		Assert.Null(App.Find("UI/HUD/Menu/Share"));
		var before = App.PA;
		ServerData(Content.Data());
		app.Do("wait 1"); // the check keeps repeating, succeeds, and LoadLevel(0) follows
		Assert.True(publicvirable.IsInternet);
		Assert.True(before == null);
		Assert.NotNull(App.PA);
		Assert.Null(App.Find("UI/HUD/Scanebox"));
		Assert.NotNull(App.Find("UI/HUD/Menu/Share"));
	}

	// Rule: a disabled reply moves to the next server; past the last one the index wraps to 0,
	// offline mode starts and no check follows.
	[Fact]
	public void DisabledReply_TriesEachServerOnce_ThenWrapsOffline()
	{
		string second = App.ServerUrl + "second/";
		using var app = new App(Content.Data().Replace("\"enabled\": \"1\"", "\"enabled\": \"0\""), servers: new[] { App.ServerUrl, second });
		app.Do("wait 3");
		Assert.Contains("SWITCH_TO:" + second, app.Log);
		Assert.Equal(2, Regex.Matches(app.Log, "TRY to Conect:").Count);
		Assert.Equal(0, App.PA.VC.URLnowindex);
		Assert.Equal(App.ServerUrl, publicvirable.publicURL);
		Assert.False(publicvirable.IsInternet);
		Assert.Contains(Offline, app.Log);
	}
}
