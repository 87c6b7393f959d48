using System;
using UnityEngine;

public class TurnOffWordBehaviour : MonoBehaviour
{
    void Awake()
    {
        // Nothing is removed unless QCAR is enabled, so the placeholder word stays visible
        // otherwise.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // Disable mesh renderer, if QCAR is enabled:
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            UnityEngine.Object.Destroy(meshRenderer);

            // delete the "Text" child of this word, because it contains the actual model for this word
            // when the word is not present
            Transform textMeshChild = transform.FindChild("Text");
            // A word without a "Text" child is allowed; then only its renderer is removed.
            if (textMeshChild != null)
                    UnityEngine.Object.Destroy(textMeshChild.gameObject);
        }
    }
}
