/*
 * Component holding two public Vector3 positions, t1 and t2, with no logic.
 */
using UnityEngine;

public class ButtonLocationMarker : MonoBehaviour
{
    public Vector3 t1;
    public Vector3 t2;
}
