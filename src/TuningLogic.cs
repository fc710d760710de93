/*
 * A tuning part that shows and hides car pieces when it is enabled, and registers its rear halo
 * objects with MAIN's VehicleMobileInput. ChangeAllowGryz copies its cargo permissions and profit
 * multiplier onto the current car's InfoCar. Objects in disable_obj are destroyed when MAIN has a
 * MainScript, and are only deactivated when it does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class TuningLogic : MonoBehaviour {
    private bool delete;
    public GameObject[] disable_obj;
    public GameObject[] hide_obj;
    public GameObject[] enable_obj;
    public bool[] allowed_gryz = new bool[10];
    public bool parent_allowed_gryz;
    [Header("Множитель прибыли")]
    public float x_mult = 1;
    [Header("Можно заправлять других")]
    public bool fuel = false;
    public GameObject[] HaloBack;

    void OnEnable() {

        // delete is true only when MAIN exists and carries a MainScript.
        if(GameObject.Find("MAIN")) {
            if(GameObject.Find("MAIN").GetComponent<MainScript>()) {
                delete = true;
            }
            else {
                delete = false;
            }
        }
        else {
            delete = false;
        }

        // Null entries are skipped here, unlike in hide_obj and enable_obj below.
        foreach (GameObject i in disable_obj) {
            if (i) {
                DisableObj(i);
            }
        }

        foreach (GameObject i in hide_obj) {
            i.SetActive(false);
        }

        foreach (GameObject i in enable_obj) {
            i.SetActive(true);
        }

        // Each HaloBack object takes the first empty slot in HaloObjsBack; clearing searching stops
        // it filling more than one slot. With no free slot it is dropped. This needs MAIN with
        // VehicleMobileInput whenever HaloBack is not empty.
        for(int i = 0; i < HaloBack.Length; ++i) {
            int leng = GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().HaloObjsBack.Length;
            bool searching = true;
            for(int y = 0; y < leng; ++y) {
                if (GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().HaloObjsBack[y]  == null && searching) {
                    GameObject.Find("MAIN").GetComponent<VehicleMobileInput>().HaloObjsBack[y] = HaloBack[i];
                    searching = false;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when parent_allowed_gryz is set. In the Garage scene the car is
    /// ls_garagemain.CAR, and in other scenes it is MainScript.car.
    /// </summary>
    public void ChangeAllowGryz() {
        if (!parent_allowed_gryz) {
            InfoCar info;
            if (Application.loadedLevelName == "Garage") {
                info = ls_garagemain.CAR.GetComponent<InfoCar>();
            }
            else {
                info = MainScript.car.GetComponent<InfoCar>();
            }
            info.allowed_gryz = new bool[allowed_gryz.Length];
            // InfoCar gets this same array, not a copy, so later edits to allowed_gryz here are
            // visible there too.
            info.allowed_gryz = allowed_gryz;
            info.x_mult_tuning = x_mult;
        }
    }

    void DisableObj(GameObject obj) {
        if(delete) {
            Destroy(obj);
        }
        else {
            obj.SetActive(false);
        }   
    }
}
