using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Captures the screen without the UI, saves the last photo as a PNG file in the photos folder and
/// hands the file on for sharing.
/// </summary>
public class PhotoAction : MonoBehaviour {
	
	/// <summary>
	/// The app's UI, hidden while a photo is taken; must not hold this object.
	/// </summary>
	public GameObject[] UIObjs = new GameObject[0];
	
	private Texture2D photo;
	private string photopath;
	
	public void TakePhoto(System.Action<Texture2D> callback)
	{
		StartCoroutine(IETakePhoto(callback));
	}
	
	IEnumerator IETakePhoto(System.Action<Texture2D> callback)
	{
		publicvirable.IsTakingPhoto = true;
		HideUI(true);
		// ReadPixels has to run after the frame without the UI is rendered.
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		HideUI(false);
		publicvirable.IsTakingPhoto = false;
		photo = tex;
		photopath = null;
		if (callback != null) callback(tex);
	}
	
	/// <summary>
	/// Writes the last photo once and returns its file; null when no photo was taken.
	/// </summary>
	public string SavePhoto()
	{
		if (photo == null) return null;
		if (photopath == null)
		{
			string folder = Application.persistentDataPath + "/photos";
			Directory.CreateDirectory(folder);
			photopath = folder + "/photo" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";
			File.WriteAllBytes(photopath, photo.EncodeToPNG());
			Debug.Log("Photo saved: " + photopath);
		}
		return photopath;
	}
	
	/// <summary>
	/// before runs while the file is written, after receives its path.
	/// </summary>
	public void Sharephoto(System.Action before, System.Action<string> after)
	{
		if (photo == null) return;
		StartCoroutine(IESharephoto(before, after));
	}
	
	IEnumerator IESharephoto(System.Action before, System.Action<string> after)
	{
		if (before != null) before();
		yield return null;
		string path = SavePhoto();
		if (after != null) after(path);
	}
	
	public void HideUI(bool hide)
	{
		foreach (GameObject go in UIObjs)
		{
			if (go != null) go.SetActive(!hide);
		}
	}
}
