using UnityEngine;

/// 
/// Example implementation of ICloudRecoEventHandler
/// 
public class CloudRecoEventHandler : MonoBehaviour, ICloudRecoEventHandler
{
    #region PRIVATE_MEMBERS

    /// <summary>
    /// Set in OnInitialized; OnNewSearchResult uses it and needs that callback to have run first.
    /// </summary>
    private ImageTracker mImageTracker;

    /// <summary>
    /// Resolved in both Start and OnInitialized; the error callbacks dereference it.
    /// </summary>
    private mPublicActions mPA;
    

    /// <summary>
    /// Template parent handed to EnableTracking for each search result; set in StartReco.
    /// </summary>
    private GameObject mParentOfImageTargetTemplate;

    #endregion // PRIVATE_MEMBERS


    #region PUBLIC_MEMBERS


    public  ImageTargetBehaviour ImageTargetTemplate;

    #endregion // PUBLIC_MEMBERS


    #region ICloudRecoEventHandler_IMPLEMENTATION

    /// <summary>
    /// called when TargetFinder has been initialized successfully
    /// </summary>
    public void OnInitialized()
    {
       
        // get a reference to Image Tracker, remember it
        mImageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
		mPA=(mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }

    /// <summary>
    /// Visually display the error code and description
    /// </summary>
    /// <param name="initError"></param>
    public void OnInitError(TargetFinder.InitState initError)
    {
        // Only the no-network and service-unavailable cases show a message; other init states show
        // nothing.
        switch (initError)
        {


            case (TargetFinder.InitState.INIT_ERROR_NO_NETWORK_CONNECTION):
				mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["error1"],"0",string.Empty,"2.5"));
                break;

            case (TargetFinder.InitState.INIT_ERROR_SERVICE_NOT_AVAILABLE):
				mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["error2"],"0",string.Empty,"2.5"));
				break;



        }
    }

    /// <summary>
    /// Visually display the error code and description
    /// </summary>
    /// <param name="updateError"></param>
    public void OnUpdateError(TargetFinder.UpdateState updateError)
    {
        
            // Only a timestamp-out-of-range error is shown to the user; the other update states
            // show nothing.
            switch (updateError)
            {
               

                case (TargetFinder.UpdateState.UPDATE_ERROR_AUTHORIZATION_FAILED):
                    break;

                case (TargetFinder.UpdateState.UPDATE_ERROR_BAD_FRAME_QUALITY):
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_NO_NETWORK_CONNECTION):
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_PROJECT_SUSPENDED):
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_REQUEST_TIMEOUT):
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_SERVICE_NOT_AVAILABLE):
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_TIMESTAMP_OUT_OF_RANGE):
				mPA.PM.InsertOneMessage(new MessageObj(GetInfo.info_dic["error4"],"0",string.Empty,"2.5"));
					break;
                case (TargetFinder.UpdateState.UPDATE_ERROR_UPDATE_SDK):
					break;
            }
        
    }

    /// <summary>
    /// This method Will be called whenever the target finder state changes
    /// such as when the scanning is ongoing, update was successful or there
    /// was an error.
    /// </summary>
    /// <param name="scanning"></param>
    public void OnStateChanged(bool scanning)
    {
    }

    /// <summary>
    /// Handles new search results. Once a new target is recognized its data
    /// can be accessed in the search result and the actual target can be obtained.
    /// </summary>
    /// <param name="targetSearchResult"></param>
    public void OnNewSearchResult(TargetFinder.TargetSearchResult targetSearchResult)
    {
        // Metadata is optional: tracking below is enabled even when it is null.
        if (targetSearchResult.MetaData != null)
        {
            Debug.LogWarning("MetaData: " + targetSearchResult.MetaData);

			mPA.setARACTION(publicvirable.ARACTIONS.mFindCloudTarget);

			
			mPA.ld.LodSource(targetSearchResult.MetaData);



        }

    

		// Clears previously enabled targets first, so only the newly found one is tracked.
		mImageTracker.TargetFinder.ClearTrackables(false);
        // Build augmentation based on target
        ImageTargetBehaviour imageTargetBehaviour =
                   mImageTracker.TargetFinder.EnableTracking(
                                           targetSearchResult, mParentOfImageTargetTemplate) as ImageTargetBehaviour;

            ((ExtendedTrackable)imageTargetBehaviour.ImageTarget).StartExtendedTracking();
    }

    #endregion // ICloudRecoEventHandler_IMPLEMENTATION

    
    #region MONOBEHAVIOUR_METHODS
    private void Start()
    {
		// Resolved here as well as in OnInitialized, so error callbacks have it whichever runs
		// first.
		mPA=(mPublicActions)FindObjectOfType(typeof(mPublicActions));
        // Register this event handler at the cloud reco behaviour
        StartReco();
    }
  


       #endregion // UNITY_MONOBEHAVIOUR_METHODS


    #region PUBLIC_METHODS

    /// <summary>
    /// Register this handler at the cloud reco behaviour
    /// </summary>
    public void StartReco()
    {
        // Must be set before registering, because a search result may arrive any time after
        // registration.
        mParentOfImageTargetTemplate = ImageTargetTemplate.gameObject;

        CloudRecoBehaviour cloudRecoBehaviour = GetComponent<CloudRecoBehaviour>();

        // Register this event handler at the cloud reco object
        if (cloudRecoBehaviour)
        {
            // With no CloudRecoBehaviour on this object nothing is registered and no callbacks
            // arrive.
            cloudRecoBehaviour.RegisterEventHandler(this);
        }
    }

    #endregion // PUBLIC_METHODS

}
