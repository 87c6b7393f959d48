using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DownloadMov : MonoBehaviour {



    private WWW www;
    private string info = "0";
    private bool datachange = false;
    private GameObject LoadingObj;
    void Update()
    {
        if (datachange)
        {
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
    /// <summary>
    /// Picks loading0 or loading1 at random, names it loadingf, parents it under cloudroot and
    /// starts the progress polling at once.
    /// </summary>
    void LoadLoadingObj()
    {
        int loadingVariant = Random.Range(0, 2);
        if (loadingVariant == 0)
        {
            LoadingObj = (GameObject)Instantiate(Resources.Load("loading/loading0"));
        }
        else if (loadingVariant == 1)
        {
            LoadingObj = (GameObject)Instantiate(Resources.Load("loading/loading1"));
        }
        LoadingObj.transform.name = "loadingf";
        LoadingObj.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        datachange = true;

    }
    void UnloadLoadingObj()
    {
        Destroy(LoadingObj);
    }
    public void LoadMoive(Transform tr, string MovieName, bool PlayAfterLoad, Transform loadingPos)
    {
        StartCoroutine(IELODMovie(tr, MovieName, PlayAfterLoad, loadingPos));
    }

    IEnumerator IELODMovie(Transform tr,string MovieName,bool PlayAfterLoad,Transform loadingPos)
    {
        // LoadMoive always uses loading1. It copies loadingPos's world pose and then parents the
        // prefab there, which keeps that pose.
        LoadingObj = (GameObject)Instantiate(Resources.Load("loading/loading1"));
        LoadingObj.transform.name = "loadingy";
        LoadingObj.transform.position = loadingPos.position;
        LoadingObj.transform.eulerAngles = loadingPos.eulerAngles;
        LoadingObj.transform.localScale = loadingPos.localScale;
        LoadingObj.transform.parent = loadingPos;
        // www is assigned below before the first yield, so Update sees it on the next frame.
        datachange = true;

        print("DOWNLOAD MOV" + Application.persistentDataPath);
        if (Application.isEditor && publicvirable.isMaker)
        {
            www = new WWW("file:///" + Application.persistentDataPath + "/" + MovieName);
        }
        else
        {
            www = new WWW(publicvirable.tempmovpath + MovieName);
        }
        Debug.LogWarning(publicvirable.tempmovpath + MovieName);
        yield return www;
        if (www.error == null)
        {
            // EndLoading reaches tr before saving begins.
            tr.SendMessage("EndLoading", SendMessageOptions.DontRequireReceiver);
            StartCoroutine(SaveMovie(MovieName, www.bytes, tr, PlayAfterLoad));
        }
        else
        {
            Destroy(this.gameObject);
        }
        
    }
    IEnumerator SaveMovie(string name,byte[] myMovie,Transform tr,bool PlayAfterLoad)
    {
        string filepath;
        string baseFolder;
        if (Application.isEditor && publicvirable.isMaker)
        {
            filepath = Application.persistentDataPath + "/" + name;
            baseFolder = Application.persistentDataPath;
        }
        else
        {
            filepath = publicvirable.temAssetPath + name;
            // Appending "_" makes GetDirectoryName return the folder that temAssetPath names: both
            // "/x/cache/" and "/x/cache/pre" give "/x/cache".
            baseFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(publicvirable.temAssetPath + "_"));
        }
        // If the path falls outside the base folder, nothing is written, no version is stored and
        // no PlayMov is sent.
        if (!IsUnderFolder(baseFolder, filepath))
        {
            datachange = false;
            Destroy(this.gameObject);
            yield break;
        }
        System.IO.File.WriteAllBytes(filepath, myMovie);
        PlayerPrefs.SetString(name, publicvirable.tempAssetVersion);
        yield return null;
        datachange = false;
        if (PlayAfterLoad)
        {
            // PlayMov is sent 0.1 seconds after the save, and the loader is then destroyed.
            yield return new WaitForSeconds(0.1f);
            tr.SendMessage("PlayMov", SendMessageOptions.DontRequireReceiver);
            Destroy(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
        
    }
    private static bool IsUnderFolder(string baseFolder, string path)
    {
        string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        return System.IO.Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
    }
}
