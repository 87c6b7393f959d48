/*
 * Runs JavaScript in the shared web view publicv.mwebview. ActionStart uses the inspector string
 * evaljs, while the other two methods use the string passed in, and every call does nothing while
 * no web view exists.
 */
using UnityEngine;

public class WEBEvalJSMarker : MonoBehaviour {

    public string evaljs;
    public void ActionStart()
    {

        if (publicv.mwebview != null)
        {
            publicv.mwebview.EvaluatingJavaScript(evaljs);
        }
    }
    public void EvalCusJS(string js)
    {
        if (publicv.mwebview != null)
        {
            publicv.mwebview.EvaluatingJavaScript(js);

        }

    }

	public void EvalJS(string js)
	{
		if (publicv.mwebview != null)
		{
			publicv.mwebview.EvaluatingJavaScript(js);
			
		}
		
	}

}
