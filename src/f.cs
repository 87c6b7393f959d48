using UnityEngine;

public class f : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void show (string ss){
		// Logged at warning level so it stands out in the console.
		Debug.LogWarning(ss);
	}
}
