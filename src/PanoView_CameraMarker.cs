/*
 * On ActionStart, moves to the panorama view described by pv through the scene's CameraSetAction,
 * which Awake looks up.
 */
using UnityEngine;

public class PanoView_CameraMarker : MonoBehaviour {

	public _PanoView pv;
	CameraSetAction CamSetAct;
	
	// Use this for initialization
	void Awake () {

		CamSetAct=(CameraSetAction)FindObjectOfType(typeof(CameraSetAction));
	
	}
	
	public void ActionStart()
    {

		CamSetAct.gotoPanoView(pv);

	}

}
