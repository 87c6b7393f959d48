/*
 * Loads the scene named "Cloud" when LoadScean is called.
 */
using UnityEngine;

public class loadscean : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void LoadScean()
	{
		Application.LoadLevel ("Cloud");
	}
}
