/*
 * Lets the player's car hook a rope onto the terrain or another player's car with a tap, pulls the
 * car along it with physics forces and draws it; it also draws ropes that other players report
 * over the network. Activate toggles rope mode. While the mode is on and nothing is attached,
 * Update turns a stationary touch into a raycast, picks the nearer front or back attach point,
 * checks the length limit and computes the pull force. FixedUpdate then runs RopeUpdate every
 * physics step, which ramps the force, pulls, and breaks the rope when it stretches too far.
 * Remote ropes are kept in a list of VisualRope values that ActionRope fills or empties and Update
 * redraws every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rope : MonoBehaviour {
    /// <summary> Максимальная сила, с которой трос будет тянуть предмет.</summary>
    public float ropeForce = 7000;
    /// <summary> Скорость подтягивания предмета.
    /// Если предмет падает вместе с авто, попробуй увеличить это значение </summary>
    public float liftSpeed = 1f;
    /// <summary> На какую дистанцию можно отдалить предмет,
    /// прежде чем трос оборвётся. </summary>
    public float breakRopeDistance = 3;
    /// <summary>
    /// Distance between the two rope ends at the previous physics step. RopeUpdate compares it with
    /// the current distance to tell shortening from stretching.
    /// </summary>
    float lastDistance;
    /// <summary>
    /// Target pull force, computed once when a rope is attached. It depends on the car's mass and
    /// angular drag and, for a vehicle target, on that vehicle's mass.
    /// </summary>
    float tempRopeForce = 1f;

    public LayerMask layer;
    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// True while rope mode is on. Activate flips it, so each call switches the mode.
    /// </summary>
    bool rope_active;
    float r_length;
    /// <summary>
    /// Maximum rope reach in world distance, set by SetLengthMax. It stays 0 until SetLengthMax is
    /// called, and while it is 0 every attach attempt fails the length check.
    /// </summary>
    float r_length_max;
    GameObject OtkydaObj;
    Transform KydaObj;
    /// <summary>
    /// Shared marker that is moved onto the ground under a tap and used as the rope target for
    /// terrain hits.
    /// </summary>
    Transform KydaForTree;
    float speed_rotation = 2f;
    /// <summary>
    /// Set only when a target is attached while rope mode is on, and cleared by Activate. It gates
    /// the physics pulling in FixedUpdate.
    /// </summary>
    bool StartRopeUpdate = false;
    /// <summary>
    /// Which attach point on another player's car was chosen. It stays empty for terrain targets
    /// and is sent in the network message.
    /// </summary>
    string kydaName = string.Empty;
    [HideInInspector]
    public bool isUseRopeForAchiev = false;
    /// <summary>
    /// Rope length at which stretching first began. Zero means the rope is not stretching, which
    /// disables the break check in RopeUpdate.
    /// </summary>
    private float tempBreakRopeDistance;
    /// <summary>
    /// Force actually applied at the current step. It climbs from 0 toward tempRopeForce.
    /// </summary>
    private float tempForLerpStart = 0f;
    private Vector3 tempV3;

    LineRenderer LineRend;
    public Sprite[] RopeSprite;

    /// <summary>
    /// Caches the car's rope line and the shared terrain marker. Update and RopeUpdate use both
    /// without null checks.
    /// </summary>
    void Start() {
        LineRend = MainScript.car.transform.Find("Body/StaticObject/Ropes/LineRenderer").GetComponent<LineRenderer>();
        KydaForTree = GameObject.Find("KydaForTree").transform;
    }

    /// <summary>
    /// Only switching off does the work here: it resets all attachment state, zeroes the line,
    /// releases the brake flag, swaps the button sprite and tells other players the rope is gone.
    /// Switching on only changes the sprite; attaching happens later in Update.
    /// </summary>
    public void Activate() {
        rope_active = !rope_active;
        if (rope_active == false) {
            StartRopeUpdate = false;
            LineRend.SetPosition(0, new Vector3(0, 0, 0));
            LineRend.SetPosition(1, new Vector3(0, 0, 0));
            OtkydaObj = null;
            KydaObj = null;
            tempBreakRopeDistance = 0;
            tempForLerpStart = 0;
            r_length = 0;
            kydaName = string.Empty;
            MainScript.car.GetComponent<CarController>().is_garage = false;
            GameObject.Find("LebedkaBtn").GetComponent<Image>().sprite = RopeSprite[0];
            if (MainScript.multiplayer) {
                GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ShowRope", PhotonTargets.Others, false, PhotonNetwork.player.ID, string.Empty, -1, string.Empty, Vector3.zero);
            }
        } else {
            GameObject.Find("LebedkaBtn").GetComponent<Image>().sprite = RopeSprite[1];
        }
    }

    /// <summary>
    /// A positive value sets the shown length and the reach. For example, 2 shows "20" plus the
    /// localized unit and sets r_length_max to 17. Zero or a negative value destroys the rope
    /// button and the car's rope objects.
    /// </summary>
    public void SetLengthMax(float value) {
        if (value > 0) {
            GameObject.Find("LebedkaBtn/Text").GetComponent<Text>().text = (value * 10) + " " + Lang.mess["m"];
            r_length_max = value * 8.5f;
        }
        else {
            Destroy(GameObject.Find("LebedkaBtn").gameObject);
            Destroy(MainScript.car.transform.Find("Body/StaticObject/Ropes").gameObject);
        }
    }

    void Update() {
        // Target picking runs only while rope mode is on, nothing is attached yet, and the first
        // touch is held still.
        if (rope_active) {
            if (!KydaObj) {
                if (Input.touchCount > 0) {
                    if (Input.GetTouch(0).phase == TouchPhase.Stationary) {
                        ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        if (Physics.Raycast(ray, out hit, 10000, layer)) {
                            // Taps on the car's own tag, or on anything not tagged Terrain or
                            // PlayerMP, are rejected with a toast and leave the rope unattached.
                            if (hit.transform.tag != MainScript.car.tag) {
                                if (hit.transform.tag == "Terrain" || hit.transform.tag == "PlayerMP") {
                                    KydaForTree.position = new Vector3(hit.point.x, GameObject.Find("Terrain").GetComponent<Terrain>().SampleHeight(hit.point) - 59f, hit.point.z);
                                    KydaObj = KydaForTree;
                                    // The car's rope starts from whichever of its front and back
                                    // points is nearer the tapped spot.
                                    if (Vector3.Distance(MainScript.car.transform.Find("Body/StaticObject/Ropes/ObjectRope/PointFront").transform.position, KydaObj.position) < Vector3.Distance(MainScript.car.transform.Find("Body/StaticObject/Ropes/ObjectRope/PointBack").transform.position, KydaObj.position)) {
                                        OtkydaObj = MainScript.car.transform.Find("Body/StaticObject/Ropes/ObjectRope/PointFront").gameObject;
                                    }
                                    else {
                                        OtkydaObj = MainScript.car.transform.Find("Body/StaticObject/Ropes/ObjectRope/PointBack").gameObject;
                                    }
                                    // When another player's car is hit, the target moves from the
                                    // ground marker to that car's front or back point, whichever
                                    // is nearer the chosen start point.
                                    if (hit.transform.tag == "PlayerMP") {
                                        if (Vector3.Distance(hit.transform.parent.parent.Find("StaticObject/Ropes/ObjectRope/PointFront").transform.position, OtkydaObj.transform.position) < Vector3.Distance(hit.transform.parent.parent.Find("StaticObject/Ropes/ObjectRope/PointBack").transform.position, OtkydaObj.transform.position)) {
                                            KydaObj = hit.transform.parent.parent.Find("StaticObject/Ropes/ObjectRope/PointFront");
                                            kydaName = "PointFront";
                                        }
                                        else {
                                            KydaObj = hit.transform.parent.parent.Find("StaticObject/Ropes/ObjectRope/PointBack");
                                            kydaName = "PointBack";
                                        }
                                    }

                                    r_length = Vector3.Distance(OtkydaObj.transform.position, KydaObj.position);
                                    // Attaching succeeds only if the current gap is shorter than
                                    // the reach. Otherwise both ends are cleared and a toast is
                                    // shown.
                                    if (r_length < r_length_max) {
                                        lastDistance = Vector3.Distance(KydaObj.position, OtkydaObj.transform.position);
                                        // For example, ropeForce 7000, angular drag 0.05 and mass
                                        // 2200 give (7000 - 15) * 2200 / 2200 = 6985.
                                        tempRopeForce = (ropeForce - MainScript.car.GetComponent<Rigidbody>().angularDrag * 300) * MainScript.car.GetComponent<Rigidbody>().mass / 2200;
                                        int nomer = -1;
                                        // If the hit object's great-grandparent carries
                                        // VehicleMain, the force instead scales by the mass ratio.
                                        // An own mass of 2000 against 1000 gives 7000 / 2 - 15 =
                                        // 3485. That object's name must contain '#' followed by an
                                        // integer, which becomes the vehicle number sent to
                                        // others.
                                        if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null && hit.transform.parent.parent.parent.GetComponent<VehicleMain>()) {
                                            tempRopeForce = ropeForce / (MainScript.car.GetComponent<Rigidbody>().mass / hit.transform.parent.parent.parent.GetComponent<VehicleMain>().mass) - MainScript.car.GetComponent<Rigidbody>().angularDrag * 300;
                                            nomer = int.Parse(hit.transform.parent.parent.parent.name.Split('#')[1]);
                                        }
                                        // The arguments follow the order of ActionRope's
                                        // parameters. A vehicle number of -1 marks a rope to the
                                        // ground marker position.
                                        if (MainScript.multiplayer) {
                                            GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ShowRope", PhotonTargets.Others, true, PhotonNetwork.player.ID, OtkydaObj.name, nomer, kydaName, KydaObj.position);
                                        }
                                        StartRopeUpdate = true;
                                        MainScript.car.GetComponent<CarController>().is_garage = true; //Затормаживаем авто
                                        MainScript.car.GetComponent<CarController>().RBFreeze(false);
                                        CheckForAciev();
                                    }
                                    else {
                                        KydaObj = null;
                                        OtkydaObj = null;
                                        Toast.Show("" + Lang.mess["rope_not_length"]);
                                        if (Settings.log) {
                                            Debug.Log("Не хватает длины лебедки");
                                        }
                                    }
                                }
                                else {
                                    KydaObj = null;
                                    OtkydaObj = null;
                                    Toast.Show("" + Lang.mess["rope_cant_select"]);
                                    if (Settings.log) {
                                        Debug.Log("нельзя выбрать этот обьект");
                                    }
                                }
                            }
                            else {
                                KydaObj = null;
                                OtkydaObj = null;
                                Toast.Show("" + Lang.mess["rope_cant_yourself"]);
                                if (Settings.log) {
                                    Debug.Log("нельзя выбрать самого себя");
                                }
                            }
                        }
                    }
                }
            }
        }
        // Remote ropes are redrawn every frame, whether or not local rope mode is on.
        RopeUpdateMultiplayer();
    }


    /// <summary>
    /// Records whether a mission was running when the rope was attached.
    /// </summary>
    void CheckForAciev() {
        if(Mission.mission_enable) isUseRopeForAchiev = true;
        else isUseRopeForAchiev = false;
    }

    void FixedUpdate() {
        if (StartRopeUpdate)
        {
            RopeUpdate();
        }
    }
    /// <summary>
    /// Runs once per physics step while a rope is attached. If the target has been destroyed,
    /// Activate is called to switch rope mode off, which is the only state RopeUpdate can run in.
    /// </summary>
    void RopeUpdate() {
        if (!KydaObj) {
            // Нет привезки, значит отключаем трос.
            Activate();
            return;
        }
        //отображаем трос
        LineRend.SetPosition(0, OtkydaObj.transform.position);
        LineRend.SetPosition(1, KydaObj.position);
        //Тащим
        Vector3 direction = GetForceDirection();
        // The force ramps by 1/200 of its target per step, so it reaches full strength after 200
        // steps from zero.
        tempForLerpStart = Mathf.MoveTowards(tempForLerpStart, tempRopeForce, tempRopeForce / 200f);
        float distance = Vector3.Distance(KydaObj.position, OtkydaObj.transform.position);
        //Если растояние меньше или равно последнему растоянию - тащим
        if (distance <= lastDistance) {
            //Если растояние меньше скорости подъема - выравниваем скорость по растоянию
            if ((lastDistance - distance) * 100 <= liftSpeed) {
                MainScript.car.GetComponent<Rigidbody>().AddForceAtPosition(direction * tempForLerpStart, OtkydaObj.transform.position);
            }
            //Если это не первое измерение и растояние между предметом больше его - выключаем проверку на обрыв
            if (tempBreakRopeDistance > 0 && tempBreakRopeDistance > lastDistance) {
                tempBreakRopeDistance = 0;
            }
        }
        else {
            //если это первое измерение - сохраняем растояние
            if (tempBreakRopeDistance <= 0) {
                tempBreakRopeDistance = lastDistance;
            }
            //если растояние больше - тянем авто с двойной силой
            MainScript.car.GetComponent<Rigidbody>().AddForceAtPosition(direction * tempForLerpStart * 2, OtkydaObj.transform.position);
        }
        //Сохраняем растояние
        lastDistance = Vector3.Distance(KydaObj.position, OtkydaObj.transform.position);
        //если растояние больше установленного - выбиваем трос
        if (tempBreakRopeDistance > 0 && lastDistance - tempBreakRopeDistance > breakRopeDistance) {
            Activate();
            Toast.Show("" + Lang.mess["rope_clamp_not_withstand"]);
            if (Settings.log) {
                Debug.Log("Крепления не выдержали");
            }
        }
    }

    /// <summary>
    /// Adds a sideways push along the car's right axis, scaled by how far the rope angle is from 90
    /// degrees. A target straight ahead or behind (90 degrees) adds nothing. A target directly to
    /// the right (0 degrees) adds 90 units to the right, which outweighs a rope a few units long
    /// before normalizing.
    /// </summary>
    Vector3 GetForceDirection() {
        Vector3 direction = KydaObj.position - OtkydaObj.transform.position;
        float angle = Vector3.Angle(MainScript.car.transform.right, direction);
        if (angle <= 90)
            direction += MainScript.car.transform.right * (90 - angle);
        else
            direction -= MainScript.car.transform.right * (angle - 90);

        return direction.normalized;
    }

    float GetMagnitude(Vector3 velocity) {
        return (velocity + (MainScript.car.transform.forward * 10)).magnitude;
    }

    /// <summary>
    /// Adds to liftSpeed, so repeated calls accumulate.
    /// </summary>
    public void ChangeForSurface(float viscosity)
    {
        liftSpeed += viscosity;
    }

    #region Multiplayer
    /// <summary>
    /// Draws one remote player's rope, either to an attach point on another car or to a fixed
    /// ground position.
    /// </summary>
    struct VisualRope {
        public int playerID;
        Transform from;
        Transform to;
        Vector3 toTree;
        LineRenderer line;
        bool isTree;
        public VisualRope(int _playerID, Transform _from, Transform _to, LineRenderer _line) {
            playerID = _playerID;
            from = _from;
            to = _to;
            line = _line;
            toTree = Vector3.zero;
            isTree = false;
        }
        public VisualRope(int _playerID, Transform _from, Vector3 _toTree, LineRenderer _line) {
            playerID = _playerID;
            from = _from;
            to = null;
            line = _line;
            toTree = _toTree;
            isTree = true;
        }
        /// <summary>
        /// Returns false when the start point is gone, or when a car-to-car rope has lost its far
        /// end. The Unity null comparison also treats destroyed objects as missing.
        /// </summary>
        public bool Update() {
            if (!from) {
                return false;
            }
            if (!isTree) {
                line.SetPosition(0, from.position);
                if (to == null)
                    return false;
                line.SetPosition(1, to.position);
            }
            else {
                line.SetPosition(0, from.position);
                line.SetPosition(1, toTree);
            }
            return true;
        }
        /// <summary>
        /// Collapses the line to the origin instead of destroying it, so the line can be reused.
        /// </summary>
        public void Remove() {
            if (!line) {
                return;
            }
            line.SetPosition(0, Vector3.zero);
            line.SetPosition(1, Vector3.zero);
        }
    }

    List<VisualRope> ropes = new List<VisualRope>();

    /// <summary>
    /// The break is needed because CloseRope removes from the list being enumerated, and continuing
    /// would throw. Only one dead rope is removed per frame.
    /// </summary>
    void RopeUpdateMultiplayer() {
        foreach (var r in ropes) {
            if (!r.Update()) {
                //если false - удаляем трос.
                CloseRope(r.playerID);
                break;
            }
        }
    }

    /// <summary>
    /// Both cars are looked up by the name "Player#" plus their ID, and the line belongs to the
    /// rope's owner.
    /// </summary>
    public void AddRopePlayer(int fromPlayerID, string fromRopeName, int toPlayerID, string toRopeName) {
        ropes.Add(new VisualRope(fromPlayerID, GameObject.Find("Player#" + fromPlayerID).transform.FindChild("Body/StaticObject/Ropes/ObjectRope/" + fromRopeName), GameObject.Find("Player#" + toPlayerID).transform.FindChild("Body/StaticObject/Ropes/ObjectRope/" + toRopeName),
            GameObject.Find("Player#" + fromPlayerID).transform.FindChild("Body/StaticObject/Ropes/LineRenderer").GetComponent<LineRenderer>()));
    }
    public void AddRopeTree(int fromPlayerID, string fromRopeName, Vector3 toTree) {
        ropes.Add(new VisualRope(fromPlayerID, GameObject.Find("Player#" + fromPlayerID).transform.FindChild("Body/StaticObject/Ropes/ObjectRope/" + fromRopeName), toTree,
            GameObject.Find("Player#" + fromPlayerID).transform.FindChild("Body/StaticObject/Ropes/LineRenderer").GetComponent<LineRenderer>()));
    }
    /// <summary>
    /// Removes only the first rope owned by that player.
    /// </summary>
    public void CloseRope(int fromPlayerID) {
        for (int index = 0; index < ropes.Count; index++) {
            if (ropes[index].playerID == fromPlayerID) {
                ropes[index].Remove();
                ropes.RemoveAt(index);
                break;
            }
        }
    }

    /// <summary>
    /// Trigger a rope between players or a player and a tree.
    /// </summary>
    /// <param name="isActive">Create or remove rope?</param>
    /// <param name="fromPlayerID">ID of player from the rope.</param>
    /// <param name="fromRopeName">Name of rope from the rope.</param>
    /// <param name="toPlayerID">ID of player from the rope. (or -1 for tree)</param>
    /// <param name="toRopeName">Name of rope from the rope.</param>
    /// <param name="treePosition">Position on Tree.</param>
    public void ActionRope(bool isActive, int fromPlayerID, string fromRopeName = "", int toPlayerID = -1, string toRopeName = "", Vector3 treePosition = default(Vector3)) {
        // A non-negative toPlayerID means a car-to-car rope. Any negative value means a rope to
        // treePosition.
        if (isActive == true) {
            if (toPlayerID >= 0) {
                AddRopePlayer(fromPlayerID, fromRopeName, toPlayerID, toRopeName);
            }
            else {
                AddRopeTree(fromPlayerID, fromRopeName, treePosition);
            }
        }
        else {
            CloseRope(fromPlayerID);
        }
    }
    #endregion
}
