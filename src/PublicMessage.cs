using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

/// <summary>
/// Shows queued messages one at a time on the message label, asks the server for messages, and
/// asks for one by itself after ReciveMessageTime idle seconds.
/// </summary>
public class PublicMessage : MonoBehaviour {
	
	public GameObject MessagePanel;
	public UILabel MessageLabel;
	/// <summary>
	/// Used when a message's showtime is not a number.
	/// </summary>
	public float DefaultShowTime = 3f;
	
	/// <summary>
	/// Idle seconds; tap_action sets it back to 0 on every tap.
	/// </summary>
	public float mSynchronous = 0f;
	
	private MessageObj nowMessage;
	private float showleft;
	
	private mPublicActions mPA;
	
	void Awake(){
		mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}
	
	void Start () {
		MessagePanel.SetActive(false);
	}
	
	void Update () {
		mSynchronous += Time.deltaTime;
		if (mSynchronous > publicvirable.ReciveMessageTime)
		{
			mSynchronous = 0f;
			RecieveOneMessage();
		}
		
		if (nowMessage != null)
		{
			showleft -= Time.deltaTime;
			if (showleft > 0f) return;
			nowMessage = null;
			MessageLabel.text = string.Empty;
			MessagePanel.SetActive(false);
		}
		if (publicvirable._MessageList.Count > 0)
		{
			MessageObj mes = publicvirable._MessageList[0];
			publicvirable._MessageList.RemoveAt(0);
			ShowMessage(mes);
		}
	}
	
	void ShowMessage(MessageObj mes)
	{
		nowMessage = mes;
		if (!float.TryParse(mes.showtime, NumberStyles.Float, CultureInfo.InvariantCulture, out showleft)) showleft = DefaultShowTime;
		MessagePanel.SetActive(true);
		MessageLabel.text = mes.content;
		Debug.Log("Message: " + mes.content);
		if (mes.eventobj != null)
		{
			mes.eventobj.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void InsertOneMessage(MessageObj mes)
	{
		publicvirable._MessageList.Add(mes);
	}
	
	/// <summary>
	/// Sent by the message's button: opens the shown message's link in the web view.
	/// </summary>
	public void OnMessageClick()
	{
		if (nowMessage != null && !string.IsNullOrEmpty(nowMessage.link))
		{
			mPA.HTMLlinkAction(nowMessage.link, true, false);
		}
	}
	
	/// <summary>
	/// Asks for the next message in turn for this device.
	/// </summary>
	public void RecieveOneMessage()
	{
		RecieveOneMessageByIndex("0");
	}
	
	public void RecieveOneMessageByIndex(string index)
	{
		// Offline, nothing is asked.
		if (!publicvirable.IsInternet) return;
		StartCoroutine(IEgetmessage(index));
	}
	
	IEnumerator IEgetmessage(string index)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "getmessage");
		form.AddField("index", index);
		form.AddField("appname", publicvirable.appname);
		form.AddField("deviceid", publicvirable.DeviceId);
		
		WWW getmessage = new WWW(publicvirable.publicURL + publicvirable.linkindex, form);
		yield return getmessage;
		
		// A reply of a few characters means there is no message.
		if (getmessage.error != null || getmessage.text.Length <= 4) yield break;
		Dictionary<string, object> mes = Json.Deserialize(getmessage.text) as Dictionary<string, object>;
		if (mes == null) yield break;
		
		string armindex = Field(mes, "armindex");
		if (armindex.Length > 0)
		{
			// A 3-D message: its arm is loaded and carries the text, link and picture.
			_ObjectMessageInfo info = new _ObjectMessageInfo();
			info.armtable = Field(mes, "armtable");
			info.armindex = armindex;
			info.havelink = Field(mes, "havelink") == "1";
			info.link = Field(mes, "link");
			info.content = Field(mes, "content");
			info.havepic = Field(mes, "havepic") == "1";
			info.piclink = Field(mes, "piclink");
			info.ifstay = Field(mes, "ifstay") == "1";
			float.TryParse(Field(mes, "lasttime"), NumberStyles.Float, CultureInfo.InvariantCulture, out info.lasttime);
			
			GameObject go = new GameObject("GetObjMessage");
			go.AddComponent<GetObjMessage>().LodMessageARMSource(info);
		}
		else
		{
			string link = Field(mes, "havelink") == "1" ? Field(mes, "link") : string.Empty;
			InsertOneMessage(new MessageObj(Field(mes, "content"), "2", link, Field(mes, "showtime")));
		}
	}
	
	static string Field(Dictionary<string, object> dic, string key)
	{
		object v;
		return dic.TryGetValue(key, out v) && v != null ? v.ToString() : string.Empty;
	}
}
