/*
 * Forwards its inspector-set DOARACTIONS value to the scene's mPublicActions whenever ActionStart
 * is called, using the reference Awake finds.
 */
using UnityEngine;

public class DOARACTION_Marker : MonoBehaviour {

    public publicvirable.DOARACTIONS mdoaract;
    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {
        
        mPA.DOARACTION_Action(mdoaract);
        
    }

}
