/*
 * Keeps particle effects in proportion to an object's scale. Whenever scaleTarget's x scale
 * changes, the start speed and size of particle systems on this object's direct children are
 * multiplied by the ratio of new to old scale.
 */
using UnityEngine;

public class effectScale : MonoBehaviour {

    public GameObject scaleTarget;
    float lastScale;
    float nowScale;
    float zoomMulti = 1f;

    void Start()
    {
        if (scaleTarget == null)
        {
            scaleTarget = gameObject;
        }
        nowScale = lastScale = scaleTarget.transform.localScale.x;
    }

    void Update()
    {
        nowScale = scaleTarget.transform.localScale.x;
        if (nowScale != lastScale)
        {
            // For example, scale going from 2 to 3 gives a factor of 1.5. Only x is compared, and
            // an initial scale of 0 makes the first ratio infinite.
            zoomMulti = nowScale / lastScale;
            lastScale = nowScale;
            foreach (Transform child in transform)
            {
                if (child.particleSystem != null)
                {
                    OnChange(child.particleSystem);
                }
            }
        }
    }

    void OnChange(ParticleSystem p)
    {
        p.startSpeed *= zoomMulti;
        p.startSize *= zoomMulti;
    }
}
