/*
 * Declares a camera component with a look-at target slot; it has no behaviour.
 */
using UnityEngine;

public class CameraFixed : MonoBehaviour {
	public Transform TargetLookAt;

	void Start () {
		
	}
	
	void Update () {
		
	}

}
