// The in-app web view (UniWebAction) and its page messages (WEBMarker); UniWebViewMessage and UniWebViewEdgeInsets.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests drive the web view through WEBMarker pages and page messages, then check the log lines,
/// the shared publicv flags and the scene objects they leave behind.
/// </summary>
public class WebTests
{
	/// <summary>
	/// Builds an online page whose only message target is Actions/UIAction, so doaction messages
	/// naming any other object are ignored; the FSM list is empty rather than null.
	/// </summary>
	static WEBMarker Page(string url)
	{
		var page = new GameObject("page").AddComponent<WEBMarker>();
		page.urlname = url;
		page.ifOnline = true;
		page.messageobj = new[] { App.Find("Actions/UIAction") };
		page.targetFSM = new PlayMakerFSM[0];
		return page;
	}

	/// <summary>
	/// A closed view means the toolbar is hidden, publicv no longer holds a view or the out flag,
	/// and the UniWebView component is gone from UniWebAction.
	/// </summary>
	static void AssertClosed(UniWebAction uwa)
	{
		Assert.False(uwa.webtoolbar.activeSelf || publicv.webisout);
		Assert.Null(publicv.mwebview);
		Assert.Null(uwa.GetComponent<UniWebView>());
	}

	[Fact]
	public void WebViewOpensAPageAndFollowsItsMessages()
	{
		using var app = new App(files: Content.Files(("pic.png", "picture bytes")));
		var uwa = App.PA.uwa;
		string url = App.ServerUrl + "files/page.html";
		var page = Page(url);
		page.SendMessage("ActionStart");
		app.Do("wait 0.2");
		// A url without a query gets the device id appended after "?".
		Assert.Contains("[webview] load " + url + "?id=" + publicvirable.DeviceId + "\n", app.Log);
		Assert.True(uwa.webtoolbar.activeSelf && uwa.onlinepanel.activeSelf && publicv.webisout);
		Assert.False(uwa.offlinepanel.activeSelf);
		// The toolbar takes a fifteenth of the portrait height: 1280 / 15 = 85 by integer
		// division.
		Assert.Equal(new UniWebViewEdgeInsets(1280 / 15, 0, 0, 0), publicv.mwebview.insets);

		app.Do("webmsg uniwebview://doaction?obj=Actions/UIAction&function=SwitchMenu",
			"webmsg uniwebview://doaction?obj=Actions/UniWebAction&function=Close", // not one of the page's objects
			"webmsg uniwebview://sendmessage?message=SwitchHelp",
			"webmsg uniwebview://shareurl?title=Hi&url=http%3A%2F%2F127.0.0.1%2Fx",
			"webmsg uniwebview://shareimage?title=Pic&url=" + Uri.EscapeDataString(App.ServerUrl + "files/pic.png"),
			"webmsg uniwebview://shareimage?title=None&url=" + Uri.EscapeDataString(App.ServerUrl + "files/none.png"),
			"wait 0.2");
		// SwitchMenu arrived through doaction and SwitchHelp through sendmessage.
		Assert.True(App.PA.UIA.IsOn && App.PA.UIA.HelpIsOn);
		Assert.Contains("[share] Hi | Look at this | http://127.0.0.1/x | \n", app.Log);
		// A shared image is downloaded into photos under its file name prefixed with "share_".
		string pic = app.DataDir + "/photos/share_pic.png";
		Assert.Contains("[share] Pic | Look at this |  | " + pic + "\n", app.Log);
		Assert.Equal("picture bytes", File.ReadAllText(pic));
		// none.png is not served, so that share never reaches the log.
		Assert.DoesNotContain("[share] None", app.Log);
		// None of these messages carries close=1, so the view stays open.
		Assert.NotNull(publicv.mwebview);

		app.Do("webmsg uniwebview://webapp?url=http%3A%2F%2F127.0.0.1%2Fy&close=1");
		// close=1 hides the view only after the url is handed to the browser.
		Assert.Contains("[openurl] http://127.0.0.1/y\n[webview] hide\n", app.Log);
		AssertClosed(uwa);

		// The page's own close; a url with a query gets the id appended with "&".
		page.urlname = url + "?a=1";
		page.SendMessage("ActionStart");
		app.Do("wait 0.2", "webmsg uniwebview://close");
		Assert.Contains("[webview] load " + url + "?a=1&id=" + publicvirable.DeviceId + "\n", app.Log);
		AssertClosed(uwa);

		// A page message that loads content by its QR name.
		page.SendMessage("ActionStart");
		app.Do("wait 0.2", "webmsg uniwebview://download?name=qr-house&close=1", "wait 1");
		AssertClosed(uwa);
		// The download message spawns the content for that QR name under cloudroot.
		Assert.NotNull(App.Find("CloudRecoTarget/cloudroot/house(Clone)"));
	}

	[Fact]
	public void ToolbarSharesOrOpensThePageAndClosesIt()
	{
		using var app = new App();
		string url = App.ServerUrl + "files/page.html";
		App.PA.HTMLlinkAction(url, true, false);
		// The toolbar's share sends the page url with an empty title and closes the view.
		app.Do("wait 0.2", "press Actions/UniWebAction shareurl");
		Assert.Contains("[share]  | Look at this | " + url + " | \n", app.Log);
		AssertClosed(App.PA.uwa);
		App.PA.HTMLlinkAction(url, true, false);
		app.Do("wait 0.2", "press Actions/UniWebAction openbywebapp");
		Assert.Contains("[openurl] " + url + "\n", app.Log);
		AssertClosed(App.PA.uwa);
		// Not through the web view: the phone's browser.
		App.PA.HTMLlinkAction(url + "?b", false, false);
		Assert.Contains("[openurl] " + url + "?b\n", app.Log);
		Assert.Null(publicv.mwebview);
	}

	[Fact]
	public void WebViewLayoutRules()
	{
		using var app = new App();
		var uwa = App.PA.uwa;
		UniWebView shown = null;
		// A custom rect: x and width scale by the height, y and height by the width; the toolbar hides.
		uwa.OpenURL(true, new Rect(0.1f, 0.2f, 0.3f, 0.4f), false, "", v => shown = v, true, true, false);
		Assert.Same(shown, publicv.mwebview);
		// On a 720x1280 portrait screen: top 0.1*1280=128, left 0.2*720=144, bottom 0.3*1280=384,
		// right 0.4*720=288.
		Assert.Equal(new UniWebViewEdgeInsets(128, 144, 384, 288), shown.insets);
		Assert.False(uwa.webtoolbar.activeSelf || uwa.onlinepanel.activeSelf || publicv.WebIsonLine);
		Assert.True(uwa.offlinepanel.activeSelf);
		// Landscape on a phone: the panels shrink by height/width; the view is reused, its cache cleaned once.
		uwa.OpenURL(false, default, true, App.ServerUrl, v => { }, false, false, true);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		// 720 / 1280 = 0.5625.
		Assert.Equal(0.5625f, uwa.Lmenu.transform.localScale.x, 4);
		// In landscape the screen height is 720, so the toolbar inset becomes 720 / 15 = 48.
		Assert.Equal(new UniWebViewEdgeInsets(720 / 15, 0, 0, 0), shown.insets);
		Assert.True(shown.zoomEnable && uwa.webtoolbar.activeSelf);
		Assert.Single(uwa.GetComponents<UniWebView>());
		// Splitting into two pieces means the cache was cleaned exactly once.
		Assert.Equal(2, app.Log.Split("[webview] clean cache").Length);
		uwa.OpenURL(true, new Rect(0.1f, 0.2f, 0.3f, 0.4f), false, "", v => { }, false, true, false);
		// Landscape 1280x720: top 0.4*1280=512, left 0.1*720=72, bottom 0.2*1280=256, right
		// 0.3*720=216.
		Assert.Equal(new UniWebViewEdgeInsets(512, 72, 256, 216), shown.insets); // landscape: top, left, bottom, right from height, x, y, width
		uwa.Close();
		// Closing the view returns the screen to portrait.
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
	}

	[Fact]
	public void UniWebViewMessageParsing()
	{
		// The later title overrides the first, and "bad" has no "=", so it is skipped, leaving two
		// arguments.
		var m = new UniWebViewMessage("uniwebview://shareurl?title=Hi%20there&url=http%3A%2F%2Fa%2Fb%3Fc%3D1&bad&title=Again");
		Assert.Equal(("uniwebview", "shareurl"), (m.scheme, m.path));
		Assert.Equal(2, m.args.Count);
		Assert.Equal("Again", m.args["title"]);
		Assert.Equal("http://a/b?c=1", m.args["url"]);
		Assert.Empty(new UniWebViewMessage("uniwebview://close").args);

		// The parse error goes to the console; the writer is restored in finally, so a throw
		// cannot leave output redirected.
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { m = new UniWebViewMessage("close"); }
		finally { Console.SetOut(console); }
		Assert.Equal("ERROR: Bad url scheme. Can not be parsed to UniWebViewMessage: close\n", log.ToString());
		// Without a "://" scheme, path and args stay null instead of the constructor throwing.
		Assert.Null(m.path);
		Assert.Null(m.args);
	}

	[Fact]
	public void UniWebViewEdgeInsetsEquality()
	{
		var a = new UniWebViewEdgeInsets(1, 2, 3, 4);
		Assert.True(a == new UniWebViewEdgeInsets(1, 2, 3, 4));
		Assert.Equal(a.GetHashCode(), new UniWebViewEdgeInsets(1, 2, 3, 4).GetHashCode());
		// Equal sums hash alike, yet every side counts.
		Assert.True(a != new UniWebViewEdgeInsets(1, 2, 4, 3) && a != new UniWebViewEdgeInsets(2, 1, 3, 4));
		// Comparing against null, or against a string, returns false instead of throwing.
		Assert.True(a != null && null != a && !a.Equals(null) && !a.Equals("1,2,3,4"));
		Assert.True((UniWebViewEdgeInsets)null == null);
	}
}
