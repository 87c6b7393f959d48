/*
 * Stores Inspector-set options for one marker's sources: plane and screen movies, event actions,
 * extra assets, a rotate-and-scale object, event audio, an HTML page, messages and a further
 * object set. It has no methods, so all behaviour comes from components that read these fields;
 * most groups open with a Have flag that enables the fields below it.
 */
using UnityEngine;

/// <summary>
/// Manage all of envent source
/// </summary>
public class ARMarkers2 : MonoBehaviour {

    public string SourceTableName = "arm";

    public bool HavePlaneMovie;
    public GameObject PlaneMovieObj;
    

    public bool HaveScreenMovie;
    public GameObject ScreenMovieObj;

    public bool HaveEnventAction;
    public float DelaySendTime = 0;
    public Transform[] EnventAcionObjs;

    public bool haveOtherAssets;
    public bool DestroyOthers;
    public string[] assetIndex;

    public bool HaveRotTransObj;
    public float RotTransObjScalValue;
    public float ScaleDownValue;
    public float ScaleUpValue;
    public bool IsRotTransObjACTAtStart;
    public bool IsRotTransObjEnableRotate;
    public Transform RotTransObj;

    public bool HaveEnventAudios;
    public bool IsAudioLoop;
    public bool IsAudioEnvent;
    public AudioClip[] Audios;
    public Transform[] EnventObject;
    public bool IsRandomPlay;

    public bool HaveHtmlLink;
    public string htmlName;

    public bool HaveMessageObj;
    public TextAsset MessageTxt;

    public bool HaveMessageLink;
    public string MessageLink;
    public string MessageshowTime;
    public GameObject MessageEnventActionObj;

    public bool IsXobjsAct;
    public float XobjsFloat;
    public Transform[] Xobjs;
}
