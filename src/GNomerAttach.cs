/*
 * When enabled, moves plate GosNomer1 or GosNomer2, found under this object's great-grandparent,
 * to this marker's position and rotation.
 */
using UnityEngine;

public class GNomerAttach : MonoBehaviour {

	void OnEnable(){
		GameObject NomerHolder = this.transform.parent.parent.parent.gameObject;
		// Any name other than nomer1 moves the second plate.
		if(this.gameObject.name == "nomer1"){
			GameObject N1 = NomerHolder.transform.Find("GosNomer1").gameObject;
			N1.transform.position = this.transform.position;
			N1.transform.rotation = this.transform.rotation;
		} else {
			GameObject N2 = NomerHolder.transform.Find("GosNomer2").gameObject;
			N2.transform.position = this.transform.position;
			N2.transform.rotation = this.transform.rotation;
		}
	}
}
