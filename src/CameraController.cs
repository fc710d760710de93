/*
 * Drives the scene camera in one of four modes kept in curr_cam_id: 1 is a smoothed chase behind
 * the car's centre of mass, 2 and 3 copy the pose of two named pivot objects, and 4 hands control
 * to a TBOrbit component. Init must run first, since it caches the car, its Rigidbody and the
 * pivots and then calls NextCam to enter mode 1. NextCam switches modes and shows the number on
 * screen, and Update moves the camera each frame for the current mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
		GameObject[] PosCam;
		/// <summary>
		/// Static, so the current mode is shared by every instance and any other code that reads
		/// it.
		/// </summary>
		public static int curr_cam_id=0;
		GameObject target;
		Transform target_transform;
		Rigidbody target_rb;
		public float distance = 10.0f;
		public float height = 5.0f;
		public float viewHeightRatio = 0.5f;
		[Space(5)]
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;
		private float m_smoothTargetAngle;
		[Space(5)]
		public bool followVelocity = true;
		public float velocityDamping = 5.0f;
		private Vector3 m_smoothLastPos = Vector3.zero;
		private Vector3 m_smoothVelocity = Vector3.zero;

	//============
	//====INIT====
	//============
	public void Init(){
		curr_cam_id = 0;
		target = MainScript.car;
		target_transform = MainScript.car.transform;
		target_rb = MainScript.car.GetComponent<Rigidbody>();

		//Cam 2,3
		PosCam = new GameObject[2];
		PosCam[0] = GameObject.Find("AttachToFrontPivot");
		PosCam[1] = GameObject.Find("DriverFrontPivot");
		// Init has just set the mode to 0, so the increment in NextCam selects the chase mode 1.
		NextCam();
	}
	
	//============
	//Смена камеры
	//============
	public void NextCam(int id = -1){

		//Отключение орбитального вращения(если он был до этого)
		gameObject.GetComponent<TBOrbit>().enabled = false;

		//Выбор следующей камеры
		if (id == -1){
			curr_cam_id++;
		} else {
			curr_cam_id = id;
		}
		// Only values above 4 wrap back to 1; an explicit id of 4 or below is used as given.
		if (curr_cam_id > 4){
			curr_cam_id = 1;
		}
		
		//Выбор цели для камеры
		switch (curr_cam_id) {
			// Resetting the last sampled position to the current centre of mass keeps the first
			// chase frame from seeing a jump and a huge velocity.
			case 1: target = MainScript.car; m_smoothLastPos = target_transform.position + target_transform.TransformDirection(target_rb.centerOfMass); break;
			case 2: target = PosCam[0]; break;
			case 3: target = PosCam[1]; break;
			case 4: gameObject.GetComponent<TBOrbit>().enabled = true; break;	//включение орбитального вращения камеры
		}
		
		//Отображение на дисплее номера камеры
		GameObject.Find("CameraNumText").GetComponent<Text>().text = ""+curr_cam_id;
	}
	//============
	//Тик Контроля
	//============
	void Update() {
		if(curr_cam_id==1){
			Transform thisTransform = gameObject.transform;
			
			//Сглаживание скорости цели:
			Vector3 v3 = target_transform.TransformDirection(target_rb.centerOfMass);
			// Velocity is the change in the centre of mass's world position since the last frame
			// divided by frame time, and only its horizontal part is kept.
			Vector3 v = (target_transform.position + v3 - m_smoothLastPos) / Time.deltaTime;
			m_smoothLastPos = target_transform.position + v3;
			v.y = 0;
			// Below 1 unit per second the heading is left unchanged, so a stopped car doesn't
			// swing the camera around.
			if (v.magnitude > 1) {
				m_smoothVelocity = Vector3.Lerp(m_smoothVelocity, v, velocityDamping * Time.deltaTime);
				m_smoothTargetAngle = Mathf.Atan2(m_smoothVelocity.x, m_smoothVelocity.z) * Mathf.Rad2Deg;
			}
			
			if (!followVelocity){
				m_smoothTargetAngle = target_transform.eulerAngles.y;
			}
			
			//==============================================
			//Определение угла поворота и высоты камеры
			//==============================================
			float desiredHeight = target_transform.position.y + v3.y + height;
			var currentRotationAngle = thisTransform.eulerAngles.y;
			var currentHeight = thisTransform.position.y;
			
			// Each frame closes a damping × deltaTime fraction of the gap; e.g. rotationDamping 3
			// at 0.02 s covers 6% of the remaining angle.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, m_smoothTargetAngle, rotationDamping * Time.deltaTime); 
			currentHeight = Mathf.Lerp(currentHeight, desiredHeight, heightDamping * Time.deltaTime);
			
			var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0); 
			//=====
			
			//===========================
			//Проецирование отрезка позиции камеры
			//===========================
			thisTransform.position = target_transform.position + v3;
			// The camera is put distance units behind the centre of mass along the smoothed
			// heading, and its height is then replaced below.
			thisTransform.position -= currentRotation * Vector3.forward * distance;
			//===========================
					
			//==========================
			//Удерживание высоты камеры
			//==========================
			Vector3 v2 = thisTransform.position; 
			v2.y = currentHeight; 
			// The camera then looks at a point height × viewHeightRatio above the centre of mass,
			// 2.5 units with the defaults 5 and 0.5.
			thisTransform.position = v2; 
			//==========================
			
			//============================
			//Направление взгляда на объект
			//============================
			thisTransform.LookAt(target_transform.position + v3 + Vector3.up * height * viewHeightRatio);
			//============================
		}
		else if(curr_cam_id!=4){
			Transform thisTransform = gameObject.transform;
			// Modes 2 and 3 copy the pivot's position and rotation exactly; mode 4 is skipped so
			// that TBOrbit moves the camera.
			thisTransform.position = target.transform.position;
			thisTransform.rotation = target.transform.rotation;
		}
	}
}
