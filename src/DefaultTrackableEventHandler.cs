/*
 * Handles tracking events for the trackable on its own GameObject and resets that object to the
 * world origin on every status change. In ARCamera or QRARCamera mode, a found status shows the
 * content under ContentManager's CloudTarget and sends mFrameMarkerFound. A lost status hides that
 * content and sends mFrameMarkerMiss. In other modes only the reset happens.
 */
using UnityEngine;
using Vuforia;


public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

    //local param
	private TrackableBehaviour mTrackableBehaviour;
	
	//attach all functions
    private mPublicActions mPA;

    void Awake()
    {
        mPA = (mPublicActions)GameObject.FindObjectOfType(typeof(mPublicActions));
    }

	// Use this for initialization
	void Start () {

		// Registers with the TrackableBehaviour on this same GameObject.
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if(mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// The reset happens before the status is examined, so it applies to found and lost
		// statuses alike.
		transform.position = new Vector3(0f,0f,0f);
		transform.rotation = Quaternion.Euler(new Vector3(0f,0f,0f));
		if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
            if (publicvirable.CameraMod == publicvirable.CamMod.ARCamera || publicvirable.CameraMod == publicvirable.CamMod.QRARCamera)
            {
                OnTrackingFound();
                mPA.setARACTION(publicvirable.ARACTIONS.mFrameMarkerFound);
            }
		}
		else
		{
            if (publicvirable.CameraMod == publicvirable.CamMod.ARCamera || publicvirable.CameraMod == publicvirable.CamMod.QRARCamera)
            {
                OnTrackingLost();
                mPA.setARACTION(publicvirable.ARACTIONS.mFrameMarkerMiss);
            }
		}
	}
	
	
    void OnTrackingFound()
    {
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        // Content is shown only when the trackable's name equals this GameObject's name.
        if (mTrackableBehaviour.TrackableName == transform.name)
        {
            mPA.ConM.renderenable(mPA.ConM.CloudTarget, true);
        }
      
    }

    void OnTrackingLost()
    {
        if (mTrackableBehaviour.TrackableName == transform.name)
        {
            mPA.ConM.renderenable(mPA.ConM.CloudTarget, false);
           

            // Only QRARCamera mode re-enables QR scanning here; ARCamera mode leaves IsReadyScanQR
            // unchanged.
            if (publicvirable.CameraMod == publicvirable.CamMod.QRARCamera)
            {
                publicvirable.IsReadyScanQR = true;
            }
        }
        
    }
}
