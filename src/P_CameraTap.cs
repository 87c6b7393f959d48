/*
 * Lets the user move, rotate and scale this object with touch gestures and the mouse wheel.
 * Gesture events feed speeds: one-finger drags set a yaw speed, pinches and the wheel change a
 * zoom speed, and multi-finger drags pan directly; Update applies yaw and zoom each frame and
 * decays both so motion eases out. Double taps, long taps and FirstTap tween the object to a hit
 * point on a collider named pos tagged tapBG. Drag axes are remapped by the recorded device
 * orientation and by whether the back camera is active.
 */
using UnityEngine;

public class P_CameraTap : MonoBehaviour {
	public Transform ARcamera;
	public Transform _pos;
	float zoomSpeed;
	float orbitSpeedY;

	/// <summary>
	/// Scales pinch magnitude and wheel input into zoomSpeed.
	/// </summary>
	float zoomSpeedModifier =10f;
	/// <summary>
	/// Converts drag pixels into degrees of yaw per frame.
	/// </summary>
	float rotYSpeedModifier = 0.25f;

	/// <summary>
	/// Handlers attach on enable and detach on disable, so a disabled object receives no gesture
	/// input.
	/// </summary>
	void OnEnable () {
		Gesture.onMultiTapE += OnMultiTap;
		Gesture.onPinchE += OnPinch;
		Gesture.onDraggingE += OnDragging;
		Gesture.onMFDraggingE += OnMFDragging;
		Gesture.onDoubleTapE += OnDoubleTap;
		Gesture.onLongTapE += OnLongTap;
		
	}
	
	void OnDisable () {
		Gesture.onMultiTapE-= OnMultiTap;		Gesture.onPinchE-= OnPinch;		Gesture.onDraggingE -= OnDragging;
		Gesture.onMFDraggingE-= OnMFDragging;
		Gesture.onDoubleTapE -= OnDoubleTap;
		Gesture.onLongTapE -= OnLongTap;
	}
	
	void Update () {
		float ry = transform.rotation.eulerAngles.y;
		// The rotation is rebuilt from the Y angle alone, so any X or Z rotation on the object is
		// dropped each frame.
		Quaternion yawRotation = Quaternion.Euler(0f, ry, 0f) 
			* Quaternion.Euler(0f, -orbitSpeedY, 0f);
		transform.rotation = yawRotation;
		// At 60 fps the speed is multiplied by 1 - 0.1 = 0.9 each frame, falling below 1% of a
		// flick within a second.
		orbitSpeedY *= 1-Time.deltaTime*6;

		publicvirable.scalvalue += Time.deltaTime * zoomSpeed * 0.01f;
		// The shared scale stays within newscalevalue times scaleDown and scaleUp, e.g. 1, 0.5 and
		// 2 keep it between 0.5 and 2.
		publicvirable.scalvalue = Mathf.Clamp(publicvirable.scalvalue, publicvirable.newscalevalue*publicvirable.scaleDown, publicvirable.newscalevalue*publicvirable.scaleUp);
		transform.localScale = new Vector3(publicvirable.scalvalue,publicvirable.scalvalue,publicvirable.scalvalue);
		zoomSpeed *= 1 - Time.deltaTime * 5;
		// Wheel input is added after the decay, so it first moves the scale on the next frame.
		zoomSpeed += Input.GetAxis("Mouse ScrollWheel")*50*publicvirable.newscalevalue*zoomSpeedModifier;

		
	}

	void OnMultiTap(Tap tap) {
	}
	void OnLongTap(Tap tap) {
		Ray ray = Camera.main.ScreenPointToRay(tap.pos);
		Reposition(ray);
	}
	
	void OnDoubleTap(Vector2 pos) {
		Ray ray = Camera.main.ScreenPointToRay(pos);
		Reposition(ray);
	}
	
	void Reposition(Ray ray) {
		// While a UICamera widget is hovered, the tap only logs it and the object stays put.
		if(UICamera.hoveredObject!= null){
			print (UICamera.hoveredObject);
		}else {
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,Mathf.Infinity)){
				// Only a hit on an object named pos with tag tapBG moves the target; any other hit
				// is ignored.
				if(hit.transform.name == "pos" && hit.transform.tag =="tapBG"){
					iTween.MoveTo(gameObject, iTween.Hash(
						"time", .3,
						"position", hit.point,
						"easeType", iTween.EaseType.easeInOutQuad,
						"loopType", "none",
						"islocal",true
						
						));
				}
			}
		}
	}

	public void FirstTap()
	{
		// Casts along the main camera's forward axis instead of from a touch point, so the object
		// can be placed without user input.
		Transform cTrans =  UnityEngine.Camera.main.transform;
		Ray ray = new Ray(cTrans.position,cTrans.forward);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,Mathf.Infinity)){
			if(hit.transform.name == "pos" && hit.transform.tag =="tapBG"){
				iTween.MoveTo(gameObject, iTween.Hash(
					"time", .3,
					"position", hit.point,
					"easeType", iTween.EaseType.easeInOutQuad,
					"loopType", "none",
					"islocal",true
					));
			}
		}

	}


	void OnDragging(DragInfo dragInfo) {
		// A mouse drag with index 1 is handled as a pan, the same as a multi-finger drag.
		if(dragInfo.isMouse && dragInfo.index==1)
			OnMFDragging(dragInfo);
		else{
			if (!publicvirable.PenableRotate)
				return;

			// Each orientation uses the opposite sign for the front camera; Right and Left take
			// delta.y because the screen axes are turned. E.g. back camera, portrait, a 20 px
			// rightward drag gives orbitSpeedY 5, which Update applies as -5 degrees.
			if(publicvirable.IsBackCamera)
			{
				if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
				{
					orbitSpeedY = dragInfo.delta.x * rotYSpeedModifier;
				}
				else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
				{
					orbitSpeedY = -dragInfo.delta.x * rotYSpeedModifier;
				}
				else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
				{
					orbitSpeedY = -dragInfo.delta.y * rotYSpeedModifier;
				}
				else 
				{
					orbitSpeedY = dragInfo.delta.y * rotYSpeedModifier;
				}
			}
			else{
				if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
				{
					orbitSpeedY = -dragInfo.delta.x * rotYSpeedModifier;
				}
				else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
				{
					orbitSpeedY = dragInfo.delta.x * rotYSpeedModifier;
				}
				else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
				{
					orbitSpeedY = dragInfo.delta.y * rotYSpeedModifier;
				}
				else 
				{
					orbitSpeedY = -dragInfo.delta.y * rotYSpeedModifier;
				}
			}



		}
	}

	void OnPinch(PinchInfo pinfo) {
				// The sign of the magnitude decides the direction, e.g. magnitude 4 with
				// newscalevalue 1 lowers zoomSpeed by 4 × 10 × 1 × 0.1 = 4.
				zoomSpeed -= pinfo.magnitude*zoomSpeedModifier*publicvirable.newscalevalue*.1f;
	}

	void OnMFDragging(DragInfo dragInfo){
		// Pan directions follow only the AR camera's yaw, so tilting the camera does not tilt the
		// pan plane.
		Quaternion rot = Quaternion.Euler(0,ARcamera.rotation.eulerAngles.y,0);
		Vector3 moveV3;
		Vector3 moveH3;

		if(publicvirable.IsBackCamera)
		{
			if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * dragInfo.delta.y);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * dragInfo.delta.x);
			}
			else if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * dragInfo.delta.x);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * -dragInfo.delta.y);
			}

			else if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * -dragInfo.delta.x);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * dragInfo.delta.y);
			}
			else
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * -dragInfo.delta.y);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * -dragInfo.delta.x);
			}
		}
		else
		{
			if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * dragInfo.delta.y);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * -dragInfo.delta.x);
			}
			else if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * dragInfo.delta.x);
				moveH3 =transform.InverseTransformDirection(rot *publicvirable.PmovedirH *  dragInfo.delta.y);
			}

			else if(publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * -dragInfo.delta.x);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH * -dragInfo.delta.y);
			}
			else
			{
				moveV3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirV * -dragInfo.delta.y);
				moveH3 =transform.InverseTransformDirection(rot * publicvirable.PmovedirH *  dragInfo.delta.x);
			}
		}


		// Translate works in local space by default, which is why the world directions were
		// converted with InverseTransformDirection; both parts scale by PpanSpeedModifier and
		// deltaTime.
		transform.Translate(moveV3 * publicvirable.PpanSpeedModifier * Time.deltaTime);
		transform.Translate(moveH3 * publicvirable.PpanSpeedModifier * Time.deltaTime);
	}
}
