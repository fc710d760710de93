// Part of the Unity engine stand-in (plain parts, physics): bodies, colliders, joints, terrain and
// ray casts hold the values the game gives them and simulate nothing. Triggers and collisions are
// sent by the host; a ray cast finds nothing unless the host simulates a touch (Physics.TouchHit).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force }
    public enum RigidbodyInterpolation { None, Interpolate }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        // Forces are taken and dropped: there is no simulation.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f, motorTorque;

        // The wheel does not move on its own, so its pose is the one of its transform.
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis = Vector3.right, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.up;
        public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Transform transform;
    }

    public static class Physics
    {
        // Set by the host while it simulates a touch: a ray cast along a ray (as from
        // Camera.ScreenPointToRay) then hits this object, at its position.
        public static GameObject TouchHit;

        static bool Touched(Vector3 origin, out RaycastHit hit)
        {
            hit = new RaycastHit();
            GameObject go = TouchHit;
            if (go == null) return false;
            Vector3 p = go.transform.position;
            hit.point = p;
            hit.normal = Vector3.up;
            hit.distance = Vector3.Distance(origin, p);
            hit.collider = go.GetComponent<Collider>();
            hit.transform = go.transform;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Touched(ray.origin, out hitInfo); }

        // Rays from a point (wheels looking for the ground) find nothing: there is no ground.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Terrain : Behaviour
    {
        // Flat ground: the height above the terrain's own position is this value everywhere.
        public float flatHeight;
        public float SampleHeight(Vector3 worldPosition) { return flatHeight; }
    }
}
