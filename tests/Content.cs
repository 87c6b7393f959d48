// The content the tests serve: the server stand-in's data file and bundle files (prefab format).
using System.Collections.Generic;

public static class Content
{
	/// <summary>App demo-android at version 1.0; targets cartarget (loadkind "0", arm 1) and
	/// housetarget (loadkind "1", arm 2, linked from cartarget); one message.</summary>
	public static string Data(string appVersion = "1.0", string carLoadkind = "0", string messages = null) => @"{
  ""apps"": { ""demo-android"": { ""enabled"": ""1"", ""randomrate"": ""50"", ""messagetime"": ""100"",
      ""url"": ""{base}files/app.apk"", ""nowversion"": """ + appVersion + @""", ""StartM"": ""0"", ""Minfo"": ""0"",
      ""StartA"": ""0"", ""Aname"": """" } },
  ""indexes"": { ""index"": [
      { ""dex"": ""1"", ""name"": ""cartarget"", ""hash"": ""qr-car"", ""loadkind"": """ + carLoadkind + @""", ""mcontent"": ""1"",
        ""ignor"": """", ""search"": """", ""icopath"": """", ""links"": [""housetarget""] },
      { ""dex"": ""2"", ""name"": ""housetarget"", ""hash"": ""qr-house"", ""loadkind"": ""1"", ""mcontent"": ""2"",
        ""ignor"": """", ""search"": """", ""icopath"": """", ""links"": [] } ] },
  ""arms"": { ""arm"": [
      { ""index"": ""1"", ""name"": ""car"", ""version"": ""1"", ""noticeid"": ""0"", ""path"": ""{base}files/"",
        ""movpath"": ""0"", ""iflocation"": ""0"", ""location"": """" },
      { ""index"": ""2"", ""name"": ""house"", ""version"": ""1"", ""noticeid"": ""0"", ""path"": ""{base}files/"",
        ""movpath"": ""0"", ""iflocation"": ""1"", ""location"": { ""t"": [0, 0.5, 0], ""r"": [0, 90, 0], ""s"": [2, 2, 2] } } ] },
  ""messages"": " + (messages ?? @"[ { ""content"": ""Welcome!"", ""link"": """", ""showtime"": ""3"", ""havelink"": ""0"",
      ""havepic"": ""0"", ""piclink"": """", ""ifstay"": ""0"", ""lasttime"": ""0"", ""armtable"": """", ""armindex"": """" } ]") + @"
}";

	public const string Car = @"{ ""name"": ""car"", ""components"": [ {""type"": ""BoxCollider""} ],
  ""children"": [ { ""name"": ""body"", ""components"": [ {""type"": ""MeshRenderer""} ] } ] }";

	public const string House = @"{ ""name"": ""house"", ""components"": [ {""type"": ""BoxCollider""} ] }";

	/// <summary>A PNG of width by height RGBA pixels (top row first) for `qr FILE.png`; its path.</summary>
	public static string Picture(string name, int width, int height, byte[] rgba)
	{
		string png = System.IO.Path.Combine(App.ContentDir, "..", name + ".png");
		using (var f = System.IO.File.Create(png))
			new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, f);
		return png;
	}

	/// <summary>The bundles of both platforms for car and house, plus any extra files.</summary>
	public static Dictionary<string, string> Files(params (string path, string text)[] extra)
	{
		var files = new Dictionary<string, string>
		{
			["car/acar.unity3d"] = Car, ["car/icar.unity3d"] = Car,
			["house/ahouse.unity3d"] = House, ["house/ihouse.unity3d"] = House,
		};
		foreach (var (path, text) in extra) files[path] = text;
		return files;
	}
}
