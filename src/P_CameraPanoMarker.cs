/*
 * Writes P camera settings through mPublicActions on ActionStart and can switch to the panorama
 * variant of that camera, using the same default and custom setters as the plain P camera marker.
 */
using UnityEngine;

public class P_CameraPanoMarker : MonoBehaviour
{

    public bool HaveDefaltP_Camera;
    public bool ChangeToDefaltP_Camera;

    public bool Have_P_PanoCameraInfo;
    public bool ChangeP_PanoCamera;
    public P_CameraInfo _P_CameraInfo;

    public bool HaveOwnUI;
    public _CustumUIHideInfo cusuihideinfo;
    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }




    public void ActionStart()
    {


        // Default settings win over _P_CameraInfo when both flags are set. Either branch can
        // switch to the panorama camera, and the HaveOwnUI step runs regardless.
        if (HaveDefaltP_Camera)
        {
            mPA.CamSet.Set_Defalt_P_CameraInfo();
            if (ChangeToDefaltP_Camera)
            {
                mPA.UIA.SwitchP_CameraPano();
            }

        }
        else if (Have_P_PanoCameraInfo)
        {
            mPA.CamSet.Set_P_CameraInfo(_P_CameraInfo);
             if (ChangeP_PanoCamera)
            {
                mPA.UIA.SwitchP_CameraPano();
            }

        }

        if (HaveOwnUI)
        {
            mPA.CamSet.HIDEAPPUI(cusuihideinfo);
        }




    }












}
