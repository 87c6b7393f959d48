/*
 * On ActionStart, hands destroyGameObj and waittime to mPublicActions.WaitAndDestroyAction, using
 * the reference found in Awake.
 */
using UnityEngine;

public class WaitAndDestroyMarker : MonoBehaviour {

	public float waittime;
	public GameObject[] destroyGameObj;

	mPublicActions mPA;

	void Awake()
	{
		mPA=(mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}
	
	public void ActionStart()
	{
		mPA.WaitAndDestroyAction(destroyGameObj,waittime);
		
	}
}
