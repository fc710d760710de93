/*
 * Runs the car's engine, fuel, drive-mode and transmission controls and keeps their on-screen
 * indicators in sync. While the engine runs, Update drains fuel on a timer. ChangeAmountFuel,
 * DeleteFuelMP and SetFuelCapacity change the fuel level, and each goes through ShowFuelText,
 * which clamps the level, redraws the gauge and sends a single help request when the tank empties.
 * Start caches the MainScript and the start-engine audio, so it must run before the engine methods
 * are used.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ParamCar : MonoBehaviour {
	public Sprite PrivodBack, PrivodFront, PrivodAll;
	public static bool fuelStart;
    public GameObject ArrowFuel;
	public Image FuelLine, IconEngineStart;
    public Sprite[] EngineSprite = new Sprite[2];
	private int privod_state, transmissionState;
	private float timer, amount_full = 1, fuelFM_x = 1;
	public Text transmissionText, text_fuel_curr;
	public GameObject[] transmissions;
	public static float amount_fuel = 1;
    private float factor_fuelbank;
	private bool helpfuelsend;
	private MainScript MS;
	private AudioSource StartEngineAudio;

	/// <summary>
	/// Turning on only plays the start sound and launches EngineStart, which switches the engine on
	/// after the sound ends. Turning off clears the engine flags, stops engine audio, zeroes
	/// throttle and brake and resets the icon.
	/// </summary>
	public void EngineCar(bool active){
        if (active) {
			StartEngineAudio.Play();
			StartCoroutine("EngineStart");
			MainScript.car.GetComponent<InfoCar>().ParticleEnginePlay();
		} else {
			MS.is_engine = false;
			GameObject.Find("MAIN").GetComponent<MainScript>().is_engine = false;
			GameObject.Find("MAIN").GetComponent<MainScript>().AudioEngine(false, false);
			GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().Forward(false);

			MainScript.car.GetComponent<CarController>().throttleInput = 0;
			MainScript.car.GetComponent<CarController>().brakeInput = 0;

			IconEngineStart.sprite = EngineSprite[0];
			MainScript.car.GetComponent<InfoCar>().ParticleEngineStop();
		}
	}

	/// <summary>
	/// Polls every 0.1 s while the start sound plays by starting a new copy of itself. Once the
	/// sound has ended, the engine turns on only when the car is neither in water nor under repair;
	/// otherwise it stays off.
	/// </summary>
	IEnumerator EngineStart(){
		if (StartEngineAudio.isPlaying){
			yield return new WaitForSeconds(0.1f);
			StartCoroutine("EngineStart");
		} else {
			if (!MS.is_water && !MS.is_repair) {
				MS.is_engine = true;
				GameObject.Find("MAIN").GetComponent<MainScript>().is_engine = true;
				GameObject.Find("MAIN").GetComponent<MainScript>().AudioEngine(true, true);
				GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().Forward(false);

				IconEngineStart.sprite = EngineSprite[1];
			}
		}
	}

	/// <summary>
	/// In water the engine cannot be toggled, and a native message is shown instead.
	/// </summary>
	public void EngineCarBtn(){
		if (!MS.is_water) {
			EngineCar(!MS.is_engine);
		} else {
			new MobileNativeMessage(string.Empty + Lang.mess["attention"], string.Empty + Lang.mess["not_engine_start"]);
		}
	}

	/// <summary>
	/// With a capacity given, each of the two bonuses adds 15% in turn, e.g. 50 -&gt; 57.5 -&gt;
	/// 66.125. With the default -1, capacity equals the amount, so the tank starts full.
	/// </summary>
	public void SetFuelCapacity(float amount, float amount_capacity = -1){
		if (amount_capacity != -1) {
            if(PlayerPrefs.GetInt("BonusID") == 2)
                amount_capacity += (amount_capacity / 100 * 15);
            if(PrefsJSON.GetInt("clan", "skill2") == 1)
                amount_capacity += (amount_capacity / 100 * 15);
                
			amount_full = amount_capacity;
		} else {
			amount_full = amount;
		}
		amount_fuel = amount;
		ShowFuelText ();
	}

	/// <summary>
	/// Adds fuel only while below capacity and returns false once full; any overshoot is clamped by
	/// ShowFuelText. Clearing helpfuelsend lets a new help request go out the next time the tank
	/// empties.
	/// </summary>
	public bool ChangeAmountFuel(float amount){
		if (MainScript.multiplayer) MainScript.car.GetComponent<VehicleMain>().SendHelpFuel(false);

		if (amount_fuel < amount_full) {
			helpfuelsend = false;
			amount_fuel += amount;

			ShowFuelText();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Takes 30% of the fuel when there is more than 0.5 and returns the amount taken, e.g. 10
	/// -&gt; returns 3 and leaves 7. At or below 0.5, nothing is taken and 0 is returned.
	/// </summary>
	public float DeleteFuelMP(){
		float _rt = 0;
		if (amount_fuel > 0.5f) {
			_rt = amount_fuel / 100 * 30;
			amount_fuel -= _rt;
		}
		
		ShowFuelText();
		return _rt;
	}

	public void FuelFactorMult(bool action, float _val = 1){
		if (action) {
			fuelFM_x = _val;
		} else {
			fuelFM_x = 1;
		}
	}

	// Use this for initialization
	void Start () {
		MS = GameObject.Find("MAIN").GetComponent<MainScript>();

		StartEngineAudio = MainScript.car.GetComponent<VehicleAudio>().StartEngineAudio;
		// Uses the car's factor_fuelbank as the fuel-drain speed multiplier.
		FuelFactorMult(true, MainScript.car.GetComponent<InfoCar>().factor_fuelbank);

		GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().SetTransmissionState(transmissionState);
	}

	/// <summary>
	/// A full tank is shown unformatted, otherwise with one decimal. The fill works out to
	/// amount_fuel / amount_full, e.g. 30 of 60 -&gt; 0.5.
	/// </summary>
	void ShowFuelText(){
		if (amount_fuel < 0) amount_fuel = 0;

		if (amount_fuel >= amount_full){
			amount_fuel = amount_full;
			text_fuel_curr.text = amount_fuel + "/" + amount_full;
		} else
			text_fuel_curr.text = amount_fuel.ToString("f1") + "/" + amount_full;

		FuelLine.fillAmount = amount_fuel / (amount_full / 100) / 100;
		if (amount_fuel <= 0 && !helpfuelsend) {
			helpfuelsend = true;
			MainScript.car.GetComponent<VehicleMain>().SendHelpFuel(true);
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Every 1.5 timer units removes 0.1 fuel. With a multiplier of 1 that is every 1.5 s, or
		// every 15 s when fuelStart is false.
		if (MS.is_engine) {
			if (fuelStart) {
				timer += Time.deltaTime * fuelFM_x;
			} else {
				timer += Time.deltaTime * fuelFM_x / 10;
			}

			if (timer >= 1.5f) {
				timer = 0;
				if (amount_fuel > 0) {
					amount_fuel -= 0.1f;
					ShowFuelText();
				} else {
					print(Time.time);
				}
			}
		}
    }

	/// <summary>
	/// A value of 0 cycles through the modes 0, 1, 2 and back to 0; any other value selects a mode
	/// directly. If the car's InfoCar lacks the chosen mode, the method recurses to the next one.
	/// Mode 1 powers only the first two wheels in the list, mode 0 only the rest, and mode 2 all of
	/// them.
	/// </summary>
	public void ChangePrivod(int value = 0){
		if (value == 0) {
			privod_state++;
			if (privod_state >= 3) {
				privod_state = 0;
			}
		} else {
			privod_state = value;
		}
		if (!MainScript.car.GetComponent<InfoCar> ().PrivodBack && privod_state == 0) {
			ChangePrivod (0);
		} else if (!MainScript.car.GetComponent<InfoCar> ().PrivodFront && privod_state == 1) {
			ChangePrivod (0);
		} else if (!MainScript.car.GetComponent<InfoCar> ().PrivodAll && privod_state == 2) {
			ChangePrivod (0);
		}
		switch (privod_state){
		case 0:
			GameObject.Find("MainScreen").transform.Find("FastPanel/Privod").GetComponent<Image>().sprite = PrivodBack;
			for (int i = 0; i < MainScript.car.GetComponent<CarController>().wheels.Count; i++) {
					if (i <= 1) {
						MainScript.car.GetComponent<CarController>().wheels [i].power = false;
					} else {
						MainScript.car.GetComponent<CarController>().wheels [i].power = true;
					}
			}

			break;
		case 1:
			GameObject.Find("MainScreen").transform.Find("FastPanel/Privod").GetComponent<Image>().sprite = PrivodFront;
			for (int i = 0; i < MainScript.car.GetComponent<CarController>().wheels.Count; i++) {
				if (i <= 1) {
					MainScript.car.GetComponent<CarController>().wheels [i].power = true;
				} else {
					MainScript.car.GetComponent<CarController>().wheels [i].power = false;
				}
			}
			break;
		case 2:
			GameObject.Find("MainScreen").transform.Find("FastPanel/Privod").GetComponent<Image>().sprite = PrivodAll;
			for (int i = 0; i < MainScript.car.GetComponent<CarController>().wheels.Count; i++) {
				MainScript.car.GetComponent<CarController>().wheels [i].power = true;
			}
			break;
		}

	}

	/// <summary>
	/// Values of 3 or more wrap to 0. The saved and passed state is 0-based, while the label shows
	/// it 1-based.
	/// </summary>
	public void ChangeTransmission(int _value = -1){
		transmissions[transmissionState].SetActive(false);
		if (_value == -1) {
			transmissionState++;
		} else {
			transmissionState = _value;
		}
		if (transmissionState >= 3) {
			transmissionState = 0;
		}
        PrefsJSON.Set ("player", "trans_id", "" + transmissionState);
		transmissionText.text = "" + (transmissionState + 1);
		transmissions[transmissionState].SetActive(true);

		GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().SetTransmissionState(transmissionState);
	}

}
