/*
 * Posts content to url as a form whose action field is custompost. ActionStart runs the request as
 * a coroutine, and the response is awaited but not read.
 */
using UnityEngine;
using System.Collections;

public class PostMessageMarker : MonoBehaviour {

    public string url;
    public string content;



    public void ActionStart()
    {
        StartCoroutine(IEPostMessage());
    }


    IEnumerator IEPostMessage()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", "custompost");
        form.AddField("content", content);
       
        WWW PostMessage = new WWW(url, form);
        yield return PostMessage;

       
    }
}
