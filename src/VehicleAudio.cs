/*
 * Drives the engine sound from the car's throttle. Each frame it sets a target pitch from the
 * throttle share plus slight random jitter, eases the AudioSource pitch toward it, and sets the
 * volume directly. In reverse the pitch rises half as much and the base volume is lower.
 */
using UnityEngine;

public class VehicleAudio : MonoBehaviour {

	public AudioSource EngineAudio;
	public AudioSource StartEngineAudio;
	bool Backward;

	CarController controller;

	float oldPitch;
	float targetPitch;
	float targetVolume;
	public float GlobalPitch = 0.5f;


	void Start () {
		controller = GetComponent<CarController> ();
	}

	void Update () {
		// EnginePower / maxMotorTorque below always equals the absolute value of throttleInput.
		float EnginePower = controller.maxMotorTorque * controller.throttleInput;

		if (EnginePower < 0) {
			EnginePower = EnginePower * -1;
			Backward = true;
		} else {
			Backward = false;
		}
		
		//значимый участок кода===============
		oldPitch = EngineAudio.pitch;

		targetPitch = 1;
		if (!Backward) {
			// With full throttle and GlobalPitch 0.5 the target is 1.5, and in reverse it is 1.25,
			// each then shifted by up to 0.1 either way.
			targetPitch = targetPitch + (EnginePower / controller.maxMotorTorque) * GlobalPitch;
		} else {
			targetPitch = targetPitch + (EnginePower / controller.maxMotorTorque) * GlobalPitch / 2;
		}

		targetPitch = targetPitch + Random.Range (-0.1f, 0.1f);

		if (targetPitch > 10) {
			targetPitch = 10;
		}



		// In slow motion the target is scaled, so 1.5 at timeScale 0.5 becomes 0.75, and it is
		// approached faster. At normal speed pitch rises at rate 8 and falls at rate 5.
		if (Time.timeScale < 0.9f) {
			targetPitch = targetPitch * Time.timeScale;
			EngineAudio.pitch = Mathf.Lerp (oldPitch, targetPitch, 15 * Time.deltaTime);	
		} else {
			if (oldPitch < targetPitch) {
				EngineAudio.pitch = Mathf.Lerp (oldPitch, targetPitch, 8 * Time.deltaTime);
			} else {
				EngineAudio.pitch = Mathf.Lerp (oldPitch, targetPitch, 5 * Time.deltaTime);
			}
		}

		// At full throttle the volume is 0.45 forward and about 0.256 in reverse.
		if (!Backward) {
			targetVolume = 0.3f;
			targetVolume += Mathf.Abs (controller.throttleInput) * 0.1f;
			targetVolume += (EnginePower / controller.maxMotorTorque) * 0.05f;
		} else {
			targetVolume = 0.1f;
			targetVolume += Mathf.Abs (controller.throttleInput) * 0.1f;
			targetVolume += (EnginePower / controller.maxMotorTorque) * 0.05f;
			targetVolume += ((EnginePower / controller.maxMotorTorque) / 8) * 0.05f;
		}
			
		EngineAudio.volume = targetVolume;
		//=============================================
		
	}
}
