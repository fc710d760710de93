/*
 * Removes itself after 3 s; until then, when the player's car collides, it respawns the car at a
 * random existing start point 0–5 other than the previous one.
 */
using UnityEngine;

public class RespawnPlayer : MonoBehaviour {
	private int old_start_pos, start_pos;

	// Use this for initialization
	void Start () {
		Destroy (gameObject.GetComponent<RespawnPlayer>(), 3);
	}

	void OnCollisionEnter(Collision coll){
		if (coll.transform.name == MainScript.car.name) {
			while (true) {
				start_pos = Random.Range (0, 6);
				if (GameObject.Find ("StartPointCar" + start_pos) && old_start_pos != start_pos) {
					break;
				}
			}
			old_start_pos = start_pos;

			GameObject.Find("MAIN").GetComponent<MainScript>().RespawnPlayer(start_pos);
		}
	}
}
