using UnityEngine;

/// <summary>
/// The player's driving controls on MAIN in the maps. The map's buttons hold the pedals and the
/// steering; while enabled, each frame writes them into MainScript.car's CarController.
/// </summary>
public class VehicleMobileInput : MonoBehaviour {
	public GameObject[] HaloObjsBack = new GameObject[10];	//стоп-сигналы, пустые места заполняет TuningLogic
	public bool LowTransBool;		//пониженная передача; код игры его не включает
	private bool forward, back, left, right;
	private bool halo_on;
	private int transmissionState;
	private MainScript MS;

	void Start () {
		MS = GetComponent<MainScript> ();
	}

	//Газ
	public void Forward(bool _press){
		forward = _press;
	}

	public bool GetForwardBool(){
		return forward;
	}

	//Тормоз/задний ход
	public void Back(bool _press){
		back = _press;
	}

	//Руль
	public void Left(bool _press){
		left = _press;
	}

	public void Right(bool _press){
		right = _press;
	}

	//Передача, которую показывает ParamCar (на управление не влияет)
	public void SetTransmissionState(int _state){
		transmissionState = _state;
	}

	/// <summary>
	/// The pedals drive only while the engine runs and there is fuel. Back brakes while the car
	/// rolls forward and reverses once it has stopped. Burning fuel at the full rate (fuelStart)
	/// follows the driving pedal.
	/// </summary>
	void Update () {
		if (!MainScript.car) return;	//машина ушла вместе с комнатой (потеря связи)
		CarController controller = MainScript.car.GetComponent<CarController> ();
		bool drive = MS.is_engine && ParamCar.amount_fuel > 0;
		float throttle = 0;
		float brake = 0;

		if (back) {
			if (controller.velocity > 0.5f) {
				brake = 1;
			} else if (drive) {
				throttle = -1;
			}
		} else if (forward && drive) {
			throttle = 1;
		}

		controller.throttleInput = throttle;
		controller.brakeInput = brake;
		controller.steerInput = (right ? 1 : 0) - (left ? 1 : 0);
		ParamCar.fuelStart = (throttle != 0);

		// Lights are switched only when braking starts or stops.
		if (halo_on != (brake == 1)) {
			halo_on = (brake == 1);
			for (int i = 0; i < HaloObjsBack.Length; i++) {
				if (HaloObjsBack [i] != null) {
					HaloObjsBack [i].SetActive (halo_on);
				}
			}
		}
	}
}
