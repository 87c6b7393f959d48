using UnityEngine;

[RequireComponent(typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
    /// <summary>
    /// Set in the constructor, so the field is filled before any Unity callback.
    /// </summary>
    QCARBehaviour()
    {
        // Force reference to the Android implmentation
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }
}
