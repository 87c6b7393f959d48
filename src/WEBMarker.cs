/*
 * Opens a web page through mPublicActions.uwa and turns messages from that page into scene
 * actions. ActionStart appends the device id to urlname and passes OpenFinish as the callback, and
 * OpenFinish subscribes this component's handlers on publicv.mwebview. OnReceivedMessage then
 * dispatches on the message path: it can message listed objects, fire PlayMaker events, open
 * external links, load by name, share, or close. With ifWaitClose set, the view is also closed
 * after WaitCloseTime seconds.
 */
using UnityEngine;
using System.Collections;



public class WEBMarker : MonoBehaviour {


	public bool isPort=true;
	public bool IfCustumRect;
	public Rect CustumRect;
	public bool ifOnline;

	public string urlname;
	
	public bool ifWaitClose;
	public float WaitCloseTime;

	public bool hideToolbar;
	public bool enableScale;

	public string  MessageName;
	
	
	/// <summary>
	/// Only these objects are accepted as doaction targets, and each of them receives every
	/// sendmessage payload.
	/// </summary>
	public GameObject[] messageobj;
	/// <summary>
	/// Each of these receives sendmessage payloads as PlayMaker events.
	/// </summary>
	public PlayMakerFSM[] targetFSM;
	
	mPublicActions mPA;
	
	void Awake()
	{
		mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}
	
	
	void Start()
	{

	}
	
	
	
	/// <summary>
	/// Runs as the open callback and attaches to publicv.mwebview rather than the parameter, so
	/// that field must already be set when this is called.
	/// </summary>
	void OpenFinish(UniWebView mwebview)
	{
		publicv.mwebview.OnReceivedMessage += OnReceivedMessage;
		publicv.mwebview.OnLoadComplete += OnLoadComplete;
		publicv.mwebview.OnWebViewShouldClose += OnWebViewShouldClose;
		publicv.mwebview.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
	}


	public void ActionStart()
	{

       // A '?' means a query already exists, so the id is joined with '&'. For example, page.html
       // gets '?id=' plus the device id, while page.html?a=1 gets '&id=' plus the device id.
       if(urlname.IndexOf("?")>-1)
        { 
		
        mPA.uwa.OpenURL(IfCustumRect, CustumRect, ifOnline, urlname +"&id=" + publicvirable.DeviceId, OpenFinish, isPort,hideToolbar,enableScale);
        }
        else
        {
        mPA.uwa.OpenURL(IfCustumRect, CustumRect, ifOnline, urlname + "?id=" + publicvirable.DeviceId, OpenFinish, isPort,hideToolbar,enableScale);
        }
       
        if (ifWaitClose)
        {
            // The timed close runs whether or not the page was already closed by a message.
            StartCoroutine(IEwaitClose(WaitCloseTime));
        }

    }

    IEnumerator IEwaitClose(float time)
    {
        yield return new WaitForSeconds(time);
        mPA.uwa.Close();

    }

	
	
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			
		} else {
			Debug.Log("Something wrong in webview loading: " + errorMessage);
		}
	}

	
	
	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
	
		Debug.Log(message.rawMessage);


       
        // doaction looks up the object named in obj and calls the method named in function on it,
        // passing param as the argument when that is present and non-empty.
        if (string.Equals(message.path, "doaction"))
        {
            // Requests without obj, or naming an object not listed in messageobj, fall into this
            // empty branch and are ignored.
            if (!message.args.ContainsKey("obj") || System.Array.IndexOf(messageobj, GameObject.Find(message.args["obj"])) == -1)
            {
                // Only the objects that this page lists in messageobj take its actions.
            }
            else if (message.args.ContainsKey("param") && message.args["param"].Length > 0)
            {

               

                // function is read without a ContainsKey check, so the message must carry it;
                // DontRequireReceiver tolerates a missing method.
                GameObject.Find(message.args["obj"]).SendMessage(message.args["function"], message.args["param"], SendMessageOptions.DontRequireReceiver);


            }
            else
            {



                GameObject.Find(message.args["obj"]).SendMessage(message.args["function"], SendMessageOptions.DontRequireReceiver);



            }
            // Every path except close honours close=1 only after its own action.
            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }


        else if (string.Equals(message.path, "sendmessage"))
        {



            // message is read without a check, and each listed object is sent that method name
            // with the default option, which expects a receiver.
            if (messageobj.Length > 0)
            {
                foreach (GameObject child in messageobj)
                {





                    child.SendMessage(message.args["message"]);

                }
            }


            if (targetFSM.Length > 0)
            {


                foreach (PlayMakerFSM child in targetFSM)
                {




                    child.SendEvent(message.args["message"]);

                }

            }

            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }

        else if (string.Equals(message.path, "close"))
        {
            // Unsubscribes all four handlers before closing, so that the next OpenFinish attaches
            // them once rather than twice.
            if (publicv.mwebview != null)
            {
                 publicv.mwebview.OnReceivedMessage -= OnReceivedMessage;
        publicv.mwebview.OnLoadComplete -= OnLoadComplete;
        publicv.mwebview.OnWebViewShouldClose -= OnWebViewShouldClose;
        publicv.mwebview.OnEvalJavaScriptFinished -= OnEvalJavaScriptFinished;

                mPA.uwa.Close();

            }
        }

        else if (string.Equals(message.path, "webapp"))
        {
            if (message.args.ContainsKey("url") && message.args["url"].Length > 0)
            {
                // webapp opens the given url outside the app through Application.OpenURL.
                Application.OpenURL(message.args["url"]);
            }

            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }
        else if (string.Equals(message.path, "download"))
        {
            if (message.args.ContainsKey("name") && message.args["name"].Length > 0)
            {
                // download passes a non-empty name to mPA.ld.LodByQrcode.
                mPA.ld.LodByQrcode(message.args["name"]);
            }

            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }

        else if (string.Equals(message.path, "shareurl"))
        {

            if (message.args.ContainsKey("url") && message.args["url"].Length > 0)
            {

                // A missing title is sent as an empty string; the share is skipped when url is
                // absent or empty.
                mPA.sa.Shareurl(message.args.ContainsKey("title") ? message.args["title"] : string.Empty, message.args["url"]);

            }

            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }

        else if (string.Equals(message.path, "shareimage"))
        {

            if (message.args.ContainsKey("url") && message.args["url"].Length > 0)
            {

                mPA.sa.ShareUrlImage(message.args.ContainsKey("title") ? message.args["title"] : string.Empty, message.args["url"]);

            }

            if (message.args.ContainsKey("close") && message.args["close"] == "1")
            {
                mPA.uwa.Close();

            }
        }

    }

	void OnEvalJavaScriptFinished(UniWebView webView, string result) {
		Debug.Log("js result: " + result);
		
	}





	/// <summary>
	/// Closing is allowed only for the web view currently held in publicv.mwebview.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView) {
		if (webView == publicv.mwebview) {
			return true;
		}
		return false;
	}


	

}
