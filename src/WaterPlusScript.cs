/*
 * When an object tagged "Player" enters this trigger, the main script is flagged as in water, the
 * engine and mobile input stop, and an achievement unlocks; leaving reverses these and adds
 * achievement progress. Update turns on blue scene fog while the player is inside.
 */
using UnityEngine;

public class WaterPlusScript : MonoBehaviour {

	private Material waterMaterial;
	private bool is_inwater;
	private bool fog_enable;

	void Start () {
		waterMaterial = GetComponent<Renderer>().material;
	}

	void OnTriggerEnter(Collider coll){
		if (coll.tag == "Player") {
			
			is_inwater = true;

			GameObject.Find ("MAIN").GetComponent<MainScript> ().is_water = true;
			GameObject.Find ("MAIN").GetComponent<ParamCar> ().EngineCar (false);
			GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().enabled = false;

			//Ачивка
			Achievement.Unlock(17);
		}
	}

	void OnTriggerExit(Collider coll){
		if (coll.tag == "Player")
		{

			is_inwater = false;


			GameObject.Find ("MAIN").GetComponent<MainScript> ().is_water = false;
			GameObject.Find ("MAIN").GetComponent<ParamCar> ().EngineCar (true);
			GameObject.Find ("MAIN").GetComponent<VehicleMobileInput> ().enabled = true;

			//Ачивка
			Achievement.AddProgress(23, 1f);
		}
	}

	void Update(){

		if (is_inwater) {
			// fog_enable makes RenderSettings change only on transitions rather than every frame.
			if (!fog_enable) {
				fog_enable = true;
				RenderSettings.fog = true;
				RenderSettings.fogColor = new Color (0, 0.4f, 0.7f, 0.6f);
				RenderSettings.fogDensity = 0.15f;
			}
		} else {
			if (fog_enable) {
				fog_enable = false;
				RenderSettings.fog = false;
			}
		}
	}

}
