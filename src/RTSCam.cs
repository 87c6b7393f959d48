/*
 * Drives a three-level rig: the grandparent transform yaws and pans, the parent tilts on x, and
 * this object slides along its local z to zoom and rolls about local z when Gravity events arrive.
 * Gesture handlers either set orbit and zoom speeds or pan the grandparent directly. Update turns
 * those speeds into rotation and distance each frame, clamps them and damps them toward zero.
 * Limits, modifiers, enable flags, the current distance and the orientation are shared through
 * static fields of publicvirable, and each mapping picks its signs for the back camera, Android or
 * any other platform.
 */
using UnityEngine;

public class RTSCam : MonoBehaviour {

	
	// Internal variables
	private float orbitSpeedX;
	/// <summary>
	/// Degrees per frame added to the grandparent's yaw in Update; drags overwrite it and Update
	/// scales it by 1 - 3·deltaTime each frame. orbitSpeedX works the same on the parent's tilt,
	/// with a factor of 12.
	/// </summary>
	private float orbitSpeedY;
	/// <summary>
	/// Scroll input raises this rate and pinch lowers it; dist changes by zoomSpeed × 0.01 per
	/// second, and Update damps the rate by 1 - 4·deltaTime.
	/// </summary>
	private float zoomSpeed;

	/// <summary>
	/// Seeds the shared distance from the starting z offset, so the first Update, which writes dist
	/// back to localPosition, keeps the object in place apart from the mindis/maxdis clamp.
	/// </summary>
	void Start () {
		publicvirable.dist = transform.localPosition.z;	
	}

    /// <summary>
    /// OnDisable removes the same four handlers, so a disabled rig stops reacting to gestures and
    /// gravity changes.
    /// </summary>
    void OnEnable()
    {
        Gravity.devgS += new Gravity.DeviceGSet(CamRotate);

        Gesture.onDraggingE += new Gesture.DraggingHandler(OnDragging);
        Gesture.onMFDraggingE += new Gesture.MFDraggingHandler(OnMFDragging);
        Gesture.onPinchE += new Gesture.PinchHandler(OnPinch);
    }

    void OnDisable()
    {
        Gravity.devgS -= new Gravity.DeviceGSet(CamRotate);

        Gesture.onDraggingE -= new Gesture.DraggingHandler(OnDragging);
        Gesture.onMFDraggingE -= new Gesture.MFDraggingHandler(OnMFDragging);
        Gesture.onPinchE -= new Gesture.PinchHandler(OnPinch);
    }

    /// <summary>
    /// Gravity callback that is ignored unless publicvirable.CameraRote is set; RotatebyInfo itself
    /// does not check that flag.
    /// </summary>
    public void CamRotate(publicvirable.Rotation rotateinfo)
    {
        if (publicvirable.CameraRote == true)
        {
            RotatebyInfo(rotateinfo);
        }
    }

    /// <summary>
    /// Maps an orientation to a target roll about local z and tweens toward it. Left gives 90 on
    /// the back camera and on Android but 270 elsewhere, Right the reverse, and only Android maps
    /// none to 180 and HalfCircle to 0. Unmatched values give 0.
    /// </summary>
    public void RotatebyInfo(publicvirable.Rotation rotateinfo)
    {
        iTween.EaseType easeType = iTween.EaseType.easeOutCubic;
        Vector3 currentRotation = Vector3.zero;

        if (publicvirable.IsBackCamera == true)
        {
            switch (rotateinfo)
            {
                case publicvirable.Rotation.Left:
                    currentRotation = new Vector3(0f, 0f, 90f);
                    break;
                case publicvirable.Rotation.Right:
                    currentRotation = new Vector3(0f, 0f, 270f);
                    break;
                case publicvirable.Rotation.none:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
                case publicvirable.Rotation.HalfCircle:
                    currentRotation = new Vector3(0f, 0f, 180f);
                    break;
                default:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            switch (rotateinfo)
            {
                case publicvirable.Rotation.Left:
                    currentRotation = new Vector3(0f, 0f, 90f);
                    break;
                case publicvirable.Rotation.Right:
                    currentRotation = new Vector3(0f, 0f, 270f);
                    break;
                case publicvirable.Rotation.none:
                    currentRotation = new Vector3(0f, 0f, 180f);
                    break;
                case publicvirable.Rotation.HalfCircle:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
                default:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
        else
        {
            switch (rotateinfo)
            {
                case publicvirable.Rotation.Left:
                    currentRotation = new Vector3(0f, 0f, 270f);
                    break;
                case publicvirable.Rotation.Right:
                    currentRotation = new Vector3(0f, 0f, 90f);
                    break;
                case publicvirable.Rotation.none:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
                case publicvirable.Rotation.HalfCircle:
                    currentRotation = new Vector3(0f, 0f, 180f);
                    break;
                default:
                    currentRotation = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
        // With islocal set, iTween drives localRotation, which Update never writes for this object
        // (it rotates only the two parents and sets localPosition), so the half-second roll does
        // not fight the orbit code.
        iTween.RotateTo(gameObject, iTween.Hash("time", 0.5, "rotation", currentRotation, "easeType", easeType, "loopType", "none", "islocal", true));
    }

	/// <summary>
	/// Handlers only change speeds between frames, so all orbit and zoom motion happens here; pan
	/// is the exception.
	/// </summary>
	void Update () {

		// Get the x position of the main pivot (player rig) before rotation
		float originalRotX = transform.parent.localRotation.eulerAngles.x;
		// Tilt comes from the parent's local rotation and yaw from the grandparent's world
		// rotation. Both rotations are rebuilt from plain angles below, so the grandparent never
		// gets x or z rotation from this code.
		float originalRotY = transform.parent.parent.rotation.eulerAngles.y;
				
		// Keep the x angle steady between 0/360
		if (originalRotX > 180)
			originalRotX -= 360;
		
		// Apply the rotation speed to a temp quaternion variable for Y rotation and rotate
		Quaternion yQuat = Quaternion.Euler (0f, originalRotY, 0f) * Quaternion.Euler (0f, orbitSpeedY, 0f);
		
		// Apply the speed limit to the x rotations
		Quaternion xQuat = Quaternion.Euler (Mathf.Clamp(originalRotX + orbitSpeedX, publicvirable.minRotX, publicvirable.maxRotX), 0f, 0f);
		
		// Do the rotation on the 2 main pivots, one on x, one on y
		transform.parent.parent.localRotation = yQuat;
		// Example: a tilt of -10° reads back as 350, the unwrap above makes it -10, an orbitSpeedX
		// of 5 gives -5, and the clamp keeps the result within minRotX..maxRotX. Speeds are added
		// as degrees per frame without deltaTime, and yaw has no clamp.
		transform.parent.localRotation = xQuat;
		
		// Apply the zoom speed
		publicvirable.dist += Time.deltaTime * zoomSpeed  * 0.01f ;
		
		// Limit dist between min and max
		publicvirable.dist = Mathf.Clamp(publicvirable.dist, publicvirable.mindis, publicvirable.maxdis);
		
		// Move the camera on the z axis based on the zoom level
		transform.localPosition = new Vector3(0, 0, publicvirable.dist);
		
		// Damping
		orbitSpeedX *= 1f - Time.deltaTime * 12f;
		// At 60 fps deltaTime is about 0.0167, so tilt speed keeps 80% per frame, yaw about 95%
		// and zoom about 93%; tilt settles fastest after a drag ends.
		orbitSpeedY *= 1f - Time.deltaTime * 3f;
		zoomSpeed *= 1f - Time.deltaTime * 4f;
		
		// Scroll is added after damping, so it changes dist from the next frame on. Example: a
		// scroll of 0.1 with modifier 1 adds 50, and at 60 fps the next frame moves dist by about
		// 0.0083.
		if(publicvirable.enableZoom)
			zoomSpeed += Input.GetAxis("Mouse ScrollWheel") * 500 * publicvirable.zoomSpeedModifier;

	}
	
	//--------------------------------------------//
	
    private void OnDragging(DragInfo dragInfo)
    {
        
        // A mouse drag whose index is 1 pans instead of orbiting; when enableRote is off, other
        // drags do nothing.
        if (dragInfo.isMouse && dragInfo.index == 1)
            OnMFDragging(dragInfo);
        else if (publicvirable.enableRote == false)
        {
        }
        else
        {
            // Replaces, rather than adds to, the tilt and yaw speeds according to
            // DeviceOrientInfo. Example with none and delta (10, 4): every table sets orbitSpeedX
            // to -4·rotXSpeedModifier, while yaw is +10·rotYSpeedModifier on the back camera and
            // -10·rotYSpeedModifier otherwise. The Android and other-platform tables are identical
            // here, and an orientation outside the four cases leaves the speeds untouched.
            if(publicvirable.IsBackCamera == true)
            {
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    orbitSpeedX = -dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    orbitSpeedX = -dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    orbitSpeedX = dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
                {
                    orbitSpeedX = dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    orbitSpeedX = -dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    orbitSpeedX = -dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    orbitSpeedX = dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
                {
                    orbitSpeedX = dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
            }
            else
            {
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    orbitSpeedX = -dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    orbitSpeedX = -dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    orbitSpeedX = dragInfo.delta.x * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = -dragInfo.delta.y * publicvirable.rotYSpeedModifier;
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.HalfCircle)
                {
                    orbitSpeedX = dragInfo.delta.y * publicvirable.rotXSpeedModifier;
                    orbitSpeedY = dragInfo.delta.x * publicvirable.rotYSpeedModifier;
                }
            }
        
           
        }
    }

	/// <summary>
	/// Subtracts, the opposite sign of scroll input, so a positive magnitude lowers dist.
	/// </summary>
	void OnPinch(PinchInfo pinfo) {

        if (publicvirable.enableZoom)
        {
			zoomSpeed -= pinfo.magnitude * publicvirable.zoomSpeedModifier;

        }

     }
   
	/// <summary>
	/// Pans the grandparent directly, with no speed or damping, so panning stops as soon as drag
	/// events stop.
	/// </summary>
	void OnMFDragging(DragInfo dragInfo) {

        if (publicvirable.enableMove)
        {
            // Only the grandparent's world yaw is used, so the pan stays level with its heading
            // however the parent is tilted.
            Quaternion currentYrot = Quaternion.Euler(0f, transform.parent.parent.rotation.eulerAngles.y, 0f);
             
            Vector3 moveDirV,moveDirH;


            if (publicvirable.IsBackCamera == true)
            {
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    // Each axis vector is scaled by a delta component, turned by the yaw and
                    // converted into the grandparent's local space; Translate, which defaults to
                    // Space.Self, converts it back, so the net world motion is yaw × movedir ×
                    // delta × panSpeedModifier × deltaTime.
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.x);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.y);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.y);
                }
                else
                {
                    // Covers HalfCircle and any other orientation, which also ensures both vectors
                    // are assigned before use.
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.x);
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // The Android and other-platform tables are identical; compared with the back
                // camera, only the sign of the horizontal component differs, in every orientation.
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.x);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.y);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.y);
                }
                else
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.x);
                }
            }
            else
            {
                if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.x);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Left)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * -dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.y);
                }
                else if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.Right)
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.x);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * dragInfo.delta.y);
                }
                else
                {
                    moveDirV = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirV * dragInfo.delta.y);
                    moveDirH = transform.parent.parent.InverseTransformDirection(currentYrot * publicvirable.movedirH * -dragInfo.delta.x);
                }
            }

           

			transform.parent.parent.Translate(moveDirV * publicvirable.panSpeedModifier * Time.deltaTime);
            transform.parent.parent.Translate(moveDirH * publicvirable.panSpeedModifier * Time.deltaTime);
            // Holds the grandparent inside a cube of half-width panClamp around the world origin
            // on all three axes; with panClamp 10, (12, 0, -3) becomes (10, 0, -3).
            transform.parent.parent.position = new Vector3(Mathf.Clamp(transform.parent.parent.position.x, -publicvirable.panClamp, publicvirable.panClamp), Mathf.Clamp(transform.parent.parent.position.y, -publicvirable.panClamp, publicvirable.panClamp), Mathf.Clamp(transform.parent.parent.position.z, -publicvirable.panClamp, publicvirable.panClamp));
        
        }

	}
}
