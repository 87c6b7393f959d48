// Server and object messages: PublicMessage's label queue and idle fetch, GetObjMessage / DownloadMessage.
using System.IO;
using UnityEngine;
using Xunit;

public class MessageTests
{
	static string Msg(string content, string showtime, string link = "", string armindex = "", string lasttime = "0") =>
		"{ \"content\": \"" + content + "\", \"link\": \"" + link + "\", \"showtime\": \"" + showtime + "\", \"havelink\": \""
		+ (link == "" ? "0" : "1") + "\", \"havepic\": \"0\", \"piclink\": \"\", \"ifstay\": \"0\", \"lasttime\": \"" + lasttime
		+ "\", \"armtable\": \"arm\", \"armindex\": \"" + armindex + "\" }";

	// Two server messages, one with a link; the app asks for one after 2 idle seconds, never on a tap.
	static string Data(string messages = null) =>
		Content.Data(messages: messages ?? "[" + Msg("First", "1") + ", " + Msg("Second", "1", "{base}files/news.html") + "]")
			.Replace("\"messagetime\": \"100\"", "\"messagetime\": \"2\"").Replace("\"randomrate\": \"50\"", "\"randomrate\": \"0\"");

	[Fact]
	public void ServerMessagesShowInTurnWhenIdle()
	{
		using var app = new App(Data());
		var pm = App.PA.PM;
		app.Do("wait 1.5");
		Assert.Equal("", pm.MessageLabel.text);
		Assert.False(pm.MessagePanel.activeSelf);
		app.Do("wait 1");
		Assert.Equal("First", pm.MessageLabel.text);
		Assert.True(pm.MessagePanel.activeSelf);
		// Gone after its showtime; the next idle spell brings the next message.
		app.Do("wait 1");
		Assert.Equal("", pm.MessageLabel.text);
		Assert.False(pm.MessagePanel.activeSelf);
		app.Do("wait 1");
		Assert.Equal("Second", pm.MessageLabel.text);
		app.Do("press Actions/PublicMessage OnMessageClick");
		Assert.Contains("[webview] load " + App.ServerUrl + "files/news.html\n", app.Log);
	}

	[Fact]
	public void MessageQueueAndFetchRules()
	{
		using var app = new App(Data());
		var pm = App.PA.PM;
		// Taps keep the app from being idle; offline nothing is asked.
		app.Do("wait 1.5", "tap 20 20", "wait 1.5", "tap 20 20", "wait 1");
		publicvirable.IsInternet = false;
		app.Do("wait 2.5");
		Assert.DoesNotContain("Message:", app.Log);
		// By number; a number the server lacks brings nothing.
		publicvirable.IsInternet = true;
		app.Do("press Actions/PublicMessage RecieveOneMessageByIndex 9", "wait 0.2");
		Assert.DoesNotContain("Message:", app.Log);
		app.Do("press Actions/PublicMessage RecieveOneMessageByIndex 2", "wait 0.2");
		Assert.Equal("Second", pm.MessageLabel.text);
		publicvirable.IsInternet = false;
		app.Do("wait 1.2");
		Assert.Equal("", pm.MessageLabel.text);

		// Queued messages follow each other; one with no number for a showtime stays 3 s; the event object starts.
		var note = new GameObject("note").AddComponent<HTMLlinkMarker>();
		note.url = "http://127.0.0.1/note";
		pm.InsertOneMessage(new MessageObj("one", "0", "", "0.5", note.gameObject));
		pm.InsertOneMessage(new MessageObj("two", "0", "", "soon"));
		app.Do("wait 0.2");
		Assert.Equal("one", pm.MessageLabel.text);
		Assert.Contains("[openurl] http://127.0.0.1/note\n", app.Log);
		app.Do("wait 0.5");
		Assert.Equal("two", pm.MessageLabel.text);
		app.Do("wait 2.5");
		Assert.Equal("two", pm.MessageLabel.text);
		app.Do("wait 0.5");
		Assert.Equal("", pm.MessageLabel.text);
	}

	const string Board = @"{ ""name"": ""board"", ""components"": [ {""type"": ""BoxCollider""} ], ""children"": [
  { ""name"": ""_Html"", ""components"": [ {""type"": ""HTMLlinkMarker""} ] },
  { ""name"": ""_Label"", ""components"": [ {""type"": ""UILabel""} ] },
  { ""name"": ""_time"", ""components"": [ {""type"": ""WaitAndDestroyMarker"", ""destroyGameObj"": [""""]} ] } ] }";

	[Fact]
	public void ObjectMessageLoadsItsBundleWithTextAndLink()
	{
		string arm = @"{ ""index"": ""3"", ""name"": ""board"", ""version"": ""1"", ""noticeid"": ""0"", ""path"": ""{base}files/"",
        ""movpath"": ""0"", ""iflocation"": ""0"", ""location"": """" }, ";
		string data = Content.Data(messages: "[" + Msg("Look up", "3", "http://127.0.0.1/more", "3", "2") + "]")
			.Replace(@"""arms"": { ""arm"": [", @"""arms"": { ""arm"": [" + arm);
		using var app = new App(data, Content.Files(("board/aboard.unity3d", Board)));
		app.Do("press Actions/PublicMessage RecieveOneMessage", "wait 0.5");
		var board = App.Find("CloudRecoTarget/cloudroot/board(Clone)");
		Assert.Equal("Look up", board.transform.Find("_Label").GetComponent<UILabel>().text);
		Assert.Same(App.PA.uif, board.transform.Find("_Label").GetComponent<UILabel>().font);
		Assert.Equal("http://127.0.0.1/more", board.transform.Find("_Html").GetComponent<HTMLlinkMarker>().url);
		Assert.Equal("", App.PA.PM.MessageLabel.text);
		Assert.Null(App.Find("GetObjMessage"));
		Assert.True(File.Exists(app.DataDir + "/aboard.unity3d"));
		Assert.True(App.PA.ardb._mCheckArmExist("3", "1"));
		// It lasts lasttime seconds.
		app.Do("wait 2");
		Assert.Null(App.Find("CloudRecoTarget/cloudroot/board(Clone)"));

		// The next time the kept copy is loaded.
		app.Do("press Actions/PublicMessage RecieveOneMessage", "wait 0.5");
		Assert.Contains("WARNING: Load Offline\n", app.Log);
		Assert.NotNull(App.Find("CloudRecoTarget/cloudroot/board(Clone)"));
	}
}
