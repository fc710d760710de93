// Stand-in for the TBOrbit orbit-camera script: holds its target; it does not move the camera.
using UnityEngine;

public class TBOrbit : MonoBehaviour {
	public Transform target;

	public void ChangeTarget(Transform newTarget) {
		target = newTarget;
	}
}
