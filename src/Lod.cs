/*
 * Front end for loading AR content. Its public load methods each create a helper GameObject under
 * "CloudRecoTarget/cloudroot" carrying LodIndexSource or LodByArm, which do the network or
 * database work. While enabled, it listens to DownloadAndInstance.instdone, and on that event
 * either starts the loaded object's own action or switches the camera to the CamMod it was given.
 * ARMhasloded records that content has been instantiated. LodIndexSource reads it to avoid
 * reloading the same target, and CameraMarkedClear resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lod : MonoBehaviour
{
    public bool ARMhasloded;

    private mPublicActions mPA;

    public Transform cloudtarget;

    private void Awake()
    {
        mPA = FindObjectOfType(typeof (mPublicActions)) as mPublicActions;
    }

    private void OnEnable()
    {
        DownloadAndInstance.instdone += OninstanceDone;
    }

    private void OnDisable()
    {
        DownloadAndInstance.instdone -= OninstanceDone;
    }

    /// <summary>
    /// Runs for the instdone event and is also called directly by LodIndexSource when the same
    /// target is scanned again. For the landscape, portrait and pano modes, an object carrying
    /// ActionEventControl keeps control of the camera. It gets "ActionStart" only when
    /// ActionWhenStart is set, and no camera switch happens either way.
    /// </summary>
    public void OninstanceDone(GameObject gm, publicvirable.CamMod mCamod)
    {
        publicvirable.IsActionObjClear = false;
        // Set before the mode checks, so every completion marks content as loaded, even for CamMod
        // values that match no branch.
        ARMhasloded = true;
        if (mCamod == publicvirable.CamMod.L_Camera)
        {
            if (gm.GetComponent<ActionEventControl>())
            {
                if (gm.GetComponent<ActionEventControl>().ActionWhenStart)
                {
                    gm.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                // Without ActionEventControl, the default landscape camera settings are applied
                // before the UI switches to that camera.
                mPA.CamSet.SetDefaltL_CameraInfo();
                mPA.UIA.SwitchL_Camera();
            }
        }
        else if (mCamod == publicvirable.CamMod.P_Camera)
        {
            if (gm.GetComponent<ActionEventControl>())
            {
                if (gm.GetComponent<ActionEventControl>().ActionWhenStart)
                {
                    gm.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                StartCoroutine(IEchangePcam());
            }
        }
        else if (mCamod == publicvirable.CamMod.P_CameraPano)
        {
            if (gm.GetComponent<ActionEventControl>())
            {
                if (gm.GetComponent<ActionEventControl>().ActionWhenStart)
                {
                    gm.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                StartCoroutine(IEchangePcamPano());
            }
        }
        else if (mCamod == publicvirable.CamMod.ARCamera)
        {
            // In AR camera mode nothing is switched; rendering is turned back on for the content
            // under cloudroot.
            mPA.ConM.renderenable(mPA.ConM.cloudroot, true);
        }
        else if (mCamod == publicvirable.CamMod.QRARCamera)
        {
            mPA.CamSet.ChangeToQRARCamera();
        }
        else if (mCamod == publicvirable.CamMod.P_MCamera)
        {
            // Unlike P_CameraPano, this mode switches to the pano camera UI without first applying
            // default pano settings.
            mPA.UIA.SwitchP_CameraPano();
        }
    }

    /// <summary>
    /// The portrait camera defaults are applied first, and the UI switch follows 0.05 s later.
    /// IEchangePcamPano does the same for the pano camera.
    /// </summary>
    private IEnumerator IEchangePcam()
    {
        mPA.CamSet.Set_Defalt_P_CameraInfo();
        yield return new WaitForSeconds(0.05f);
        mPA.UIA.SwitchP_Camera();
    }

    private IEnumerator IEchangePcamPano()
    {
        mPA.CamSet.Set_Defalt_P_PanoCameraInfo();
        yield return new WaitForSeconds(0.05f);
        mPA.UIA.SwitchP_CameraPano();
    }

    public void CameraMarkedClear()
    {
        ARMhasloded = false;
    }

    /// <summary>
    /// The enter-way codes are "0" for automatic recognition, "1" for manual scan and "2" for QR
    /// code. LodIndexSource forces the AR camera for "0" and calls ReadyTolodManual only for the
    /// others.
    /// </summary>
    public void LodSource(string lodunity)
    {
        mLod(lodunity, "0");
    }

    public void LodSourceManual(string lodunity)
    {
        mLod(lodunity, "1"); // 1 手动扫描
    }

    public void LodByQrcode(string lodunity)
    {
        mLod(lodunity, "2"); //扫描二维码
    }

    /// <summary>
    /// lodunity is the target name, sent to the server as "name" or looked up in the local database
    /// when offline.
    /// </summary>
    public void mLod(string lodunity, string enterway)
    {
        var lodem_go = new GameObject("LodByIndex");
        lodem_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        lodem_go.AddComponent<LodIndexSource>().LodSource(lodunity, enterway);
    }

    /// <summary>
    /// LodArm and lodarmdex both load by arm index through LodByArm. lodarmdex always uses the
    /// "arm" table.
    /// </summary>
    public void LodArm(string index, string tablename = "arm")
    {
        var lodem_go = new GameObject("newLodByArm");
        lodem_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        lodem_go.AddComponent<LodByArm>().LodARMSource(index, tablename);
    }

    public void lodarmdex(string index)
    {
        var lodem_go = new GameObject("newLodByArm");
        lodem_go.transform.parent = GameObject.Find("CloudRecoTarget/cloudroot").transform;
        lodem_go.AddComponent<LodByArm>().LodARMSource(index, "arm");
    }
}
