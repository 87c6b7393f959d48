// The data layer's rules: ARDBManager's upserts and look-ups, mJsonPhrase's readings, GetInfo's texts.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls the data layer directly on a live App and checks the results with raw SQL row counts.
/// ARDBManager's inserts replace any row with the same key, and its look-ups turn an index's comma
/// list of arm numbers into arm rows. mJsonPhrase turns JSON text into arm placements and version
/// flags. GetInfo's text table keeps its keys after the scene is built a second time.
/// </summary>
public class DataTests
{
	/// <summary>
	/// Runs a parameterised query on the same database the manager writes; args bind to the ?
	/// placeholders in order.
	/// </summary>
	static int Rows(string sql, params object[] args) => App.PA.ardb.dbManager.QueryGeneric(sql, args).rows.Count;

	[Fact]
	public void ARDBManager_UpsertsAndLooksUp()
	{
		using var app = new App();
		var db = App.PA.ardb;
		// carmindex repeats arm 5 and names arm 7, which is never inserted, so the look-up below
		// shows duplicates kept and missing arms dropped.
		arindex Index(string loadkind) => new arindex { cdex = 9, cindexname = "t", chash = "h", cloadkind = loadkind, carmindex = "5,6,5,7", cignor = "", csearch = "", cicopath = "" };
		ararm Arm(int i, string v) => new ararm { cindex = i, cname = "n" + i, cversion = v, cnoticeid = "0", cpath = "", cmovpath = "0", ciflocation = "0", clocation = "" };
		db._mInsertindex(Index("0"));
		db._mInsertindex(Index("1")); // same cindexname: rewritten
		// Marking the log here confines the check to the third, identical insert.
		int mark = app.Log.Length;
		db._mInsertindex(Index("1"));
		Assert.Contains("DB Same", app.LogSince(mark));
		Assert.Equal(1, Rows("SELECT * FROM arindex WHERE cindexname = ?", "t"));
		Assert.Equal(1, Rows("SELECT * FROM arindex WHERE cindexname = ? AND cloadkind = ?", "t", "1"));
		db._mInsertarm(Arm(5, "1"));
		db._mInsertarm(Arm(5, "2")); // same cindex: rewritten
		db._mInsertarm(Arm(6, "1"));
		Assert.Equal(1, Rows("SELECT * FROM ararm WHERE cindex = ?", 5));
		// Arm 5 now holds only version "2", and a match needs both index and version, so the old
		// version and arm 7 both read false.
		Assert.True(db._mCheckArmExist("5", "2"));
		Assert.False(db._mCheckArmExist("5", "1"));
		Assert.False(db._mCheckArmExist("7", "2"));
		// enterway "0"/"1" look the index up by name, others by hash; "5,6,5,7" gives 5, 6, 5 (7 is missing).
		Assert.Equal(new[] { 5, 6, 5 }, db.getArmsByName("t", "0").ararmlist.Select(a => a.cindex));
		// The stored index comes back with the loadkind "1" of the replacing insert.
		Assert.Equal("1", db.getArmsByName("t", "1").sourcearindex.cloadkind);
		Assert.Equal(3, db.getArmsByName("h", "2").ararmlist.Count);
		// A mismatch between key and enterway gives null, not an empty result: a hash looked up as
		// a name, or a name looked up as a hash.
		Assert.Null(db.getArmsByName("h", "1"));
		Assert.Null(db.getArmsByName("t", "2"));
	}

	[Fact]
	public void mJsonPhrase_ReadsArmLocationsAndVersionFlags()
	{
		var p = new mJsonPhrase();
		// location is passed as a string that holds escaped JSON, so its t and s are read from
		// that inner text.
		ARSource Arm(string kind) => p.PhraseJsonToARSource("{\"index\":\"3\",\"name\":\"n\",\"iflocation\":\"" + kind + "\",\"location\":\"{\\\"t\\\":[1,2,3],\\\"s\\\":[2,2,2]}\"}");
		// iflocation "0" gives no placement at all.
		Assert.Null(Arm("0").tl);
		var tl = Arm("1").tl;
		Assert.Equal("1", tl.locatekind);
		Assert.Equal(new Vector3(1, 2, 3), tl.t);
		Assert.Equal(Vector3.zero, tl.r); // missing part keeps its default
		Assert.Equal(new Vector3(2, 2, 2), tl.s);
		Assert.Equal("2", Arm("2").tl.locatekind);
		var v = p.PhraseJsonToAppVersionInfo("{\"enabled\":\"1\",\"randomrate\":\"20\",\"messagetime\":\"2.5\",\"url\":\"u\",\"nowversion\":\"1.5\",\"StartM\":\"0\",\"Minfo\":\"3\",\"StartA\":\"1\",\"Aname\":\"x\"}");
		// Flags read "1" as true; numbers are parsed from their strings, for example "2.5" to
		// 2.5f.
		Assert.True(v.enabled && v.StartA && !v.StartM);
		Assert.Equal((20, 2.5f, 1.5f, "u", "3", "x"), (v.randomrate, v.messagetime, v.nowversion, v.url, v.Minfo, v.Aname));
		Assert.False(p.PhraseJsonToAppVersionInfo("{\"enabled\":\"0\",\"StartM\":\"1\"}").enabled);
	}

	// GetInfo loads every info text once; a rebuilt scene does not add them again.
	[Fact]
	public void GetInfo_LoadsTheInfoTextsOnce()
	{
		using var app = new App();
		// Builds level 0 again after the first start; the wait lets it run before the keys are
		// read.
		Application.LoadLevel(0);
		app.Do("wait 1");
		Assert.Equal(new[] { "error1", "error2", "error4", "noofflinesource", "noonlinesource", "offlinemod", "switchcaminfo" }, GetInfo.info_dic.Keys.OrderBy(k => k));
		Assert.Equal("No content was found for this picture.", GetInfo.info_dic["noonlinesource"]);
		// A substring check over the whole log, covering both builds of the scene.
		Assert.DoesNotContain("ERROR", app.Log);
	}
}
