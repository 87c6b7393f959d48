/*
 * Plays a full-screen handheld movie from the temp asset folder, downloading it first when the
 * file is missing or the version stored in PlayerPrefs under the movie name differs from
 * tempAssetVersion. LoadMovie either marks the movie ready or creates a DownloadMov object and
 * hands it PlayAfterLoad. PlayMov runs a coroutine that turns the screen to landscape, plays in
 * the chosen control mode and returns to portrait, or falls back to loading with PlayAfterLoad
 * set.
 */
using UnityEngine;
using System.Collections;


public class MovieLink : MonoBehaviour {
	public string MovieName ;
	public bool LoadAtStart ;
	public bool PlayAfterLoad ;
	public Transform loadingObj;
	
	bool IsReadyToplay =false;
	string url ;
	bool IsLoading = false;
	public enum PlayStyle
	{
		CancelOnInput,
		full,
		Hidden,
		Minimal
	}
	
	public PlayStyle style ;
	
	void EndLoading()
	{
		IsLoading = false;
	}
	
	void Start()
	{
		if(LoadAtStart)
		{
			LoadMovie ();
		}
	}

	public void PlayMov()
	{
		StartCoroutine (PlayAndorientBack());
	}

	public void LoadMovie()
	{
		Debug.LogWarning ("LOAD Screen MOV");
		Debug.LogWarning(Application.persistentDataPath+"/"+MovieName);
		// The cached copy is used only when both the stored version matches and the file exists.
		if(PlayerPrefs.GetString(MovieName) == publicvirable.tempAssetVersion && System.IO.File.Exists(publicvirable.temAssetPath+MovieName))
		{
			IsReadyToplay = true;
			url = publicvirable.temAssetPath+MovieName;
			if(PlayAfterLoad)
			{
				StartCoroutine (PlayAndorientBack());
			}
			
		}
		else if(!IsLoading)
		{
			// IsLoading stops repeated calls from creating a second DownloadMov; only EndLoading
			// clears it.
			IsLoading = true;
			GameObject downloadObj = new GameObject("DownloadMOV");
			DownloadMov mm = downloadObj.AddComponent<DownloadMov>();
			mm.LoadMoive(transform,MovieName,PlayAfterLoad,loadingObj);
		}
	}

	IEnumerator PlayAndorientBack()
	{
		// url is assigned only in LoadMovie's cached branch, so playback depends on that branch
		// having run first.
		if (IsReadyToplay && System.IO.File.Exists(publicvirable.temAssetPath+MovieName)) 
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// The waits give the orientation change time to apply before the player opens, and
			// again before switching back to portrait.
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForEndOfFrame();
			playMovieStyle();
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForEndOfFrame();
			Screen.orientation = ScreenOrientation.Portrait;
		}
		else {
			PlayAfterLoad = true;
			LoadMovie();
		}
	}
	
	void playMovieStyle()
	{
		if (style == PlayStyle.CancelOnInput) 
		{
			Handheld.PlayFullScreenMovie (url, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		else if(style == PlayStyle.full)
			
		{
			Handheld.PlayFullScreenMovie (url, Color.black, FullScreenMovieControlMode.Full);
		}
		else if(style == PlayStyle.Hidden)
		{
			Handheld.PlayFullScreenMovie (url, Color.black, FullScreenMovieControlMode.Hidden);
		}
		else if (style == PlayStyle.Minimal)
		{
			Handheld.PlayFullScreenMovie (url, Color.black, FullScreenMovieControlMode.Minimal);
		}
		
	}
}
