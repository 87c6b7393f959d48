/*
 * Opens, lays out and tears down a UniWebView in the scene, with a toolbar, an online or offline
 * panel and a sliding button menu. OpenURL sets orientation and panel scale, reuses or adds the
 * view, sets its insets, URL and zoom, loads and shows it, then passes it to the caller's
 * callback. The view is also kept in publicv.mwebview, which Close hides, destroys and clears
 * before returning to portrait. Sharing, browser opening and app pause all end in Close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
public class UniWebAction : MonoBehaviour
{
	public delegate void webViewCallback (UniWebView mwebview);
	
	public GameObject webtoolbar;
	public GameObject onlinepanel;
	public GameObject offlinepanel;
	public GameObject Lmenu;
	public GameObject menubg;
	public Transform[] menutrans;
	string wwwurl;
	private UniWebView _webView;
	private mPublicActions mPA;
	/// <summary>
	/// True while the menu buttons sit at their t2 positions.
	/// </summary>
	bool menuison;
	/// <summary>
	/// Lets OpenURL clear the web cache only on its first call.
	/// </summary>
	bool firstopen=true;
	void Awake ()
	{
		mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}
	public void OpenURL (bool custumRect, Rect mRect, bool ifOnline, string urlname, webViewCallback mwebcallback,bool isPort,bool hidetoolbar,bool enablescale)
	{
		if (!isPort && !publicvirable.IsIPAD) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			// Scale is height over width as read here, so height 1080 and width 1920 give 0.5625.
			float tf = float.Parse (Screen.height.ToString ()) / float.Parse (Screen.width.ToString ());
			Vector3 ts = new Vector3 (tf, tf, tf);
			this.onlinepanel.transform.localScale = ts;
			this.offlinepanel.transform.localScale = ts;
			Lmenu.transform.localScale = ts;
			menubg.transform.localScale = ts;
		} else {
			Vector3 ts = new Vector3 (1, 1, 1);
			this.onlinepanel.transform.localScale = ts;
			this.offlinepanel.transform.localScale = ts;
			Lmenu.transform.localScale = ts;
			menubg.transform.localScale = ts;
		}
		
		// UniWebViewHelper.RunningOnRetinaIOS always returns false, so scale is 1.
		float scale = UniWebViewHelper.RunningOnRetinaIOS () ? 0.5f : 1.0f;
		// One fifteenth of screen height, for example 128 on a 1920-high screen; it is the top
		// inset when there is no custom rect.
		float toolbarHeight = Screen.height / 15.0f;
		
		// Reusing an existing UniWebView keeps repeated calls from stacking components on this
		// object.
		_webView = GetComponent<UniWebView> ();
		if (_webView == null) {
			_webView = gameObject.AddComponent<UniWebView> ();
		}
		publicv.mwebview = _webView;
		
		webtoolbar.SetActive (true);
		
		if (custumRect) {
			if(isPort){
				// Rect fields are multiplied by screen size, so 0.1 against a 1920-high screen
				// gives a 192-pixel inset.
				_webView.insets = new UniWebViewEdgeInsets(
					Convert.ToInt32 (mRect.x * scale * Screen.height),
					Convert.ToInt32 (mRect.y * scale * Screen.width),
					Convert.ToInt32 (mRect.width * scale * Screen.height),
					Convert.ToInt32 (mRect.height * scale * Screen.width)
					);
			}else{
				// In landscape the fields shift edges: height feeds the first inset, then x, y and
				// width.
				_webView.insets = new UniWebViewEdgeInsets(
					Convert.ToInt32 (mRect.height * scale * Screen.width),
					Convert.ToInt32 (mRect.x * scale * Screen.height),
					Convert.ToInt32 (mRect.y * scale * Screen.width),
					Convert.ToInt32 (mRect.width * scale * Screen.height)
					);
			}
			if (hidetoolbar)
				webtoolbar.SetActive (false);
		} else {
			_webView.insets = new UniWebViewEdgeInsets(
				Convert.ToInt32 (scale * toolbarHeight),
				0,0,0);
		}
		
		if (ifOnline) {
			_webView.url = urlname;
			publicv.WebIsonLine = true;
			onlinepanel.SetActive (true);
			offlinepanel.SetActive (false);
			// Only online opens record the URL that shareurl and openbywebapp later use.
			wwwurl = urlname;
		} else {
			onlinepanel.SetActive (false);
			offlinepanel.SetActive (true);
			publicv.WebIsonLine = false;
		}
		
		if (enablescale)
			_webView.zoomEnable = true;
		else
			_webView.zoomEnable = false;
		
		_webView.Load ();
		_webView.Show ();
		publicv.webisout = true;
		
		if (firstopen) {
			_webView.CleanCache ();
			firstopen=false;
		}
		
		// The callback must not be null; it receives the view after Load and Show.
		mwebcallback (_webView);
	}
	
	void OnApplicationPause (bool pauseStatus)
	{
		if (_webView != null) {
			Close ();
		}
	}
	
	void Update ()
	{
		// back key event for android devices
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
		}
	}
	
	public void shareurl ()
	{
		mPA.sa.Shareurl (string.Empty, wwwurl);
		Close ();
	}
	
	public void openbywebapp ()
	{
		Application.OpenURL (wwwurl);
		Close ();
	}
	
	public void GoBack ()
	{
		_webView.GoBack ();
	}
	
	public void GoForward ()
	{
		_webView.GoForward ();
	}
	
	/// <summary>
	/// Expects publicv.mwebview to have been set by OpenURL; in AR camera mode it also calls the AR
	/// camera switch through mPA.
	/// </summary>
	public void Close ()
	{
		webtoolbar.SetActive (false);
		publicv.mwebview.Hide ();
		Destroy (publicv.mwebview);
		publicv.mwebview = null;
		publicv.webisout = false;
	
		if (Screen.orientation != ScreenOrientation.Portrait) {
			Screen.orientation = ScreenOrientation.Portrait;
		}
		if (publicvirable.CameraMod==publicvirable.CamMod.ARCamera) {
			mPA.UIA.SwithAR_Camera ();
		}
	}
	
	public void Refresh ()
	{
		_webView.Reload ();
		_webView.CleanCache ();
	}
	
	public void SwitchwebMenu(){
		StartCoroutine(IESwitchwebMenu());
	}
	
	IEnumerator IESwitchwebMenu(){
		// Each button moves to its marker's t1 when the menu was on and to t2 otherwise, over 0.2
		// seconds, starting 0.05 seconds apart.
		if (menuison) {
			menuison=false;
			foreach (Transform childtf in menutrans) {
				Vector3 targetPos=childtf.GetComponent<ButtonLocationMarker> ().t1;
				iTween.MoveTo (childtf.gameObject, iTween.Hash ("time", 0.2, "position", targetPos, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "islocal", true));
				yield return new WaitForSeconds(0.05f);
			}
		} else {
			menuison=true;
			foreach (Transform childtf in menutrans) {
				Vector3 targetPos=childtf.GetComponent<ButtonLocationMarker> ().t2;
				iTween.MoveTo (childtf.gameObject, iTween.Hash ("time", 0.2, "position", targetPos, "easeType", iTween.EaseType.easeInBack, "loopType", "none", "islocal", true));
				yield return new WaitForSeconds(0.05f);
			}
		}
	}
}
