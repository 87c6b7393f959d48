/*
 * Sets up the L camera through mPublicActions when ActionStart runs, optionally switching to it
 * through the UI, and separately applies a custom UI hide.
 */
using UnityEngine;

public class L_CameraMarker : MonoBehaviour
{



    public bool HaveDefaltL_Camera;
    public bool ChangeToDefaltL_Camera;

    public bool Have_L_CameraInfo;
    public bool ChangeL_Camera;
    public L_CameraInfo _L_CameraInfo;

    public bool HaveOwnUI;
    public _CustumUIHideInfo cusuihideinfo;
    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {

        // Default settings win: if both HaveDefaltL_Camera and Have_L_CameraInfo are set, only
        // this branch runs and _L_CameraInfo is ignored. The HaveOwnUI step below runs whichever
        // branch was taken.
        if (HaveDefaltL_Camera)
        {
            mPA.CamSet.SetDefaltL_CameraInfo();
            if (ChangeToDefaltL_Camera)
            {
                mPA.UIA.SwitchL_Camera();
            }
        }
        else if (Have_L_CameraInfo)
        {
            mPA.CamSet.Set_L_CameraInfo(_L_CameraInfo);
            if (ChangeL_Camera)
            {
                mPA.UIA.SwitchL_Camera();
            }
        }

        if (HaveOwnUI)
        {
            mPA.CamSet.HIDEAPPUI(cusuihideinfo);
        }

    }





}
