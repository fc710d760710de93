/*
 * While a Player-tagged collider stays inside this trigger, pushes the main car along the
 * trigger's forward direction by speed_move each physics step.
 */
using UnityEngine;

public class ls_river_move : MonoBehaviour {
	public int speed_move = 10 ;
	public Vector3 v3 ;
	private Rigidbody rb;
	void Start () {
		rb = MainScript.car.GetComponent<Rigidbody>();
	}

	void OnTriggerStay(Collider col) {
		if (col.tag == "Player") {
			// The force goes to MainScript.car's body, fetched in Start, not to the colliding
			// object.
			rb.AddForce(transform.forward * speed_move);
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red ;
		Gizmos.DrawLine(transform.localPosition, transform.localPosition + transform.forward * 10f);
	}
}
