using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Reads the content server's JSON into the app's classes; every value arrives as a string and
/// flags are "1" or "0".
/// </summary>
public class mJsonPhrase
{
	public AppVersionInfo PhraseJsonToAppVersionInfo(string json)
	{
		Dictionary<string, object> d = Json.Deserialize(json) as Dictionary<string, object>;
		AppVersionInfo info = new AppVersionInfo();
		info.enabled = Get(d, "enabled") == "1";
		int.TryParse(Get(d, "randomrate"), NumberStyles.Integer, CultureInfo.InvariantCulture, out info.randomrate);
		float.TryParse(Get(d, "messagetime"), NumberStyles.Float, CultureInfo.InvariantCulture, out info.messagetime);
		info.url = Get(d, "url");
		float.TryParse(Get(d, "nowversion"), NumberStyles.Float, CultureInfo.InvariantCulture, out info.nowversion);
		info.StartM = Get(d, "StartM") == "1";
		info.Minfo = Get(d, "Minfo");
		info.StartA = Get(d, "StartA") == "1";
		info.Aname = Get(d, "Aname");
		return info;
	}

	/// <summary>
	/// One arm; its location is read into tl when iflocation is "1" or "2".
	/// </summary>
	public ARSource PhraseJsonToARSource(string json)
	{
		Dictionary<string, object> d = Json.Deserialize(json) as Dictionary<string, object>;
		ARSource source = new ARSource();
		source.index = Get(d, "index");
		source.name = Get(d, "name");
		source.version = Get(d, "version");
		source.noticeid = Get(d, "noticeid");
		source.path = Get(d, "path");
		source.movpath = Get(d, "movpath");
		source.iflocation = Get(d, "iflocation");
		source.locationstring = Get(d, "location");
		if (source.iflocation == "1" || source.iflocation == "2")
		{
			source.tl = PhraseJsonToTrasformLocate(source.locationstring);
			source.tl.locatekind = source.iflocation;
		}
		return source;
	}

	/// <summary>
	/// {"t":[x,y,z],"r":[x,y,z],"s":[x,y,z]}; a missing or unreadable part keeps its default.
	/// </summary>
	public TrasformLocate PhraseJsonToTrasformLocate(string json)
	{
		Dictionary<string, object> d = Json.Deserialize(json) as Dictionary<string, object>;
		TrasformLocate tl = new TrasformLocate();
		tl.t = Vec(d, "t", tl.t);
		tl.r = Vec(d, "r", tl.r);
		tl.s = Vec(d, "s", tl.s);
		return tl;
	}

	/// <summary>
	/// The "linkarms" list of a getindexpath reply.
	/// </summary>
	public List<ararm> PhraseJsonObjToararms(object jsonobj)
	{
		return Each(jsonobj, d => new ararm
		{
			cindex = int.Parse(Get(d, "index"), CultureInfo.InvariantCulture),
			cname = Get(d, "name"),
			cversion = Get(d, "version"),
			cnoticeid = Get(d, "noticeid"),
			cpath = Get(d, "path"),
			cmovpath = Get(d, "movpath"),
			ciflocation = Get(d, "iflocation"),
			clocation = Get(d, "location")
		});
	}

	/// <summary>
	/// The "linkindexes" list of a getindexpath reply, each shaped like its "mdex".
	/// </summary>
	public List<arindex> PhraseJsonObjToarindexes(object jsonobj)
	{
		return Each(jsonobj, d => new arindex
		{
			cdex = int.Parse(Get(d, "dex"), CultureInfo.InvariantCulture),
			cindexname = Get(d, "name"),
			chash = Get(d, "hash"),
			cloadkind = Get(d, "loadkind"),
			carmindex = Get(d, "mcontent"),
			cignor = Get(d, "ignor"),
			csearch = Get(d, "search"),
			cicopath = Get(d, "icopath")
		});
	}

	// Each object of a JSON list, read by make; no list gives an empty one.
	static List<T> Each<T>(object jsonobj, System.Func<Dictionary<string, object>, T> make)
	{
		List<T> items = new List<T>();
		List<object> list = jsonobj as List<object>;
		if (list == null) return items;
		foreach (object o in list) items.Add(make(o as Dictionary<string, object>));
		return items;
	}

	// A value as text: strings as they are, anything else as JSON; empty when missing.
	static string Get(Dictionary<string, object> d, string key)
	{
		object v;
		if (d == null || !d.TryGetValue(key, out v) || v == null) return string.Empty;
		return v as string ?? Json.Serialize(v);
	}

	static Vector3 Vec(Dictionary<string, object> d, string key, Vector3 fallback)
	{
		object v;
		List<object> l = d != null && d.TryGetValue(key, out v) ? v as List<object> : null;
		float x, y, z;
		if (l == null || l.Count < 3 || !Num(l[0], out x) || !Num(l[1], out y) || !Num(l[2], out z)) return fallback;
		return new Vector3(x, y, z);
	}

	static bool Num(object o, out float f)
	{
		return float.TryParse(System.Convert.ToString(o, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}
}
