/*
 * Static fields share the open web view, its URL and its state across scripts.
 */
using UnityEngine;

public class publicv : MonoBehaviour
{
	public static string NowWebURL;
	public static bool WebIsonLine;
	public static UniWebView mwebview=null;
	public static bool webisout;
}

public class UniWebViewHelper
{
	public static bool RunningOnRetinaIOS ()
	{
		return false;
	}
}
