using UnityEngine;

public class look : MonoBehaviour {
	
// Use this for initialization
	void Start () 
	{
		
		
	}
   
// Update is called once per frame
	void Update()
	{                                                         
		// Uses its own height in the target, so it turns only about the vertical axis toward the
		// main camera.
		transform.LookAt(new Vector3(Camera.main.transform.position.x,transform.position.y,Camera.main.transform.position.z));
    }
}
