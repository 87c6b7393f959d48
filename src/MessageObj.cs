using UnityEngine;

/// <summary>
/// One message waiting in publicvirable._MessageList; showtime is in seconds, as text.
/// </summary>
public class MessageObj {
	
	public string content;
	/// <summary>
	/// Who made it: "0" the app, "1" content, "2" the server.
	/// </summary>
	public string kind;
	public string link;
	public string showtime;
	/// <summary>
	/// Receives ActionStart when the message is shown.
	/// </summary>
	public GameObject eventobj;
	
	public MessageObj(string content, string kind, string link, string showtime, GameObject eventobj = null)
	{
		this.content = content;
		this.kind = kind;
		this.link = link;
		this.showtime = showtime;
		this.eventobj = eventobj;
	}
}
