/*
 * Loads a message asset bundle from persistentDataPath, or from ARpath plus SourceFoderName, and
 * instantiates it under CloudRecoTarget/cloudroot. It then fills the object's optional parts from
 * an _ObjectMessageInfo. Online downloads are also saved at persistentDataPath/Sourcename, the
 * path the offline load reads. There is no progress display. The loader GameObject is destroyed
 * one frame after instantiation, or at once when a download fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DownloadMessage : MonoBehaviour {

    private WWW www;

    private mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)GameObject.FindObjectOfType(typeof(mPublicActions));
    }
    //===========================
    public void Download(string Sourcename,bool ifOnline,_ObjectMessageInfo messinfo,string SourceFoderName=null,string ARpath=null,string ARversion=null,TrasformLocate tl=null)
    {
        if (!ifOnline)
        {
            StartCoroutine(IEDownloadOffline(Sourcename, messinfo, tl));
        }
        else
        {
            StartCoroutine(DownloadOnline(Sourcename, messinfo, SourceFoderName, ARpath, ARversion, tl));
        }
    }

    IEnumerator IEDownloadOffline(string Sourcename, _ObjectMessageInfo messinfo,TrasformLocate tl)
    {
        
        www = new WWW("file:///" + Application.persistentDataPath + "/" + Sourcename);
        Debug.LogWarning("Load Offline");
        yield return www;
        if (www.error == null)
        {
            StartCoroutine(instantSource(www.assetBundle, tl, messinfo));
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    IEnumerator DownloadOnline(string Sourcename, _ObjectMessageInfo messinfo, string SourceFoderName, string ARpath, string ARversion, TrasformLocate tl)
    {

        Debug.LogWarning("Download New Version");
        print(ARpath + SourceFoderName + "/" + Sourcename);
        www = new WWW(ARpath + SourceFoderName + "/" + Sourcename);
        yield return www;
        if (www.error == null)
        {
            StartCoroutine(instantSource(www.assetBundle, tl,messinfo));
            // SaveUnity3d writes before its first yield, so the file is on disk before
            // instantSource destroys this loader a frame later.
            yield return StartCoroutine(SaveUnity3d(Sourcename, www.bytes));
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    IEnumerator SaveUnity3d(string Sourcename, byte[] myUnity3d)
    {
        string filepath = Application.persistentDataPath + "/" + Sourcename;
        // The write is skipped when Sourcename resolves outside persistentDataPath, for example
        // through "..". No folder is created, so a name with a subfolder needs that folder to
        // exist already.
        if (!IsUnderFolder(Application.persistentDataPath, filepath))
        {
            yield break;
        }
        System.IO.File.WriteAllBytes(filepath, myUnity3d);
        yield return null;
    }
    private static bool IsUnderFolder(string baseFolder, string path)
    {
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        return System.IO.Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
    }
    IEnumerator instantSource(AssetBundle bundle, TrasformLocate tl,_ObjectMessageInfo messinfo)
    {
        publicvirable.AllAssets.Add(bundle);
        GameObject rqObj = Instantiate(bundle.mainAsset) as GameObject;
        // Unlike DownloadAndInstance, tl is applied to the object whatever its locatekind.
        if (tl != null)
        {
           
            rqObj.transform.position = tl.t;
            rqObj.transform.eulerAngles = tl.r;
            rqObj.transform.localScale = tl.s;
        }
        // Parenting keeps the world pose that was set from tl.
        rqObj.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        // All four optional parts share one try. The first failure, such as a missing _Html,
        // _Label, _Texture or _time child, skips the remaining parts, while the root still
        // receives ActionStart.
        try
        {
            if (messinfo.havelink)
            {
                HTMLlinkMarker htmlmark = rqObj.transform.FindChild("_Html").GetComponent<HTMLlinkMarker>();
                htmlmark.url = messinfo.link;
            }
            if (messinfo.content.Length > 0)
            {
                UILabel lab = rqObj.transform.FindChild("_Label").GetComponent<UILabel>();
                lab.font = mPA.uif;
                lab.text = messinfo.content;
            }
            if (messinfo.havepic)
            {
                URLTextureMarker urltexture = rqObj.transform.FindChild("_Texture").GetComponent<URLTextureMarker>();
                urltexture.urltexture.url = messinfo.piclink;
                urltexture.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
            }
            if (!messinfo.ifstay)
            {
                // A message that does not stay takes its lifetime from lasttime through the _time
                // child.
                WaitAndDestroyMarker waitmark = rqObj.transform.FindChild("_time").GetComponent<WaitAndDestroyMarker>();
                waitmark.waittime = messinfo.lasttime;
                waitmark.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
            }
        }
        catch
        {
        }
        // DontRequireReceiver prevents an error log when no script handles ActionStart.
        rqObj.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);
        yield return rqObj;
        Destroy(this.gameObject);
    }
}
