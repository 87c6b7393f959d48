// Stand-in for UniWebView, the phone's in-app web view: it fetches the page (engine WWW), records what it shows,
// and passes the page's messages (UniWebView.DeliverMessage, from the host) to its listeners. No script engine.
// Also its demo component, UniWebDemo.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event LoadCompleteDelegate OnLoadComplete;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string url;
	public bool zoomEnable;

	readonly List<string> mHistory = new List<string>();
	int mPage = -1;

	// The open page sends a message (a uniwebview://path?args url) to every web view.
	public static void DeliverMessage(string url)
	{
		var views = new List<UniWebView>();
		foreach (var go in Engine.AllObjects()) views.AddRange(go.GetComponents<UniWebView>());
		foreach (var v in views)
			if (v.OnReceivedMessage != null) v.OnReceivedMessage(v, new UniWebViewMessage(url));
	}

	public void Load()
	{
		Debug.Log("[webview] load " + url);
		mHistory.RemoveRange(mPage + 1, mHistory.Count - mPage - 1);
		mHistory.Add(url);
		mPage = mHistory.Count - 1;
		StartCoroutine(Fetch(url));
	}

	IEnumerator Fetch(string address)
	{
		if (string.IsNullOrEmpty(address))
		{
			yield return null;
			if (OnLoadComplete != null) OnLoadComplete(this, false, "no url");
			yield break;
		}
		WWW www = new WWW(address);
		yield return www;
		if (OnLoadComplete != null) OnLoadComplete(this, string.IsNullOrEmpty(www.error), www.error);
	}

	public void Show() { Debug.Log("[webview] show " + url); }

	public void Hide() { Debug.Log("[webview] hide"); }

	public void GoBack() { Go(mPage - 1, "back"); }

	public void GoForward() { Go(mPage + 1, "forward"); }

	void Go(int page, string how)
	{
		if (page < 0 || page >= mHistory.Count) return;
		mPage = page;
		url = mHistory[page];
		Debug.Log("[webview] " + how + " " + url);
		StartCoroutine(Fetch(url));
	}

	public void Reload()
	{
		Debug.Log("[webview] reload " + url);
		StartCoroutine(Fetch(url));
	}

	public void CleanCache() { Debug.Log("[webview] clean cache"); }

	public void EvaluatingJavaScript(string javaScript)
	{
		Debug.Log("[webview] js " + javaScript);
		if (OnEvalJavaScriptFinished != null) OnEvalJavaScriptFinished(this, "");
	}
}

// The alert the demo would show in its page is recorded.
public class UniWebDemo : MonoBehaviour
{
	public void ShowAlertInWebview(float time, bool first)
	{
		Debug.Log("[webview] alert " + time + " " + first);
	}
}
