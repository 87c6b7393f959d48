// Stand-in for the phone's share sheet (a native share plugin): records what would be shared.
using UnityEngine;

public static class NativeShare
{
	public static void Share(string title, string text, string link, string imagePath)
	{
		Debug.Log("[share] " + title + " | " + text + " | " + link + " | " + imagePath);
	}
}
