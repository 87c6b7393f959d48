using System;
using UnityEngine;

public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    void Awake()
    {
        // The mesh is removed only when QCAR is enabled; otherwise it stays visible as a
        // placeholder.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // Disable mesh renderer, if QCAR is enabled:
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            UnityEngine.Object.Destroy(meshRenderer);

            // Disable mesh filter, if QCAR is enabled:
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            UnityEngine.Object.Destroy(meshFilter);
        }

    }
}
