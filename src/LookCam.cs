using UnityEngine;


public class LookCam : MonoBehaviour {
	
	float zoomSpeed;
	float fov;
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Paired with OnDisable, so a disabled camera gets no pinch events.
	/// </summary>
	void OnEnable () {
		//registers event delegate
		Gesture.onPinchE += OnPinch;
	}
	
	void OnDisable () {
		//unregisters event delegate when disabled
		Gesture.onPinchE -= OnPinch;
	}
	
	// Update is called once per frame
	void Update () {
		fov += Time.deltaTime * zoomSpeed*.01f;
		fov = Mathf.Clamp(fov, 30f, 80f);
		camera.fieldOfView = fov;
		// Decays zoom velocity; at 60 fps about 93% remains each frame.
		zoomSpeed *= (1-Time.deltaTime*4);
		
		zoomSpeed += Input.GetAxis("Mouse ScrollWheel")*5000*publicvirable.zoomSpeedModifier;
	}
	

	void OnPinch(PinchInfo pinfo){
		zoomSpeed += pinfo.magnitude*publicvirable.zoomSpeedModifier*50;	
	}
}
