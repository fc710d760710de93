/*
 * Hitches a trailer to a car with a CharacterJoint and keeps its wheel meshes matched to its wheel
 * colliders. In single player Start attaches it to the player's car at once, and in multiplayer
 * only the owning copy does. The joint lives on the car, with the trailer's Rigidbody as its
 * connected body. Detaching removes the car's joint and destroys the trailer, through Photon in
 * multiplayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Trailer : MonoBehaviour {
    public GameObject[] WheelsObj = new GameObject[2];
    public WheelCollider[] Wheels = new WheelCollider[2];
    private Vector3 vec3;
    private Quaternion Qua3;
    CharacterJoint joint;
    public GameObject ConnectObj;
    bool start = false;
    public PhotonView photonView;
    private Vector3 position;
    private Quaternion rotation;

    void Start() {
        if (MainScript.multiplayer) {
            photonView = GetComponent<PhotonView>();
            // Ownership is read from the NetworkView on this same object.
            if (gameObject.GetComponent<PhotonView>().GetComponent<NetworkView>().isMine) {
                ConnectTrailer(MainScript.car.name);
            }
        }
        else {
            ConnectTrailer(MainScript.car.name);
        }
    }

    /// <summary>
    /// Objects are found by path under the car's name, so the car needs a
    /// StaticObject/TrailerConnect child. Each call adds a new joint. Setting start lets
    /// FixedUpdate begin posing the wheels.
    /// </summary>
    public void ConnectTrailer(string player_name) {
        gameObject.transform.position = GameObject.Find(player_name + "/StaticObject/TrailerConnect").transform.position;
        gameObject.transform.rotation = GameObject.Find(player_name + "/StaticObject/TrailerConnect").transform.rotation;

        joint = GameObject.Find(player_name).AddComponent<CharacterJoint>();
        joint.anchor = GameObject.Find(player_name + "/StaticObject/TrailerConnect").transform.localPosition;
        joint.connectedAnchor = GameObject.Find(player_name + "/StaticObject/TrailerConnect").transform.localPosition;
        joint.connectedBody = gameObject.GetComponent<Rigidbody>();
        start = true;
    }

    public void ConnnectTrailerMP(string player_name, int _type_gryz) {
        gameObject.transform.position = GameObject.Find(player_name + "/body/joint").transform.position;
        gameObject.transform.rotation = GameObject.Find(player_name + "/body/joint").transform.rotation;

        // Reuses a joint already on the car when there is one. The connected anchor is not set
        // here.
        if (GameObject.Find(player_name).GetComponent<CharacterJoint>()) {
            joint = GameObject.Find(player_name).GetComponent<CharacterJoint>();
        }
        else {
            joint = GameObject.Find(player_name).AddComponent<CharacterJoint>();
        }

        joint.anchor = GameObject.Find(player_name + "/body/joint").transform.localPosition;
        joint.connectedBody = gameObject.GetComponent<Rigidbody>();
        start = true;
    }

    public void DisconnectTrailer(string player_name) {
        // GetComponent removes only the first CharacterJoint on the car.
        Destroy(GameObject.Find(player_name).GetComponent<CharacterJoint>());
        if (MainScript.multiplayer) {
            PhotonNetwork.Destroy(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }

    //Eah wheel rotates, should be probably done in Update, though.
    public void FixedUpdate() {

        // Wheels and WheelsObj are paired by index, so WheelsObj must be at least as long as
        // Wheels.
        if(start) {
            for (int i = 0; i < Wheels.Length; ++i) {
                // get the wheel collider's world pose: it must account for ride height
                // and steer angle
                Wheels[i].GetWorldPose(out position, out rotation);

                // now assign to wheel transform
                WheelsObj[i].transform.position = position;
                WheelsObj[i].transform.rotation = rotation;
            }
        }
    }

    void Update() {
    }
}
