/*
 * Drives a wheel's surface particles and its tire friction. Start waits five seconds, then Start2
 * finds the matching WheelController by this object's name, caches the particle modules and
 * registers the wheel with the WheelCollisionManager on MAIN, which also receives the trigger
 * enter and exit events. ChangeMax sets the step divisors and the isGround flag that OnTriggerStay
 * needs; OnTriggerStay then scales particle speed, velocity and emission by a smoothed rim speed.
 * GetDrag expects ChangePlane and SetBottom to have run, since it uses the depth of a bottom
 * marker relative to the surface plane to set friction and return a drag value.
 */
using UnityEngine;
using System.Collections;

public class Wheel : MonoBehaviour {
	public WheelType wheelType;//Тип колеса (передние или задние)
	public SurfaceType surfaceType;//Тип поверхности(земля, вода, грязь, песок, дорога1, дорога2)
	[HideInInspector]
	public ParticleSystem particle;
	[HideInInspector]
	public WheelController wc;
	/// <summary>
	/// The module structs are handles into the particle system, so assigning their fields in
	/// OnTriggerStay changes the live particles.
	/// </summary>
	ParticleSystem.VelocityOverLifetimeModule velocityParticle;
	ParticleSystem.EmissionModule emission;
	ParticleSystem.MainModule main;
	public bool isGround;
	Vector3 stepVelocityOverLifetime;//Шаг velocityOverLifetime
	float stepEmission;//Шаг emission
	float stepSpeed;//Шаг startSpeed
	public int indexWheel;//Индекс колеса 1 - 4
	public float dragFromSurface;//Сопротивление источника частиц в зависимости угловой скорости колёса и трения WeelCollider
	[HideInInspector]
	public float maxAngularVelocity=10;//Макс
	float tempAngularVelocity;//Темп угловой скорости (0 -> maxAngularVelocity)
	public float motorTorque = 1;

	//для таскания
	Vector4 plane;
	GameObject bottomObject;
	float heightBottom;
	public bool isUseParticle = true;
	public float dragSurface;

	/// <summary>
	/// Reused curve: only constantMax is rewritten before each assignment to a module.
	/// </summary>
	ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve();

	float dragFromSurfaceForParticle = 1;//Сопротивление источника частиц в зависимости угловой скорости колёса и трения WeelCollider

	[HideInInspector]
	public int lastSkidmark = -1;
	/// <summary>
	/// Length of the surface normal, so GetDepth returns a distance; it stays 1 until ChangePlane
	/// runs.
	/// </summary>
	float divider = 1;

	/// <summary>
	/// Setup is delayed so the wheel controllers exist first; until Start2 adds the wheel to the
	/// manager, the particle modules are unset and the manager leaves its particle alone.
	/// </summary>
	void Start () {
		StartCoroutine(Start2());
	}

	/// <summary>
	/// Scales the current forward friction, e.g. 0.5 turns 1.2 into 0.6.
	/// </summary>
	public void ForceCoefficient(float percent) {
		forwardCoefficient *= percent;
	}

	/// <summary>
	/// Reads and writes the WheelController's friction directly, so wc must already be set by
	/// Start2 or AddTriggerForButtonEditor.
	/// </summary>
	public float forwardCoefficient{
		get{ return wc.forwardFriction.forceCoefficient;}
		set{wc.forwardFriction.forceCoefficient = value;}
	}

	public float sideCoefficient {
		get{ return wc.sideFriction.forceCoefficient;}
		set{ wc.sideFriction.forceCoefficient = value;}
	}

IEnumerator Start2 () {
		yield return new WaitForSeconds(5);
		// Expects the grandparent to hold a WheelControllers child containing a child with this
		// object's name.
		wc = transform.parent.parent.Find ("WheelControllers").FindChild (""+gameObject.name).GetComponent<WheelController> ();
		particle = this.GetComponent<ParticleSystem> ();
		main = particle.main;
		velocityParticle = particle.velocityOverLifetime;
		emission = particle.emission;
		GameObject.Find ("MAIN").GetComponent<WheelCollisionManager>().AddWheel (this);
	}

	float defaultFrictionForSurface = 1;//Трения колеса для поверхности по умолчанию

	void OnTriggerEnter(Collider coll) {//Скольжение
		// Restarts the smoothed value at 8 on each entry, so the ramp in OnTriggerStay starts from
		// there rather than from its last value.
		tempAngularVelocity = 8;	
		GameObject.Find ("MAIN").GetComponent<WheelCollisionManager>().GSTriggerEnter (coll, this);
	}

	void OnTriggerExit(Collider coll) {//Скольжение
		GameObject.Find ("MAIN").GetComponent<WheelCollisionManager>().GSTriggerExit (coll, this);
	}

	//Изменит параметры источника в зависимости угловой скорости колеса
	public void ChangeMax(Vector3 _velocityParticle,float _emission,float _startSpeed) {
		// Each step is a divisor, so full angular velocity divided by it gives the passed target:
		// with max 10 and _emission 50, stepEmission is 0.2 and 10 / 0.2 gives 50.
		stepVelocityOverLifetime = new Vector3(maxAngularVelocity/_velocityParticle.x,maxAngularVelocity/_velocityParticle.y,maxAngularVelocity/_velocityParticle.z);
		stepEmission = maxAngularVelocity/_emission;

		// Unlike the others this is a multiplier: startSpeed reaches _startSpeed at full angular
		// velocity.
		stepSpeed = _startSpeed/maxAngularVelocity;
		isGround = true;



	}

	//Сопротивление (0 -> 3) : 0 песок, 1.2 - бетон, 2.2 асфальт
	public void SetDragFromSurface (float _dragFromSurface) {
		// Maps drag bands to a particle multiplier, e.g. 2.2 falls in [2,3) and gives 2.923;
		// anything below 1, negatives included, gives 1.
		if (_dragFromSurface < 1) {
			dragFromSurfaceForParticle = 1;
		} else if (_dragFromSurface < 2) {
			dragFromSurfaceForParticle = 1.421f;
		} else if (_dragFromSurface < 3) {
			dragFromSurfaceForParticle = 2.923f;
		} else if (_dragFromSurface < 4) {
			dragFromSurfaceForParticle = 3.156f;
		} else if (_dragFromSurface < 5) {
			dragFromSurfaceForParticle = 3.328f;
		} else {
			dragFromSurfaceForParticle = 3.462f;
		}
	}

	void OnTriggerStay(Collider coll) {
		// Runs only once ChangeMax has set isGround and the controller touches the ground.
		if (isGround && wc.isGrounded && isUseParticle) {
			// Keeps the emitter tilted 270 degrees on X and turned with the controller's yaw plus
			// steering.
			transform.eulerAngles = new Vector3 (270, wc.transform.eulerAngles.y + wc.steerAngle, 0);
			// Rim speed clamped before the surface multiplier, so _val can exceed the max:
			// angularVelocity 20 and radius 0.4 give 8, times 1.421 gives 11.37, which the clamp
			// below cuts back to 10 once the 5-per-second ramp gets there.
			float _val = Mathf.Clamp (wc.angularVelocity * wc.radius, -maxAngularVelocity, maxAngularVelocity);
			_val *= dragFromSurfaceForParticle;
			tempAngularVelocity = Mathf.MoveTowards (tempAngularVelocity, _val, 5 * Time.deltaTime);

			if (tempAngularVelocity > maxAngularVelocity)
				tempAngularVelocity = maxAngularVelocity;
			if (tempAngularVelocity < -maxAngularVelocity)
				tempAngularVelocity = -maxAngularVelocity;

			// Absolute values keep the size positive when the wheel spins backwards.
			main.startSpeed = Mathf.Abs (tempAngularVelocity * stepSpeed);

			rate.constantMax = Mathf.Abs (tempAngularVelocity) / stepVelocityOverLifetime.z;
			velocityParticle.z = rate;

			if (surfaceType == SurfaceType.Water) {
				// On water the Y velocity keeps its sign and is scaled by one minus the car's
				// speed; on other surfaces rate still holds the Z value, so Y gets the same curve.
				rate.constantMax = tempAngularVelocity * (1 - MainScript.car.GetComponent<CarController> ().speed) / stepVelocityOverLifetime.y;
			}
			velocityParticle.y = rate;

			rate.constantMax = Mathf.Abs (tempAngularVelocity) / stepEmission;
			emission.rateOverTime = rate;
		}
	}

	/// <summary>
	/// Editor helper that creates or reuses a trigger BoxCollider and aligns this object with the
	/// wheel's visual.
	/// </summary>
	public void AddTriggerForButtonEditor () {
		wc = transform.parent.parent.Find ("WheelControllers").FindChild (""+gameObject.name).GetComponent<WheelController> ();
		BoxCollider box;
		if (!this.GetComponent<BoxCollider> ()) {
			box = gameObject.AddComponent<BoxCollider> ();
		} else {
			box = GetComponent<BoxCollider> ();
		}
		box.isTrigger = true;
		// Width by an eighth of the tire radius by the tire diameter.
		box.size = new Vector3 (wc.width, wc.tireRadius / 8, wc.tireRadius * 2);
		box.center = new Vector3 (0, 0, -0.015f);
		transform.localEulerAngles = new Vector3 (270, 0, 0);
		transform.position = wc.Visual.transform.position;
	}

	public void ChangePlane (Transform surfaceTransform) {
		Vector3 pos = surfaceTransform.position;
		Vector3 norm = surfaceTransform.up;
		// W is minus the dot product of normal and position, so a point on the surface gives
		// dot(normal, point) + w = 0.
		plane = new Vector4 (norm.x, norm.y, norm.z, norm.x * -pos.x + norm.y * -pos.y + norm.z * -pos.z);

		// transform.up is a unit vector, so this is normally 1.
		divider = norm.magnitude;
	}

	public float GetDrag (float inputGaz) {
		if (isGround) {

			float depth = GetDepth ();
			// Example: dragSurface 2, depth 0.3, heightBottom 0.6 gives 2 * (1 - 0.5) = 1; a depth
			// equal to heightBottom gives 0.
			float val = dragSurface * (1 - depth / heightBottom);

			switch (surfaceType) {
			case SurfaceType.Dirt:
				if (inputGaz != 0) {
					// With throttle on dirt, forward friction drops as val grows and is held in
					// [0.01, 1.9]; side friction is that divided by 1.05.
					forwardCoefficient = Mathf.Clamp(defaultFrictionForSurface*(dragSurface-val*dragFromSurface/6)*motorTorque,0.01f,1.9f);
					sideCoefficient = forwardCoefficient / 1.05f;
				} else {
					// With no throttle, dirt uses a fixed 0.95 on both axes.
					forwardCoefficient = 0.95f;
					sideCoefficient = 0.95f;
				}
				break;
			case SurfaceType.Water:
				forwardCoefficient = defaultFrictionForSurface;
				// Water gives sideways grip 10% above forward.
				sideCoefficient = forwardCoefficient * 1.1f;
				break;
			default:
				forwardCoefficient = defaultFrictionForSurface;
				sideCoefficient = forwardCoefficient / 1.05f;
				break;
			}
			// Negative drag, from depth beyond heightBottom, is returned as 0.
			return (val>0?val:0);
		}
		return 0;
	}

	float GetDepth () {
		if (isGround) {
			// Signed distance of the bottom marker from the surface plane along its up axis.
			return (plane.x*bottomObject.transform.position.x+plane.y*bottomObject.transform.position.y+plane.z*bottomObject.transform.position.z + plane.w)/divider;
		}
		return 0;
	}

	public void SetBottom (Transform bottomTarget) {
		Vector3 posBottom = bottomTarget.position;
		Vector3 upBottom = bottomTarget.up;

		Vector3 posPoint = transform.position;
		Vector4 planeBottom = new Vector4 (upBottom.x, upBottom.y, upBottom.z, upBottom.x * -posBottom.x + upBottom.y * -posBottom.y + upBottom.z * -posBottom.z);
		// Parameter t with which position + normal * t lies on the bottom plane, i.e. the
		// projection of this wheel onto it.
		float distPointToMainPlane = -(planeBottom.x * posPoint.x + planeBottom.y * posPoint.y + planeBottom.z * posPoint.z + planeBottom.w) / (planeBottom.x * planeBottom.x + planeBottom.y * planeBottom.y + planeBottom.z * planeBottom.z);

		bottomObject = new GameObject ("Bottom"+indexWheel);
		// Parenting makes the marker follow the bottom object.
		bottomObject.transform.parent = bottomTarget;
		bottomObject.transform.position = new Vector3 (planeBottom.x*distPointToMainPlane + posPoint.x, planeBottom.y*distPointToMainPlane + posPoint.y, planeBottom.z*distPointToMainPlane + posPoint.z);
	
		// Distance from the marker to the controller, plus the wheel radius.
		heightBottom = Vector3.Distance (bottomObject.transform.position, wc.transform.position) + wc.radius;
		stepForFriction = 1 / (heightBottom + 0.15f);
	}
	float stepForFriction = 1;

	public void SetTire (float frictionWheelForSurface) {
		// Must run while forward friction holds the tire's base value: 1.2 and a surface value of
		// 1.5 give a default of 0.8.
		defaultFrictionForSurface = forwardCoefficient/frictionWheelForSurface;
	}

	public void ResetTire (float tireForDefaultSurface) {
		forwardCoefficient = tireForDefaultSurface;
		// Uses the same 1.05 ratio as the default surface case in GetDrag.
		sideCoefficient = tireForDefaultSurface / 1.05f;
	}
}
