/*
 * Bobs the object up and down around its start position: the cosine of time times speed,
 * ping-ponged over 0 to 360 degrees, scaled by height and offset by yOffset.
 */
using UnityEngine;

public class Oscillator : MonoBehaviour {

	[Range(0F,500.0F)]
	public float speed;
	[Range(-2.0F,2.0F)]
	public float height;
	[Range(-2.0F,2.0F)]
	public float yOffset;
	public Vector3 initialPosition;

	void Start() {
		initialPosition = transform.position;
	}

	void Update() {
		transform.position = new Vector3(initialPosition.x, initialPosition.y + yOffset + Mathf.Cos(Mathf.PingPong(Time.time * speed, 360f) * Mathf.Deg2Rad) * height, initialPosition.z);
	}
}
