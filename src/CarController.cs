/*
 * Turns input values, set in the hidden input fields by other code, into per-wheel brake, motor,
 * suspension and steering settings on every physics step. Outside the garage scene it also locks
 * the Rigidbody through RBFreeze while the car stands still with the wheels at indices 2 and 3
 * grounded. Awake must run first so rb and the centre of mass are set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class _Wheel {
    public WheelController wc;
    public bool steer;
    public bool power;
}

public class CarController : MonoBehaviour
{
    [SerializeField]
    public List<_Wheel> wheels;

    public float xAxis, yAxis, direction;
    public float velocity;
    public float speed;
    public float speedSensitiveSteering = 7;
    public float maxSteeringAngle = 42;
    public float minSteeringAngle = 20;
    public float maxMotorTorque = 1000;
    public float maxBrakeTorque = 1000;
    public float damperValue = 1100;
    public float springValue = 34000;
    public float maxSpeed;
    public float previousSpeed;
    [HideInInspector]
    public float maxSpeedBroken;
    [HideInInspector]
    public float maxSpeedCache;
    [HideInInspector]
    public float previousSpeedCache;
    [HideInInspector]
    public float maxMotorTorqueCache;
    [HideInInspector]
    public float throttleInput;
    [HideInInspector]
    public float steerInput;
    [HideInInspector]
    public float brakeInput;
    [HideInInspector]
    public bool handbrakeInput;
    
    Rigidbody rb;
    /// <summary>
    /// Adds up time while the car is grounded, idle and near zero speed; past one second the body
    /// is frozen.
    /// </summary>
    float timer_freeze=0;
    /// <summary>
    /// Set once the idle timer has fired; while true, the stop-and-brake freeze logic below is
    /// skipped.
    /// </summary>
    bool idle_freeze=false;

    public bool is_garage;
    /// <summary>
    /// Holds the last constraint state applied, so RBFreeze writes constraints only when the state
    /// changes.
    /// </summary>
    bool rb_freeze=false;

    void Awake()
    {
        maxSpeedBroken = -1;

        if (Application.loadedLevelName == "Garage")
            is_garage = true;

        // The centre of mass comes from the local position of a child at Body/COM; without that
        // child it is left unchanged.
        if (transform.Find("Body/COM"))
            GetComponent<Rigidbody>().centerOfMass = transform.Find("Body/COM").localPosition;
        else
            print("COM не настроен на машине!");
        
        rb = GetComponent<Rigidbody>();
    }

    public void Cache()
    {
        // Copies the current max speed, previous speed and max torque into the hidden cache
        // fields.
        maxSpeedCache = maxSpeed;
        previousSpeedCache = previousSpeed;
        maxMotorTorqueCache = maxMotorTorque;
    }

    public void FixedUpdate()
    {
        xAxis = steerInput;
        yAxis = throttleInput;
        velocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity).z;
        speed = Mathf.Abs(velocity);
        // Steering shrinks with forward speed: with maxSteeringAngle 42 and sensitivity 7, full
        // lock at rest is 42 degrees, and at speed 100 it is 42/(7+1) = 5.25.
        float angle = maxSteeringAngle / ((speed / 100f) * speedSensitiveSteering + 1f) * xAxis;
        foreach (_Wheel wheel in wheels)
        {
            // The foot brake applies maxBrakeTorque only when brakeInput is exactly 1; the
            // handbrake overrides it with 5000 and zeroes the throttle for this step and later
            // ones.
            if (!handbrakeInput)
            {
                if (brakeInput == 1f)
                {
                    wheel.wc.brakeTorque = maxBrakeTorque;
                }
                else
                {
                    wheel.wc.brakeTorque = 0f;
                }
            }
            else
            {
                yAxis = 0;
                throttleInput = 0;
                wheel.wc.brakeTorque = 5000;
            }

            // A torque of 20 is added to every wheel in every case, so brake torque never drops to
            // zero.
            wheel.wc.brakeTorque += 20;
            wheel.wc.damperUnitBumpForce = damperValue;
            wheel.wc.damperUnitReboundForce = damperValue;
            wheel.wc.springForce = springValue;
            
            if (wheel.power)
            {
                // Forward torque is cut at maxSpeed; zero or negative throttle only drives below a
                // quarter of it, e.g. below 20 when maxSpeed is 80.
                if (yAxis > 0)
                {
                    if (speed < maxSpeed)
                    {
                        wheel.wc.motorTorque = maxMotorTorque * yAxis;
                    }
                    else
                    {
                        wheel.wc.motorTorque = 0f;
                    }
                }
                else
                {
                    if (speed < maxSpeed / 4f)
                    {
                        wheel.wc.motorTorque = maxMotorTorque * yAxis;
                    }
                    else
                    {
                        wheel.wc.motorTorque = 0f;
                    }
                }
            }

            if (wheel.steer)
            {
                wheel.wc.steerAngle = angle;
            }

        }

        if (!is_garage)
        {
            //IDLE FREEZE
            if (wheels[2].wc.isGrounded && wheels[3].wc.isGrounded)
            {
                if (throttleInput == 0 && speed <= 0.09f && brakeInput == 0 && !handbrakeInput)
                {
                    timer_freeze += Time.deltaTime;
                    if (timer_freeze > 1f)
                    {
                        RBFreeze(true);
                        idle_freeze = true;
                    }
                }
                else
                {
                    timer_freeze = 0;
                    idle_freeze = false;
                }

                if (!idle_freeze)
                {
                    // Without the idle timer, a nearly stopped car freezes at once while the brake
                    // or handbrake is held, and unfreezes otherwise.
                    if (speed <= 0.09f)
                    {
                        if (brakeInput == 1 || handbrakeInput)
                            RBFreeze(true);
                        else
                            RBFreeze(false);
                    }
                    else
                    {
                        RBFreeze(false);
                    }
                }
            }
            else
            {
                RBFreeze(false);
            }
        }
    }

    public void RBFreeze(bool _action)
    {
        if (rb_freeze != _action)
        {
            rb_freeze = _action;

            // Freezing locks all position and rotation axes; unfreezing clears every constraint,
            // including any set elsewhere.
            if (_action)
            {
                rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
            else
            {
                rb.constraints = RigidbodyConstraints.None;
            }
        }
    }

    public void OnMotorValueChanged(float v)
    {
        maxMotorTorque = v;
    }

    public void OnBrakeValueChanged(float a)
    {
        maxBrakeTorque = a;
    }
}
