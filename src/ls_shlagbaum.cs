/*
 * Swings the child "gate" between 0 and 95 degrees about z, opening while a collider named
 * "Collider" stays in the trigger.
 */
using UnityEngine;

public class ls_shlagbaum : MonoBehaviour {
	
	GameObject gate;
	public float TIMERs = 10f;
	int work;
	float timer;
	float angle ;

	 
	bool isOpen;
	void Start () {
		gate = gameObject.transform.FindChild("gate").gameObject;
	}
	

	void Update () {
		timer  +=  Time.deltaTime;
		// The timer runs regardless, clearing isOpen every 12 seconds; a collider still inside
		// reopens it on the next trigger call.
		if(timer> 12f) {isOpen = false;
			timer = 0f;
		}

		if(isOpen){
			angle = 95f;
		}else {
			angle = 0f;
		}

		// Lerping by deltaTime/3 eases the gate toward its target angle, slowing as it gets
		// closer.
		gate.transform.localRotation = Quaternion.Euler(0,0,Mathf.Lerp(gate.transform.localRotation.eulerAngles.z,angle, Time.deltaTime / 3f));
	}    
	void OnTriggerStay(Collider other) {
		if(other.name == "Collider") { 
			isOpen = true;
		} 
	}  
}
