using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage controller on "Cars": the car on show and the coin balance.
/// </summary>
public class ls_garagemain : MonoBehaviour {
	public static GameObject CAR;	//машина на показе
	public lsCar[] cars;			//машины гаража по id, carobj - объект сцены
	public Text MoneyCount;

	//Показ машины гаража (other/garage) и баланса при входе
	void Start(){
		OpenDonateCar(PrefsJSON.GetInt("other", "garage"));
		UpdateCost();
	}

	//Показ баланса после покупки
	public void UpdateCost(){
		MoneyCount.text = "" + MoneyTransaction.GetMoney();
	}

	//Показ купленной машины вместо текущей
	public void OpenDonateCar(int _car_id){
		for (int i = 0; i < cars.Length; i++) {
			cars [i].carobj.SetActive (i == _car_id);
		}
		CAR = cars [_car_id].carobj;
	}
}
