/*
 * Adjusts the car's physics and effects as its wheels enter and leave ground surfaces. Each wheel
 * reports trigger contacts through GSTriggerEnter and GSTriggerExit. Entering a Surface-tagged
 * collider applies that surface's friction preset, tire value, drag and dust particle, and pushes
 * a viscosity change onto the Rope component; exiting undoes these. The contact count gates the
 * periodic drag recalculation in Update, which also lays skidmarks for wheels registered with
 * AddWheel. Both paths rely on the default drag values and wheel count that Start caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct Surface
{
	/// <summary>
	/// Angular drag is derived as 1000 times drag, so a drag of 0.5 gives 500.
	/// </summary>
	public Surface ( SurfaceType _type, float _viscosity, float _drag)
	{
		type = _type;
		viscosity = _viscosity;
		drag = _drag;
		angularDrag = 1000 * drag;
	}
	public SurfaceType type;
	public float viscosity, drag, angularDrag, tire, tireSide;
}


[Serializable]
public class WheelCollisionManager : MonoBehaviour {
	GameObject car;	
	float rbDragDefault;
	float rbAngularDragDefault;
	int wheelCount;
	public float maxAngularVelocity = 10;
	public bool isUseSkidmarks = true;
	private float stepForDrag;
	private float stepForAngularDrag;

	/// <summary>
	/// Counts Surface contacts, not distinct wheels: a wheel inside two surface colliders counts
	/// twice.
	/// </summary>
	int wheelsIsGroundedCount = 0;
	/// <summary>
	/// Used as a queue, where each exit hands the oldest entry's viscosity back to the rope.
	/// </summary>
	List<Surface> listSurface = new List<Surface>();
	public List<Wheel> wheels = new List<Wheel>();
	bool isUsePassablenessBonus;
	Skidmarks skidmarks;
	public LayerMask layerMaskForSkidMarks;
	/// <summary>
	/// Seconds since each wheel's last skidmark, indexed by Wheel.indexWheel.
	/// </summary>
	float[] skidmarkTime;
	float ropeLiftSpeedDefault = 1;
	float summForDrag;
	float timerCheckDepth;
	public float GetWheelsGrounded(){
		return wheelsIsGroundedCount / wheelCount;
	}
	/// <summary>
	/// After this, ShowSkidMarks does nothing because isUseSkidmarks is false.
	/// </summary>
	public void Clear(){
		isUseSkidmarks = false;
		foreach (var wheel in wheels) {
			wheel.isUseParticle = false;
			Destroy (wheel.particle);
		}
		Destroy (skidmarks.gameObject);
	}
	void Awake(){
		// Fetched in Awake so the reference exists before Start writes the wheel count into it.
		skidmarks = GameObject.Find ("Skidmarks").GetComponent<Skidmarks> ();
	}
	void Start(){				
		car = MainScript.car;
		rbDragDefault = car.GetComponent<Rigidbody> ().drag;
		rbAngularDragDefault = car.GetComponent<Rigidbody> ().angularDrag;
		ropeLiftSpeedDefault = GetComponent<Rope> ().liftSpeed;
		wheelCount = car.GetComponent<CarController> ().wheels.Count;
		// Skidmarks gets the count once it is known: 4 wheels fade 40 slots.
		skidmarks.wheelCount = wheelCount;
		skidmarkTime = new float[wheelCount];

		// With BonusID 3, surface drag values are scaled by 0.93 in SetSteps.
		isUsePassablenessBonus = PlayerPrefs.HasKey ("BonusID") && PlayerPrefs.GetInt ("BonusID") == 3;
	}
	void AddListSurface(Wheel w, Surface value ){		
		// The rope's lift speed is lowered by the viscosity on entry and raised by the dequeued
		// value on exit.
		GetComponent<Rope> ().ChangeForSurface (-value.viscosity);	
		listSurface.Add(value);
	}
	void RemoveListSurface( Wheel w ){		
		GetComponent<Rope> ().ChangeForSurface (listSurface[0].viscosity);
		listSurface.RemoveAt (0);
	}

	void SetSteps(Wheel wheel, SurfaceProperties sp){
		Surface surface = new Surface ();
		surface.type = sp.type;
		// Viscosity is scaled by the default lift speed and split across the wheels. Lift 1,
		// surface viscosity 0.8 and 4 wheels give 0.2, so four grounded wheels together subtract
		// 0.8.
		surface.viscosity = ropeLiftSpeedDefault * sp.viscosity / wheelCount;
		if (isUsePassablenessBonus) {
			surface.drag *= 0.930f;
			surface.angularDrag *= 0.930f;
		}
		AddListSurface (wheel, surface);				
		wheel.SetDragFromSurface (sp.drag);		
		wheel.ChangePlane(sp.transform);
	}
	float GetPercentForWheelType(WheelType wt, SurfaceType st){
		// The row is the surface type and the column the wheel type, both taken as enum ordinals.
		return GetComponent<PrefabManager> ().wheelFrictions [(int)st].arr[(int)wt];
	}
	void SelectFriction( WheelController _wc, WheelController.FrictionPresets presets ){
		_wc.SelectFrictionPreset (_wc.forwardFriction, presets);
		_wc.SelectFrictionPreset (_wc.sideFriction, presets);
	}
	public void GSTriggerEnter( Collider coll, Wheel _wheel ){
		if( coll.tag == "Surface" ){
			SurfaceProperties sp = coll.GetComponent<SurfaceProperties> ();
		
			SetSteps(_wheel, sp);
			// The preset ordinal is the surface ordinal plus one, so surface 0 selects preset 1.
			SelectFriction (_wheel.wc, (WheelController.FrictionPresets)(sp.type + 1));
			_wheel.surfaceType = sp.type;
			_wheel.dragFromSurface = sp.drag;
			// Surface drag is split across wheels: a drag of 2 on 4 wheels gives 0.5.
			_wheel.dragSurface = sp.drag / wheelCount;
			_wheel.SetTire (GetPercentForWheelType (_wheel.wheelType, sp.type));	

			// Until the wheel's delayed set-up adds it, its particle is unset and only the surface
			// values apply.
			if (_wheel.isUseParticle && wheels.Contains (_wheel)) {
				// The particle is only restyled and played when the prefab table has an entry for
				// this surface type.
				if (ChangeParticleForWheel (_wheel, GetComponent<PrefabManager> ().particlePrefabs [(int)sp.type])) {
					_wheel.particle.Play ();
				}
			}
			_wheel.isGround = true;
			wheelsIsGroundedCount++;
		}
	}
	public void GSTriggerExit( Collider coll, Wheel _wheel ){
		if( coll.tag == "Surface" ){
			_wheel.isGround = false;
			// Reverses the entry steps, returning the tire to its Default-surface value and
			// friction to Generic.
			if (_wheel.isUseParticle && wheels.Contains (_wheel)) {
				_wheel.particle.Stop ();
			}
			RemoveListSurface (_wheel);
			_wheel.ResetTire (GetPercentForWheelType (_wheel.wheelType, SurfaceType.Default));	
			SelectFriction (_wheel.wc, WheelController.FrictionPresets.Generic);
			wheelsIsGroundedCount--;
			ResetDrag ();
		}
	}
	bool ChangeParticleForWheel(Wheel wheel, ParticleSystem being)
	{
				if (being != null) {
						// The wheel first receives the prefab's constant velocity, emission rate
						// and start speed; .constant reads only the constant part of each curve.
						wheel.ChangeMax (new Vector3 (being.velocityOverLifetime.x.constant, being.velocityOverLifetime.y.constant, being.velocityOverLifetime.z.constant), 
								being.emission.rateOverTime.constant, being.main.startSpeed.constant);

						ChangeParticle (wheel.particle, being);

						return true;
				}
				return false;
	}

	/// <summary>
	/// Particle modules are handles, so assigning through main, emission and the rest changes the
	/// wheel's own system directly.
	/// </summary>
	bool ChangeParticle(ParticleSystem that, ParticleSystem being)
	{
		//Change MAIN
		var main = that.main;
		main.gravityModifier = being.main.gravityModifier;
		main.startLifetime = being.main.startLifetime;
		main.startRotation = being.main.startRotation;
		main.startSize = being.main.startSize;
		main.startSpeed = being.main.startSpeed;
		main.startColor = being.main.startColor;
		main.simulationSpace = being.main.simulationSpace;
		main.maxParticles = being.main.maxParticles;

		//Change EMISSION
		var emission = that.emission;
		emission.rateOverTime = being.emission.rateOverTime;
		emission.rateOverDistance = being.emission.rateOverDistance;

		//Change SHAPE
		var shape = that.shape;
		shape.angle = being.shape.angle;
		shape.radius = being.shape.radius;		

		//VELOCITY OVER LIFETIME
		var vel = that.velocityOverLifetime;
		vel.space = being.velocityOverLifetime.space;


		//COLOR OVER LIFETIME
		var col = that.colorOverLifetime;
		col.color = being.colorOverLifetime.color;

		//SIZE OVER LIFETIME
		var size = that.sizeOverLifetime;
		size.size = being.sizeOverLifetime.size;

		//ROTATION OVER LIFETIME
		var rotation = that.rotationOverLifetime;
		// When the prefab lacks rotation, it is turned off so a previous surface's rotation does
		// not carry over.
		if (being.rotationOverLifetime.enabled)
		{
			rotation.enabled = true;
			rotation.separateAxes = being.rotationOverLifetime.separateAxes;
			rotation.x = being.rotationOverLifetime.x;
			rotation.y = being.rotationOverLifetime.y;
			rotation.xMultiplier = being.rotationOverLifetime.xMultiplier;
			rotation.yMultiplier = being.rotationOverLifetime.yMultiplier;
			rotation.z = being.rotationOverLifetime.z;
			rotation.zMultiplier = being.rotationOverLifetime.zMultiplier;
		} else
		{
			rotation.enabled = false;
		}

		//RENDERER
		ParticleSystemRenderer thatRenderer = that.GetComponent<ParticleSystemRenderer>();
		thatRenderer.sharedMaterial = being.GetComponent<ParticleSystemRenderer>().sharedMaterial;

		return true; //we've successfully copied everything
	}
	void Update(){
		ShowSkidMarks ();
		CalcDrag ();
	}
	void ShowSkidMarks(){
		if (isUseSkidmarks) {			
			foreach (var wheel in wheels) {
				int I = wheel.indexWheel;
				// A skidmark is laid at most about every 0.035 s per wheel, and the elapsed time
				// is kept to project the point.
				if (skidmarkTime [I] < 0.035f) {
					skidmarkTime [I] += Time.deltaTime;
				}
				else {
					float _timeForSpeed = skidmarkTime [I] == 0 ? Time.deltaTime : skidmarkTime [I];
					skidmarkTime [I] = 0;
					if (wheel.wc.isGrounded) {
						RaycastHit hit = new RaycastHit ();
						// Casts from the wheel along its -forward for the tire radius plus 0.2.
						if (Physics.Raycast (wheel.transform.position,
							    -wheel.transform.forward, out hit, wheel.wc.tireRadius + 0.2f, layerMaskForSkidMarks)) {
							if (Mathf.Abs (wheel.wc.speed) > 0.1f) {
								// The hit point is pushed ahead by velocity times elapsed time: at
								// 10 m/s after 0.04 s, it moves 0.4 ahead. Passing the previous
								// index continues the strip, while -1 starts a new one.
								wheel.lastSkidmark = skidmarks.AddSkidMark (hit.point + car.GetComponent<Rigidbody> ().velocity * _timeForSpeed, hit.normal, 1, wheel.lastSkidmark);
							} 
							else {
								wheel.lastSkidmark = skidmarks.AddSkidMark (hit.point + car.GetComponent<Rigidbody> ().velocity * _timeForSpeed, hit.normal, 1, -1);			
							}
						}
					} 
					else {
						wheel.lastSkidmark = skidmarks.AddSkidMark (Vector3.zero, Vector3.zero, 1, -1);			
					}			
				}
			}

		}
	}
	public void AddWheel(Wheel w){		
		wheels.Add (w);
		// indexWheel indexes skidmarkTime, which Start sizes from CarController's wheel count, so
		// at most that many wheels can be added.
		w.indexWheel = wheels.Count - 1;
		w.maxAngularVelocity = maxAngularVelocity;
		// Motor torque is a thousandth of the car's maximum, so 2000 gives 2.
		w.motorTorque = MainScript.car.GetComponent<CarController>().maxMotorTorque * 0.001f;
		w.SetBottom (MainScript.car.transform.FindChild ("Body/StaticObject/Bottom"));
	}

	void CalcDrag(){
		if (wheelsIsGroundedCount > 0) {
			// About every 0.2 s while any contact exists, drag and angular drag are reset to their
			// defaults plus the same sum of each wheel's GetDrag for the current yAxis input.
			if (timerCheckDepth > 0.2f) {
				timerCheckDepth = 0;
				summForDrag = 0;
				foreach (var w in wheels) {
					summForDrag += w.GetDrag (car.GetComponent<CarController> ().yAxis);
				}
				car.GetComponent<Rigidbody> ().drag = rbDragDefault + summForDrag;
				car.GetComponent<Rigidbody> ().angularDrag = rbAngularDragDefault + summForDrag;
			} 
			else {
				timerCheckDepth += Time.deltaTime;
			}
		}
	}
	void ResetDrag(){		
		// Runs on every exit but restores the defaults only once the last contact ends; CalcDrag
		// stops updating at zero, so without this the last values would remain.
		if (wheelsIsGroundedCount <= 0) {

			car.GetComponent<Rigidbody> ().drag = rbDragDefault;
			car.GetComponent<Rigidbody> ().angularDrag = rbAngularDragDefault;
		} 
	}
}
