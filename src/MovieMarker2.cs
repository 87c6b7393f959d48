/*
 * Plays a movie onto this object's renderer through a MobileMovieTexture, with audio kept in step
 * and DownloadMov objects created under CloudRecoTarget/cloudroot when the file is not available.
 * Editor runs with isMaker read from TestMoviePath when it is set, or from the temp asset folder
 * otherwise, checking only that the file exists. Other runs also require the version stored in
 * PlayerPrefs to equal tempAssetVersion. EndLoading notifies EndEventObj, and the end of playback
 * notifies EnventObj, both with an ActionStart message.
 */
using UnityEngine;

public class MovieMarker2 : MonoBehaviour {
	public string MovieName ;
	public string TestMoviePath;
	public bool LoadAtStart ;
	public bool PlayAfterLoad ;
	public bool CanPause;
	public bool IsLoop ;
	
	public Transform loadingObjPos;
	public Material MtPlanefirst;
	public Material MtPlaneMovie;
	public bool HaveEndEnvent;
	public Transform[]  EnventObj;
	
	public bool HaveLodEndEvent;
	public Transform[]  EndEventObj;

	bool IsReadyToplay =false;
	bool IsLoading = false;
	
	MobileMovieTexture m_movieTexture;
	

	
	void OnFinished(MobileMovieTexture sender)
	{
		Debug.Log(" has finished ");
		// Non-looping playback stops the audio and puts the first material back; looping replays,
		// and the end events still fire each pass.
		if (!IsLoop){
			audio.Stop();
			transform.renderer.material = MtPlanefirst;
		}else {
			PlayMov();
		}
		if(HaveEndEnvent)
		{
			foreach(Transform t in EnventObj)
			{
				t.gameObject.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	
	void Start()
	{

		m_movieTexture = GetComponent<MobileMovieTexture>();
		// The finish handler is first attached here; m_movieTexture must be set before PlayMov or
		// StopMov run.
		m_movieTexture.onFinished += OnFinished;
		if(LoadAtStart)
		{
			LoadMoive ();
		}
	}
	
	void EndLoading()
	{
		IsLoading = false;
		
		// Besides clearing IsLoading, EndLoading sends ActionStart to each load-end object,
		// tolerating ones without the method.
		if(HaveLodEndEvent)
		{
			foreach(Transform t in EndEventObj)
			{
				t.gameObject.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void LoadMoive()
	{
		m_movieTexture = GetComponent<MobileMovieTexture>();
		// Removing before adding means repeated loads after Start still leave a single OnFinished
		// subscription.
		m_movieTexture.onFinished -= OnFinished;
		m_movieTexture.onFinished += OnFinished;
		if(Application.isEditor && publicvirable.isMaker)
		{
			// An empty TestMoviePath makes editor runs use the temp asset folder, checked for
			// existence only.
			if(TestMoviePath == string.Empty)
			{
				if(System.IO.File.Exists(publicvirable.temAssetPath+MovieName))
				{
					IsReadyToplay = true;
					
					if(PlayAfterLoad)
					{
						PlayMov();
					}
				}
				else if(!IsLoading)
				{
					IsLoading = true;
					GameObject downloadObj = new GameObject("DownloadMOV");
					downloadObj.transform.parent =	GameObject.Find("CloudRecoTarget/cloudroot").transform;
					DownloadMov mm = downloadObj.AddComponent<DownloadMov>();
					mm.LoadMoive(transform,MovieName,PlayAfterLoad,loadingObjPos);
				}
			}
			else if(System.IO.File.Exists(TestMoviePath+MovieName))
			{
				IsReadyToplay = true;
				
				if(PlayAfterLoad)
				{
					PlayMov();
				}
			}
			else if(!IsLoading)
			{

				IsLoading = true;
				GameObject downloadObj = new GameObject("DownloadMOV");
				downloadObj.transform.parent =	GameObject.Find("CloudRecoTarget/cloudroot").transform;
				DownloadMov mm = downloadObj.AddComponent<DownloadMov>();
				mm.LoadMoive(transform,MovieName,PlayAfterLoad,loadingObjPos);
			}
		}
		else if(PlayerPrefs.GetString(MovieName) == publicvirable.tempAssetVersion && System.IO.File.Exists(publicvirable.temAssetPath+MovieName))
		{
			IsReadyToplay = true;
			
			if(PlayAfterLoad)
			{
				PlayMov();
			}
			
		}
		else if(!IsLoading)
		{
			IsLoading = true;
			GameObject downloadObj = new GameObject("DownloadMOV");
			downloadObj.transform.parent =	GameObject.Find("CloudRecoTarget/cloudroot").transform;
			DownloadMov mm = downloadObj.AddComponent<DownloadMov>();
			mm.LoadMoive(transform,MovieName,PlayAfterLoad,loadingObjPos);
		}
	}
	
	public void PlayMov()
	{
		// No null check here, so Start or LoadMoive must have fetched m_movieTexture already.
		IsReadyToplay = true;
		transform.renderer.material = MtPlaneMovie;
		if(Application.isEditor && publicvirable.isMaker)
		{	
			// The path chosen mirrors LoadMoive's checks, so the file played is the one found or
			// downloaded there.
			if(TestMoviePath == string.Empty)
			{m_movieTexture.MoviePath =publicvirable.temAssetPath+MovieName;}
			else
			{m_movieTexture.MoviePath =TestMoviePath+MovieName;}
		}
		else
		{	m_movieTexture.MoviePath = publicvirable.temAssetPath+MovieName;}
		
		audio.Play();
		m_movieTexture.Play();
	}
	
	public void StopMov()
	{
		m_movieTexture.pause = true;
		audio.Pause();
	}
	
	public void TogglePlay()
	{
		if(IsReadyToplay)
		{
			// With CanPause: playing pauses, paused resumes with the movie material restored,
			// anything else restarts; without it only a stopped movie restarts.
			if(CanPause)
			{
				if(m_movieTexture.isPlaying)
				{
					m_movieTexture.pause = true;
					audio.Pause();
				}
				else if(m_movieTexture.pause)
				{
					m_movieTexture.pause = false;
					audio.Play();
					transform.renderer.material = MtPlaneMovie;
				}
				else
				{
					PlayMov ();
				}
			}
			else
			{
				if(!m_movieTexture.isPlaying)
				{
					PlayMov ();
				}
			}
		}
		else
		{
			// Before the file is ready a toggle requests playback after load and starts loading.
			PlayAfterLoad = true;
			LoadMoive ();
		}
	}
}
