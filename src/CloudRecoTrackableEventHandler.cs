/*
 * Shows or hides everything under this object as its trackable is found or lost, and pauses cloud
 * recognition while a target is shown. Start registers the handler with the TrackableBehaviour on
 * the same object, and Vuforia then calls OnTrackableStateChanged. That method maps DETECTED,
 * TRACKED and EXTENDED_TRACKED to OnTrackingFound and every other status to OnTrackingLost. Found
 * enables renderers and colliders and stops the TargetFinder; lost disables them, clears the
 * tracked target and restarts recognition so that a new target can be scanned.
 */
using UnityEngine;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class CloudRecoTrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
    #region PRIVATE_MEMBERS

    private TrackableBehaviour mTrackableBehaviour;

    #endregion // PRIVATE_MEMBERS



    #region UNITY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();

        // Without a TrackableBehaviour on this object the handler is never registered, so no
        // tracking callbacks arrive.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    #endregion // UNITY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Extended tracking counts as found, so content stays visible under extended tracking as
        // well.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else

        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS



    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        // Passing true includes inactive children, so components under disabled objects are
        // switched too.
        Renderer[] rendererComponents =
                                GetComponentsInChildren<Renderer>(true);

        Collider[] colliderComponents =
                                    GetComponentsInChildren<Collider>(true);

        
        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        // Stop camera:
        ImageTracker imageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
        if (imageTracker != null)
        {
            // Stopping the finder halts further cloud queries while content is shown.
            imageTracker.TargetFinder.Stop();
        }

        Debug.Log(
            "Trackable " + mTrackableBehaviour.TrackableName +
            " found");
    }

    private void OnTrackingLost()
    {
        Renderer[] rendererComponents =
                                GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents =
                                    GetComponentsInChildren<Collider>(true);

        
        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }

        // Enable camera again, so that the user can see the video feed
        // and potentially find a new target by rescanning:
        ImageTracker imageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
        if (imageTracker != null)
        {
            // The previous target is cleared before recognition restarts, so a newly recognized
            // target can replace it.
            imageTracker.TargetFinder.ClearTrackables(false);
            imageTracker.TargetFinder.StartRecognition();
        }


        Debug.Log(
            "Trackable " + mTrackableBehaviour.TrackableName +
            " lost");
    }

    #endregion // PRIVATE_METHODS
}
