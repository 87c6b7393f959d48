using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DownloadURLTexture : MonoBehaviour {
    public delegate void DownloadURLTextureDone(_URLTextureInfo urltexture, Texture2D tex);
    public static event DownloadURLTextureDone URLTexDownloadDone;

    private WWW www;
    private string info = "0";
    private bool datachange = false;
    public GameObject LoadingObj;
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
    void LoadLoadingObj(Vector3 loadingP,Vector3 loadingR,Vector3 loadingS)
    {
        StartCoroutine(IELoadLoadingObj(loadingP,loadingR,loadingS));
    }
    IEnumerator IELoadLoadingObj(Vector3 loadingP,Vector3 loadingR,Vector3 loadingS)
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
        // The prefab is parented before its pose is set, so position and rotation are world values
        // while the scale is relative to cloudroot.
        LoadingObj.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        LoadingObj.transform.position = loadingP;
        LoadingObj.transform.eulerAngles = loadingR;
        LoadingObj.transform.localScale = loadingS;
        LoadingObj.transform.name = "loading";
        yield return LoadingObj;
        datachange = true;

    }
    void UnloadLoadingObj()
    {
        Destroy(LoadingObj);
    }


    //===========================
    public void Download(_URLTextureInfo urltexture)
    {

        StartCoroutine(DownloadOnline(urltexture));

    }

    IEnumerator DownloadOnline(_URLTextureInfo urltexture)
    {
        // Without haveLoading, no loading object exists and datachange stays false, so Update does
        // nothing.
        if (urltexture.haveLoading)
        {
            LoadLoadingObj(urltexture.loadT, urltexture.loadR, urltexture.loadS);
        }
        Debug.LogWarning("Download URLTexture");
        www = new WWW(urltexture.url);
        yield return www;
        if (www.error == null)
        {
            // LoadImage replaces the size given here with the image's own dimensions.
            Texture2D tex = new Texture2D(urltexture.size, urltexture.size);
            tex.LoadImage(www.bytes);
            tex.filterMode = FilterMode.Bilinear;
            tex.anisoLevel = urltexture.URLtextureAnisoLevel;
            tex.Apply();
            if (URLTexDownloadDone!=null)
                URLTexDownloadDone(urltexture, tex);
            yield return tex;
            Destroy(this.gameObject);
        }
        else
        {
            UnloadLoadingObj();
            Destroy(this.gameObject);
        }
    }
    
}
