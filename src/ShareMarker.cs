/*
 * On ActionStart, shares title and url through mPublicActions.sa, as an image share when
 * ifShareImage is set and as a plain link otherwise.
 */
using UnityEngine;

public class ShareMarker : MonoBehaviour {

    public bool ifShareImage;
    public string title;
    public string url;

    mPublicActions mPA;
    void Awake()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }
    public void ActionStart()
    {
        if (ifShareImage)
        {
            mPA.sa.ShareUrlImage(title, url);
        }
        else
        {
            mPA.sa.Shareurl(title, url);
        }
    }
}
