/*
 * Empty subclass of SetBGCameraLayerAbstractBehaviour whose GameObject must also carry a Camera.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{
}
