/*
 * On ActionStart, hands its url and the two flags openbyuniweb and ifscale to
 * mPublicActions.HTMLlinkAction, found once in Awake.
 */
using UnityEngine;

public class HTMLlinkMarker : MonoBehaviour {

	public string url;
	public bool openbyuniweb;
    public bool ifscale;
    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {
        mPA.HTMLlinkAction(url, openbyuniweb, ifscale);
    }
}
