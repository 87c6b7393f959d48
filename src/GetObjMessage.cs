/*
 * Posts a "getarmpath" request for the arm table and index carried by an _ObjectMessageInfo. For
 * each entry in the reply, it decides whether the bundle must be fetched or can be read from local
 * storage, and hands that choice to a new DownloadMessage object. It then records the entry
 * through mPA.ardb. The mPublicActions reference is found in Awake, while PublicMessage and the
 * parser are set up in Start. The coroutine only uses them after the request has yielded. The
 * component destroys its own GameObject once the reply is handled, so each instance serves a
 * single request.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class GetObjMessage : MonoBehaviour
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
        PM = FindObjectOfType(typeof (PublicMessage)) as PublicMessage;

        mjP = new mJsonPhrase();
    }

    public void LodMessageARMSource(_ObjectMessageInfo objmessinfo)
    {
        StartCoroutine(IElod(objmessinfo));
    }

    private IEnumerator IElod(_ObjectMessageInfo objmessinfo)
    {
        var form = new WWWForm();
        form.AddField("action", "getarmpath");

        form.AddField("tablename", objmessinfo.armtable);
        form.AddField("indexID", objmessinfo.armindex);
        form.AddField("version", publicvirable.nowversion);
        form.AddField("iora", publicvirable.PlatformKind);
        form.AddField("deviceid", PlayerPrefs.GetString("deviceID"));
        form.AddField("opencount", publicvirable.OpenCount.ToString());

        var getpath = new WWW(publicvirable.publicURL + publicvirable.linkindex, form);
        yield return getpath;
        print(getpath.text);
        // A body of four characters or fewer counts as no data. Both that case and a network error
        // skip the loop and go straight to self-destruction.
        if ((getpath.error == null) && (getpath.text.Length > 4))
        {
            // The body is read as a JSON array. Each element is serialized again so that mjP can
            // parse it into an ARSource.
            var jsonobj = Json.Deserialize(getpath.text) as List<object>;

            for (var i = 0; i < jsonobj.Count; i++)
            {
                var temars = mjP.PhraseJsonToARSource(Json.Serialize(jsonobj[i]));


                // The bundle file name wraps the entry name, so name "x1" gives "ax1.unity3d". It
                // is looked up directly under persistentDataPath, with no per-name folder.
                var Sourcename = "a" + temars.name + ".unity3d";

                // A noticeid of "0" means no notice. Any other id is passed to PublicMessage.
                if (temars.noticeid != "0")
                {
                    PM.RecieveOneMessageByIndex(temars.noticeid);
                }

                // The local copy is used only when the database already holds this index and
                // version and the bundle file exists. Otherwise the download is flagged online and
                // given the folder name, path, version and locate data it needs.
                if (mPA.ardb._mCheckArmExist(temars.index, temars.version) &&
                    File.Exists(Application.persistentDataPath + "/" + Sourcename))
                {
                    DownloadSource(Sourcename, false, objmessinfo, null, null, null, temars.tl);
                }
                else
                {
                    DownloadSource(Sourcename, true, objmessinfo, temars.name, temars.path, temars.version, temars.tl);
                }

                // The entry is saved whichever branch ran. int.Parse throws on a non-numeric
                // index, which stops the coroutine before Destroy is reached.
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
    /// Each call creates its own "DownloadObj" under the cloud root, so several downloads run as
    /// separate components. The optional arguments stay null when loading locally.
    /// </summary>
    private void DownloadSource(string Sourcename, bool ifOnline, _ObjectMessageInfo messinfo,
        string SourceFoderName = null, string ARpath = null, string ARversion = null, TrasformLocate tl = null)
    {
        var message_go = new GameObject("DownloadObj");
        message_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        message_go.AddComponent<DownloadMessage>().Download(Sourcename, ifOnline, messinfo, SourceFoderName, ARpath,
            ARversion, tl);
    }
}
