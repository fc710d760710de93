// Stand-in for the WheelController wheel-physics asset: plain values only, no physics is computed.
using System;
using UnityEngine;

public class WheelController : MonoBehaviour {
	public enum FrictionPresets { Custom, Generic }  // surface type N selects preset N + 1, so the default surface is Generic

	[Serializable]
	public class Friction {
		public float forceCoefficient = 1f;
		public FrictionPresets preset = FrictionPresets.Generic;
	}

	public Friction forwardFriction = new Friction();
	public Friction sideFriction = new Friction();

	public GameObject Visual;
	public float tireRadius = 0.4f;
	public float width = 0.25f;
	public float radius { get { return tireRadius; } set { tireRadius = value; } }

	public float motorTorque;
	public float brakeTorque;
	public float steerAngle;
	public float springForce;
	public float damperUnitBumpForce;
	public float damperUnitReboundForce;

	// What the physics would report; nothing updates them here.
	public bool isGrounded;
	public float speed;
	public float angularVelocity;

	public void SelectFrictionPreset(Friction friction, FrictionPresets preset) {
		friction.preset = preset;
	}
}
