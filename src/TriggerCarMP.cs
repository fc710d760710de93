/*
 * A trigger on another player's car that offers help when the local "Player"-tagged collider
 * enters it. It records whose car it is in MainScript.trigger_player_id and opens the repair or
 * fuel prompt chosen by state_id. On exit it closes that prompt and resets the id to 0.
 */
using UnityEngine;

public class TriggerCarMP : MonoBehaviour {
	
	private int _player_id;
	public int state_id;
	void OnEnable(){
		// Read on each enable from the ControllerMP two levels up.
		_player_id = gameObject.transform.parent.parent.GetComponent<ControllerMP>().player_id;
	}
	void OnTriggerEnter(Collider coll){
		if(coll.tag == "Player"){
			GameObject.Find("MAIN").GetComponent<MainScript>().trigger_player_id = _player_id;
			switch(state_id){
				case 1: GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("helprepair_on"); break;
				case 2: GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("helpfuel_on"); break;
			}
		}
	}
	void OnTriggerExit(Collider coll){
		if(coll.tag == "Player"){
			GameObject.Find("MAIN").GetComponent<MainScript>().trigger_player_id = 0;
			switch(state_id){
				case 1: GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("helprepair_off"); break;
				case 2: GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("helpfuel_off"); break;
			}
		}
	}
}
