using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DownloadAndInstance : MonoBehaviour {

    public delegate void InstanceDone(GameObject gm, publicvirable.CamMod mCamod);
    /// <summary>
    /// Static, so subscribers receive results from every loader instance. mCamod may arrive changed
    /// to P_MCamera when locatekind is "2".
    /// </summary>
    public static event InstanceDone instdone;

    private WWW www;
    private string info = "0";
    private bool datachange = false;
    public GameObject LoadingObj;
    void Update()
    {
        if (datachange)
        {
            // The percentage is rounded to no decimals, so a progress of 0.999 becomes "100" and
            // ends the polling below.
            info = (((www.progress) * 100).ToString("F0"));
            LoadingObj.GetComponent<LoadingProgress>().changeProgress = float.Parse(info);
            LoadingObj.GetComponent<LoadingProgress>().progressinfo = info;

            if (info == "100")
            {
                datachange = false;
                UnloadLoadingObj();
            }
        }
    }
    void LoadLoadingObj()
    {
        StartCoroutine(IELoadLoadingObj());
    }
    IEnumerator IELoadLoadingObj() {
        
        // Random.Range with ints excludes the upper bound, so loadingVariant is only ever 0 or 1.
        int loadingVariant = Random.Range(0, 2);
        if (loadingVariant == 0)
        {
            LoadingObj = (GameObject)Instantiate(Resources.Load("loading/loading0"));
        }
        else if (loadingVariant == 1)
        {
            LoadingObj = (GameObject)Instantiate(Resources.Load("loading/loading1"));
        }
        
        LoadingObj.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        LoadingObj.transform.name = "loading";
        // Yielding a plain object waits one frame, so the caller has assigned www before
        // datachange lets Update read it.
        yield return LoadingObj;
        datachange = true;

    }
    void UnloadLoadingObj()
    {
        Destroy(LoadingObj);
    }


    //===========================
    public void Download(ARSource temars,bool ignor,bool ifOnline,publicvirable.CamMod mCamod=publicvirable.CamMod.ARCamera)
    {

        if (!ifOnline)
        {
            StartCoroutine(IEDownloadOffline(temars,ignor,mCamod));
        }
        else
        {
            StartCoroutine(DownloadOnline(temars, ignor, mCamod));
        }
    }

    IEnumerator IEDownloadOffline(ARSource temars,bool ignor,publicvirable.CamMod mCamod)
    {
        // When ignor is set, the offline path loads nothing and only removes this loader.
        if (!ignor)
        {
            LoadLoadingObj();
            // For name "car" and PlatformKind "a", this reads persistentDataPath/car/acar.unity3d,
            // the same path that SaveUnity3d writes.
            www = new WWW("file:///" + Application.persistentDataPath + "/" + temars.name + "/" + publicvirable.PlatformKind + temars.name + ".unity3d");
            yield return www;
            if (www.error == null)
            {
                StartCoroutine(instantSource(www.assetBundle, temars.tl, mCamod));
            }
            else
            {
                UnloadLoadingObj();
                Destroy(this.gameObject);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    IEnumerator DownloadOnline(ARSource temars, bool ignor,publicvirable.CamMod mCamod)
    {
        LoadLoadingObj();
        Debug.LogWarning("Download New Version");
        www = new WWW(temars.path + temars.name + "/" + publicvirable.PlatformKind + temars.name + ".unity3d");
		yield return www;
		if(www.error == null)
		{
            if (!ignor)
            {
                StartCoroutine(instantSource(www.assetBundle, temars.tl, mCamod));
            }
			// The bytes are saved even when ignor skips instantiation.
			yield return StartCoroutine(SaveUnity3d(temars, www.bytes));
			// instantSource removes this loader; with ignor nothing else does.
			if (ignor) Destroy(this.gameObject);
		}
        else
        {
            UnloadLoadingObj();
            Destroy(this.gameObject);
        }
    }
	IEnumerator SaveUnity3d(ARSource temars, byte[] myUnity3d)
	{
		// Both the folder and the file must resolve inside persistentDataPath; otherwise nothing
		// is written and the coroutine ends.
		if (!IsUnderFolder(Application.persistentDataPath, Application.persistentDataPath + "/" + temars.name) ||
		    !IsUnderFolder(Application.persistentDataPath, Application.persistentDataPath + "/" + temars.name + "/" + publicvirable.PlatformKind + temars.name + ".unity3d")) {
			yield break;
		}
		if (!System.IO.Directory.Exists (Application.persistentDataPath + "/" + temars.name)) {
			System.IO.Directory.CreateDirectory (Application.persistentDataPath + "/" + temars.name);
		}
		string filepath = Application.persistentDataPath + "/" +temars.name + "/" + publicvirable.PlatformKind + temars.name + ".unity3d";
		System.IO.File.WriteAllBytes(filepath, myUnity3d);
		yield return null;
	}
    private static bool IsUnderFolder(string baseFolder, string path)
    {
        // The base is made absolute, stripped of trailing separators and given exactly one. Base
        // /data/app therefore matches /data/app/x but not /data/app2/x or /data/app itself. An
        // empty base means the current directory, and the comparison is case-sensitive.
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        return System.IO.Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
    }
    /// <summary>
    /// The bundle is added to AllAssets first so that ContentManager's teardown can unload it.
    /// </summary>
    IEnumerator instantSource(AssetBundle bundle,TrasformLocate tl,publicvirable.CamMod mCamod)
    {
        try
        {
            publicvirable.AllAssets.Add(bundle);
            GameObject rqObj = Instantiate(bundle.mainAsset) as GameObject;
			if(tl!=null)
			{
                // Kind "1" places the new object. Kind "2" moves P_Camera instead and switches the
                // mode to P_MCamera. Any other kind leaves both untouched.
                if(tl.locatekind=="1")
                {
				    rqObj.transform.position = tl.t;
				    rqObj.transform.eulerAngles = tl.r;
				    rqObj.transform.localScale = tl.s;
                }
                else if (tl.locatekind == "2")
                {
                    Transform pcampos = GameObject.Find("P_Camera").transform;
                    pcampos.position = tl.t;
                    pcampos.eulerAngles = tl.r;
                    pcampos.localScale = tl.s;
                    mCamod = publicvirable.CamMod.P_MCamera;
                }
			}
            //================attach =======================
            Transform CloudTarget = GameObject.Find("CloudRecoTarget").transform;
            Transform cloudroot = GameObject.Find("CloudRecoTarget/cloudroot").transform;
            // cloudroot is reset to the origin, identity rotation and unit scale. Parenting keeps
            // the world pose, and the local scale is saved and restored around it so the object
            // keeps its own scale.
            CloudTarget.localScale = new Vector3(1, 1, 1);
            cloudroot.position = new Vector3(0, 0, 0);
            cloudroot.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            cloudroot.localScale = new Vector3(1, 1, 1);
            Vector3 temlocalscal = rqObj.transform.localScale;
            rqObj.transform.parent = cloudroot;
            rqObj.transform.localScale = temlocalscal;
            
            // All three shared "last" references start at Actions/TapAction for each new object.
            publicvirable.lastScalObj = GameObject.Find("Actions/TapAction").transform;
            publicvirable.lastactionobj = GameObject.Find("Actions/TapAction").transform;
            publicvirable.lastHitObj = GameObject.Find("Actions/TapAction").transform;
            if(instdone!=null)
            instdone(rqObj, mCamod);
        }
        catch
        {
        }

        // Any exception in the block above is caught, so the loader still waits one frame and
        // destroys itself.
        yield return null;
        Destroy(this.gameObject);
    }
}
