/*
 * Spawns and removes trailers for the local car and for other players' cars. The local trailer is
 * held in myTruck, and remote ones are tracked as pairs of trailer and the car object it hangs
 * from. ActionTruck is the entry for remote players and turns a player ID into an object name. In
 * both cases the big prefab is used when the car's InfoCar class is Truck, and the small one
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TruckManager : MonoBehaviour {
	private struct Coupling
	{		
		public Truck truck;
		public GameObject trailerConnect;
		private Coupling( Truck _truck, GameObject _trailerConnect )
		{			
			truck = _truck;
			trailerConnect = _trailerConnect;
		}
		public string GetName(){
			return trailerConnect.name;
		}
	}
	public GameObject truckPrefabSmall;
	public GameObject truckPrefabBig;
	public Truck myTruck;
	private List<Coupling> connects = new List<Coupling>();
	void AddTruckMe(string gryzID){
		// Only one local trailer exists at a time; while it is set, further calls do nothing.
		if (myTruck == null) {
			// The car is made kinematic, lifted one unit and levelled to its yaw before the
			// trailer is spawned at its hitch. Wait makes it dynamic again 0.1 s later.
			MainScript.car.GetComponent<Rigidbody>().isKinematic = true;
			MainScript.car.transform.position += Vector3.up;
			MainScript.car.transform.eulerAngles = new Vector3 (0, MainScript.car.transform.eulerAngles.y, 0);
			GameObject truckObj = Instantiate (MainScript.car.GetComponent<InfoCar> ()._ClassCar == InfoCar.ClassCar.Truck ? truckPrefabBig : truckPrefabSmall, MainScript.car.transform.FindChild ("Body/StaticObject/TrailerConnect").position, MainScript.car.transform.rotation);
			myTruck = truckObj.GetComponent<Truck> ();
				myTruck.ConnectTrailerMe ();
				myTruck.SelectGryz (gryzID);
			StartCoroutine (Wait ());
		
		}
	}
	void AddTruckOther(string playerName, string gryzID){
		Coupling tuple = new Coupling ();
		tuple.trailerConnect = GameObject.Find (playerName);
		if (IsCanCreate(tuple.trailerConnect)) {
			GameObject truckObj = Instantiate (tuple.trailerConnect.GetComponent<InfoCar> ()._ClassCar == InfoCar.ClassCar.Truck ? truckPrefabBig : truckPrefabSmall, tuple.trailerConnect.transform.FindChild ("Body/StaticObject/TrailerConnect").position, tuple.trailerConnect.transform.rotation);
			tuple.truck = truckObj.GetComponent<Truck> ();
			connects.Add (tuple);
			tuple.truck.ConnectTrailerOther (tuple.trailerConnect);
			tuple.truck.SelectGryz (gryzID);
		}
	}
	/// <summary>
	/// Prunes pairs whose car object has been destroyed, destroying their trailers. It refuses a
	/// second trailer for a car already listed; i-- keeps the index on the element shifted into the
	/// removed slot.
	/// </summary>
	bool IsCanCreate(GameObject playerMP){
		for (int i = 0; i < connects.Count; i++) {
			if (connects[i].trailerConnect == null) {
				Destroy (connects [i].truck.gameObject);
				connects.RemoveAt (i);
				i--;
				continue;
			}
			if (connects [i].trailerConnect == playerMP) {				
				return false;
			}
		}
		return true;
	}

	void RemoveTruckMe(){		
		Destroy (myTruck.gameObject);
	}	
	void RemoveTruckOther(string playerName){
		for (int i = 0; i < connects.Count; i++) {
			// Only the first pair whose car has that name is removed.
			if (connects[i].trailerConnect != null && connects[i].GetName() == playerName) {
				Destroy (connects [i].truck.gameObject);
				connects.RemoveAt (i);
				break;
			}
		}
	}
	public void AddTruck(string gryzID){
			AddTruckMe (gryzID);

		if (MainScript.multiplayer) {
			
		}
	}
	public void RemoveTruck(){
			RemoveTruckMe ();
		if (MainScript.multiplayer) {
			
		}
	}
	public void ActionTruck(bool isActive, int playerID, string gryzID){
		if (isActive) {
			// Example: playerID 5 targets the object named Player#5.
			AddTruckOther ("Player#" + playerID, gryzID);
		} 
		else {
			RemoveTruckOther ("Player#" + playerID);
		}
	}
	IEnumerator Wait(){
		
		yield return new WaitForSeconds (0.1f);
		MainScript.car.GetComponent<Rigidbody> ().isKinematic = false;
	}
}
