using UnityEngine;

public class CameraPosMarker : MonoBehaviour {


	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {


        // Copies the main camera pose every frame, so this object follows it exactly.
        transform.position = Camera.main.transform.position;
       transform.rotation = Camera.main.transform.rotation;
	
	}
}
