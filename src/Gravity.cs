/*
 * Polls the accelerometer each frame and sorts the device into one of four orientations, acting
 * only when the orientation differs from the one last recorded. On a change it raises gS with a
 * short code, passes the matching action to mPublicActions and stores the orientation in
 * publicvirable; when CameraRote is set it also raises devgS and updates DeviceOrientInfo. The
 * four flags hold the current orientation, so each transition fires once.
 */
using UnityEngine;

public class Gravity : MonoBehaviour {
	float _x;
	float _y; 
	bool _RotateEnabel;
	bool _PT; // portrait
	bool _RP; // reverse portrait
	bool _LL; // landscape left
	bool _LR; // landscape right
	public delegate void GSet (string rote);
	public delegate void DeviceGSet(publicvirable.Rotation rote);
	public static event GSet gS;
	public static event DeviceGSet devgS;
	mPublicActions mPA;

	void Awake()
	{
		// Only the first mPublicActions found is kept; every orientation change calls into it, so
		// one must exist in the scene.
		mPA = FindObjectOfType(typeof(mPublicActions)) as mPublicActions;
	}

	void Update () 
	{
		_x = Input.acceleration.x;
		_y = Input.acceleration.y;
		// Because && binds tighter than ||, this passes when |x| > 0.3, or when |y| > 0.3 and a gS
		// handler is attached.
		if (Mathf.Abs(_x)>0.3f || Mathf.Abs(_y)>0.3f && gS!=null) 
		{
			// An upright phone reads about y = -1, x = 0 and lands here; the !_PT check stops the
			// same change re-firing every frame.
			if(_y < -0.7f && Mathf.Abs(_x) < 0.4f && !_PT) 
			{
				_PT = true;
				_RP= _LL = _LR = false;
				if(gS != null) gS("PT");
				mPA.setARACTION(publicvirable.ARACTIONS.mDeviceTurnPortraint);
				publicvirable.ICOOrientInfo = publicvirable.Rotation.none;

				if(publicvirable.CameraRote)
				{
					if (devgS != null) devgS(publicvirable.Rotation.none);
					publicvirable.DeviceOrientInfo = publicvirable.Rotation.none;
				}

			}
			if(_y >0.7f && Mathf.Abs(_x) < 0.4f && !_RP) 
			{
				_RP = true;
				_PT= _LR = _LL = false;
				if(gS != null) gS("RP");
				mPA.setARACTION(publicvirable.ARACTIONS.mDeviceTurnHalf);
				publicvirable.ICOOrientInfo = publicvirable.Rotation.HalfCircle;

				if(publicvirable.CameraRote)
				{
					if (devgS != null) devgS(publicvirable.Rotation.HalfCircle);
					publicvirable.DeviceOrientInfo = publicvirable.Rotation.HalfCircle;
				}

			}
			// Landscape needs |x| above 0.8 with |y| under 0.5; readings between bands, e.g. x =
			// 0.6, y = -0.5, match no branch and keep the previous orientation.
			if(_x > 0.8f && Mathf.Abs(_y) < 0.5f && !_LR) 
			{
				_LR= true;
				_PT= _RP= _LL = false;
				if(gS != null) gS("LR");
				mPA.setARACTION(publicvirable.ARACTIONS.mDeviceTurnRight);
				publicvirable.ICOOrientInfo = publicvirable.Rotation.Right;

				if(publicvirable.CameraRote)
				{
					if (devgS != null) devgS(publicvirable.Rotation.Right);
					publicvirable.DeviceOrientInfo = publicvirable.Rotation.Right;
				}

			}
			if(_x <-0.8f && Mathf.Abs(_y) < 0.5f && !_LL) 
			{
				_LL = true;
				_PT= _RP= _LR = false;
				if(gS != null) gS("LL");
				mPA.setARACTION(publicvirable.ARACTIONS.mDeviceTurnLeft);
				publicvirable.ICOOrientInfo = publicvirable.Rotation.Left;

				if(publicvirable.CameraRote)
				{
					if (devgS != null) devgS(publicvirable.Rotation.Left);
					publicvirable.DeviceOrientInfo = publicvirable.Rotation.Left;
				}

			}		
		}

	}
}
