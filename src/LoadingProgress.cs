/*
 * Updates a loading indicator each frame from public fields set by other code, scaling
 * loadingPlane by changeProgress and showing progressinfo with a percent sign.
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour {

	public Transform loadingPlane ;
	public UILabel progressLable;
	public float changeProgress;
	public int index = 0;
	public string progressinfo = "0";
	
	// Update is called once per frame
	void Update () {
		if(index == 0)
		{
			loadingPlane.localScale = new Vector3(3.28f, 3.38f, changeProgress * 0.76f);
		}
		else if(index == 1)
		{
			// Index 1 scales uniformly, e.g. changeProgress 100 gives 0.46 + 0.24 = 0.70.
			float temp = changeProgress *0.0046f+0.24f;
			loadingPlane.localScale = new Vector3(temp, temp, temp);
		}
		progressLable.text = progressinfo + "%";
	}
}
