/*
 * Empty WebCamAbstractBehaviour subclass; RequireComponent makes Unity keep a Camera alongside.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
