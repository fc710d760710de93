/*
 * Spins the object continuously by Speed degrees per second on each axis.
 */
using UnityEngine;

public class ls_rotate : MonoBehaviour {
	public Vector3 Speed ; 
	void Start () {
		
	}
	void Update () {
		transform.Rotate(Speed * Time.deltaTime);
	}
}
