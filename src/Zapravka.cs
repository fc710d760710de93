/*
 * Fuel station: while a Player-tagged collider stays inside and the bank has fuel, it offers 0.1
 * units at most every 0.05 seconds, deducts only when ChangeAmountFuel returns true, and keeps the
 * label turned toward the camera.
 */
using UnityEngine;

public class Zapravka : MonoBehaviour {
	public TextMesh amount_fuel_title;
	public float amount_fuel_bank = 2000;
	public float fuel_capacity_bank = 2000;
	private float timer;
	float timerMP;
	ParamCar pc;
	GameObject Camera3D;
	GameObject TextFuel;

	void Start () {
		pc = GameObject.Find ("MAIN").GetComponent<ParamCar>();
		Camera3D = MainScript.Camera;
		TextFuel = amount_fuel_title.transform.parent.gameObject;
		amount_fuel_title.text = amount_fuel_bank.ToString ("f1") + "/" + fuel_capacity_bank;
	}

	void Update () {
		TextFuel.transform.LookAt (Camera3D.transform);
	}

	void OnTriggerStay(Collider coll) {
		if (coll.tag == "Player" && amount_fuel_bank > 0) {
			timer += Time.deltaTime;
			if (timer >= 0.05f) {
				timer = 0;
				if (pc.ChangeAmountFuel (0.1f)) {
					amount_fuel_bank -= 0.1f;
					if (amount_fuel_bank <= 0) {
						amount_fuel_bank = 0;
					}
					amount_fuel_title.text = amount_fuel_bank.ToString ("f1") + "/" + fuel_capacity_bank;
				}
			}
		}
	}
}
