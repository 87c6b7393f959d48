/*
 * Stores and reads AR records in three SQLite tables, arindex, ararm and arlink, through the
 * SimpleSQLManager assigned to dbManager, which must be set before any method runs. Each insert
 * method works as an upsert: it fetches the first row with the record's key, inserts the record
 * when none is found, and otherwise writes it with UpdateTable only when it compares unequal to
 * the stored row. Each delete method removes every row matching its key. getArmsByName resolves
 * one arindex row, by name or by hash, and then loads the arm rows its comma-separated carmindex
 * lists. _mCheckArmExist answers whether a given arm index exists at a given version.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

public class ARDBManager : MonoBehaviour {
    public SimpleSQLManager dbManager;
	private List<ararm> armlist;
	// Use this for initialization
	void Start () {
	}

    public void _mInsertindex(arindex _index) {
        bool fetchRecordOK = false;
        // Index rows are keyed by cindexname alone, so a second index with the same name updates
        // the first instead of adding a row.
        arindex oldindex = dbManager.QueryFirstRecord<arindex>(out fetchRecordOK, "SELECT * FROM arindex WHERE `cindexname` = ?", _index.cindexname);
        if (!fetchRecordOK)
        {
            dbManager.Insert(_index);
        }
        else
        {
            // When the incoming record equals the stored one, nothing is written and only a
            // warning is logged.
            if( _index != oldindex)
                dbManager.UpdateTable(_index);
            else
                Debug.LogWarning("DB Same");
        }
    }
    public void _mDeleteindex(string indexname) {

        dbManager.Execute("DELETE FROM arindex WHERE `cindexname` = ?", indexname);
    }

    public void _mInsertarm(ararm _arm)
    {
        bool fetchRecordOK = false;
        // Arm rows are keyed by cindex, and unlike the index upsert an equal record is skipped
        // without a warning.
        ararm oldarm = dbManager.QueryFirstRecord<ararm>(out fetchRecordOK, "SELECT * FROM ararm WHERE `cindex` = ?", _arm.cindex);
        if (!fetchRecordOK)
        {
            dbManager.Insert(_arm);
        }
        else
        {
			if (_arm != oldarm)
                dbManager.UpdateTable(_arm);
        }
    }
    public void _mDeletearm(string indexid) {

        dbManager.Execute("DELETE FROM ararm WHERE `cindex` = ?", indexid);
    }
	/// <summary>
	/// Gets the arms by name.
	/// </summary>
	/// <returns>The arms by name.</returns>
	/// <param name="lodunity">The index name, or its hash.</param>
	/// <param name="enterway">Enterway, "0" or "1" looks up by name, any other by hash.</param>
	public arlodarsource getArmsByName(string lodunity, string enterway){
		arlodarsource returnsource = new arlodarsource();
        string[] ArstrArray;
        List<ararm> armlist = new List<ararm>();
        Debug.Log(armlist.Count);
		// "0" and "1" both look up by cindexname, and any other value, including null, looks up by
		// chash; both branches then load arms the same way.
		if( enterway == "0" || enterway == "1"){
			bool fetchRecordOK = false;
			arindex ansource = dbManager.QueryFirstRecord<arindex>(out fetchRecordOK, "SELECT * FROM arindex WHERE `cindexname` = ?", lodunity);
			if (fetchRecordOK)
			{
				returnsource.sourcearindex = ansource;
				// Pieces are not trimmed, so "a1, a2" queries " a2" with a leading space. Pieces
				// with no matching arm are skipped: for "a1,a2" where only a1 exists, ararmlist
				// ends with one arm.
				ArstrArray = ansource.carmindex.Split(',');
				foreach(string armindex in ArstrArray){
					bool fetchRecordOK2 = false;
					ararm arm = dbManager.QueryFirstRecord<ararm>(out fetchRecordOK2, "SELECT * FROM ararm WHERE `cindex` = ?", armindex);
					if (fetchRecordOK2)
					{
						returnsource.ararmlist.Add(arm);
					}
				}
				return returnsource;
			}
			else
			{
				// No matching index gives null rather than an empty source, so callers must check
				// for null.
				return null;
			}
		}else{
			bool fetchRecordOK = false;
			arindex ansource = dbManager.QueryFirstRecord<arindex>(out fetchRecordOK, "SELECT * FROM arindex WHERE `chash` = ?", lodunity);
			if (fetchRecordOK)
			{
				returnsource.sourcearindex = ansource;
				ArstrArray = ansource.carmindex.Split(',');
				foreach(string armindex in ArstrArray){
					bool fetchRecordOK2 = false;
					ararm arm = dbManager.QueryFirstRecord<ararm>(out fetchRecordOK2, "SELECT * FROM ararm WHERE `cindex` = ?", armindex);
					if (fetchRecordOK2)
					{
						returnsource.ararmlist.Add(arm);
					}
				}
				return returnsource;
			}
			else
			{
				return null;
			}
		}
	}
    public void _mInsertLink(arlink _link)
    {
        bool fetchRecordOK = false;
        // Links are keyed by the pair cname and clinkarm, so one name can hold several links to
        // different arms.
        arlink oldlink = dbManager.QueryFirstRecord<arlink>(out fetchRecordOK, "SELECT * FROM arlink WHERE `cname` = ? AND `clinkarm` = ?", _link.cname, _link.clinkarm);
        if (!fetchRecordOK)
        {
            dbManager.Insert(_link);
        }
        else
        {
            if (_link != oldlink)
                dbManager.UpdateTable(_link);
        }
    }
    public void _mDeletelink(string name)
    {
        // Deletes every link with this name, whatever arm it links to.
        dbManager.Execute("DELETE FROM arlink WHERE `cname` = ?", name);
    }

	public bool _mCheckArmExist(string _armindex,string version) {
		bool fetchRecordOK = false;
		// Both index and version must match, so an arm stored under another version yields false.
		ararm chkarm = dbManager.QueryFirstRecord<ararm>(out fetchRecordOK, "SELECT * FROM ararm WHERE `cindex` = ? AND `cversion`= ?", _armindex,version);
        Debug.Log(chkarm);
		if (fetchRecordOK)
			return true;
		return false;
	}

}
