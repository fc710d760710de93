/*
 * Applies upgrade levels to the car it is attached to by changing CarController values, the body
 * position, visible tuning parts, wheels, plates and nickname color. Most stat changes are added
 * to the current values, so repeating a call stacks its effect. Init must run before ChangeWheel,
 * because it fetches the PrefabManager from MAIN that supplies the wheel prefabs, textures and
 * friction tables. Two saved choices raise results: BonusID 1 boosts power and 3 boosts wheel
 * friction, and the clan skill3 flag adds a further 10% to friction.
 */
using UnityEngine;
using UnityEngine.UI;

//====================================================
//Класс изменения параметров физики(тюнинг/улучшение)
//====================================================

public class ChangeTuning : MonoBehaviour {
	private int car_id;
	private int height_level;					//уровень подъема
	private PrefabManager PM;					//менеджер префабов/текстур/звуков
	private Transform save_scale;				//последнее созданное колесо
	private float height_up_step = 0.02f;		//множитель для шага роста
	private float height_down_step = 0.05f;		//множитель для шага понижения
	public float friction = 1f;					//значение трения для колес

	public void Init (bool _mp = false) {
		if(!_mp){
		}
		PM = GameObject.Find ("MAIN").GetComponent<PrefabManager> ();
	}

	//Изменение клиренса авто
	public void ChangeLift(int value){
		// A positive level raises the body by level × height_up_step, a negative one lowers it by level × height_down_step.
		height_level = value;
		float step = (height_level > 0) ? height_up_step : height_down_step;
		// The offset is added to Body's current local position, so each call moves it again rather
		// than setting an absolute height.
		gameObject.transform.Find ("Body").localPosition += new Vector3 (0, height_level * step, 0);
	}

	//Изменение жестокости подвески машины
	public void ChangeSuspension(int value){
		// Each step changes damperValue by 50; e.g. value -3 lowers it by 150 and value 2 raises
		// it by 100.
		if (value < 0) {
			value *= -1;
			for (int i = 0; i < value; i++) {
				gameObject.GetComponent<CarController> ().damperValue -= 50f;
			}
		} 
		else {
			for (int i = 0; i < value; i++) {
				gameObject.GetComponent<CarController> ().damperValue += 50f;
			}
		}
	}

	//Изменение динамики машины(тюнинг коробки передач)
	public void ChangeTransmission(int value){
		float res = value * 4;
		// Adds value × 4 percent of the current maxSpeed; e.g. value 2 on 200 adds 8% for 216, and
		// a later call compounds on that.
		gameObject.GetComponent<CarController> ().maxSpeed += (gameObject.GetComponent<CarController> ().maxSpeed / 100) * res;
	}

	//Изменение ускорения машины с 0 до 100
	public void ChangePower(float value){
		// value × 4 is a percentage of the current maxMotorTorque.
		float res = value * 4f;
		if (PlayerPrefs.GetInt ("BonusID") == 1) {
			// Bonus 1 adds 5 points to the percentage; e.g. value 5 gives 20, plus 5, for 25
			// percent.
			res += 5f;
		}
		gameObject.GetComponent<CarController> ().maxMotorTorque += (gameObject.GetComponent<CarController> ().maxMotorTorque / 100) * res;
	}

	//Изменение тормозного пути авто
	public void ChangeBrake(int value){
		// Each level adds a flat 200 to maxBrakeTorque, and negative levels subtract.
		gameObject.GetComponent<CarController> ().maxBrakeTorque += value * 200;
	}

	//Изменение COM автомобиля
	public void ChangeCOM(int value){
		switch (value) {
			case 1: break;
			case 2: break;
			case 3: break;
		}
	}

	//Тюнинг тела(обвесы)
	public void ChangeTuningBody(int value, bool mp = false){
		// Activates every tuning part numbered 0 up to and including value, so value 2 shows
		// three; missing names are skipped and parts already shown stay active.
		for (int id = 0; id <= value; id++) {
			if (gameObject.transform.Find ("Body/Tunings/tuning" + id)) {
				gameObject.transform.Find ("Body/Tunings/tuning" + id).gameObject.SetActive (true);

				// Outside multiplayer each part shown also gets ChangeAllowGryz.
				if (!mp) {
					gameObject.transform.Find ("Body/Tunings/tuning" + id).gameObject.GetComponent<TuningLogic> ().ChangeAllowGryz ();
				}
			}
		}
	}

	//Смена колес
	public void ChangeWheel(int value,int ls_liftcar, int _state = 0){
		float suspscale = 0;
		Transform body_wheels = gameObject.transform.FindChild("WheelVisuals");
		Transform controllers = gameObject.transform.FindChild("WheelControllers");
		for (int i = 0; i < body_wheels.childCount; i++) {
			// Each visual wheel's first child is the mount; any wheel mesh already under it is
			// destroyed before the new one is added.
			Transform wheel_tranform = body_wheels.GetChild(i).GetChild(0);
			if(wheel_tranform.childCount!=0){
				Destroy(wheel_tranform.GetChild(0).gameObject);
			}
			GameObject new_wheel;
			// Trucks with value 0 pick a front or rear truck wheel by the second character of the
			// visual's name, F meaning front; all other cases use wheelPrefabs[value].
			if(value == 0 && gameObject.GetComponent<InfoCar>()._ClassCar == InfoCar.ClassCar.Truck){
				if(body_wheels.GetChild(i).name.Substring(1,1) == "F"){
					new_wheel = Instantiate(GameObject.Find("MAIN").GetComponent<MainScript>().Truck_Wh_forw);
					save_scale = new_wheel.transform;
					// SetParent keeps world scale by default, so the prefab's local scale is
					// restored right after.
					new_wheel.transform.SetParent(wheel_tranform);
					new_wheel.transform.localScale = GameObject.Find("MAIN").GetComponent<MainScript>().Truck_Wh_forw.transform.localScale;
				}
				else{
					new_wheel = Instantiate(GameObject.Find("MAIN").GetComponent<MainScript>().Truck_Wh_rear);
					save_scale = new_wheel.transform;
					new_wheel.transform.SetParent(wheel_tranform);
					new_wheel.transform.localScale = GameObject.Find("MAIN").GetComponent<MainScript>().Truck_Wh_rear.transform.localScale;
				}
			}
			else{
				new_wheel = Instantiate(PM.wheelPrefabs[value].prefab);
				save_scale = new_wheel.transform;
				new_wheel.transform.SetParent(wheel_tranform);
				new_wheel.transform.localScale = PM.wheelPrefabs[value].prefab.transform.localScale;
			}

			new_wheel.transform.localRotation = Quaternion.Euler(Vector3.zero);
			// Wheels on mounts whose parent name starts with L are mirrored by negating their X
			// scale.
			if(wheel_tranform.parent.name.Substring(0,1) == "L"){
				new_wheel.transform.localScale = new Vector3(new_wheel.transform.localScale.x * -1,new_wheel.transform.localScale.y,new_wheel.transform.localScale.z);
			}
			new_wheel.transform.localPosition = Vector3.zero;

			if(_state == 0){
				Transform curr_controller = controllers.GetChild(i);

				//Устанавливка для каждого отдельного текущего колеса значения радиуса:
				curr_controller.GetComponent<WheelController>().tireRadius = new_wheel.transform.parent.localScale.y * 0.4f * new_wheel.transform.localScale.y;
				curr_controller.GetComponent<WheelController>().width = new_wheel.transform.parent.lossyScale.z * 0.4f * new_wheel.transform.lossyScale.z;
				//Смена следов шин на главном скрипте:
				GameObject.Find ("Skidmarks").GetComponent<Skidmarks> ().markWidth = curr_controller.GetComponent<WheelController>().width;
				//Skidmarks
				GameObject.Find ("Skidmarks").GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = PM.wheelPrefabs [value].texture;
			}

			//Компенсация подъема(подвеска по умолчанию в минусовом диапозоне или выше ее необходимо подкорректировать):
			suspscale = (ls_liftcar * 0.015f) * new_wheel.transform.localScale.y * 1.8f * new_wheel.transform.localScale.y;

		}

		Vector3 curr_pos = gameObject.transform.Find ("Body").gameObject.transform.localPosition;
		Vector3 new_pos = new Vector3 (0, suspscale, 0) + curr_pos;	//компенсация подъема
		gameObject.transform.Find ("Body").gameObject.transform.localPosition = new_pos;

		//Сопротивление сцепления с дорогой:
		if(_state == 0){
			// Base friction comes from the first friction table, indexed by the new wheel's type.
			friction = PM.wheelFrictions [0].arr [(int)PM.wheelPrefabs [value].type];
			if(PlayerPrefs.HasKey("BonusID")){
				if(PlayerPrefs.GetInt("BonusID") == 3){
					friction = friction*1.07f;
				}
			}
			
			//clan
			if(PrefsJSON.GetInt("clan","skill3") == 1){	//+10% к трению колес
				// Applied after the bonus, so a base of 1.0 becomes 1.07 and then 1.177.
				friction += friction/10.0f;
			}
			
			// These settings go to MainScript.car rather than to this object; ParticleVisuals must
			// have at least as many children as WheelControllers, matched by index. Side friction
			// is forward friction divided by 1.05.
			for (int i = 0; i < MainScript.car.transform.Find ("WheelControllers").transform.childCount; i++) {
				MainScript.car.transform.Find ("ParticleVisuals").transform.GetChild(i).GetComponent<Wheel> ().wheelType = PM.wheelPrefabs [value].type;
				MainScript.car.transform.Find ("ParticleVisuals").transform.GetChild(i).GetComponent<Wheel> ().AddTriggerForButtonEditor ();
				MainScript.car.transform.Find ("WheelControllers").transform.GetChild (i).GetComponent<WheelController> ().forwardFriction.forceCoefficient = friction;
				MainScript.car.transform.Find ("WheelControllers").transform.GetChild (i).GetComponent<WheelController> ().sideFriction.forceCoefficient = friction / 1.05f;
			}
		}
	}

	//Смена колес на прицепе
	public void ChangeWheelTrailer(int value, GameObject go_trailer){
		Vector3 new_scale = new Vector3 (0,0,0);
		for (int i = 0; i < go_trailer.transform.Find ("MeshWheels").transform.childCount; i++) {
			// Each trailer mesh wheel gets a copy of WheelsPrefabs[value] placed under its mirror
			// child.
			GameObject new_wheel_trailer = Instantiate(GameObject.Find("MAIN").GetComponent<MainScript>().WheelsPrefabs[value],new Vector3(0,0,0),Quaternion.identity) as GameObject;
			new_scale = new_wheel_trailer.transform.localScale;
			new_wheel_trailer.transform.parent = go_trailer.transform.Find ("MeshWheels").transform.GetChild (i).Find ("mirror");
			new_wheel_trailer.transform.localPosition = new Vector3 (0,0,0);
			// Assigning parent keeps world scale, so the prefab scale saved before reparenting is
			// put back.
			new_wheel_trailer.transform.localScale = new_scale;
			new_wheel_trailer.transform.localRotation = new Quaternion (0, 0, 0, 0);
		}

		for (int i = 0; i < go_trailer.transform.Find ("WheelColliders").transform.childCount; i++) {
			// Radii are multiplied by the last wheel's X scale, so repeated calls compound; with
			// no mesh wheels the scale stays zero and every radius becomes 0.
			go_trailer.transform.Find("WheelColliders").transform.GetChild(i).GetComponent<WheelCollider>().radius *= new_scale.x;
		}
	}

	//Смена Госномера
	public void ChangeGosNomer(string _nomer){
		// Plates of 7 or more characters are split after the sixth; shorter ones hide both plates.
		if (_nomer.Length >= 7) {
			// E.g. AB1234567 gives AB1234 and 567, and both plates show the same two parts.
			string part1 = _nomer.Substring(0,6);
			string part2 = _nomer.Substring(6,(_nomer.Length-6));


			gameObject.transform.Find("Body").Find("GosNomer1").gameObject.SetActive(true);
			gameObject.transform.Find("Body").Find("GosNomer1").Find("Text").Find("part1").GetComponent<Text>().text = part1;
			gameObject.transform.Find("Body").Find("GosNomer1").Find("Text").Find("part2").GetComponent<Text>().text = part2;

			gameObject.transform.Find("Body").Find("GosNomer2").gameObject.SetActive(true);
			gameObject.transform.Find("Body").Find("GosNomer2").Find("Text").Find("part1").GetComponent<Text>().text = part1;
			gameObject.transform.Find("Body").Find("GosNomer2").Find("Text").Find("part2").GetComponent<Text>().text = part2;
		} else {
			gameObject.transform.Find("Body").Find("GosNomer1").gameObject.SetActive(false);
			gameObject.transform.Find("Body").Find("GosNomer2").gameObject.SetActive(false);
		}
	}

	//Смена цвета текста в нике
	public void ChangeColorNick(int _color_id){
		// _color_id indexes MainScript.ColorNick and must be within its range.
		gameObject.GetComponent<VehicleMain>().NickName.color = GameObject.Find ("MAIN").GetComponent<MainScript>().ColorNick[_color_id];
	}

	void Update () {
	}
}
