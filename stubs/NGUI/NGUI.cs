// Stand-in for NGUI, the UI kit: labels, fonts, sprites, textures, panels and the UI camera.
using UnityEngine;

public class UIFont : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
	public string text = "";
	public UIFont font;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	// The UI object under the current touch: always none here, touches reach the scene.
	public static GameObject hoveredObject;
}
