/*
 * Runs the local player's game session. Awake reads the multiplayer flag from PlayerPrefs, spawns
 * the chosen car prefab and places it at a start point. Start then applies the car's saved
 * PrefsJSON tuning and wires up the camera, fuel, transmission, horn and rope components. UI
 * buttons call OpenPage and the other public methods, which toggle Pages entries by fixed index,
 * set Time.timeScale when closing the pause page, and send Photon RPCs through the PhotonView on
 * "MAINMP" for repair, fuel, clan invites and kick votes. The static fields car, multiplayer and
 * is_pricep_curr are also read and written by Mission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainScript : MonoBehaviour
{
    public GameObject[] CarsPrefabs;
    public GameObject[] TrailersPrefabs;
    public GameObject[] WheelsPrefabs;
    public GameObject Truck_Wh_forw;
    public GameObject Truck_Wh_rear;
    public static int wheel_id_json;
    /// <summary>
    /// Indices used by OpenPage: 0 pause, 1 mission entry window, 2 chat, 3 repair help, 4 fuel
    /// help, 5 kick window, 6 achievements; the array must hold at least seven entries in that
    /// order.
    /// </summary>
    public GameObject[] Pages;

    /// <summary>
    /// Set in Awake from the "mp" PlayerPrefs string, and read statically by Mission and by the
    /// ticker methods below.
    /// </summary>
    public static bool multiplayer;
    /// <summary>
    /// Coins earned during this session; Mission adds each completed mission's pay, and the pause
    /// page shows it next to the saved total.
    /// </summary>
    public int money_round;

    public GameObject FastPanel;
    /// <summary>
    /// Indices 0 and 1 are the hazard-light button off and on icons; 2 and 3 are the fast panel
    /// open and closed icons.
    /// </summary>
    public Sprite[] SpriteIcons;

    [HideInInspector]
    public bool is_engine = true;
    public static GameObject Camera;
    public AudioClip[] Beeps;
    private VehicleMain VehicleMainScript;
    public Color[] ColorNick;
    /// <summary>
    /// Static handle to the spawned player car, assigned in Awake; every other method here, and
    /// Mission, dereference it, so Awake must run first.
    /// </summary>
    public static GameObject car = null;

    public GameObject CrashToRepairBtn;

    public GameObject VoicePanelOnePlayer;

    [HideInInspector]
    public bool is_radio;
    [HideInInspector]
    public bool is_water;
    [HideInInspector]
    public bool is_repair;

    /// <summary>
    /// Reset to true every time the pause page opens; ShowMoneyPause flips it to show or hide the
    /// money block.
    /// </summary>
    private bool show_money_pause = true;
	private bool fast_panel_open;
    private bool state_emer_btn;
    public static bool none_show_invite_clan;

    // КИК ИГРОКА =========
    private bool isAllowKick = true;
    /// <summary>
    /// Photon player ID sent as the target in the repair and fuel-help RPCs.
    /// </summary>
    public int trigger_player_id;
    // КИК ИГРОКА =========
    public static bool is_pricep_curr;

    /// <summary>
    /// Last player a kick vote was attempted against; -1 means none yet. It is never reset, so the
    /// same player cannot be voted on twice in a row.
    /// </summary>
    private int kicked_player_id = -1;
    private static Dictionary<string, int> gg;

    private void Awake()
    {
        // bool.Parse accepts only "True" or "False" in any letter case; a missing or empty "mp"
        // key makes it throw.
        multiplayer = bool.Parse(PlayerPrefs.GetString("mp"));

        if (multiplayer) //  мультиплеер
        {
            // Создаем игрока
            car = GetComponent<ConnectInGame>().CreateMpPlayer(CarsPrefabs[PlayerPrefs.GetInt("CarID")].name);

        }
        else // ссинглплеер
        {
            // Создаем игрока
            car = Instantiate(CarsPrefabs[PlayerPrefs.GetInt("CarID")]);
        }

        // Statics keep their values across scene loads, so a mission or trailer left active in an
        // earlier map is cleared here; otherwise RespawnPlayer would send the car to a mission
        // start.
        Mission.mission_enable = is_pricep_curr = false;
        // Random.Range with ints excludes the maximum, so pos is 0 to 5 and the scene needs
        // StartPointCar0 to StartPointCar5.
        RespawnPlayer(Random.Range(0, 6));
    }

    /// <summary>
    /// Teleports the car to start point "StartPointCar"+pos, or to the current mission's start
    /// marker while a mission runs; it is refused with a message while is_repair is set.
    /// </summary>
    public void RespawnPlayer(int pos)
    {
        if (!is_repair)
        { 
            if (!Mission.mission_enable)
            {
                car.transform.position = GameObject.Find("StartPointCar" + pos).transform.position;
                car.transform.rotation = GameObject.Find("StartPointCar" + pos).transform.rotation;
            }
            else
            {
                // save_mission_id is the index Mission.StartMission stored when the mission began.
                GameObject s_mis = GameObject.Find("MissionsGroup").GetComponent<Mission>().Missions[Mission.save_mission_id].StartMission;

                car.transform.position = s_mis.transform.position;
                car.transform.rotation = s_mis.transform.rotation;
            }
        }
        else
        {
            new MobileNativeMessage(Lang.mess["attention"] + "", Lang.mess["not_respawn_repair"] + "");
        }
    }

	// Use this for initialization
	void Start () 
    {
        int CarIntID = PlayerPrefs.GetInt("CarID");
       GameObject.FindWithTag("MainCamera").GetComponent<CameraController>().Init();

       VehicleMainScript = car.GetComponent<VehicleMain>();
       

       ChangeTuning GetTuningOptions = car.GetComponent<ChangeTuning>();
       GetTuningOptions.Init(false);

       // Each saved value is read from the "cars" section under this car's ID, so every car keeps
       // its own tuning.
       GetTuningOptions.ChangeLift(PrefsJSON.GetInt("cars", "" + CarIntID, "lift"));
       GetTuningOptions.ChangeSuspension(PrefsJSON.GetInt("cars", "" + CarIntID, "suspens"));
       GetTuningOptions.ChangeTransmission(PrefsJSON.GetInt("cars", "" + CarIntID, "transmis"));
       GetTuningOptions.ChangePower(PrefsJSON.GetInt("cars", "" + CarIntID, "power"));
       GetTuningOptions.ChangeBrake(PrefsJSON.GetInt("cars", "" + CarIntID, "brake"));
       GetTuningOptions.ChangeTuningBody(PrefsJSON.GetInt("cars", "" + CarIntID, "tuning"),false);


       // The wheel change is also given the saved lift value.
       GetTuningOptions.ChangeWheel(PrefsJSON.GetInt("cars", "" + CarIntID, "wheel"), PrefsJSON.GetInt("cars", "" + CarIntID, "lift"), 0);
       GetTuningOptions.ChangeGosNomer(PrefsJSON.GetString("other", "gos_nomer"));

       GetTuningOptions.GetComponent<CarController>().Cache();

       // Each session starts with half a tank; for example, a tank size of 80 starts at 40 of 80.
       GetComponent<ParamCar>().SetFuelCapacity(GetTuningOptions.GetComponent<InfoCar>().size_fuelbank / 2F, GetTuningOptions.GetComponent<InfoCar>().size_fuelbank);

       GetComponent<ParamCar>().ChangePrivod(2);

       GetComponent<ParamCar>().ChangeTransmission(PrefsJSON.GetInt("player", "trans_id"));

       VehicleMainScript.SetBeepSource(PrefsJSON.GetInt("cars", "" + CarIntID, "beep"));


       GetComponent<Rope>().SetLengthMax(PrefsJSON.GetInt("cars", "" + CarIntID, "rope"));
		
		Camera =  GameObject.Find("MainCamera");
        // The orbit camera follows the car's Body/CameraPoints child.
        Camera.GetComponent<TBOrbit>().ChangeTarget(car.transform.FindChild("Body/CameraPoints"));

        if (multiplayer){ Achievement.Unlock(16); }
	}

    /// <summary>
    /// Dispatches UI button actions by name; an unrecognised name does nothing.
    /// </summary>
    public void OpenPage(string name)
    {
        switch (name)
        {

            case "pause":
                // The pause entry toggles. Closing restores Time.timeScale to 1 and shows the
                // steering-wheel UI again only when the control setting is 1.
                if (Pages[0].GetActive())
                {
                    if (PrefsJSON.GetInt("player", "control") == 1) { GameObject.Find("Canvas").transform.Find("MainScreen/ButtonsControl").transform.Find("SWheelUI").gameObject.SetActive(true); } 
                    
                    Pages[0].SetActive(false);
                    Time.timeScale = 1F;
                    GetComponent<ls_mapmanager>().ClosePauseWindow();
                }
                else
                {
                    // Opening the pause page always hides the steering wheel and refreshes the
                    // saved total and this round's coins.
                    GameObject.Find("Canvas").transform.Find("MainScreen/ButtonsControl").transform.Find("SWheelUI").gameObject.SetActive(false);
                    Pages[0].SetActive(true);
                    
                    show_money_pause = true;
                    GameObject.Find("Canvas").transform.Find("PauseWindow/MoneyBlock").gameObject.SetActive(true);
                    GameObject.Find("Canvas").transform.Find("PauseWindow/MoneyBlock/MoneyAll").GetComponent<UnityEngine.UI.Text>().text = Lang.mess["all2"] + ": " + PrefsJSON.GetInt("player", "money") + " " + Lang.mess["coin"];
                    GameObject.Find("Canvas").transform.Find("PauseWindow/MoneyBlock/MoneyRound").GetComponent<UnityEngine.UI.Text>().text = Lang.mess["in_round"] + ": " + money_round + " " + Lang.mess["coin"];
                    GetComponent<ls_mapmanager>().OpenPauseWindow();
                }
                break;
            case "mainmenu":
                if (multiplayer)
                {
                    // Leaves the Photon room, then loads the loader scene, which reads "loadlevel"
                    // to know which scene to open next.
                    PhotonNetwork.Disconnect();
                }
                PlayerPrefs.SetString("loadlevel", "MainMenu");
                Application.LoadLevel("LoadLevel");
                break;

            case "restart":
                // Toggles the pause page before respawning, which closes it when restart is
                // pressed from inside the pause menu.
                OpenPage("pause");
                RespawnPlayer(UnityEngine.Random.Range(0,6));
                break;

            case "enter_mission":
                if (Pages[1].GetActive()) { Pages[1].SetActive(false); }
                else { Pages[1].SetActive(true); }
                break;

            case "chat":
                // ChatManager.is_open is kept in step with the chat page's visibility.
                if (Pages[2].GetActive()) { GetComponent<ChatManager>().is_open = false; Pages[2].SetActive(false); }
                else { GetComponent<ChatManager>().is_open = true; Pages[2].SetActive(true); GetComponent<ChatManager>().OpenWindow(); }
                break;

            case "helprepair_on":
                Pages[3].SetActive(true);
                break;
            case "helprepair_off":
                Pages[3].SetActive(false);
                break;

            case "helpfuel_on":
                Pages[4].SetActive(true);
                break;
            case "helpfuel_off":
                Pages[4].SetActive(false);
                break;

            case "exitgame":
                Application.Quit();
                break;

            case "kickwin":
                Pages[5].SetActive(true);
                break;

            case "achiv":
                Pages[6].SetActive(true);
                Pages[6].GetComponentInParent<Achievement>().ShowListScript();
                break;
            case "hide_achiv":
                Pages[6].SetActive(false);
                print("закончить");
                break;
        }
    }

    public void ShowMoneyPause()
    {
        // Flips the money block on the pause map between shown and hidden.
        show_money_pause = !show_money_pause;

        GameObject.Find("Canvas").transform.Find("PauseWindow/Map/MoneyBlock").gameObject.SetActive(show_money_pause);

    }

    public void OpenFastPanel()
    {
        // Toggles the fast panel and swaps the toggle button's icon to match.
        fast_panel_open = !fast_panel_open;
        FastPanel.SetActive(fast_panel_open);

        if (fast_panel_open)
        {
            GameObject.Find("OpenFastPanel").GetComponent<UnityEngine.UI.Image>().sprite = SpriteIcons[2];
        }
        else
        {
            GameObject.Find("OpenFastPanel").GetComponent<UnityEngine.UI.Image>().sprite = SpriteIcons[3];
        }
    }

    /// <summary>
    /// 0 turns hazard lights off, 1 turns them on, 2 toggles. Any other value keeps the current
    /// state but still refreshes the icon and resends it to the car.
    /// </summary>
    public void StartEmergencyBtn(int _val)
    {
        switch (_val)
        {
            case 0:
                state_emer_btn = false;
                break;
            case 1:
                state_emer_btn = true;
                break;
            case 2:
                state_emer_btn = !state_emer_btn;
                break;
        }
        

        if (state_emer_btn)
        {
            GameObject.Find("MainScreen").transform.Find("FastPanel/Avarika").GetComponent<UnityEngine.UI.Image>().sprite = SpriteIcons[1];
        }else
        {
            GameObject.Find("MainScreen").transform.Find("FastPanel/Avarika").GetComponent<UnityEngine.UI.Image>().sprite = SpriteIcons[0];
        }
        car.GetComponent<VehicleMain>().StartEmergency(state_emer_btn);
    }

    public void PressBeep()
    {
        VehicleMainScript.PressBeep();
    }

    public void StartMission(bool _pricep)
    {
       GameObject.Find("MissionsGroup").GetComponent<Mission>().StartMission(_pricep);
    }

    public void ClickRepairWin()
    {
        OpenPage("helprepair_off");
        PhotonView pv = GameObject.Find("MAINMP").GetComponent<PhotonView>();
        // PhotonTargets.All delivers the repair RPC to every client, the sender included.
        pv.RPC("RepairPlayer", PhotonTargets.All, new object[]{ trigger_player_id});

    }
    public void ClickHelpFuelWin()
    {
        OpenPage("helpfuel_off");
        PhotonView pv = GameObject.Find("MAINMP").GetComponent<PhotonView>();
        // DeleteFuelMP supplies the amount to give away; when it is zero or less, a toast is shown
        // and no RPC is sent.
        float fuel = GetComponent<ParamCar>().DeleteFuelMP();
        if (fuel > 0)
        {
            pv.RPC("HelpFuelPlayer", PhotonTargets.All, new object[] { trigger_player_id, fuel });
        }else{ Toast.Show("" + Lang.mess["help_fuel_small"]); }
        
    }

    /// <summary>
    /// Turning sound on needs all four flags clear; turning it off always works. With start_engine
    /// false, only the running-engine source is touched and the start sound is left alone.
    /// </summary>
    public void AudioEngine(bool _action, bool start_engine=true)
    {
        if (_action)
        {
            if (!is_radio && !is_water && !is_repair && is_engine)
            {
                car.GetComponent<VehicleAudio>().EngineAudio.enabled = true;
                if (start_engine)
                {
                    car.GetComponent<VehicleAudio>().StartEngineAudio.enabled = true;
                }
            }
        }else
        {
            car.GetComponent<VehicleAudio>().EngineAudio.enabled = false;
            if (start_engine)
            {
                car.GetComponent<VehicleAudio>().StartEngineAudio.enabled = false;
            }
        }

    }

    public void CrashToRepair()
    {
        car.GetComponent<VehicleMain>().Crash();
       
        // The key works as a once-per-install flag, so the repair hint message appears only on the
        // first crash.
        if (!PlayerPrefs.HasKey("crash_help_win"))
        {
            PlayerPrefs.SetInt("crash_help_win", 1);
            new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["repair_help_win"] + "");
        }
    }

    public void AddFriend()
    {
        // The add-friend button is hidden before the request so it cannot be pressed again for the
        // same player.
        GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonFriendAdd").gameObject.SetActive(false);

        int pl_id= GetComponent<ChatManager>().select_pl_id;

        // Looks up the chat's selected player in Photon's player list and passes that player's
        // "UserId" custom property.
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if (PhotonNetwork.playerList[i].ID == pl_id)
            {
                GameObject.Find("GallaRel").GetComponent<GallaRelGame>().AddFriend((string)PhotonNetwork.playerList[i].customProperties["UserId"]);
            }
        }
    }

    public void AddClan()
    {
        GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonClanAdd").gameObject.SetActive(false);

        int pl_id = GetComponent<ChatManager>().select_pl_id;

        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if (PhotonNetwork.playerList[i].ID == pl_id)
            {
                // The invite carries the target ID plus this player's clan ID and name, and goes
                // to every other client.
                GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("InviteClanPlayer", PhotonTargets.Others, new object[] { pl_id, PrefsJSON.GetString("clan", "id"), PrefsJSON.GetString("clan", "name") });
                
            }
        }
    }

    /// <summary>
    /// Hides the vote buttons and the kick button. A second attempt on the same player is refused.
    /// Otherwise the vote is sent if the cooldown allows, but the target is recorded either way:
    /// voting A, then B during cooldown, then B again later gives the "dont_kick2" message on the
    /// third try.
    /// </summary>
    public void VoteKickPlayer(int _player_id)
    {
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnNo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnYes").gameObject.SetActive(false);
        GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonKick").gameObject.SetActive(false);

        if (kicked_player_id != _player_id)
        {
            kicked_player_id = _player_id;
            if (isAllowKick)
            {

                PhotonView pv = GameObject.Find("MAINMP").GetComponent<PhotonView>();
                pv.RPC("VoteKickPlayer", PhotonTargets.All, new object[] { PhotonNetwork.player.ID, _player_id });
                isAllowKick = false;
                StartCoroutine(AllowKick());
            }
            else
            {
                new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["dont_kick"] + "");
            }
        }else{
            new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["dont_kick2"] + "");
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the 300-second (five-minute) cooldown stretches while
    /// Time.timeScale is below 1.
    /// </summary>
    private IEnumerator AllowKick()
    {
        yield return new WaitForSeconds(300);
        isAllowKick = true;
    }


    /// <summary>
    /// Hides both vote buttons so each client answers once, then broadcasts an argument-free accept
    /// to all clients.
    /// </summary>
    public void AcceptKickPlayer()
    {
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnNo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnYes").gameObject.SetActive(false);

        PhotonView pv = GameObject.Find("MAINMP").GetComponent<PhotonView>();
        pv.RPC("AcceptKickPlayer", PhotonTargets.All, new object[] { });
    }

    public void CancelKickPlayer()
    {
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnNo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnYes").gameObject.SetActive(false);
    }

    /// <summary>
    /// Static, so the choice to hide clan invites lasts for the rest of the app run.
    /// </summary>
    public void NoneShow()
    {
        none_show_invite_clan = true;
    }

    /// <summary>
    /// Broadcasts the text to every client, the sender included; in single player it does nothing.
    /// </summary>
    public static void ShowTextTicker(string _text)
    {
        if (multiplayer)
        {
            PhotonView pv = GameObject.Find("MAINMP").GetComponent<PhotonView>();
            pv.RPC("ShowTicker", PhotonTargets.All, new object[] { _text });          
        }
    }

    /// <summary>
    /// Shows the text only on this client through DataSend's ticker, with no RPC.
    /// </summary>
    public static void MyShowTextTicker(string _text)
    {
        if (multiplayer)
        {
            GameObject.Find("MAINMP").GetComponent<DataSend>().CacheTicker().ShowText(_text);
        }
    }
}
