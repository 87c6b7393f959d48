/// <summary>
/// One bundle to load, as the server describes an arm; tl is null unless iflocation is "1" or "2".
/// </summary>
public class ARSource
{
	public string index;
	public string name;
	public string version;
	public string noticeid;
	/// <summary>
	/// The server folder; the bundle is path + name + "/" + platform + name + ".unity3d".
	/// </summary>
	public string path;
	/// <summary>
	/// "0" no movie, "1" movies beside the bundle, otherwise the movie folder.
	/// </summary>
	public string movpath;
	public string iflocation;
	public string locationstring;
	public TrasformLocate tl;
}
