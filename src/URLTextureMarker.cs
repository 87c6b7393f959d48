/*
 * Starts a texture download through mPublicActions on ActionStart. With loadonce set, only this
 * component's first call downloads, as tracked by loaded.
 */
using UnityEngine;

public class URLTextureMarker : MonoBehaviour {

	public _URLTextureInfo urltexture;

    bool loaded;

	mPublicActions mPA;
	void Awake () {
		mPA=(mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}

    public void ActionStart()
    {

        if (urltexture.loadonce)
        {
            if (!loaded)
            {
                mPA.DownloadTexture(urltexture);
                loaded = true;
            }
        }

        else
        {
            mPA.DownloadTexture(urltexture);
        }
       
    }

}
