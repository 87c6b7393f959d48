/*
 * Shows and hides the content under cloudroot as the cloud-recognition target is found or lost,
 * and tears that content down on request. Awake caches the scene's mPublicActions, and Start
 * registers this component for tracking events on CloudTarget. OnTrackableStateChanged then drives
 * renderenable, which switches renderers, colliders, UI panels, terrains and audio under a
 * transform together with the scan box and camera helpers. Audio on the sibling AudioAction object
 * is faded by iTween, which calls back into ChangeVol. DestroyAll and DestroyAllExcept clear
 * cloudroot, unload the bundles in publicvirable.AllAssets and reset shared flags.
 */
using UnityEngine;
using Vuforia;

public class ContentManager : MonoBehaviour , ITrackableEventHandler {

    public Transform CloudTarget;
	public Transform cloudroot;
	public Transform FramMarker;
    public GameObject Scanebox;
    private TrackableBehaviour trackableBehaviour;
    //attach all functions
    private mPublicActions mPA;
    /// <summary>
    /// Set true by a DETECTED, TRACKED or EXTENDED_TRACKED status and false by any other status; it
    /// limits mRenderEnabled to a TRACKED status that arrives before any other found status since
    /// the last loss.
    /// </summary>
    bool trackenabled = false;

   

    void Awake()
    {
        // Done in Awake so that mPA is set before Start registers for the tracking events that use
        // it.
        mPA = (mPublicActions)GameObject.FindObjectOfType(typeof(mPublicActions));
    }

	// Use this for initialization
	void Start () {

        trackableBehaviour = CloudTarget.gameObject.GetComponent<TrackableBehaviour>();
		if(trackableBehaviour)
		{
			trackableBehaviour.RegisterTrackableEventHandler(this);
		}
        // Needs a parent with a child named AudioAction that carries an AudioSource; playback
        // starts at volume 0.2.
        transform.parent.FindChild("AudioAction").audio.volume = 0.2f;

	}

    //Event ==========================================================================================
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // This check runs before the line below sets trackenabled. The first TRACKED after a loss
        // therefore sends mRenderEnabled, a repeated TRACKED does not, and an earlier DETECTED
        // sets the flag and suppresses it.
        if (newStatus == TrackableBehaviour.Status.TRACKED && trackenabled == false)
        {
            mPA.setARACTION(publicvirable.ARACTIONS.mRenderEnabled);

        }



        if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            trackenabled = true;
            // This code will be called whenever the target is found
            Debug.LogWarning(trackableBehaviour.TrackableName+"FOUND");
            if (publicvirable.CameraMod == publicvirable.CamMod.ARCamera)
            {
                renderenable(cloudroot, true);

                // Names of 10 or fewer characters leave IsReadyScanQR unchanged, and the length
                // check keeps Substring(0, 11) in range. For "FrameMarker2" the prefix matches, so
                // QR scanning stays as it was. Any other name of 11 or more characters turns QR
                // scanning off.
                if (trackableBehaviour.TrackableName.Length > 10)
                {
                    if (trackableBehaviour.TrackableName.Substring(0, 11) != "FrameMarker")
                    {
                        publicvirable.IsReadyScanQR = false;
                    }
                }
            }

        }
        else
        {
            trackenabled = false;
            // This code will be called whenever the target is lost
            if (publicvirable.CameraMod == publicvirable.CamMod.ARCamera)
            {
                publicvirable.IsReadyScanQR = true;

                // With no children, the hide pass and its scan-box, camera and autofocus changes
                // are skipped, but mRenderDisabled is still sent.
                if (cloudroot.childCount > 0)
                {
                    renderenable(cloudroot, false);
                }

                mPA.setARACTION(publicvirable.ARACTIONS.mRenderDisabled);
            }
            
        }
    }
    /// <summary>
    /// iTween's onupdate target, which receives each interpolated volume from the two fades below.
    /// </summary>
    void ChangeVol(float s)
    {
        transform.parent.FindChild("AudioAction").audio.volume = s;
    }

    /// <summary>
    /// Fades the AudioAction volume linearly from its current value to 0 over 0.9 seconds. Any
    /// exception, such as a missing AudioAction child, is caught and no fade starts.
    /// </summary>
    public void AudiosoftStop()
    {

        float fromVolume = 0;
        try
        {
            fromVolume = transform.parent.FindChild("AudioAction").audio.volume;
            iTween.ValueTo(gameObject, iTween.Hash("name", "clip", "from", fromVolume, "to", 0, "time", 0.9f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeVol"));
        }
        catch
        {

        }
     
    }
    public void AudiosoftResum()
    {
       
        float fromVolume = 0;

        try
        {
            fromVolume = transform.parent.FindChild("AudioAction").audio.volume;
            // Fades back up to publicvirable.MusicVol in 0.4 seconds, faster than the 0.9-second
            // fade-out.
            iTween.ValueTo(gameObject, iTween.Hash("name", "clip", "from", fromVolume, "to", publicvirable.MusicVol, "time", 0.4f, "easetype", iTween.EaseType.linear, "onupdate", "ChangeVol"));
        }
        catch
        {

        }
      
    }

    /// <summary>
    /// Passing true always hides the scan box. Passing false shows it only while
    /// publicvirable.IsInternet is false and otherwise leaves it as it is.
    /// </summary>
    public void SETScanebox(bool se)
    {
        if (se)
        {
            Scanebox.SetActive(false);
        }
        else
        {
            if (!publicvirable.IsInternet)
            {
                Scanebox.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Does nothing for a null transform. Otherwise se switches the scan box, the camera and the
    /// autofocus helpers. It then switches every UIPanel, Renderer, Collider and Terrain under tr,
    /// inactive ones included, except renderers tagged ignorObj and colliders tagged ignorCollider.
    /// </summary>
    public void renderenable(Transform tr, bool se)
    {
       
        if (tr != null)
        {
            SETScanebox(se);
            if (se)
            {
                mPA.UIA.cameraComeOut();
                mPA.UIA.TurnOffAutoFoucus();
            }
            else
            {
                mPA.UIA.cameraGoBack();
                mPA.UIA.TurnOnAutoFoucus();
            }
            Renderer[] renderTarr = tr.GetComponentsInChildren<Renderer>(true);
            Collider[] colliderTarr = tr.GetComponentsInChildren<Collider>(true);

			UIPanel[] dpane = tr.GetComponentsInChildren<UIPanel>(true);
            Terrain[] ter = tr.GetComponentsInChildren<Terrain>(true);
			foreach (UIPanel pa in dpane) { pa.enabled = se; }


            foreach (Renderer rt in renderTarr)
            {
                if (rt.gameObject.tag != "ignorObj")
                {
                    rt.enabled = se;
                }
            }

            foreach (Collider cl in colliderTarr)
            {
                if (cl.tag != "ignorCollider")
                {
                    cl.enabled = se;
                }

            }
			foreach (Terrain te in ter) { te.enabled = se; }
            if(se)
            {
                AudiosoftResum();
            }
            else{
                AudiosoftStop();
            }
            

            // Hidden sources are turned down to 0.02 rather than stopped. Shown sources are
            // unmuted and set 0.05 below the saved MusicVol preference, so 0.8 gives 0.75; a
            // missing key reads as 0.
            AudioSource[] ass = tr.GetComponentsInChildren<AudioSource>(true);
            foreach (AudioSource a in ass)
            {

                if (se == false)
                {
                    a.audio.volume = 0.02f;
                }
                else
                {
                    a.mute = false;
                    a.audio.volume = PlayerPrefs.GetFloat("MusicVol") - 0.05f;
                }
            }
        }


    }
    /// <summary>
    /// Switches every UICamera and Camera under cloudroot, inactive children included.
    /// </summary>
    public void AssetUIEnable(bool se)
    {
        UICamera[] uiCam = cloudroot.GetComponentsInChildren<UICamera>(true);
        Camera[] lcam = cloudroot.GetComponentsInChildren<Camera>(true);
        foreach (UICamera ucam in uiCam)
        {
            ucam.enabled = se;
        }
        foreach (Camera lc in lcam)
        {
            lc.enabled = se;
        }
    }
    /// <summary>
    /// Destroys every direct child of cloudroot with the given name, then frees unreferenced assets
    /// and runs a garbage collection.
    /// </summary>
    public void Destroyrootc(string name)
    {
        Debug.LogError(cloudroot.childCount);
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // the same while this loop runs.
        for (int i = 0; i < cloudroot.childCount; i++)
        {
            if (cloudroot.GetChild(i).name == name)
            {
                Destroy(cloudroot.GetChild(i).gameObject); 
            }
        }
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
    }
    /// <summary>
    /// Destroys all children of cloudroot and unloads each non-null bundle in AllAssets together
    /// with the objects loaded from it. It then empties the list, resets the marker, UI and
    /// extended-tracking helpers and sets IsActionObjClear.
    /// </summary>
    public void DestroyAll()
    {
        for (int i = 0; i < cloudroot.childCount; i++)
        {
            Destroy(cloudroot.GetChild(i).gameObject);

        }
        foreach (AssetBundle ass in publicvirable.AllAssets)
        {
            if (ass != null)
            {
                ass.Unload(true);
            }
        }
        publicvirable.AllAssets.Clear();

        mPA.ld.CameraMarkedClear();

        mPA.CamSet.SHOWAPPUI();

		mPA.UIA.TurnOnExtendTrack();
        publicvirable.IsActionObjClear = true;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Runs the same teardown as DestroyAll but keeps the one child equal to ignor; every bundle in
    /// AllAssets is still unloaded.
    /// </summary>
    public void DestroyAllExcept(GameObject ignor)
    {
        for (int i = 0; i < cloudroot.childCount; i++)
        {
            GameObject gg = cloudroot.GetChild(i).gameObject;
            if (gg != ignor)
            {
                Destroy(gg);
            }

        }
        foreach (AssetBundle ass in publicvirable.AllAssets)
        {
            if (ass != null)
            {
                ass.Unload(true);
            }
        }
        publicvirable.AllAssets.Clear();

        mPA.ld.CameraMarkedClear();

        mPA.CamSet.SHOWAPPUI();

		mPA.UIA.TurnOnExtendTrack();
        publicvirable.IsActionObjClear = true;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


}
