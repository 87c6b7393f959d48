/*
 * Turns a scanned or typed target name into AR content and starts loading it. When IsInternet is
 * set, it posts "getindexpath" and reads the index metadata from "mdex" plus numbered content
 * entries. It then picks a camera mode, creates a DownloadAndInstance per entry, and stores
 * entries, links and indexes in mPA.ardb. If the request fails or the reply is too short, it falls
 * back to the stored data through IElodOfllineData. Both paths skip reloading when the target
 * equals lastTargetName and Lod still reports content loaded, and only re-run the completion
 * handling instead. Shared state lives in publicvirable statics such as target names, asset paths
 * and flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class LodIndexSource : MonoBehaviour
{
    /// <summary>
    /// Same signature as Lod.OninstanceDone, so both receive the helper object and the chosen
    /// camera mode.
    /// </summary>
    public delegate void InstanceAgainDone(GameObject gm, publicvirable.CamMod mCamod);

    private mJsonPhrase mjP;
    private PublicMessage PM;


    private mPublicActions mPA;

    private void Awake()
    {
        mPA = FindObjectOfType(typeof (mPublicActions)) as mPublicActions;
        mjP = new mJsonPhrase();
    }

    /// <summary>
    /// Static, so any subscriber hears every instance. It is raised only on the repeat-target
    /// paths, never after a fresh download.
    /// </summary>
    public static event InstanceAgainDone instdone;


    /// <summary>
    /// IsInternet only picks the starting path. The online coroutine can still clear the flag and
    /// hand over to the offline one.
    /// </summary>
    public void LodSource(string lodunity, string enterway)
    {
        if (publicvirable.IsInternet)
        {
            StartCoroutine(IElodinternet(lodunity, enterway));
        }
        else
        {
            StartCoroutine(IElodOfllineData(lodunity, enterway));
        }
    }

    private IEnumerator IElodinternet(string lodunity, string enterway)
    {
        var form = new WWWForm();

        form.AddField("action", "getindexpath");
        form.AddField("index", publicvirable.linkindexTableName);
        form.AddField("name", lodunity);
        form.AddField("enter", enterway);
        form.AddField("version", publicvirable.nowversion);
        form.AddField("iora", publicvirable.PlatformKind);
        form.AddField("deviceid", PlayerPrefs.GetString("deviceID"));
        form.AddField("opencount", publicvirable.OpenCount.ToString());
        form.AddField("appname", publicvirable.appname);

        var getpath = new WWW(publicvirable.publicURL + publicvirable.linkindex, form);
        yield return getpath;

        // Replies of ten characters or fewer count as empty. An error goes to the error branch,
        // while a short reply without an error goes to the offline lookup.
        if ((getpath.error == null) && (getpath.text.Length > 10))
        {
            Debug.LogWarning(getpath.text);
            // A usable reply marks the app online again.
            publicvirable.IsInternet = true;
            var jsonobjall = Json.Deserialize(getpath.text) as Dictionary<string, object>;
            // Every index field comes from the "mdex" dictionary. The string casts and the indexer
            // throw if a key is missing or a value is not a string, which stops the coroutine
            // before it destroys itself.
            var dex = int.Parse((string) ((Dictionary<string, object>) jsonobjall["mdex"])["dex"]);


            var ignorstring = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["ignor"];
            // A comma list of arm indexes. For example, "3,7" splits into "3" and "7", and entries
            // with those indexes are passed on with ignor set to true.
            var ignorInfo = ignorstring.Split(',');
            var loadkindinfo = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["loadkind"];
            var indexname = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["name"];
            var hash = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["hash"];
            var search = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["search"];
            var icopath = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["icopath"];

            var loadarmstring = (string) ((Dictionary<string, object>) jsonobjall["mdex"])["mcontent"];
            var linkindexes = jsonobjall["linkindexes"];
            var linkarms = jsonobjall["linkarms"];
            Debug.LogWarning(indexname);
            publicvirable.CamMod mCamMod;

            // Automatic recognition always gets the AR camera. Otherwise loadkind "0" gives AR,
            // "4" QR AR, "1" landscape, "2" portrait and "3" pano, and any other value falls back
            // to AR. For example, a manual scan with loadkind "2" gives P_Camera.
            if (enterway == "0")
            {
                //0自动
                mCamMod = publicvirable.CamMod.ARCamera;
            }
            else if (loadkindinfo == "0")
            {
                mCamMod = publicvirable.CamMod.ARCamera;
            }
            else if (loadkindinfo == "4")
            {
                mCamMod = publicvirable.CamMod.QRARCamera;
            }
            else if (loadkindinfo == "1")
            {
                mCamMod = publicvirable.CamMod.L_Camera;
            }
            else if (loadkindinfo == "2")
            {
                mCamMod = publicvirable.CamMod.P_Camera;
            }
            else if (loadkindinfo == "3")
            {
                mCamMod = publicvirable.CamMod.P_CameraPano;
            }
            else
            {
                mCamMod = publicvirable.CamMod.ARCamera;
            }
            publicvirable.nowTargetName = indexname;

            // A repeat of the loaded target starts no download. It only re-runs Lod's completion
            // handling and notifies instdone subscribers.
            if ((publicvirable.nowTargetName == publicvirable.lastTargetName) && (mPA.ld.ARMhasloded))
            {
                mPA.ld.OninstanceDone(gameObject, mCamMod);
                if (instdone != null)
                {
                    instdone(gameObject, mCamMod);
                }
            }
            else
            {
                publicvirable.lastTargetName = publicvirable.nowTargetName;
                // For a new target, all existing content except this helper is destroyed before
                // any new download starts.
                mPA.ConM.DestroyAllExcept(gameObject);
                if (enterway != "0")
                {
                    mPA.CamSet.ReadyTolodManual();
                }

                // Content entries are keyed "0", "1", and so on. Subtracting 3 leaves out the
                // mdex, linkindexes and linkarms keys, so a reply with five keys reads entries "0"
                // and "1".
                for (var i = 0; i < (jsonobjall.Count - 3); i++)
                {
                    var temars = mjP.PhraseJsonToARSource(Json.Serialize(jsonobjall[i.ToString()]));

                    // The bundle name here is prefixed with PlatformKind, and the file is looked
                    // up inside a folder named after the entry.
                    var Sourcename = publicvirable.PlatformKind + temars.name + ".unity3d";

                    // The shared asset version, URL and local path are taken from each entry whose
                    // movpath is not "0", so the last such entry wins. movpath "1" puts movies
                    // beside the asset URL, while any other value is used as a base path with a
                    // slash added.
                    if (temars.movpath != "0")
                    {
                        publicvirable.tempAssetVersion = temars.version;
                        publicvirable.tempAssetURL = temars.path + temars.name + "/";
                        publicvirable.temAssetPath = Application.persistentDataPath + "/" + temars.name + "/";
                        if (temars.movpath == "1")
                        {
                            publicvirable.tempmovpath = temars.path + temars.name + "/";
                        }
                        else
                        {
                            publicvirable.tempmovpath = temars.movpath + "/";
                        }
                    }


                    if (temars.noticeid != "0")
                    {
                        mPA.PM.RecieveOneMessageByIndex(temars.noticeid);
                    }

                    // True when this entry's index appears in the ignore list from the reply.
                    var ignor = Array.IndexOf(ignorInfo, temars.index) != -1 ? true : false;

                    // Local loading needs both a matching database row and the bundle file.
                    // LoadAssetOnline ends up reflecting the last entry only.
                    if (mPA.ardb._mCheckArmExist(temars.index, temars.version) &&
                        File.Exists(Application.persistentDataPath + "/" + temars.name + "/" + Sourcename))
                    {
                        DownloadSource(temars, ignor, false, mCamMod);
                        publicvirable.LoadAssetOnline = false;
                    }
                    else
                    {
                        DownloadSource(temars, ignor, true, mCamMod);
                        publicvirable.LoadAssetOnline = true;
                    }

                    // Each entry is stored as an arm row, and a link row ties it to this index
                    // name so the offline lookup can find it by target.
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

                    var mlink = new arlink
                    {
                        cname = indexname,
                        clinkarm = temars.index
                    };
                    mPA.ardb._mInsertLink(mlink);
                }

                // The linked arms are stored only when the linked indexes serialize to more than
                // ten characters, so an empty list "[]" skips both.
                if (Json.Serialize(linkindexes).Length > 10)
                {
                    var mararm = mjP.PhraseJsonObjToararms(linkarms);
                    foreach (var am in mararm)
                    {
                        mPA.ardb._mInsertarm(am);
                    }
                }

                // The linked indexes, if any, plus this target's own index row (added last) are
                // all inserted.
                var lodindexes = new List<arindex>();
                if (Json.Serialize(linkindexes).Length > 10)
                {
                    lodindexes = mjP.PhraseJsonObjToarindexes(linkindexes);
                }
                var mindex = new arindex
                {
                    cdex = dex,
                    cindexname = indexname,
                    chash = hash,
                    cloadkind = loadkindinfo,
                    carmindex = loadarmstring,
                    cignor = ignorstring,
                    csearch = search,
                    cicopath = icopath
                };
                lodindexes.Add(mindex);

                foreach (var ai in lodindexes)
                {
                    mPA.ardb._mInsertindex(ai);
                }
            }
            // The helper goes away as soon as the online work is done. The DownloadAndInstance
            // objects are separate GameObjects and keep running.
            Destroy(gameObject);
        }
        else if (getpath.error != null)
        {
            // Only on the first failure while online does it reset the version checker to its
            // first URL, re-run the version check and mark the app offline. Then it tries the
            // stored data.
            if (publicvirable.IsInternet)
            {
                mPA.VC.URLnowindex = 0;
                mPA.VC.mCheckVersion();
                publicvirable.IsInternet = false;
            }
            StartCoroutine(IElodOfllineData(lodunity, enterway));
        }
        else
        {
            StartCoroutine(IElodOfllineData(lodunity, enterway));
        }
    }

    private IEnumerator IElodOfllineData(string lodunity, string enterway)
    {
        // A null result means nothing is stored for this name and goes to the message branch at
        // the end.
        var arsource = mPA.ardb.getArmsByName(lodunity, enterway);

        if (arsource != null)
        {
            publicvirable.CamMod mCamMod;

            // As online, automatic recognition always uses the AR camera.
            if (enterway == "0" || arsource.sourcearindex.cloadkind == "0")
            {
                mCamMod = publicvirable.CamMod.ARCamera;
            }
            else if (arsource.sourcearindex.cloadkind == "4")
            {
                mCamMod = publicvirable.CamMod.QRARCamera;
            }
            else if (arsource.sourcearindex.cloadkind == "1")
            {
                mCamMod = publicvirable.CamMod.L_Camera;
            }
            else if (arsource.sourcearindex.cloadkind == "2")
            {
                mCamMod = publicvirable.CamMod.P_Camera;
            }
            else if (arsource.sourcearindex.cloadkind == "3")
            {
                mCamMod = publicvirable.CamMod.P_CameraPano;
            }
            else
            {
                mCamMod = publicvirable.CamMod.ARCamera;
            }
            // The same repeat-target check as the online path, keyed on the stored index name.
            publicvirable.nowTargetName = arsource.sourcearindex.cindexname;

            if ((publicvirable.nowTargetName == publicvirable.lastTargetName) && (mPA.ld.ARMhasloded))
            {
                mPA.ld.OninstanceDone(gameObject, mCamMod);
                if (instdone != null)
                {
                    instdone(gameObject, mCamMod);
                }
            }
            else
            {
                publicvirable.lastTargetName = publicvirable.nowTargetName;

                mPA.ConM.DestroyAllExcept(gameObject);

                if (arsource.ararmlist.Count > 0)
                {
                    for (var i = 0; i < arsource.ararmlist.Count; i++)
                    {
                        // The stored location is kept only when ciflocation is "1" or "2", and
                        // that value becomes its locatekind. Otherwise no locate data is passed
                        // on.
                        var mtl = mjP.PhraseJsonToTrasformLocate(arsource.ararmlist[i].clocation);

                        if (arsource.ararmlist[i].ciflocation == "1")
                        {
                            mtl.locatekind = "1";
                        }
                        else if (arsource.ararmlist[i].ciflocation == "2")
                        {
                            mtl.locatekind = "2";
                        }
                        else
                        {
                            mtl = null;
                        }

                        // Rebuilt from the stored row with an empty path. Because of that, movpath
                        // "1" offline gives a movie path of just the name, so "abc" becomes
                        // "abc/", and tempAssetURL is left unchanged.
                        var temars = new ARSource
                        {
                            index = arsource.ararmlist[i].cindex.ToString(),
                            name = arsource.ararmlist[i].cname,
                            version = arsource.ararmlist[i].cversion,
                            noticeid = arsource.ararmlist[i].cnoticeid,
                            path = string.Empty,
                            movpath = arsource.ararmlist[i].cmovpath,
                            iflocation = arsource.ararmlist[i].ciflocation,
                            locationstring = string.Empty,
                            tl = mtl
                        };


                        if (temars.movpath != "0")
                        {
                            publicvirable.tempAssetVersion = temars.version;
                            publicvirable.temAssetPath = Application.persistentDataPath + "/" + temars.name + "/";
                            if (temars.movpath == "1")
                            {
                                publicvirable.tempmovpath = temars.path + temars.name + "/";
                            }
                            else
                            {
                                publicvirable.tempmovpath = temars.movpath + "/";
                            }
                        }
                        // The ignore list comes from the stored cignor string, split on commas as
                        // online.
                        var ignor = Array.IndexOf(arsource.sourcearindex.cignor.Split(','), temars.index) != -1
                            ? true
                            : false;

                        // Offline, only the file's existence is checked, not the stored version.
                        // ReadyTolodManual runs per entry, and only for non-automatic entry.
                        if (File.Exists(Application.persistentDataPath + "/" + temars.name + "/" +
                                        publicvirable.PlatformKind + temars.name + ".unity3d"))
                        {
                            if (enterway != "0")
                            {
                                mPA.CamSet.ReadyTolodManual();
                            }
                            DownloadSource(temars, ignor, false, mCamMod);
                            publicvirable.LoadAssetOnline = false;
                        }
                        else
                        {
                            // A missing bundle shows the offline notice. Setting lastTargetName to
                            // "x" keeps the next scan from counting as a repeat. The 5 s wait sits
                            // inside the loop, so each missing entry delays the remaining ones
                            // before QR scanning is re-enabled and the loaded flag is cleared.
                            mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["noofflinesource"], "0",
                                string.Empty, "4", null));
                            //should scan  media!!
                            publicvirable.lastTargetName = "x";
                            yield return new WaitForSeconds(5.0f);
                            publicvirable.IsReadyScanQR = true;
                            mPA.ld.CameraMarkedClear();
                        }
                    }
                }
                else
                {
                    //should scan  media!!
                    mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["noofflinesource"], "0", string.Empty, "4", null));
                    // The stored index has no arm rows, so the same notice, reset and 5 s wait
                    // apply once.
                    publicvirable.lastTargetName = "x";
                    yield return new WaitForSeconds(5.0f);
                    mPA.ld.CameraMarkedClear();

                    publicvirable.IsReadyScanQR = true;
                    Debug.LogWarning("SSSSS");
                }
            }
        }
        else
        {
            // Nothing is stored for this name. The message shown depends on whether the app still
            // counts as online, and scanning is re-enabled after 4 s.
            if (publicvirable.IsInternet)
            {
                mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["noonlinesource"], "0", string.Empty, "4", null));
                //should scan  media!!
                publicvirable.lastTargetName = "x";
            }
            else
            {
                mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["noofflinesource"], "0", string.Empty, "4", null));

                publicvirable.lastTargetName = "x";
            }

            Debug.LogWarning("READYSCANE");

            yield return new WaitForSeconds(4.0f);
            mPA.ld.CameraMarkedClear();

            publicvirable.IsReadyScanQR = true;


            Debug.LogWarning("SSSSS");
        }
        yield return null;
        // The offline helper stays alive through any waits and is destroyed one frame after its
        // work ends.
        Destroy(gameObject);
    }

    /// <summary>
    /// Creates one DownloadAndInstance per entry under the cloud root and passes on the ignore
    /// flag, the online choice and the camera mode.
    /// </summary>
    private void DownloadSource(ARSource temars, bool ignor, bool ifOnline,
        publicvirable.CamMod mCamMod = publicvirable.CamMod.ARCamera)
    {
        var downm_go = new GameObject("DownloadObj");
        downm_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        downm_go.AddComponent<DownloadAndInstance>().Download(temars, ignor, ifOnline, mCamMod);
    }
}
