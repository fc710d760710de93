/*
 * Holds per-vehicle settings such as drive type, class, health, fuel and profit multipliers, and
 * drives the exhaust particles. On start it sends its camera distance and height to the main
 * camera's CameraController. It enlarges the fuel tank under a stored bonus and looks up the input
 * component on the object named MAIN. Each frame a 0–1 blend eases toward 1 while forward input is
 * held and toward 0 otherwise, and that blend sets the start speed of every exhaust system.
 */
using UnityEngine;

public class InfoCar : MonoBehaviour {
	public enum ClassCar{
		Passenger,
		Truck
    	}
	[Header ("Привод машины")]
	public bool PrivodBack;
	public bool PrivodFront;
	public bool PrivodAll;
	[Header ("Класс машины")]
	public ClassCar _ClassCar;

	VehicleMobileInput VMI;
	float percent;

	public bool[] allowed_gryz;
	[Header ("Выхлоп")]
	public ParticleSystem[] minParticleEngine;
	ParticleSystem.EmissionModule emission;
	public float cam_distance = 6.87f,
				 cam_height = 3.72f;
	[Header ("Здоровье машины")]
	public float health_car = 1000;
	[Header ("Емкость топливного бака")]
	public float size_fuelbank = 100;
	[Header ("Расход топлива")]
	public float factor_fuelbank =0.3f;
	[Header ("Множитель прибыли за тюнинг")]
	public float x_mult_tuning = 1;
	[Header ("Множитель прибыли за машину")]
	public float x_mult_car = 1;
	
	ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve();
	public float minSpeedParticle = 1;
	public float maxSpeedParticle = 2;
	void Start () {
		if (Camera.main.GetComponent<CameraController> ()) {
			Camera.main.GetComponent<CameraController> ().distance = cam_distance;
			Camera.main.GetComponent<CameraController> ().height = cam_height;
		}
		// When the saved BonusID is 2, the tank grows by a fifth, so the default 100 becomes 120.
		if (PlayerPrefs.HasKey ("BonusID") && PlayerPrefs.GetInt ("BonusID") == 2) {
			size_fuelbank*=1.2f;
		}
		VMI = GameObject.Find("MAIN").GetComponent<VehicleMobileInput> ();
	}
	void Update(){
		ChangeParticle ();
	}
	void ChangeParticle(){
		// Until Start has found the input component, the exhaust speeds are left unchanged.
		if (VMI == null)
			return;
		if (VMI.GetForwardBool()) {
			// MoveTowards with Time.deltaTime as the step means a full swing from 0 to 1, or back,
			// takes one second.
			percent = Mathf.MoveTowards (percent, 1, Time.deltaTime);
		}
		else {
			percent = Mathf.MoveTowards (percent, 0, Time.deltaTime);
		}
		foreach (var item in minParticleEngine) {
			var main = item.main;
			// A linear blend between the two speeds. With the defaults 1 and 2 and a blend of 0.5,
			// resMax is 1.5, so particles start at between 1.1 and 1.5.
			float resMax = (maxSpeedParticle - minSpeedParticle) * percent + minSpeedParticle;
			main.startSpeed = new ParticleSystem.MinMaxCurve (resMax - 0.4f, resMax);
		
		}
	}
	ParticleSystem.MinMaxCurve GetPercent(float percent, float min, float max){
		return new ParticleSystem.MinMaxCurve ((max - min) * percent + min);
	}
	public void ParticleEnginePlay(){
		foreach (var item in minParticleEngine) {			
				item.Play ();
		}
	}
	public void ParticleEngineStop(){
		foreach (var item in minParticleEngine) {			
				item.Stop ();
		}
	}
}
