/*
 * Tracks a vehicle's collision damage, staged breakdown and timed repair, plus its flashing
 * emergency lights, horn and cargo display. Collisions with tagged objects feed Damage, which
 * lowers health in proportion to speed, turns it into a percentage of health lost and, once per
 * band, tilts a randomly chosen wheel and cuts top speed through ForwardPower. Above 95 percent,
 * or through Crash, it stops the engine and mobile input and starts a per-second countdown that
 * ends in Repair. Repair restores the wheel and speed and calls CrashRefresh, which picks a new
 * wheel and clears the stages. In multiplayer, changes are sent to other players, while the MP
 * methods apply received changes without sending them on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VehicleMain : MonoBehaviour
{

	public GameObject[] HaloObjsBack, HaloObjsEmergency;
	public GameObject ForOtherPlayerTrigger;
	public Text NickName;
	public int StateCarMP;
	public Text InfoTextPlayer;
	/// <summary>
	/// Count of emergency light objects, cached in Start; the light loops use it instead of the
	/// array length.
	/// </summary>
	private int lenght_Emergency;
	/// <summary>
	/// -1 means no horn sound is assigned yet; SetBeepSource only accepts an id while it is -1.
	/// </summary>
	private int select_beep_id = -1;
	public bool state_emer;
	/// <summary>
	/// Current phase of the flashing lights, flipped on each pass of EmergencyCoroutine.
	/// </summary>
	private bool ForActiveEmergency;
	public float mass = 1000;
	private float curr_health_car;
	private Rigidbody rb_car;
	/// <summary>
	/// One flag per damage band, so each band's effect applies only once until CrashRefresh clears
	/// the flags.
	/// </summary>
	private bool[] crash_stage;
	private InfoCar ic;
	/// <summary>
	/// The tilted wheel visual and the wheel collider object that is disabled at full breakdown,
	/// both chosen in CrashRefresh.
	/// </summary>
	private GameObject select_wheel_crash, select_wheel_crash_collider;
	private CarController vehicle_control;
	/// <summary>
	/// Set when the repair countdown starts; it blocks further collision damage and a second
	/// countdown.
	/// </summary>
	private bool start_repair;
	private PhotonView PvMp;
	private GameObject ColliderCar;
	public bool _activate_gryz_cache;
	public string _type_gryz_cache = "0";
	public bool _trailer_gryz_cache;

	void Start ()
	{
		// Allocated before CrashRefresh, which loops over it and also reads ic and
		// vehicle_control, so these assignments must come first.
		crash_stage = new bool[5];
		lenght_Emergency = HaloObjsEmergency.Length;
		ic = GetComponent<InfoCar> ();
		curr_health_car = ic.health_car;
		rb_car = GetComponent<Rigidbody> ();
		vehicle_control = GetComponent<CarController> ();
		CrashRefresh ();
		if (MainScript.multiplayer) {
			PvMp = GameObject.Find ("MAINMP").GetComponent<PhotonView> ();
		}
		ColliderCar = gameObject.transform.Find ("Body/Mesh/Collider").gameObject;
	}


	void CrashRefresh ()
	{
		// Integer Random.Range excludes the upper bound, so the index is always a valid wheel.
		int _ran_res = Random.Range (0, GetComponent<CarController> ().wheels.Count);
		select_wheel_crash = vehicle_control.wheels [_ran_res].wc.Visual.transform.GetChild (0).gameObject;
		select_wheel_crash_collider = vehicle_control.wheels [_ran_res].wc.gameObject;
		start_repair = false;
		for (int i = 0; i < crash_stage.Length; i++) {
			crash_stage [i] = false;
		}
		// Clears the countdown so the next breakdown starts again from 180 seconds.
		timer = 0;
		InfoTextPlayer.gameObject.SetActive (false);
		curr_health_car = ic.health_car;
	}


	//Emergency
	public void StartEmergency (bool _val)
	{
		state_emer = _val;
		if (MainScript.multiplayer) {
			// Other clients receive the new state with this player's ID; StartEmergencyMP applies
			// a state locally without sending it.
			PvMp.RPC ("EmergencyMP", PhotonTargets.Others, PhotonNetwork.player.ID, state_emer);
		}
		if (state_emer) {
			StartCoroutine ("EmergencyCoroutine");
		} else {
			// Stopping can leave the lights in either phase, so all of them are switched off
			// explicitly.
			StopCoroutine ("EmergencyCoroutine");
			for (int i = 0; i < lenght_Emergency; i++) {
				HaloObjsEmergency [i].SetActive (false);
			}
		}
	}

	//Emergency MP
	public void StartEmergencyMP (bool _val)
	{
		state_emer = _val;
		if (state_emer) {
			StartCoroutine ("EmergencyCoroutine");
		} else {
			StopCoroutine ("EmergencyCoroutine");
			for (int i = 0; i < lenght_Emergency; i++) {
				HaloObjsEmergency [i].SetActive (false);
			}
		}
	}

	IEnumerator EmergencyCoroutine ()
	{
		ForActiveEmergency = !ForActiveEmergency;
		for (int i = 0; i < lenght_Emergency; i++) {
			HaloObjsEmergency [i].SetActive (ForActiveEmergency);
		}
		yield return new WaitForSeconds (0.4f);
		// The coroutine restarts itself after 0.4 s, so the lights alternate every 0.4 s until
		// StopCoroutine by name ends the chain.
		StartCoroutine ("EmergencyCoroutine");
	}

	//SetBeepSource
	public void SetBeepSource (int id)
	{
		if (select_beep_id == -1) {
			select_beep_id = id;
			transform.Find ("Body/Audio/Beep").GetComponent<AudioSource> ().clip = GameObject.Find ("MAIN").GetComponent<MainScript> ().Beeps [id];
		}
	}

	//PressBeep

	public void PressBeep ()
	{
		// Only ids above zero count as an assigned horn; otherwise a message box with localized
		// text is created instead.
		if (select_beep_id > 0) {
			transform.Find ("Body/Audio/Beep").GetComponent<AudioSource> ().Play ();
			if (MainScript.multiplayer) {
				PvMp.RPC ("BeepMP", PhotonTargets.Others, PhotonNetwork.player.ID, select_beep_id);
			}
		} else {

			MobileNativeMessage _mess = new MobileNativeMessage ("" + Lang.mess ["attention"], "" + Lang.mess ["not_found_beep"]);
		}
	}

	//PressBeepMP
	public void PressBeepMP ()
	{
		if (select_beep_id > 0) {
			transform.Find ("Body/Audio/Beep").GetComponent<AudioSource> ().Play ();
		}
	}

	public void Damage (float force)
	{
		float _speed = vehicle_control.speed;
		// Reverse speed is negative, so the sign is dropped.
		if (_speed < 0) {
			_speed *= -1;
		}

		// Damage applies only above speed 1, and the loss is force times half the speed: a tree
		// (50) hit at speed 10 removes 250.
		if (_speed > 1) {
			curr_health_car -= (force * (_speed / 2));
		}

		if (curr_health_car < 0) {
			curr_health_car = 0;
		}


		// Percentage of maximum health lost: with a maximum of 1000 and a health of 450, the
		// result is 100 − 450/10 = 55, which falls in the first band.
		float crash_procent = 100 - curr_health_car / (ic.health_car / 100);


		// Each band raises the wheel tilt (z 3, 5, 7, 9) and shows the repair button. Only the
		// band holding the current percentage fires, so a single hit that jumps past a band skips
		// that band's effect.
		if (!crash_stage [0] && crash_procent > 50 && crash_procent <= 60) {

			GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (true);
			crash_stage [0] = true;
			Vector3 rot_cr = select_wheel_crash.transform.localEulerAngles;
			rot_cr.z = 3;
			select_wheel_crash.transform.localEulerAngles = rot_cr;

		}
		if (!crash_stage [1] && crash_procent > 60 && crash_procent <= 70) {

			GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (true);
			crash_stage [1] = true;
			Vector3 rot_cr = select_wheel_crash.transform.localEulerAngles;
			rot_cr.z = 5;
			select_wheel_crash.transform.localEulerAngles = rot_cr;
			ForwardPower (10f);

		}
		if (!crash_stage [2] && crash_procent > 70 && crash_procent <= 80) {

			GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (true);
			crash_stage [2] = true;
			Vector3 rot_cr = select_wheel_crash.transform.localEulerAngles;
			rot_cr.z = 7;
			select_wheel_crash.transform.localEulerAngles = rot_cr;
			ForwardPower (25f);

		}
		if (!crash_stage [3] && crash_procent > 80 && crash_procent <= 90) {

			GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (true);
			crash_stage [3] = true;
			Vector3 rot_cr = select_wheel_crash.transform.localEulerAngles;
			rot_cr.z = 9;
			select_wheel_crash.transform.localEulerAngles = rot_cr;
			ForwardPower (40f);

		}
		// Above 95 percent the car breaks down: the wheel drops, its collider is disabled, the
		// engine stops, and the brake is forced while input is disabled.
		if (!crash_stage [4] && crash_procent > 95) {

			MainScript.ShowTextTicker ("Игрок " + PrefsJSON.GetString ("player", "local_name") + " сломал свой автомобиль и находится в ремонте");


			GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (false);
			crash_stage [4] = true;

			select_wheel_crash_collider.SetActive (false);

			// World angles are used here, unlike the local angles in the lower bands.
			Vector3 rot_cr = select_wheel_crash.transform.eulerAngles;
			Vector3 loc_pos = select_wheel_crash.transform.localPosition;

			rot_cr.z = 83;
			rot_cr.x = 0;
			loc_pos.y = 0.15f;
			select_wheel_crash.transform.eulerAngles = rot_cr;

			select_wheel_crash.transform.localPosition = loc_pos;


			GameObject.Find ("MAIN").GetComponent<ParamCar> ().EngineCar (false);
			GameObject.Find ("MAIN").GetComponent<MainScript> ().is_repair = true;
			ForwardPower (100f);

			vehicle_control.brakeInput = 1;
			vehicle_control.throttleInput = 0;
			vehicle_control.steerInput = 0;
			GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().enabled = false;

			if (!start_repair) {
				StartCoroutine ("TimerRepairCoroutine");
				start_repair = true;
			}
			InfoTextPlayer.gameObject.SetActive (true);

			if (MainScript.multiplayer) {
				MainScript.car.GetComponent<ControllerMP> ().ChangeState (1, true);
			}
		}
	}


	void ForwardPower (float _value, bool repair = false)
	{

		if (!repair) {

			// Each call subtracts a percentage of the cached top speed from the current one, so
			// the cuts add up: with a cache of 200, stages of 10 and 25 percent leave 200 − 20 −
			// 50 = 130.
			vehicle_control.maxSpeed -= ((vehicle_control.maxSpeedCache / 100) * _value);
			vehicle_control.maxSpeedBroken = vehicle_control.maxSpeed;
		} else {
			vehicle_control.maxSpeedBroken = -1;
			// On repair, the cached top speed comes back unless low transmission is on, in which
			// case maxSpeed becomes 1.
			if (!GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().LowTransBool) {
				vehicle_control.maxSpeed = vehicle_control.maxSpeedCache;
			} else {
				vehicle_control.maxSpeed = 1;
			}

		}

	}

	// Damage
	void OnCollisionEnter (Collision coll)
	{
		float _forceDamage = 0;
		// Only these three tags cause damage; every other collision leaves the force at 0.
		switch (coll.gameObject.tag) {
		case "Animal":
			_forceDamage = 2;
			break;
		case "Tree":
			_forceDamage = 50;
			break;
		case "Terrain":
			_forceDamage = 20;
			break;

		}

		if (_forceDamage > 0 && start_repair == false) {
			Damage (_forceDamage);
		}

	}


	/// <summary>
	/// Seconds elapsed in the current repair countdown; CrashRefresh resets it.
	/// </summary>
	float timer;
	IEnumerator TimerRepairCoroutine ()
	{
		timer++;
		// Remaining seconds out of 180: timer 1 gives 179, shown as 2 min 59 sec.
		float obr = 180 - timer;
		int min = (int)(obr / 60);
		int sec = (int)(obr - (60 * min));


		InfoTextPlayer.text = "[" + Lang.mess ["repair"] + ": " + min + " " + Lang.mess ["min."] + " " + sec + " " + Lang.mess ["sec."] + "]";

		yield return new WaitForSeconds (1f);
		// The countdown ends when the remaining time reaches 0 at timer 180 and then calls Repair;
		// otherwise it restarts for the next second.
		if (min <= 0 && sec < 1) {
			Toast.Show ("" + Lang.mess ["repair_ok"]);
			Repair ();
		} else {
			StartCoroutine ("TimerRepairCoroutine");
		}
	}


	/// <summary>
	/// Does the same as the breakdown branch of Damage, but leaves the wheel's position, angle and
	/// collider unchanged.
	/// </summary>
	public void Crash ()
	{
		print ("крашнулась");
		MainScript.ShowTextTicker ("Игрок " + PrefsJSON.GetString ("player", "local_name") + " сломал свой автомобиль и находится в ремонте");

		GameObject.Find ("MAIN").GetComponent<MainScript> ().CrashToRepairBtn.SetActive (false);
		crash_stage [4] = true;


		GameObject.Find ("MAIN").GetComponent<ParamCar> ().EngineCar (false);
		GameObject.Find ("MAIN").GetComponent<MainScript> ().is_repair = true;
		ForwardPower (100f);

		vehicle_control.brakeInput = 1;
		vehicle_control.throttleInput = 0;
		vehicle_control.steerInput = 0;
		GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().enabled = false;

		if (!start_repair) {
			StartCoroutine ("TimerRepairCoroutine");
			start_repair = true;
		}
		InfoTextPlayer.gameObject.SetActive (true);

		if (MainScript.multiplayer) {
			MainScript.car.GetComponent<ControllerMP> ().ChangeState (1, true);
		}
	}


	public void Repair ()
	{

		// Needed when Repair is called before the countdown finishes, so the countdown cannot fire
		// a second Repair.
		StopCoroutine ("TimerRepairCoroutine");

		if (MainScript.multiplayer) {
			MainScript.car.GetComponent<ControllerMP> ().ChangeState (1, false);
		}

		Vector3 rot_cr = select_wheel_crash.transform.localEulerAngles;
		Vector3 loc_pos = select_wheel_crash.transform.localPosition;

		rot_cr.x = 0;
		rot_cr.y = 0;
		rot_cr.z = 0;
		loc_pos.y = 0;
		select_wheel_crash.transform.localEulerAngles = rot_cr;
		select_wheel_crash.transform.localPosition = loc_pos;


		select_wheel_crash_collider.SetActive (true);
		// Passing repair=true ignores the value and restores the speed limit instead of cutting
		// it.
		ForwardPower (0f, true);

		GameObject.Find ("MAIN").GetComponent<MainScript> ().is_repair = false;


		GameObject.Find ("MAIN").GetComponent<ParamCar> ().EngineCar (true);
		GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().enabled = true;
		// Picks a new random wheel and clears the stages, the timer and the health for the next
		// breakdown.
		CrashRefresh ();
	}

	public void SendHelpFuel (bool _action)
	{
		if (MainScript.multiplayer) {
			MainScript.car.GetComponent<ControllerMP> ().ChangeState (2, _action);
		}
	}

	//ActivateGryz
	public void ActivateGryz (bool _activate, string _type_gryz, bool _trailer = false)
	{

		// The values are cached even for trailers, where no cargo object is toggled here.
		_activate_gryz_cache = _activate;
		_type_gryz_cache = _type_gryz;
		_trailer_gryz_cache = _trailer;
		
		if (!_trailer) {
			// The child of Body/Gryz named by the type string is shown or hidden.
			transform.Find ("Body/Gryz").transform.Find ("" + _type_gryz).gameObject.SetActive (_activate);
		}

	}
}
