/*
 * A trigger zone for starting a mission. When a collider tagged Player enters, it opens the
 * mission popup for this mission_id on the MissionsGroup object's Mission component. When that
 * collider leaves, it asks MAIN's MainScript to open the "enter_mission" page. The cargo type,
 * award, trailer, mass and timer fields are only stored here.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMissionObj : MonoBehaviour {
	[Header("ID миссии (Заполняется автоматически)")]
	public int mission_id;

	[Header("Тип груза")]
	public TypeGryz _TypeeGryz;

	[Header("Вознаграждение")]
	public int award;

	[Header("Разрешен ли прицеп")]
	public bool pricep = true;

	[Header("Масса груза в % от машины")]
	public int mass = 15;

	[Header("Максимальное время за выполнение миссии")]
	public int timer = -1;

	public enum TypeGryz {
		Brevna, Boxes, Barrels, Ovoshi, Pshenica, People, Sheben, Fuel, Svaya
	}

	void Start () {
	}

	void Update () {
	}

	void OnTriggerEnter (Collider coll) {
		if(coll.tag == "Player") {
			GameObject.Find ("MissionsGroup").GetComponent<Mission> ().OpenPopUp(true, mission_id);
		}
	}

	void OnTriggerExit(Collider coll) {
		if(coll.tag == "Player") {
			GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("enter_mission");
		}
	}

}
