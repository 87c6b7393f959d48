/*
 * Sets up the P camera through mPublicActions when ActionStart runs, optionally switching to it
 * through the UI, and separately applies a custom UI hide.
 */
using UnityEngine;

public class P_CameraMarker : MonoBehaviour
{

    public bool HaveDefaltP_Camera;
    public bool ChangeToDefaltP_Camera;

    public bool Have_P_CameraInfo;
    public bool ChangeP_Camera;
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

        
        // Default settings win: if both HaveDefaltP_Camera and Have_P_CameraInfo are set, only
        // this branch runs and _P_CameraInfo is ignored. The HaveOwnUI step below runs whichever
        // branch was taken.
        if (HaveDefaltP_Camera)
        {
            mPA.CamSet.Set_Defalt_P_CameraInfo();
            if (ChangeToDefaltP_Camera)
            {
                mPA.UIA.SwitchP_Camera();
            }

        }
        else if (Have_P_CameraInfo)
        {
            mPA.CamSet.Set_P_CameraInfo( _P_CameraInfo);
            if (ChangeP_Camera)
            {
                mPA.UIA.SwitchP_Camera();
            }

        }

        if (HaveOwnUI)
        {
            mPA.CamSet.HIDEAPPUI(cusuihideinfo);
        }

       
       
    }


    

    


}
