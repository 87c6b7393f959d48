/*
 * On ActionStart, raises rep.staticPosition by rep.cameraheight and moves to that view through
 * CameraSetAction, which Awake finds.
 */
using UnityEngine;

public class RepoView_CameraMarker : MonoBehaviour {

	public _ReposObj rep;
	CameraSetAction CamSetAct;
	
	// Use this for initialization
	void Awake () {
	
		CamSetAct=(CameraSetAction)FindObjectOfType(typeof(CameraSetAction));
	}


    public void ActionStart()
    {
        repos(rep.staticPosition);
    }

    public  void repos(Vector3 landposit)
    {
        // For example, position (2, 0, 5) with cameraheight 1.6 gives (2, 1.6, 5).
        Vector3 pos = new Vector3(landposit.x, landposit.y + rep.cameraheight, landposit.z);
        CamSetAct.gotoReposView(rep, pos);
    }



}
