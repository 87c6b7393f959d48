/// <summary>
/// A server message that names an arm: GetObjMessage loads the arm's bundle and DownloadMessage
/// puts the link, text, picture and lifetime on it.
/// </summary>
public class _ObjectMessageInfo {
	
	public string armtable;
	public string armindex;
	public bool havelink;
	public string link;
	public string content;
	public bool havepic;
	public string piclink;
	public bool ifstay;
	public float lasttime;
}
