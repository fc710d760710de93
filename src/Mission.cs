/*
 * Runs cargo delivery missions. Each Missions entry pairs a start marker with a finish marker;
 * Start numbers and shows only the start markers. OpenPopUp records the chosen mission through
 * CheckAllowedGryz and fills the mission window with its pay, time limit and cargo. StartMission
 * then loads the cargo and its mass onto MainScript.car, shows only that finish, optionally adds a
 * trailer and tells other Photon clients, while Update runs the countdown. FinishMission undoes
 * each of those steps and pays only when the action is "complete". The static save_mission_id is
 * read by MainScript.RespawnPlayer.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Static so MainScript can read it; MainScript.Awake clears it on each map load.
    /// </summary>
    public static bool mission_enable = false;

    /// <summary>
    /// The start marker carries a StartMissionObj with the mission's timer, award, cargo mass,
    /// cargo type and trailer option.
    /// </summary>
    [System.Serializable]
    public class MissionObject
    {
        public GameObject StartMission;
        public GameObject FinishMission;
    }

    public MissionObject[] Missions;

    public UnityEngine.UI.Text TimerText;
    /// <summary>
    /// Time limit copied from StartMissionObj.timer when a mission starts; -1 means untimed, and
    /// Update skips the countdown.
    /// </summary>
    float timerAll = 0; //В СЕКУНДАХ
    /// <summary>
    /// Index of the mission last passed to CheckAllowedGryz, i.e. the one shown in the popup;
    /// StartMission and FinishMission also read it.
    /// </summary>
    int time_m_id;
    GameObject save_obj_trailer;

    /// <summary>
    /// Pay computed in OpenPopUp, raised by half in StartMission when a trailer is taken, and paid
    /// in FinishMission.
    /// </summary>
    int MissionCompleteMoney;
    /// <summary>
    /// Seconds elapsed in the current mission; reset to 0 when it finishes.
    /// </summary>
    float timerMission;
    public static int save_mission_id;
    /// <summary>
    /// Cargo mass added to the car at start, kept so the finish removes exactly the same amount.
    /// </summary>
    int save_dop_mass;
    /// <summary>
    /// Remembers whether a trailer was attached, so FinishMission knows to remove it.
    /// </summary>
    bool pricep_enable;

    int add_score = 0;

	// Use this for initialization
	void Start () 
    {
        TimerText = GameObject.Find("Canvas").transform.Find("TimerWindow").transform.Find("Text").GetComponent<UnityEngine.UI.Text>();

        for (int i = 0; i < Missions.Length; i++) 
        {
            // Each start marker learns its array index, which is later passed back as the id for
            // OpenPopUp and CheckAllowedGryz.
            Missions[i].StartMission.GetComponent<StartMissionObj>().mission_id = i;
            Missions[i].FinishMission.SetActive(false);
            Missions[i].StartMission.SetActive(true);
        }
	}
	
    
	// Update is called once per frame
	void Update () 
    {
        if (mission_enable && timerAll!=-1)
        {
            timerMission += Time.deltaTime;
            if (timerAll - timerMission > 0)
            {
                // Remaining time is split into minutes and whole seconds and zero-padded. For
                // example, a 300 s limit after 75.4 s leaves 224.6, giving m=3, s=44 and "03:44".
                int m = (int)((timerAll - timerMission) / 60);
                int s = (int)(timerAll - timerMission - 60 * m);

                string m_text = "";
                string s_text = "";

                if (m <= 9) { m_text = "0"; }
                if (s <= 9) { s_text = "0"; }

                TimerText.text = m_text + m + ":" + s_text + s;
            }
            else
            {
                //action time is over
                FinishMission("time_over");
            }
        }
	}

    /// <summary>
    /// Does nothing when active is false. With a mission already running, it goes to
    /// StartMission(false), whose own check leaves the running mission unchanged.
    /// </summary>
    public void OpenPopUp(bool active, int id = -1)
    {
        if (active)
        {
            if (!mission_enable)
            {
                // The mission page is toggled open first, since GameObject.Find only finds active
                // objects and the "MissionWindow" lookups below depend on it.
                GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("enter_mission");

                // CheckAllowedGryz also stores id as time_m_id, which the rest of this block
                // reads; a disallowed cargo type shows the disabling overlay button.
                bool allow_gryz = GameObject.Find("MissionsGroup").GetComponent<Mission>().CheckAllowedGryz(id);
                if (GameObject.Find("MissionWindow"))
                {
                    StartMissionObj p_miss = Missions[time_m_id].StartMission.GetComponent<StartMissionObj>();

                    GameObject.Find("MissionWindow").transform.Find("Image/ButtonDisable").gameObject.SetActive(!allow_gryz);

                    string timer_text = "";
                    // A timer of -1 divides to no positive minutes, so the "none_timer" text is
                    // shown instead.
                    if (p_miss.timer / 60 > 0) { timer_text = "" + Lang.mess["time_gryz"] + ": " + p_miss.timer / 60 + " " + Lang.mess["min."].ToString().ToLower(); } 
                    else { timer_text = "" + Lang.mess["time_gryz"] + ": " + Lang.mess["none_timer"]; }

                    int teka_award = p_miss.award;
                    // The base award is scaled by the car's two multipliers; for example, 1000 ×
                    // 1.2 × 1.5 rounds to 1800.
                    teka_award = Mathf.RoundToInt(teka_award * MainScript.car.GetComponent<InfoCar>().x_mult_tuning * MainScript.car.GetComponent<InfoCar>().x_mult_car);

                    int bonus_award = 0;
                    string bonus_award_text = "";
                    // The integer division happens before multiplying, so the bonus works in whole
                    // hundreds: 1800/100 = 18, times 5 gives 90, and an award under 100 earns no
                    // bonus.
                    if (PlayerPrefs.GetInt("BonusID") == 0) { bonus_award = Mathf.RoundToInt((teka_award / 100) * 5); bonus_award_text = "\n+" + bonus_award + " " + Lang.mess["za_bonus"].ToString().ToLower(); }
                    int clan_skil = 0;
                    string clan_skil_text = "";
                    // The clan skill adds 10% in the same way: 18 × 10 = 180.
                    if (PrefsJSON.GetInt("clan", "skill1") == 1) { clan_skil = Mathf.RoundToInt((teka_award / 100) * 10); clan_skil_text = "\n+" + clan_skil + " " + Lang.mess["za_clanbonus"].ToString().ToLower(); }

                    // With the figures above, the total is 1800 + 90 + 180 = 2070, and the trailer
                    // button shows 2070 × 1.5 = 3105.
                    MissionCompleteMoney = teka_award + bonus_award + clan_skil;
                    string callout_text = "" + Lang.mess["type_gryz"] + ": " + Lang.mess["gryz_" + (int)p_miss._TypeeGryz] + "\n" + Lang.mess["award_gryz"] + ":\n" + teka_award + " " + Lang.mess["coin"] + "" + bonus_award_text + "" + clan_skil_text + "\n" + timer_text + "\n" + Lang.mess["mass_gryz"] + ": " + p_miss.mass + " " + Lang.mess["kg"].ToString().ToLower();

                    GameObject.Find("MissionWindow/Image/InfoText/TextType").GetComponent<UnityEngine.UI.Text>().text = callout_text;
                    GameObject.Find("MissionWindow/Image/ButtonEnable/ButtonNonePricep/price").GetComponent<UnityEngine.UI.Text>().text = "[" + MissionCompleteMoney + " " + Lang.mess["coin"] + "]";

                    if (p_miss.pricep)
                    {
                        GameObject.Find("MissionWindow/Image/ButtonEnable").transform.Find("ButtonPricep").gameObject.SetActive(true);
                        GameObject.Find("MissionWindow/Image/ButtonEnable/ButtonPricep/price").GetComponent<UnityEngine.UI.Text>().text = "[" + Mathf.RoundToInt(MissionCompleteMoney * 1.5F) + " " + Lang.mess["coin"] + "]";
                    }else{ GameObject.Find("MissionWindow/Image/ButtonEnable").transform.Find("ButtonPricep").gameObject.SetActive(false);  }

                    ls_mapmanager.ShowMissionOnWindow(Missions[time_m_id].StartMission.GetComponent<ls_drawicon>(), Missions[time_m_id].FinishMission.GetComponent<ls_drawicon>());

                }
            }
            else{ StartMission(false); }
        }
    }

    /// <summary>
    /// Indexes the car's allowed_gryz array by the mission's cargo enum value, so the array must
    /// have a slot for every cargo type. Also records id as time_m_id.
    /// </summary>
    public bool CheckAllowedGryz(int id)
    {
        time_m_id = id;
        if (MainScript.car.GetComponent<InfoCar>().allowed_gryz[(int)Missions[time_m_id].StartMission.GetComponent<StartMissionObj>()._TypeeGryz] == true)
        { 
            return true; 
        }
        else 
        { return false; }
    }

    /// <summary>
    /// Starts the mission last picked in the popup. It needs an allowed cargo type and no running
    /// mission; otherwise it changes nothing.
    /// </summary>
    public void StartMission(bool pricep)
    {
        if (CheckAllowedGryz(time_m_id))
        {
            if (!mission_enable)
            {
                mission_enable = true;
                save_mission_id = time_m_id;
                // FinishMission unlocks achievement 22 only if this flag is still false when the
                // delivery completes.
                GameObject.Find("MAIN").GetComponent<Rope>().isUseRopeForAchiev = false;

                // РАССЧИТЫВАЕМ время для миссии
                timerAll = Missions[save_mission_id].StartMission.GetComponent<StartMissionObj>().timer;

                // The timer window is shown only for timed missions.
                if (timerAll != -1) { TimerText.gameObject.transform.parent.transform.gameObject.SetActive(true); }

                // Every start and finish marker is hidden first, so this mission's finish marker,
                // shown next, is the only one visible.
                DeactiveOtherMission(true);

                Missions[save_mission_id].FinishMission.SetActive(true);

                save_dop_mass = Missions[save_mission_id].StartMission.GetComponent<StartMissionObj>().mass;

                // Cargo mass is added to the car body; FinishMission subtracts the same
                // save_dop_mass.
                MainScript.car.GetComponent<Rigidbody>().mass += save_dop_mass;

                // Toggles the mission window that OpenPopUp opened, closing it.
                GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("enter_mission");

                // Включить груз машине
                string gryz_type = Missions[time_m_id].StartMission.GetComponent<StartMissionObj>()._TypeeGryz.ToString();
                MainScript.car.GetComponent<VehicleMain>().ActivateGryz(true, gryz_type);

                if (MainScript.multiplayer)
                {
                    // RPC arguments are this player's ID, cargo on, the cargo type name and false.
                    GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActivateGryzMP", PhotonTargets.Others, new object[] { PhotonNetwork.player.ID, true, gryz_type, false });
                }

                pricep_enable = pricep;
                if (pricep)
                {
                    // Trailer missions pay half again; the 2070 example becomes 3105, matching the
                    // trailer button's price.
                    MissionCompleteMoney = Mathf.RoundToInt(MissionCompleteMoney * 1.5F);
                    GameObject.Find("MAIN").GetComponent<TruckManager>().AddTruck(gryz_type);
                    MainScript.is_pricep_curr = true;

                    if (MainScript.multiplayer)
                    {
                        GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("Trailer", PhotonTargets.Others, new object[] { PhotonNetwork.player.ID, true, gryz_type });
                    }
                }else
                {
                    MainScript.is_pricep_curr = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns at once when no mission is running, so repeated calls have no effect. Every ending
    /// path comes through here.
    /// </summary>
    public void FinishMission(string action="none")
    {

        if (mission_enable)
        {
            // Hides the car's Body/Gryz child named after the cargo type.
            MainScript.car.transform.Find("Body/Gryz").transform.Find("" + Missions[time_m_id].StartMission.GetComponent<StartMissionObj>()._TypeeGryz.ToString()).gameObject.SetActive(false);
            mission_enable = false;
            timerAll = 0;
            timerMission = 0;
            TimerText.gameObject.transform.parent.transform.gameObject.SetActive(false);

            // Restores the markers to the same state Start sets up: all start markers shown, all
            // finish markers hidden.
            DeactiveOtherMission(false);

            string gryz_type = Missions[time_m_id].StartMission.GetComponent<StartMissionObj>()._TypeeGryz.ToString();
            // Выключить груз машине
            MainScript.car.GetComponent<VehicleMain>().ActivateGryz(false, gryz_type);

            if (MainScript.multiplayer)
            {
                GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActivateGryzMP", PhotonTargets.Others, new object[] { PhotonNetwork.player.ID, false, gryz_type, false });
            }


            MainScript.car.GetComponent<Rigidbody>().mass -= save_dop_mass;

            if (pricep_enable) 
            { 
                GameObject.Find("MAIN").GetComponent<TruckManager>().RemoveTruck();
                MainScript.is_pricep_curr = false;
                if (MainScript.multiplayer)
                {
                    // The trailer-off RPC sends "0" as the cargo type.
                    GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("Trailer", PhotonTargets.Others, new object[] { PhotonNetwork.player.ID, false, "0" });
                }
            }

            // Only "complete" pays and updates progress; "time_over" shows a toast; the default
            // "none" used by StopMission just cleans up.
            switch (action)
            {
                case "complete": // УСПЕШНОЕ ЗАВЕРШЕНИЕ
                    MainScript.ShowTextTicker("Игрок " + PrefsJSON.GetString("player", "local_name") + " отвез груз на базу");
                    GameObject.Find("MAIN").GetComponent<MainScript>().money_round += MissionCompleteMoney;
                    MoneyTransaction.AddMoney(MissionCompleteMoney);

                    // Clan points by total pay: for example, 3105 gives 1, 45000 gives 3, and
                    // 150000 or more gives 6.
                    if (MissionCompleteMoney < 10000) { add_score = 1; }
                    else if (MissionCompleteMoney >= 10000 && MissionCompleteMoney < 30000) { add_score = 2; }
                    else if (MissionCompleteMoney >= 30000 && MissionCompleteMoney < 60000) { add_score = 3; }
                    else if (MissionCompleteMoney >= 60000 && MissionCompleteMoney < 100000) { add_score = 4; }
                    else if (MissionCompleteMoney >= 100000 && MissionCompleteMoney < 150000) { add_score = 5; }
                    else if (MissionCompleteMoney >= 150000) { add_score = 6; }

                    // A clan ID longer than five characters counts as clan membership; the points
                    // are added to the stored "add_score" total.
                    if (PrefsJSON.GetString("clan", "id").Length > 5) { PrefsJSON.Set("clan", "add_score", (PrefsJSON.GetInt("clan", "add_score") + add_score).ToString()); Toast.Show("Начислено очков клана: " + add_score); }

                    Achievement.Unlock(2);
                    Achievement.AddProgress(10, 1);

                    // Increments the saved count of completed missions.
                    PrefsJSON.Set("other", "complete_missions", "" + (PrefsJSON.GetInt("other", "complete_missions") + 1));
                    if (!GameObject.Find("MAIN").GetComponent<Rope>().isUseRopeForAchiev) { Achievement.Unlock(22); }

                    break;
                case "time_over": // ВРЕМЯ ВЫШЛО
                    Toast.Show("" + Lang.mess["time_is_over"]);
                    break;

            }

        }
    }

    public void StopMission()
    {
        // Takes down the cargo, its mass, the trailer, the timer and the markers as a finish does,
        // without pay.
        FinishMission();
        new MobileNativeMessage(Lang.mess["attention"] + "", Lang.mess["you_cancel_mission"] + "");
    }

    /// <summary>
    /// True hides all start and finish markers while a mission runs; false shows all start markers
    /// and hides all finish markers again.
    /// </summary>
    void DeactiveOtherMission(bool start_mission)
    {
        if (start_mission)
        {
            for (int i = 0; i < Missions.Length; i++)
            {
                Missions[i].FinishMission.SetActive(false);
                Missions[i].StartMission.SetActive(false);
            }
        }else
        {
            for (int i = 0; i < Missions.Length; i++)
            {
                Missions[i].StartMission.SetActive(true);
                Missions[i].FinishMission.SetActive(false);
            }
        }

    }
}
