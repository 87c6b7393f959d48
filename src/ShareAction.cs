using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Hands links and pictures to the phone's share sheet.
/// </summary>
public class ShareAction : MonoBehaviour {
	
	public string ShareTitle = string.Empty;
	public string ShareText = string.Empty;
	
	/// <summary>
	/// Shares the app's download link, known after the version check.
	/// </summary>
	public void Sharelink()
	{
		NativeShare.Share(ShareTitle, ShareText, publicvirable.DownloadURL, string.Empty);
	}
	
	public void Shareimage(string path)
	{
		NativeShare.Share(ShareTitle, ShareText, string.Empty, path);
	}
	
	public void Shareurl(string title, string url)
	{
		NativeShare.Share(title, ShareText, url, string.Empty);
	}
	
	/// <summary>
	/// Downloads the picture at url into the photos folder and shares the file; a failed download
	/// shares nothing.
	/// </summary>
	public void ShareUrlImage(string title, string url)
	{
		StartCoroutine(IEShareUrlImage(title, url));
	}
	
	IEnumerator IEShareUrlImage(string title, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) yield break;
		
		string folder = Application.persistentDataPath + "/photos";
		Directory.CreateDirectory(folder);
		// Only the URL's file name is kept, so the file always lands in the photos folder.
		string name = Path.GetFileName(new System.Uri(url).AbsolutePath);
		if (name.Length == 0) name = "shareimage.png";
		string path = folder + "/share_" + name;
		File.WriteAllBytes(path, www.bytes);
		NativeShare.Share(title, ShareText, string.Empty, path);
	}
}
