/*
 * Advances two flow-map phase values each frame and sends them to a shader on one material of this
 * object's renderer. Both phases grow by speed times frame time and reset to 0 once they pass
 * ±phaseLength. In normal mode they stay half a phase apart. In special mode they are equal, alpha
 * comes from alphaCurve, and the component disables itself when the phase wraps, so the flow plays
 * once.
 */
using UnityEngine;


public sealed class FlowController : MonoBehaviour {
	public AnimationCurve alphaCurve = AnimationCurve.Linear( 0, 1, 1, 1 );
	public float phaseLength = 0.5f;
	public float speed = 0.1f;
	
	public int materialIndex = 1;
	public bool useSpecial = false;
	
	private Color color;
	private float delta1;
	private float delta2;
	private Vector4 flowMapOffset;
	private Material material;


	private void Reset () {
		speed = 0.1f;
		phaseLength = 0.5f;
	}


	/// <summary>
	/// Renderer.materials returns per-object instances, so shader changes touch only this object;
	/// materialIndex must be within the renderer's material count.
	/// </summary>
	private void Start () {
		// Cache the instanced material
		material = GetComponent<Renderer>().materials[materialIndex];
	}


	private void Update () {
		// Calculate phases
		if (speed > 0) {
			// Positive speed
			delta1 += Time.deltaTime * speed;
			// With speed 0.1 and phaseLength 0.5, the phase wraps after about 5 seconds.
			if (delta1 > phaseLength || delta1 < -phaseLength)
				delta1 = 0;
			
			if (useSpecial) {
				if (delta1 == 0) {
					// No point in updating alpha or continuing.
					enabled = false;
					return;
				}
				delta2 = delta1;
				
				// Update color
				color.a = alphaCurve.Evaluate( delta1 );
			} else {
				// For example, delta1 0.4 with phaseLength 0.5 gives 0.65, which wraps to 0.15.
				delta2 = delta1 + phaseLength * 0.5f;
				if (delta2 > phaseLength)
					delta2 -= phaseLength;
			}
		} else {
			// Negative speed
			delta2 += Time.deltaTime * speed;
			if (delta2 > phaseLength || delta2 < -phaseLength)
				delta2 = 0;
			
			if (useSpecial) {
				if (delta2 == 0) {
					// No point in updating alpha or continuing.
					enabled = false;
					return;
				}
				delta1 = delta2;
				
				// Update color
				float color_t = delta2 < 0 ? delta2 * -1 : delta2;
				// Negative speed makes delta2 negative, so the curve is sampled with its
				// magnitude.
				color.a = alphaCurve.Evaluate( color_t );
			} else {
				delta1 = delta2 - phaseLength * 0.5f;
				if (delta1 < -phaseLength)
					delta1 += phaseLength;
			}
		}
		
		// Update flowmap
		flowMapOffset.x = delta1;
		flowMapOffset.y = delta2;
		if (flowMapOffset.x < 0)
			flowMapOffset.z = -flowMapOffset.x;
		else
			flowMapOffset.z = flowMapOffset.x;
		// z is 1 when the first phase is at 0 or ±phaseLength and 0 at half a phase; for example,
		// phaseLength 0.5 and x 0.125 give |0.25-0.125|/0.25 = 0.5.
		float z = Mathf.Abs(phaseLength * 0.5f - flowMapOffset.z) / (phaseLength*0.5f);
		z = Mathf.Max( 0, z );
		flowMapOffset.z = z;
		
		// Feed the shader
		material.SetVector( "_FlowMapOffset", flowMapOffset );
		// color is only written in special mode, so it is only sent then.
		if (useSpecial)
			material.SetColor( "_FlowColor", color );
	}
}
