/*
 * Passes its _URLTextInfo to mPublicActions.URLTextAction on ActionStart, using the reference
 * found in Awake.
 */
using UnityEngine;

public class URLTextMarker : MonoBehaviour {
	public _URLTextInfo  urltext;
    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {

        mPA.URLTextAction(urltext);
       
    }
}
