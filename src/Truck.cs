/*
 * Models a trailer hitched by a CharacterJoint either to the local player's car or to another
 * player's car object. Both connect methods add the joint and set its connected anchor at the
 * car's TrailerConnect child. They limit twist to ±60 and swing to 27.9 and 40, reset the mass to
 * startMass and mark the trailer connected. FixedUpdate then keeps each wheel mesh at its
 * collider's position. SelectGryz keeps only the cargo child whose name matches.
 */
using UnityEngine;

public class Truck : MonoBehaviour {
	public Transform[] wheelVisuals;    
	public WheelCollider[] wheelColliders;
	public float startMass = 1000;
	private CharacterJoint joint;
	public Transform parentGryz;
	private bool isMultiplayer;
	private Rigidbody rb;
	private bool isConnect;
	private Vector3 position;
	private Quaternion rotation;


	/// <summary>
	/// Reads fall back to startMass before a connect method has fetched the Rigidbody; writes made
	/// before then are dropped.
	/// </summary>
	public float mass {
		get {
			if (rb != null) {
				return rb.mass;
			}
			return startMass;
		}

		set {
			if (rb != null) {
				rb.mass = value;
			}
		}
	}

	public void ConnectTrailerMe(){
		joint = gameObject.AddComponent<CharacterJoint> ();
		rb = gameObject.GetComponent<Rigidbody> ();
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		joint.anchor = Vector3.zero;
		joint.axis = Vector3.down;
		joint.autoConfigureConnectedAnchor = false;
		// The connected anchor is expressed in the car's local space, so the hitch point's world
		// position is converted with InverseTransformPoint.
		joint.connectedAnchor = MainScript.car.transform.InverseTransformPoint (MainScript.car.transform.FindChild ("Body/StaticObject/TrailerConnect").position);

		joint.swingAxis = Vector3.right;
		SoftJointLimit limit = new SoftJointLimit();

		limit.limit = -60.0f;
		joint.lowTwistLimit = limit;


		limit.limit = 60.0f;
		joint.highTwistLimit = limit;

		limit.limit = 27.9f;
		joint.swing1Limit = limit;

		limit.limit = 40.0f;
		joint.swing2Limit = limit;

		joint.connectedBody = MainScript.car.GetComponent<Rigidbody> ();

		rb.mass = startMass;
		isConnect = true;
		isMultiplayer = false;
	}

	public void ConnectTrailerOther(GameObject connectOther){
		joint = gameObject.AddComponent<CharacterJoint> ();
		rb = gameObject.GetComponent<Rigidbody> ();
		rb.interpolation = RigidbodyInterpolation.Interpolate;
		joint.anchor = Vector3.zero;
		joint.axis = Vector3.down;
		joint.autoConfigureConnectedAnchor = false;
		joint.connectedAnchor = connectOther.transform.InverseTransformPoint (connectOther.transform.FindChild ("Body/StaticObject/TrailerConnect").position);

		joint.swingAxis = Vector3.right;
		SoftJointLimit limit = new SoftJointLimit();

		limit.limit = -60.0f;
		joint.lowTwistLimit = limit;


		limit.limit = 60.0f;
		joint.highTwistLimit = limit;

		limit.limit = 27.9f;
		joint.swing1Limit = limit;

		limit.limit = 40.0f;
		joint.swing2Limit = limit;

		joint.connectedBody = connectOther.GetComponent<Rigidbody> ();

		rb.mass = startMass;
		isConnect = true;
		isMultiplayer = true;
	}

	void FixedUpdate () {
		if (isConnect) {
			if (isMultiplayer) {
				// wheelVisuals is paired with wheelColliders by index, so it needs at least as
				// many entries.
				for (int w = 0; w < wheelColliders.Length; w++) {

					wheelColliders [w].motorTorque = 0.00001f;
					wheelColliders [w].GetWorldPose (out position, out rotation);
					wheelVisuals [w].position = position;
					// Only position comes from the collider pose; spin is accumulated from
					// movement along the trailer's forward axis since the last step. Moving 0.01
					// forward in a 0.02 s step gives 0.01 × 5000 × 0.02 = 1 degree about local X.
					wheelVisuals [w].Rotate (new Vector3 (-Vector3.Dot (lastPosition - transform.position, transform.forward) * 5000f * Time.deltaTime, 0f, 0f));
				}
				lastPosition = transform.position;
			}
			else {
				for (int w = 0; w < wheelColliders.Length; w++) {
					// For the local trailer, torque is set only while the car's yAxis input is
					// non-zero, and the meshes copy the full collider pose.
					if (MainScript.car.GetComponent<CarController> ().yAxis != 0) {
						wheelColliders [w].motorTorque = 0.00001f;
					}
					wheelColliders [w].GetWorldPose (out position, out rotation);
					wheelVisuals [w].position = position;
					wheelVisuals [w].rotation = rotation;
				}
			}
		} 
	}
	private Vector3 lastPosition;
	/// <summary>
	/// Every child whose name differs is destroyed and the matching one activated; if no name
	/// matches, all children go. Destroy takes effect at frame end, so child indices stay stable
	/// during the loop.
	/// </summary>
	public void SelectGryz(string gryzID){		
		for (int i = 0; i < parentGryz.childCount; i++) {
			if (parentGryz.GetChild (i).name != gryzID) {
				Destroy (parentGryz.GetChild (i).gameObject);
			}
			else {
				parentGryz.GetChild (i).gameObject.SetActive (true);
			}
		}
	}
}
