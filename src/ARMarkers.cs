/*
 * Holds per-object tap settings that tap_action.OnToutchObj reads when this object is tapped; each
 * Have flag switches on one feature and the fields after it configure that feature. Is2DOn,
 * IsToggleOn, ColorIndex and TextureIndex are written back on every tap, so each object keeps its
 * own on/off state or cycle position.
 */
using UnityEngine;

public class ARMarkers : MonoBehaviour
{


    public bool HaveAni2D;
    public bool Is2DToggle;
    public bool Is2DOn;
    public bool Is2DRandom;
    public Transform[] Ani2Ds;

    public bool HaveAni3D;
    public bool Is3DToggle;
    public bool Is3DOn;
    public bool Is3DReverse;
    public bool Is3DRandom;
    public string AniClipName;
    public Transform[] Ani3Ds;

    public bool HaveAudio;
    public bool IsAudioLoop;
    public bool IsAudioToggle;
    public AudioClip AudioC;

    public bool HaveToggle;
    public bool IsToggleOn;
    public Transform[] ToggleObjs;

    public bool HaveScaleObj;
    public Transform ScaleObj;
    public bool IsScaleDisapair;
    public Transform ST1;
    public Transform ST2;

    public bool HaveActionObj;
    public Transform ActionObj;
    public bool IsActionDisapair;
    public Transform AT1;
    public Transform AT2;

    public bool HaveColorObj;
    public Transform ColorObj;
    public Color[] col;
    /// <summary>
    /// Index of the colour last applied; a tap moves it on by one and wraps to 0 after the last
    /// entry of col.
    /// </summary>
    public int ColorIndex=0;

    public bool HaveTextureObj;
    public Transform TextureObj;
    public Texture2D[] textr;
    public int TextureIndex = 0;

    public bool HaveLinkObj;
    public string wwwLink;

	
}
