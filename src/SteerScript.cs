/*
 * Turns a steering wheel model about its local Y axis to follow the player car's steer input.
 */
using UnityEngine;

public class SteerScript : MonoBehaviour {

	public Transform steeringWheel;
	private CarController m_vehicle;
	private float old_steer;
	public float maxSteeringAngle = 270f;

	void Start() {
		m_vehicle = MainScript.car.GetComponent<CarController>();
	}

	void Update() {
		// With the default 270, a steerInput of 0.5 gives 135 degrees, and X and Z are kept.
		steeringWheel.localEulerAngles = new Vector3(steeringWheel.localEulerAngles.x, m_vehicle.steerInput * maxSteeringAngle, steeringWheel.localEulerAngles.z);
	}
}
