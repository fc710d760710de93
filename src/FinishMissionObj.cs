/*
 * Mission trigger point: when the Player enters, it either activates the next checkpoint of a
 * chain or finishes the mission as complete, and disables itself.
 */
using UnityEngine;

//ТОЧКА СБРОСА МИССИИ
public class FinishMissionObj : MonoBehaviour {

[Header("Являеется ли точка цепочкой миссии?")]
public bool CheckpointEvent;
public GameObject NextPoint;

//==========================
//Триггер входа в точку
//==========================
	void OnTriggerEnter(Collider coll)
	{
		//Обнаружение объекта и отключение точки после зачета
        if(coll.tag == "Player")
		{
            if(CheckpointEvent)
            {
                NextPoint.SetActive(true);
                // Disabling the point keeps it from being counted twice.
                gameObject.SetActive(false);
				
				Toast.Show (""+Lang.mess["next_checkpoint"]);
            }
            else
            {
                GameObject.Find("MissionsGroup").GetComponent<Mission>().FinishMission("complete");
                gameObject.SetActive(false);
            }
		}
	}
}
