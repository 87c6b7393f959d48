/*
 * Loads the AR content entries tied to a single arm index. It posts "getarmpath" with a table name
 * and index. For each returned entry, it updates the shared movie path, forwards any notice, and
 * creates a DownloadAndInstance under the cloud root that either downloads the bundle or loads the
 * local copy, using the global publicvirable.CameraMod. Each entry is saved to the local database
 * after its load is started. The helper destroys its own GameObject when done, so one instance
 * serves one request.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class LodByArm : MonoBehaviour
{
    private mJsonPhrase mjP;
    private PublicMessage PM;

    private mPublicActions mPA;

    private void Awake()
    {
        mPA = FindObjectOfType(typeof (mPublicActions)) as mPublicActions;
    }


    // Use this for initialization
    private void Start()
    {
        mjP = new mJsonPhrase();

        PM = FindObjectOfType(typeof (PublicMessage)) as PublicMessage;
    }

    public void LodARMSource(string indexID, string tablename = "arm")
    {
        StartCoroutine(IElod(indexID, tablename));
    }

    private IEnumerator IElod(string indexID, string tablename)
    {
        var form = new WWWForm();
        form.AddField("action", "getarmpath");

        form.AddField("tablename", tablename);
        form.AddField("indexID", indexID);
        form.AddField("version", publicvirable.nowversion);
        form.AddField("iora", publicvirable.PlatformKind);
        form.AddField("deviceid", PlayerPrefs.GetString("deviceID"));
        form.AddField("opencount", publicvirable.OpenCount.ToString());

        var getpath = new WWW(publicvirable.publicURL + publicvirable.linkindex, form);
        yield return getpath;
        print(getpath.text);
        // Replies of four characters or fewer, or with an error, load nothing.
        if ((getpath.error == null) && (getpath.text.Length > 4))
        {
            var jsonobj = Json.Deserialize(getpath.text) as List<object>;

            for (var i = 0; i < jsonobj.Count; i++)
            {
                var temars = mjP.PhraseJsonToARSource(Json.Serialize(jsonobj[i]));


                // For example, name "x1" gives "ax1.unity3d".
                var Sourcename = "a" + temars.name + ".unity3d";
                // movpath "1" reuses tempAssetURL as the movie path, and "0" keeps the previous
                // value. Any other value is taken as a base path and gets a trailing slash, so
                // "media" becomes "media/". Several entries overwrite each other, and the last one
                // wins.
                if (temars.movpath == "1")
                {
                    publicvirable.tempmovpath = publicvirable.tempAssetURL;
                }
                else if (temars.movpath != "0")
                {
                    publicvirable.tempmovpath = temars.movpath + "/";
                }


                if (temars.noticeid != "0")
                {
                    PM.RecieveOneMessageByIndex(temars.noticeid);
                }

                // The local copy counts only if the database has this index and version and the
                // bundle exists inside a folder named after the entry, i.e.
                // persistentDataPath/name/aname.unity3d.
                if (mPA.ardb._mCheckArmExist(temars.index, temars.version) &&
                    File.Exists(Application.persistentDataPath + "/" + temars.name + "/" + Sourcename))
                {
                    DownloadSource(temars, false,publicvirable.CameraMod);
                }
                else
                {
                    DownloadSource(temars, true, publicvirable.CameraMod);
                }
                // Saved after the load is started. A non-numeric index makes int.Parse throw and
                // ends the coroutine before Destroy.
                var marm = new ararm
                {
                    cindex = int.Parse(temars.index),
                    cname = temars.name,
                    cversion = temars.version,
                    cnoticeid = temars.noticeid,
                    cpath = temars.path,
                    cmovpath = temars.movpath,
                    ciflocation = temars.iflocation,
                    clocation = temars.locationstring
                };
                mPA.ardb._mInsertarm(marm);
            }
        }
        yield return null;
        Destroy(gameObject);
    }

    /// <summary>
    /// The ignore flag passed on is always false here, so no entry loaded this way is treated as
    /// ignored.
    /// </summary>
    private void DownloadSource(ARSource temars, bool ifOnline,publicvirable.CamMod mcamod = publicvirable.CamMod.ARCamera)
    {
        var downm_go = new GameObject("DownloadObj");
        downm_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        downm_go.AddComponent<DownloadAndInstance>().Download(temars, false, ifOnline,mcamod);
    }
}
