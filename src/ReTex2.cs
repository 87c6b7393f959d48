/*
 * Captures the camera image of a four-cornered region and uses it as a texture on ActionObj. While
 * not showing, each Update checks that all four cornerPoints project inside the screen and that
 * their screen quad covers at least AreaPercent of it, then swaps materials and object sets to
 * signal readiness. With AutoPaint, staying ready for waitPaintTime seconds triggers StartPaint.
 * The take coroutine hides the UI and plane, reads the frame, samples it over the quad into
 * extractedTex, assigns that to every ActionMaterial and shows ActionObj; RePaint returns to
 * scanning.
 */
using UnityEngine;
using System.Collections;

public class ReTex2 : MonoBehaviour
{
    mPublicActions mPA;
    public bool AutoPaint;
    /// <summary>
    /// Exactly four transforms are read, and their order defines the quad: edges 0→1 and 3→2 are
    /// the two sides interpolated by v.
    /// </summary>
    public Transform[] cornerPoints;
    public GameObject RecPlane;
    public Material[] ActionMaterial;

    public Material isOK;
    public Material notOK;
    private Texture2D extractedTex;

    /// <summary>
    /// Output texture size; each value must be above 1, because sampling divides by width − 1 and
    /// height − 1.
    /// </summary>
    public int extractedTexHeight = 512;
    public int extractedTexWidth = 512;
    /// <summary>
    /// Minimum share of the screen, in percent, that the projected quad must cover before a capture
    /// is allowed.
    /// </summary>
    public float AreaPercent = 50f;

    public float waitPaintTime = 2;

    bool ReadyToShow;
    bool Showing;

    public GameObject ActionObj;
    public GameObject[] PreShowObjs;
    public GameObject[] ReadyShowObjs;
    public GameObject WaitReadyObj;
    public GameObject ActionMessageObj;

    /// <summary>
    /// Seconds spent continuously ready; it is reset whenever readiness is lost or a paint starts.
    /// </summary>
    float mSynchronous;

    // Use this for initialization
    void Start()
    {
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
        ResetAction();
    }

    /// <summary>
    /// Puts the component in the scanning state: content hidden, plane shown with the notOK
    /// material, pre-show objects on and ready-show objects off. ReadyToShow is left unchanged
    /// because Update recomputes it.
    /// </summary>
    public void ResetAction()
    {
        Showing = false;

        ActionObj.SetActive(false);
        RecPlane.SetActive(true);


        RecPlane.transform.renderer.material = notOK;

        WaitReadyObj.SetActive(false);


        foreach (GameObject a in PreShowObjs)
        {
            a.SetActive(true);
        }

        foreach (GameObject a in ReadyShowObjs)
        {
            a.SetActive(false);
        }


    }


    /// <summary>
    /// Acts only after a capture, returning to the scanning state so that Update starts checking
    /// the corners again.
    /// </summary>
    public void RePaint()
    {
        if (Showing)
        {

            Showing = false;
            ReadyToShow = false;
            ActionObj.SetActive(false);
            RecPlane.SetActive(true);

            RecPlane.transform.renderer.material = notOK;

            foreach (GameObject a in PreShowObjs)
            {
                a.SetActive(true);
            }

            foreach (GameObject a in ReadyShowObjs)
            {
                a.SetActive(false);
            }


        }


    }




    public void StartPaint()
    {
        // Requires a ready result from Update and blocks a second capture while one is already
        // shown.
        if (!Showing && ReadyToShow)
        {

            Showing = true;
           
            foreach (GameObject a in PreShowObjs)
            {
                a.SetActive(false);
            }

            foreach (GameObject a in ReadyShowObjs)
            {
                a.SetActive(false);
            }

            StartCoroutine(take());

        }

    }





    void Update()
    {

        if (!Showing)
        {

            if (CheckReadyToShow())
            {

                ReadyToShow = true;

                RecPlane.transform.renderer.material = isOK;

                foreach (GameObject a in PreShowObjs)
                {
                    a.SetActive(false);
                }

                foreach (GameObject a in ReadyShowObjs)
                {
                    a.SetActive(true);
                }

                if (AutoPaint)
                {
                    WaitReadyObj.SetActive(true);
                    // The message is sent on every ready frame rather than once, so a receiving
                    // ActionStart runs repeatedly while waiting.
                    WaitReadyObj.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
                    // The counter grows by frame time; for example, with waitPaintTime 2 at 60 fps
                    // the paint starts after a little over 120 consecutive ready frames.
                    mSynchronous += Time.deltaTime;
                    if (mSynchronous > waitPaintTime)
                    {
                        StartPaint();
                        mSynchronous = 0;
                    }

                }

            }

            else
            {
                ReadyToShow = false;
                mSynchronous = 0;
                WaitReadyObj.SetActive(false);
                RecPlane.transform.renderer.material = notOK;
                foreach (GameObject a in PreShowObjs)
                {
                    a.SetActive(true);
                }

                foreach (GameObject a in ReadyShowObjs)
                {
                    a.SetActive(false);
                }
            }
        }
    }


    IEnumerator take()
    {
        WaitReadyObj.SetActive(false);
        mPA.pa.HideUI(true);
        // The UI and plane are hidden, and end-of-frame waits follow, so they are left out of the
        // frame that is read back.
        RecPlane.SetActive(false);
        yield return new WaitForEndOfFrame();
       
       
        Texture2D photoTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame();

       


        // Reads the whole screen from the current frame; ReadPixels must run after rendering,
        // which the preceding WaitForEndOfFrame ensures.
        photoTex.ReadPixels(new Rect(0, 0, Screen.width * 1.0f, Screen.height * 1.0f), 0, 0);
        photoTex.Apply();

        Color32[] mycolor = photoTex.GetPixels32();
        Destroy(photoTex);
     
        // Samples that fall off screen keep the default Color32 and come out black in the RGB24
        // texture.
        Color32[] colors = new Color32[extractedTexWidth * extractedTexHeight];
      







        for (int i = 0; i < extractedTexHeight; i++)
        {

            for (int j = 0; j < extractedTexWidth; j++)
            {

                // u and v run from 0 to 1 inclusive; for example, with a width of 512, column 511
                // gives u = 1, the far edge of the quad.
                float u = (float)j / (extractedTexWidth - 1);
                float v = (float)i / (extractedTexHeight - 1);


                Vector3 pos = interpolateTargetSurfaceInWorldSpace(u, v);

                Vector3 screenpos = Camera.main.WorldToScreenPoint(pos);


                // Indexes the row-major array from GetPixels32, whose rows start at the bottom
                // like screen coordinates; for example, screen point (10.7, 3.2) on a 1280-wide
                // screen maps to 3 × 1280 + 10 = 3850.
                int lineY = (int)screenpos.y * Screen.width;
                int column = (int)screenpos.x;

                // Samples outside the screen are skipped so that the computed index stays within
                // mycolor.
                if (screenpos.x > 0 && screenpos.x < Screen.width && screenpos.y > 0 && screenpos.y < Screen.height)
                {
                    colors[i * extractedTexWidth + j] = mycolor[lineY + column];
                }


            }
        }

        // The previous capture is destroyed before a new one is made, so repeated paints release
        // the old texture.
        if (extractedTex != null) Destroy(extractedTex);
        extractedTex = new Texture2D(extractedTexWidth, extractedTexHeight, TextureFormat.RGB24, false);

        extractedTex.filterMode = FilterMode.Bilinear;
        extractedTex.SetPixels32(colors);
        extractedTex.Apply();
        ActionObj.SetActive(true);

        // Every listed material is changed, so any other object sharing these materials shows the
        // capture too.
        foreach (Material child in ActionMaterial)
        {
            child.mainTexture = extractedTex;
        }
        mPA.pa.HideUI(false);

        // ReadyToShow is cleared but Showing stays true, so Update skips its checks until RePaint
        // is called.
        ReadyToShow = false;

        if (ActionMessageObj != null)
        {
            ActionMessageObj.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Returns true only when all four corners project strictly inside the screen and the quad
    /// passes the area test; vt2s keeps their screen positions for that test.
    /// </summary>
    bool CheckReadyToShow()
    {
        int truenum = 0;

        Vector2[] vt2s = new Vector2[4];



        for (int i = 0; i < 4; i++)
        {

            Vector3 screenpos = Camera.main.WorldToScreenPoint(cornerPoints[i].position);
            vt2s[i] = new Vector2(screenpos.x, screenpos.y);
            if (screenpos.x > 0 && screenpos.y > 0 && screenpos.x < Screen.width && screenpos.y < Screen.height)
            {
                truenum++;
            }
        }

        if (truenum == 4)
        {
            if (AreaMatch(vt2s))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }



    bool AreaMatch(Vector2[] vt2)
    {


        float x1 = vt2[0].x;
        float y1 = vt2[0].y;
        float x2 = vt2[1].x;
        float y2 = vt2[1].y;
        float x3 = vt2[2].x;
        float y3 = vt2[2].y;

        float x4 = vt2[3].x;
        float y4 = vt2[3].y;


        // Shoelace formula over corners 0-1-2-3 in order, which gives the true area only when
        // those points form a simple polygon. For example, (0,0), (100,0), (100,100), (0,100)
        // gives 20000 / 2 = 10000.
        float area = Mathf.Abs((x1 * y2 + x2 * y3 - x2 * y1 - x3 * y2 + x3 * y4 + x4 * y1 - x1 * y4 - x4 * y3) / 2);

        // For example, on a 1280×720 screen with AreaPercent 50, the quad must cover at least
        // 460800 square pixels.
        if (area < AreaPercent * (Screen.width * Screen.height) / 100)
        {
            return false;
        }
        else
        {
            return true;
        }



    }



    Vector3 interpolateTargetSurfaceInWorldSpace(float u, float v)
    {
        // Bilinear point on the quad: v moves along edges 0→1 and 3→2, and u moves between them. u
        // = v = 0 is corner 0, and u = v = 1 is corner 2.
        Vector3 side_1 = this.cornerPoints[0].position + (this.cornerPoints[1].position - this.cornerPoints[0].position) * v;
        Vector3 side_2 = this.cornerPoints[3].position + (this.cornerPoints[2].position - this.cornerPoints[3].position) * v;



        return side_1 + (side_2 - side_1) * u;
    }

}
