/*
 * Handles menu button clicks using each button's value or value_str: picking an owned car or
 * starting its purchase, picking a bonus, and passing a server name to ConnectInMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickButton : MonoBehaviour {

	public int value;
	public string value_str;

	// Use this for initialization
	void Start () {
	}

	//Клик по кнопке машины
	public void SelectCar()
	{
		// Only bought cars are selected and saved as CarID; any other car goes to Donate.Buy with
		// "car" plus its id.
		if(PrefsJSON.GetBool("cars", ""+value, "buy") == true)
		{
			GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/ButtonSelectCar/CarIcon").GetComponent<Image>().sprite = GameObject.Find("MAIN").GetComponent<MainMenu>().CarsImages[value];
			PlayerPrefs.SetInt("CarID",value);
			GameObject.Find("MAIN").GetComponent<MainMenu>().ClosePage();
		}
		else 
		{
			GameObject.Find("MAIN").GetComponent<Donate>().Buy("car"+value);
		}
	}

	//Клик по кнопке бонуса
	public void SelectBonus()
	{
		
		Sprite bonus_image = GameObject.Find("Canvas/SelectBonus/window/Scroll View/Viewport/Content/"+value+"/icon_bonus").GetComponent<Image>().sprite;
		GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/ButtonSelectBonus/BonusIcon").GetComponent<Image>().sprite = bonus_image;
		// BonusID is later read by ChangeTuning, where 1 raises power and 3 raises wheel friction.
		PlayerPrefs.SetInt("BonusID", value);
		GameObject.Find("MAIN").GetComponent<MainMenu>().ClosePage();
	}

	//Подключение к серверу
	public void ConnectServer(){
		GameObject.Find ("MAIN").GetComponent<ConnectInMenu> ().NamePotentialServer (value_str);
	}

	void Update () {
	}
				
}
