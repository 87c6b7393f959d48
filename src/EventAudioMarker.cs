/*
 * Passes its audio info to the scene's mPublicActions.EnventAudioAction whenever ActionStart runs,
 * using the reference Awake finds.
 */
using UnityEngine;

public class EventAudioMarker : MonoBehaviour {

    public _EventAudioInfo audioinfo;

    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {

        mPA.EnventAudioAction(audioinfo);
       
    }


}
