using UnityEngine;

/// <summary>
/// Drives this transform's rotation from the device gyroscope when LoadingManager.gyroBool is set.
/// </summary>
public class gy_Camera : MonoBehaviour {
	
private Gyroscope gyro;
private Quaternion  rotFix;
		
		void Start () {
			
			if(LoadingManager.gyroBool)
			{
			gyro = Input.gyro;
			gyro.enabled = true;
			// Quaternion(0,0,1,0) is a 180-degree turn about Z, applied after the gyro attitude to
			// map the device frame onto the camera.
			rotFix = new  Quaternion(0,0,1,0);
			// NeverSleep keeps the screen from dimming while the view follows the gyroscope.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		}
	

  

	void Update () {
	// gyroBool is checked again every frame; if it turns true after Start, gyro is still null and
	// this line throws.
	if(LoadingManager.gyroBool)
	{
		Quaternion attitude = (gyro.attitude*rotFix);
		transform.localRotation = attitude ;
	}
	
	}
}
