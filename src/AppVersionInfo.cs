/// <summary>
/// The server's reply to getversion.
/// </summary>
public class AppVersionInfo
{
	public bool enabled;
	public int randomrate;
	public float messagetime;
	public string url;
	/// <summary>
	/// 0 means url names a JSON that holds the real url and version.
	/// </summary>
	public float nowversion;
	/// <summary>
	/// Show a message at start: Minfo "0" is the next one, otherwise its index.
	/// </summary>
	public bool StartM;
	public string Minfo;
	/// <summary>
	/// Load the arms named Aname at start.
	/// </summary>
	public bool StartA;
	public string Aname;
}
