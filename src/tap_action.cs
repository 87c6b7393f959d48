/*
 * Turns touch and mouse gestures into actions on scene objects. Handlers are attached to the
 * static Gesture events while enabled; tap handlers find the touched object, trying the UI
 * camera's hovered object first and then a physics raycast, and pass it to OnToutchObj, which acts
 * on the components found there. Shared state lives in static publicvirable fields: actionobj is
 * the object spun and zoomed in Update, and lastScalObj and lastactionobj are restored when
 * another object is picked. Drags and pinches only set the speeds orbitSpeedY and zoomSpeed, which
 * Update applies and damps every frame.
 */
using UnityEngine;


public class tap_action : MonoBehaviour
{

	/// <summary>
	/// When false, drags leave orbitSpeedY as it is, so any spin already started still damps to
	/// rest in Update.
	/// </summary>
	public bool EnableRotate = true;
	
	/// <summary>
	/// Scale velocity: pinches and the scroll wheel add to it, Update turns it into a change of
	/// scalValue and then damps it.
	/// </summary>
	private float zoomSpeed;
    /// <summary>
    /// Base scale of the selected action object, taken from AT2.localScale.x on selection; the zoom
    /// limits and the pinch and scroll sensitivity are all multiples of it.
    /// </summary>
    public float NewScaleValue;
    public float scalValue;
	/// <summary>
	/// Yaw step in degrees per frame set by the latest drag; Update applies it and damps it each
	/// frame.
	/// </summary>
	private float orbitSpeedY;
    private float zoomSpeedModifier = 10;
    private float rotYSpeedModifier = 0.25f;

    /// <summary>
    /// Zoom limits as factors of NewScaleValue: with NewScaleValue 2, scalValue stays between 0.8
    /// and 6.8.
    /// </summary>
    public float ScaleDown = 0.4f;
    public float ScalUp = 3.4f;

    /// <summary>
    /// True while an object is tweened to its ST2 or AT2 target; these flags belong to this
    /// instance, while the objects they refer to are held statically in publicvirable.
    /// </summary>
    private bool isScaleOn = false;
    private bool isActionOn = false;

    /// <summary>
    /// Random roll in 0..999 compared with RandomRatePer, so a rate of 50 sends a message on about
    /// 5% of multi-taps.
    /// </summary>
    private int messageRoll;

    private Transform[] TempEnventObjects;

    private mPublicActions mPA;

    void Awake()
    {
        // Looked up once; every tap handler reaches the other controllers through it, so an
        // mPublicActions must exist in the scene or the handlers throw on null.
        mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
    }

    void OnEnable()
    {
        // The gesture events are static, so handlers are added on enable and removed on disable to
        // keep a disabled or destroyed component from being called.
        Gesture.onMultiTapE += OnMultiTap;
        Gesture.onPinchE += OnPinch;
        Gesture.onDraggingE += OnDragging;
        Gesture.onDoubleTapE += OnDoubleTap;
        Gesture.onLongTapE += OnLongTap;
    }
    void OnDisable() {
        Gesture.onMultiTapE -= OnMultiTap;
        Gesture.onPinchE -= OnPinch;
        Gesture.onDraggingE -= OnDragging;
        Gesture.onDoubleTapE -= OnDoubleTap;
        Gesture.onLongTapE -= OnLongTap;
    }
    void Start()
    {
        // Seeds the shared last objects with this transform so OnToutchObj can call GetComponent
        // on them before any object has been selected.
        publicvirable.lastScalObj = this.transform;
        publicvirable.lastactionobj = this.transform;
        publicvirable.lastHitObj = this.transform;
    }
    // Update is called once per frame
    void Update()
    {
        // Spin and zoom apply only while an action object is selected and the AR camera is the
        // camera mode.
        if (publicvirable.actionobj != null && publicvirable.CameraMod == publicvirable.CamMod.ARCamera)
        {
            // Rebuilds the rotation from yaw alone, so any pitch or roll on the action object is
            // dropped; yaw 90 with orbitSpeedY 2 becomes 88.
            float y = publicvirable.actionobj.rotation.eulerAngles.y;
            Quaternion yawRotation = Quaternion.Euler(0f, y, 0f) * Quaternion.Euler(0f, -orbitSpeedY, 0f);

            publicvirable.actionobj.rotation = yawRotation;
		    // Damps the spin: at 60 fps the factor is about 0.9, so the speed falls by roughly a
		    // tenth each frame.
		    orbitSpeedY *= 1-(Time.deltaTime * 6);
		
		    // Integrates the zoom speed: a zoomSpeed of 50 grows the scale by 0.5 per second
		    // before clamping.
		    scalValue += Time.deltaTime * zoomSpeed * 0.01f;
            scalValue = Mathf.Clamp(scalValue, NewScaleValue * ScaleDown, NewScaleValue * ScalUp);
            publicvirable.actionobj.localScale = new Vector3(scalValue, scalValue, scalValue);
		
		    zoomSpeed *= 1 - (Time.deltaTime * 5);
		    // Scroll input is added after damping, so it takes effect next frame; a scroll of 0.1
		    // with NewScaleValue 1 adds 0.1*50*1*10 = 50.
		    zoomSpeed += (Input.GetAxis ("Mouse ScrollWheel") * 50 * NewScaleValue * zoomSpeedModifier);
        }
    }
	
	/// <summary>
	/// Turns a drag into a yaw speed. Mouse drags count only with index 1; for touch, the axis and
	/// sign depend on the camera in use and on DeviceOrientInfo so the spin follows the finger on
	/// screen, and the front camera reverses every sign the back camera uses. The last else covers
	/// every orientation other than none, HalfCircle and Right.
	/// </summary>
	void OnDragging(DragInfo dragInfo){
        if (EnableRotate)
        {

            if (dragInfo.isMouse)
            {
                if (dragInfo.index == 1)
                {
                    // With the 0.25 factor, a delta.x of 8 gives a yaw step of 2 degrees per
                    // frame.
                    orbitSpeedY = dragInfo.delta.x * rotYSpeedModifier;
                }
            }
            else
            {
                if (publicvirable.IsBackCamera)
                {
                    if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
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
                else
                {
                    if (publicvirable.DeviceOrientInfo == publicvirable.Rotation.none)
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
    }
	
	/// <summary>
	/// A positive magnitude lowers zoomSpeed and so shrinks the object; magnitude 5 with
	/// NewScaleValue 1 subtracts 5*10*1*0.1 = 5.
	/// </summary>
	void OnPinch(PinchInfo pinfo){
		zoomSpeed -= pinfo.magnitude * zoomSpeedModifier * NewScaleValue * 0.1f; 
	}

    /// <summary>
    /// An object under the UI camera takes priority over the 3D raycast. A hit on an object tagged
    /// tapBG, or no hit at all, calls UIback; unlike the double and multi-tap handlers, this one
    /// does not call TapTofocuce.
    /// </summary>
    void OnLongTap(Tap tap)
    {
        Ray ray = Camera.main.ScreenPointToRay(tap.pos);
        RaycastHit hit;
        if (UICamera.hoveredObject != null)
        {
            print(UICamera.hoveredObject);
            OnToutchObj(UICamera.hoveredObject.transform, tap, "OnLongTap");
        }
        else if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            print(hit.transform.name);
            OnToutchObj(hit.transform, tap, "OnLongTap");
            if (hit.transform.tag == "tapBG")
            {
                mPA.QCtrl.UIback();
            }
        }
        else
        {
            mPA.QCtrl.UIback();
        }
    }

    void OnDoubleTap(Vector2 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        // Wraps the position in a Tap so OnToutchObj can take the same arguments; its count is not
        // read for double taps.
        Tap tap = new Tap(pos);
        if (UICamera.hoveredObject != null)
        {
            print(UICamera.hoveredObject);
            OnToutchObj(UICamera.hoveredObject.transform, tap, "OnDoubleTap");
        }
        else if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            print(hit.transform.name);
            OnToutchObj(hit.transform, tap, "OnDoubleTap");
            if (hit.transform.tag == "tapBG")
            {
                mPA.QCtrl.UIback();
                mPA.UIA.TapTofocuce();
            }
        }
        else
        {
            mPA.QCtrl.UIback();
            mPA.UIA.TapTofocuce();
        }
    }


	void OnMultiTap(Tap tap){
		Ray ray = Camera.main.ScreenPointToRay(tap.pos);
        RaycastHit hit;
        // mSynchronous is reset and the message roll made on every multi-tap, before it is known
        // whether anything was hit.
        mPA.PM.mSynchronous = 0f;
        messageRoll = Random.Range(0, 1000);
        print(messageRoll + "__" + publicvirable.RandomRatePer);
        if (messageRoll < publicvirable.RandomRatePer) mPA.PM.RecieveOneMessage();
        if (UICamera.hoveredObject != null)
        {
            print(UICamera.hoveredObject);
            OnToutchObj(UICamera.hoveredObject.transform, tap, "OnMultiTap");
        }
        else if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            print(hit.transform.name);
            OnToutchObj(hit.transform, tap, "OnMultiTap");
            // Sends the hit point to a repos method on the hit object; DontRequireReceiver means
            // no error if none exists.
            if (hit.transform.tag == "ReposCam")
                hit.transform.SendMessage("repos", hit.point, SendMessageOptions.DontRequireReceiver);
            if (hit.transform.tag == "tapBG")
            {
                mPA.QCtrl.UIback();
                mPA.UIA.TapTofocuce();
            }
        }
        else
        {
            mPA.QCtrl.UIback();
            mPA.UIA.TapTofocuce();
        }

    }

    /// <summary>
    /// Acts on a touch according to the components on the touched object. An EventActionRecieve
    /// gets a message named after the gesture kind; separately, an object with EnventAction gets
    /// ActionStart, and only when EnventAction is absent are the ARMarkers settings applied, in
    /// this order: 2D animation, 3D animation, audio, visibility toggle, scale object, action
    /// object, colour, texture, link.
    /// </summary>
    void OnToutchObj(Transform hit, Tap tap, string kind)
    {
        bool IsARobj = true;
        bool IsEnventObj = true;
        bool IsEnvantrecieve = true;

        if (!hit.transform.gameObject.GetComponent<ARMarkers>())
            IsARobj = false;
        if (!hit.transform.gameObject.GetComponent<EnventAction>())
            IsEnventObj = false;
        if (!hit.transform.gameObject.GetComponent<EventActionRecieve>())
            IsEnvantrecieve = false;

        if (IsEnvantrecieve)
        {
            MonoBehaviour.print(kind);
            if (kind == "OnMultiTap")
            {
                // Multi-taps with count 1 or 2 send a message; any other count sends none.
                if (tap.count == 1)
                {
                    hit.transform.gameObject.SendMessage("ShottapAction", SendMessageOptions.DontRequireReceiver);
                }
                if (tap.count == 2)
                {
                    hit.transform.gameObject.SendMessage("DoublecountAction", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (kind == "OnDoubleTap")
            {
                hit.transform.gameObject.SendMessage("DoubletapAction", SendMessageOptions.DontRequireReceiver);
            }
            if (kind == "OnLongTap")
            {
                hit.transform.gameObject.SendMessage("LongtapAction", SendMessageOptions.DontRequireReceiver);
            }
        }

        if (IsEnventObj)
        {
            hit.transform.gameObject.SendMessage("ActionStart", SendMessageOptions.DontRequireReceiver);
        }
        else if (IsARobj)
        {
            // Not null here, since IsARobj was checked above.
            ARMarkers notes = hit.transform.gameObject.GetComponent<ARMarkers>();

            // The enlarged and the moved objects carry their own settings, so they can be restored
            // whatever was tapped since; they are null if that object has no ARMarkers.
            ARMarkers lastnotes = publicvirable.lastScalObj.GetComponent<ARMarkers>();
            ARMarkers lastactnotes = publicvirable.lastactionobj.GetComponent<ARMarkers>();

            // Recorded only for objects carrying ARMarkers.
            publicvirable.lastHitObj = hit.transform;

            if (notes.HaveAni2D)
            {
                if (notes.Is2DToggle)//Toggle
                {
                    // Is2DOn is set inside the loop, so an empty Ani2Ds leaves it unchanged; the
                    // animation components are looked up on each entry's parent, not on the entry
                    // itself.
                    if (notes.Is2DOn)
                    {
                        foreach (Transform aniobj in notes.Ani2Ds)
                        {
                            if (aniobj.parent.GetComponent<fl_sprite_json>())
                                aniobj.parent.GetComponent<fl_sprite_json>().stopAnimation();
                            if (aniobj.parent.GetComponent<fl_sprite_json_envent>())
                                aniobj.parent.GetComponent<fl_sprite_json_envent>().stopAnimation();
                            notes.Is2DOn = false;
                        }
                    }
                    else
                    {
                        foreach (Transform aniobj in notes.Ani2Ds)
                        {
                            if (aniobj.parent.GetComponent<fl_sprite_json>())
                                aniobj.parent.GetComponent<fl_sprite_json>().playAnimation();
                            if (aniobj.parent.GetComponent<fl_sprite_json_envent>())
                                aniobj.parent.GetComponent<fl_sprite_json_envent>().playAnimation();
                            notes.Is2DOn = true;
                        }
                    }
                }
            }
            // Toggle mode calls SwitchAnimation on each object; otherwise a named clip plays on
            // Ani3Ds[0] only, which must then exist, and without a name every object plays
            // animation 0. Is3DRandom then also calls RandomPlay on each object.
            if (notes.HaveAni3D)
            {
                if (notes.Is3DToggle)//Toggle
                {
                    foreach (Transform aniobj in notes.Ani3Ds)
                    {
                        mPA.AA.SwitchAnimation(aniobj, 0);
                    }
                }
                else
                {

                    if (notes.AniClipName != string.Empty)
                    {
                        mPA.AA.PlayAniByname(notes.Ani3Ds[0], notes.AniClipName);
                    }
                    else
                    {
                        foreach (Transform aniobj in notes.Ani3Ds)
                        {
                            mPA.AA.PlayAnimation(aniobj, 0);
                        }
                    }
                }
                if (notes.Is3DRandom)
                {
                    foreach (Transform aniobj in notes.Ani3Ds)
                    {
                        mPA.AA.RandomPlay(aniobj);
                    }
                }
            }
            if (notes.HaveAudio)
            {
                if (notes.IsAudioToggle)
                {
                    mPA.audioA.TogglePlay(notes.AudioC, notes.IsAudioLoop);
                }
                else
                {
                    mPA.audioA.PlayAudio(notes.AudioC, notes.IsAudioLoop);
                }
            }
            // Flips the active state of every ToggleObjs entry and records it, so successive taps
            // alternate between hiding and showing.
            if (notes.HaveToggle)
            {
                if (notes.IsToggleOn)
                {
                    foreach (Transform obj in notes.ToggleObjs)
                    {
                        obj.gameObject.SetActive(false);
                    }
                    notes.IsToggleOn = false;
                }
                else
                {
                    foreach (Transform obj in notes.ToggleObjs)
                    {
                        obj.gameObject.SetActive(true);
                    }
                    notes.IsToggleOn = true;
                }
            }

            // Three cases: with nothing enlarged, ScaleObj tweens to ST2 and is recorded; tapping
            // the enlarged object again returns it to ST1 and clears isScaleOn; tapping another
            // returns the old one to ST1 and enlarges the new one. The swap reads ST1 from the
            // ARMarkers on the previous ScaleObj itself, so that object needs its own ARMarkers.
            if (notes.HaveScaleObj)
            {
                publicvirable.nowScalObj = notes.ScaleObj;

                if (isScaleOn)
                {
                    if (publicvirable.lastScalObj == publicvirable.nowScalObj)
                    {
                        // Each tween takes one second with an easeOutBack overshoot and uses the
                        // ST1 transform both as the scale target and as the position target.
                        iTween.ScaleTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "scale", notes.ST1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "position", notes.ST1, "easeType", "easeOutBack", "loopType", "none"));
                        isScaleOn = false;
                    }
                    else
                    {
                        iTween.ScaleTo(publicvirable.lastScalObj.gameObject, iTween.Hash("time", 1, "scale", lastnotes.ST1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.lastScalObj.gameObject, iTween.Hash("time", 1, "position", lastnotes.ST1, "easeType", "easeOutBack", "loopType", "none"));

                        iTween.ScaleTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "scale", notes.ST2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "position", notes.ST2, "easeType", "easeOutBack", "loopType", "none"));

                        publicvirable.lastScalObj = publicvirable.nowScalObj;
                    }
                }
                else
                {
                    publicvirable.nowScalObj = notes.ScaleObj;
                    iTween.ScaleTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "scale", notes.ST2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                    iTween.MoveTo(publicvirable.nowScalObj.gameObject, iTween.Hash("time", 1, "position", notes.ST2, "easeType", "easeOutBack", "loopType", "none"));

                    isScaleOn = true;

                    publicvirable.lastScalObj = notes.ScaleObj;
                }
            }

            // Follows the same three cases with AT1 and AT2, but deselecting also sets actionobj
            // to null, which stops Update's spin and zoom. Selecting or swapping resets
            // NewScaleValue and scalValue to AT2's x scale, so zooming starts from the tween's end
            // scale and its limits follow from it.
            if (notes.HaveActionObj)
            {
                publicvirable.actionobj = notes.ActionObj;

                if (isActionOn)
                {
                    // actionobj was just set to the tapped ActionObj, so this tests whether the
                    // same object was tapped again.
                    if (publicvirable.actionobj == publicvirable.lastactionobj)
                    {
                        iTween.ScaleTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "scale", notes.AT1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "position", notes.AT1, "easeType", "easeOutBack", "loopType", "none"));


                        isActionOn = false;
                        publicvirable.actionobj = null;
                    }
                    else
                    {
                        iTween.ScaleTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "scale", notes.AT2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "position", notes.AT2, "easeType", "easeOutBack", "loopType", "none"));
                        NewScaleValue = notes.AT2.localScale.x;
                        scalValue = notes.AT2.localScale.x;

                        iTween.ScaleTo(publicvirable.lastactionobj.gameObject, iTween.Hash("time", 1, "scale", lastactnotes.AT1, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                        iTween.MoveTo(publicvirable.lastactionobj.gameObject, iTween.Hash("time", 1, "position", lastactnotes.AT1, "easeType", "easeOutBack", "loopType", "none"));

                        publicvirable.lastactionobj = publicvirable.actionobj;
                    }
                }
                else
                {
                    publicvirable.actionobj = notes.ActionObj;
                    iTween.ScaleTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "scale", notes.AT2, "easeType", "easeOutBack", "loopType", "none", "delay", 0));
                    iTween.MoveTo(publicvirable.actionobj.gameObject, iTween.Hash("time", 1, "position", notes.AT2, "easeType", "easeOutBack", "loopType", "none"));
                    NewScaleValue = notes.AT2.localScale.x;
                    scalValue = notes.AT2.localScale.x;
                    isActionOn = true;

                    publicvirable.lastactionobj = publicvirable.actionobj;
                }
            }


            // Steps through col with wraparound: with three colours, ColorIndex goes 0, 1, 2, 0.
            // Every renderer under ColorObj is recoloured, inactive ones included; writing through
            // material gives each renderer its own material copy.
            if (notes.HaveColorObj)
            {
                int colorCount = notes.col.Length;
                Renderer[] renderders = notes.ColorObj.GetComponentsInChildren<Renderer>(true);
                if (notes.ColorIndex < colorCount - 1)
                {
                    foreach (Renderer ch in renderders)
                        ch.material.color = notes.col[notes.ColorIndex + 1];
                    notes.ColorIndex++;
                }
                else
                {
                    foreach (Renderer ch in renderders)
                        ch.material.color = notes.col[0];
                    notes.ColorIndex = 0;
                }
            }
            // Same wraparound cycle as the colours, but only TextureObj's own renderer gets the
            // new main texture.
            if (notes.HaveTextureObj)
            {
                int textureCount = notes.textr.Length;
                if (notes.TextureIndex < textureCount - 1)
                {
                    notes.TextureObj.renderer.material.mainTexture = notes.textr[notes.TextureIndex + 1];
                    notes.TextureIndex++;
                }
                else
                {
                    notes.TextureObj.renderer.material.mainTexture = notes.textr[0];
                    notes.TextureIndex = 0;
                }
            }
            if (notes.HaveLinkObj)
            {
                Application.OpenURL(notes.wwwLink);
            }
        }
    }
}
