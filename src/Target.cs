/*
 * When anything enters its trigger, the object emits 30 particles in a random colour at its spot,
 * then a frame later jumps to a random x and y within the min/max fields at z 0.
 */
using UnityEngine;
using System.Collections;
public class Target : MonoBehaviour
{
	public ParticleSystem hitEffect;

	public float minX = -5.0f;
	public float maxX = 8.0f;
	public float minY = -4.0f;
	public float maxY = 4.0f;

	IEnumerator OnTriggerEnter()
	{
		hitEffect.transform.position = transform.position;
		hitEffect.startColor =
			new Color(Random.Range(0.0f, 1.0f),
			          Random.Range(0.0f, 1.0f),
			          Random.Range(0.0f, 1.0f));
		hitEffect.Emit(30);
		yield return null;
		Vector3 pos = new Vector3(Random.Range(minX, maxX),
		                          Random.Range(minY, maxY), 0);
		transform.position = pos;
	}
}
