/*
 * Sends its index string to mPublicActions.GetMEssageAction on ActionStart, using the instance
 * Awake finds in the scene.
 */
using UnityEngine;

public class GetMessageMarker : MonoBehaviour {
    public string  index;

    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {

        mPA.GetMEssageAction(index);
       
    }
}
