/*
 * Plays a movie onto this object's renderer through a MobileMovieTexture on the same object,
 * keeping its audio source in step. LoadMoive looks for the file locally, in the persistent data
 * folder for editor runs with isMaker, otherwise in the temp asset folder unless LoadAssetOnline
 * is set, and failing that creates a DownloadMov under CloudRecoTarget/cloudroot. PlayMov swaps in
 * the movie material and starts both streams; TogglePlay pauses, resumes, restarts or triggers
 * loading. On finish it restores the first material or replays, then sends ActionStart to the
 * event objects.
 */
using UnityEngine;

public class MovieMarker : MonoBehaviour {
	public string MovieName ;
	public bool LoadAtStart ;
	public bool PlayAfterLoad ;
	public bool CanPause;
	public bool IsLoop ;

	public Transform loadingObjPos;
	public Material MtPlanefirst;
	public Material MtPlaneMovie;
	public bool HaveEndEnvent;
	public Transform[]  EnventObj;


	bool IsReadyToplay =false;
	bool IsLoading = false;
	
	MobileMovieTexture m_movieTexture;

	/// <summary>
	/// OnEnable runs before Start, so the texture is fetched here too; pairing this subscription
	/// with the removal in OnDisable keeps handlers from stacking across enable cycles.
	/// </summary>
	void OnEnable() 
	{
		if (m_movieTexture == null)
		{
			m_movieTexture = GetComponent<MobileMovieTexture>();
		}
		m_movieTexture.onFinished += OnFinished;
	}
	
	void OnDisable()
	{
		if (m_movieTexture == null)
		{
			m_movieTexture = GetComponent<MobileMovieTexture>();
		}
		m_movieTexture.onFinished -= OnFinished;
	}

	void OnFinished(MobileMovieTexture sender)
	{
		Debug.Log(" has finished ");
		if (!IsLoop){
			audio.Stop();
			transform.renderer.material = MtPlanefirst;
		}else {
			// Looping replays through PlayMov, so the end events below still fire on every pass.
			PlayMov();
		}
		if(HaveEndEnvent)
		{
			foreach(Transform t in EnventObj)
			{
				// DontRequireReceiver lets listed objects lack an ActionStart method without
				// raising an error.
				t.SendMessage("ActionStart",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void Start()
	{
		m_movieTexture = GetComponent<MobileMovieTexture>();
		if(LoadAtStart)
		{
			LoadMoive ();
		}
	}
	
	void EndLoading()
	{
		IsLoading = false;
	}
	
	public void LoadMoive()
	{
		if (m_movieTexture == null)
		{
			m_movieTexture = GetComponent<MobileMovieTexture>();
		}

		if(Application.isEditor && publicvirable.isMaker)
		{
			if(System.IO.File.Exists(Application.persistentDataPath+"/"+MovieName))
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
				// GameObject.Find returns null when the path is absent and reading transform then
				// throws, so CloudRecoTarget/cloudroot must exist.
				downloadObj.transform.parent =	GameObject.Find("CloudRecoTarget/cloudroot").transform;
				DownloadMov mm = downloadObj.AddComponent<DownloadMov>();
				mm.LoadMoive(transform,MovieName,PlayAfterLoad,loadingObjPos);
			}
		}
		else if(System.IO.File.Exists(publicvirable.temAssetPath+MovieName)&& !publicvirable.LoadAssetOnline)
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
		if (m_movieTexture == null)
		{
			m_movieTexture = GetComponent<MobileMovieTexture>();
		}
		IsReadyToplay = true;
		transform.renderer.material = MtPlaneMovie;
		if(Application.isEditor && publicvirable.isMaker)
		{	m_movieTexture.MoviePath = Application.persistentDataPath+"/"+MovieName; }
		else
		{	m_movieTexture.MoviePath = publicvirable.temAssetPath+MovieName;}
		
		audio.Play();
		m_movieTexture.Play();
	}

	public void StopMov()
	{
		// Pausing rather than stopping lets TogglePlay's paused branch resume from the same point.
		m_movieTexture.pause = true;
		audio.Pause();
	}
	
	public void TogglePlay()
	{
		if(IsReadyToplay)
		{
			// With CanPause a playing movie pauses, a paused one resumes and any other state
			// restarts via PlayMov; without it only a movie that is not playing is restarted.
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
			// Not ready yet: remember to play once loaded, then start loading.
			PlayAfterLoad = true;
			LoadMoive ();
		}
	}
}
