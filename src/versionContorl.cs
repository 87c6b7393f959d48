/*
 * Asks a server for the app's latest version and settings, trying a list of base URLs in turn.
 * Awake stores the first URL and the platform's app name, link path and current version in
 * publicvirable; Start runs CheckVersion, which posts a form to publicURL plus linkindex, applies
 * the returned rates and messages, shows the download panel when the server version is newer, and
 * enables QR scanning. Failed or disabled replies move on through SwitchPublicURL, which switches
 * to offline mode after the last URL. SwitchDownload slides the panel in or out, and
 * OnSwitchDownloadDone hides it once it has slid out.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class versionContorl : MonoBehaviour {
	
	public GameObject downloadPanel;
	
	private mJsonPhrase mjP;

    private bool downloadIsOn = false;


    //Link control

    public int URLnowindex = 0;
    private bool SwitchPublicURLIsDone = false;

    public string appnameIOS;
    public string appnameANDROID;

    public string[] publicURLArray;

    public string linkindexIOS;
    public string iosNowversion;

    public string linkindexAndroid;
    public string AndroidNowversion;

    public string linkindexTableName;

    private mPublicActions mPA;

    public GameObject sharebutton;

	// Use this for initialization
    void Awake()
    {
        // Starts from the first base URL; SwitchPublicURL moves through the rest when checks fail.
        publicvirable.publicURL = publicURLArray[0];

        // PlatformKind "i" selects the iOS settings; "a" and any other value use the Android ones.
        if (publicvirable.PlatformKind == "i")
        {
            publicvirable.linkindex = linkindexIOS;
            publicvirable.nowversion = iosNowversion;
            publicvirable.appname = appnameIOS;
        }
        else if (publicvirable.PlatformKind == "a")
        {
            publicvirable.linkindex = linkindexAndroid;
            publicvirable.nowversion = AndroidNowversion;
            publicvirable.appname = appnameANDROID;
        }
        else
        {
            publicvirable.linkindex = linkindexAndroid;
            publicvirable.nowversion = AndroidNowversion;
            publicvirable.appname = appnameANDROID;
        }
        publicvirable.linkindexTableName = linkindexTableName;
        mjP = new mJsonPhrase();

        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }

	void Start () {
		StartCoroutine(CheckVersion());
	}

    public void mCheckVersion()
    {
        StartCoroutine(CheckVersion());
    }

    IEnumerator CheckVersion()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "getversion");
        form.AddField("name", publicvirable.appname);
        form.AddField("deviceID", publicvirable.DeviceId);
        form.AddField("opencount", publicvirable.OpenCount.ToString());
        form.AddField("nowversion", publicvirable.nowversion);

        WWW getversion = new WWW(publicvirable.publicURL + publicvirable.linkindex, form);
        Debug.LogWarning("TRY to Conect:" + publicvirable.publicURL + publicvirable.linkindex);
        yield return getversion;

        Debug.LogWarning(getversion.text);
        // Replies of 10 characters or fewer are treated like a network error.
        if (getversion.error == null && getversion.text.Length > 10)
        {
            print(getversion.text);
            AppVersionInfo appvinfo = mjP.PhraseJsonToAppVersionInfo(getversion.text);
            if (appvinfo.enabled)
            {
                publicvirable.RandomRatePer = appvinfo.randomrate;
                publicvirable.ReciveMessageTime = appvinfo.messagetime;

                float temversion;
                if (publicvirable.PlatformKind == "i")
                {
                    publicvirable.DownloadURL = appvinfo.url;
                    temversion = appvinfo.nowversion;
                    
                }
                else
                {
                    // An Android nowversion of 0 means url points to a JSON document whose data
                    // object holds url and version strings; if that request fails, temversion 100
                    // makes the check below prompt for download whenever the current version is
                    // under 100.
                    if (appvinfo.nowversion == 0)
                    {
                        WWW getversioninfo = new WWW(appvinfo.url);
                        yield return getversioninfo;
                        if (getversioninfo.error == null)
                        {
                            Dictionary<string, object> serversaysData = Json.Deserialize(getversioninfo.text) as Dictionary<string, object>;
                            publicvirable.DownloadURL = (string)((Dictionary<string, object>)serversaysData["data"])["url"];
                            temversion = float.Parse((string)((Dictionary<string, object>)serversaysData["data"])["version"], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            temversion = 100;
                        }
                    }
                    else
                    {
                        publicvirable.DownloadURL = appvinfo.url;
                        temversion = appvinfo.nowversion;
                    }
                }
                Debug.LogWarning(temversion);
                Debug.LogWarning(publicvirable.DownloadURL);
                // nowversion must parse as a float, or this throws and ends the check. A panel
                // already shown stays.
                if (float.Parse(publicvirable.nowversion, System.Globalization.CultureInfo.InvariantCulture) < temversion && !downloadIsOn)
                {
                    // Waits two seconds, then slides the download panel in.
                    yield return new WaitForSeconds(2f);
                    SwitchDownload();
                }

                if (appvinfo.StartM)
                {
                    // Minfo "0" asks for any message; any other value is passed as a message
                    // index.
                    if (appvinfo.Minfo == "0") mPA.PM.RecieveOneMessage();
                    else mPA.PM.RecieveOneMessageByIndex(appvinfo.Minfo);
                }
                if (appvinfo.StartA) mPA.ld.LodSourceManual(appvinfo.Aname);
                // If the app was marked offline, a successful check reloads scene 0 before setting
                // the flag.
                if (!publicvirable.IsInternet)
                {
                    Application.LoadLevel(0);
                }
                publicvirable.IsInternet = true;

                mPA.ConM.SETScanebox(true);
                publicvirable.IsReadyScanQR = true;
                sharebutton.SetActive(true);
            }
            else
            {
                // A disabled reply also moves to the next URL; the check is retried only while not
                // every URL has been tried.
                SwitchPublicURL();
                if (!SwitchPublicURLIsDone) StartCoroutine(CheckVersion());
            }
        }
        else
        {
            // After a failure, waits half a second, moves to the next URL and retries; once every
            // URL has failed the URL no longer changes, but the retry still runs.
            yield return new WaitForSeconds(0.5f);
            if (!SwitchPublicURLIsDone) SwitchPublicURL();
            StartCoroutine(CheckVersion());
        }
    }



    /// <summary>
    /// Advances URLnowindex; from the last index it wraps to 0 and switches to offline mode,
    /// turning scanning off, queuing an offline message and hiding the share button. With three
    /// URLs the index goes 0, 1, 2, then back to 0 with SwitchPublicURLIsDone set.
    /// </summary>
    public void SwitchPublicURL()
    {
        if (URLnowindex == publicURLArray.Length - 1)
        {
            URLnowindex = 0;
            StopCoroutine("CheckVersion");
            SwitchPublicURLIsDone = true;
            publicvirable.IsInternet = false;
            mPA.ConM.SETScanebox(false);
            mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["offlinemod"], "0", string.Empty, "6", null));
            sharebutton.SetActive(false);
        }
        else
        {
            URLnowindex++;
            sharebutton.SetActive(false);
        }
        publicvirable.publicURL = publicURLArray[URLnowindex];
        Debug.LogWarning("SWITCH_TO:" + publicvirable.publicURL);
    }


    

    public void OpenURL()
    {
        Application.OpenURL(publicvirable.DownloadURL);
    }
	
	/// <summary>
	/// Toggles the download panel: showing activates it and slides it to local y -0.18; hiding
	/// slides it to 0.12 and deactivates it in OnSwitchDownloadDone when the tween ends.
	/// downloadIsOn flips at once, which keeps CheckVersion from opening the panel a second time.
	/// </summary>
	public void SwitchDownload(){
        if (downloadIsOn)
        {
            Vector3 v4P = new Vector3(0f, 0.12f, 0f);
            iTween.MoveTo(downloadPanel, iTween.Hash("time", 1, "position", v4P, "easeType", "easeInQuart", "loopType", "none", "islocal", true, "oncomplete", "OnSwitchDownloadDone", "oncompletetarget", gameObject));
            downloadIsOn = false;
        }
        else
        {
            downloadPanel.SetActive(true);
            Vector3 v4P = new Vector3(0f, -0.18f, 0f);
            iTween.MoveTo(downloadPanel, iTween.Hash("time", 1, "position", v4P, "easeType", "easeOutQuart", "loopType", "none", "islocal", true));
            downloadIsOn = true;
        }
	}

    private void OnSwitchDownloadDone()
    {
        downloadPanel.SetActive(false);
    }
	
}
