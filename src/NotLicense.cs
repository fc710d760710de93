/*
 * Component whose OnEnable is empty, so enabling it does nothing.
 */
using UnityEngine;

public class NotLicense : MonoBehaviour {

	void OnEnable () {
		
	}
}
