/*
 * Drives the game's main menu. On each load it builds a default save on the first run, writes the
 * car price table again, fills in sign-in credentials and checks the Android licence to decide
 * whether the Multiplayer button can be used. Navigation runs through OpenPage and ClosePage.
 * OpenPage hides every entry of Pages and turns on the set for the named screen. ClosePage walks
 * back through the ten-slot last_page history, and the dont_save flag they share keeps a back step
 * from being recorded as a new visit. The map picker stores its index in PlayerPrefs "select_map",
 * and StartGame either loads that level through the LoadLevel scene or, in multiplayer mode, moves
 * on to the multiplayer page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Security.Cryptography;

public class MainMenu : MonoBehaviour 
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; the two level-select pages set it and
    /// StartGame branches on it.
    /// </summary>
    public static bool mp_on = false;
    /// <summary>
    /// OpenPage indexes this array directly up to entry 34, so it needs at least 35 assigned
    /// objects.
    /// </summary>
    public GameObject[] Pages;
    public Sprite[] CarsImages;
    public GameObject CanvasObjSelectCar, CanvasObjSelectBonus;
    public Sprite[] MapPreviewImages;
    public GameObject NotLicense, VKSubscribe, PrefabListFriends;
    public Transform ContentSelectLogoClan;
    /// <summary>
    /// Stays 0 until the licence check reports; then it is 1 for licensed, 2 for not licensed and 3
    /// for an error. Start sets it to 1 straight away when "license_ok" is already 1.
    /// </summary>
    public int license;
    /// <summary>
    /// One-shot flag set by ClosePage so that the following OpenPage shows the earlier page without
    /// pushing it onto last_page.
    /// </summary>
    private bool dont_save = false;
    /// <summary>
    /// Page history with the newest entry at the last index (9) and the one before it at index 8;
    /// older entries move toward index 0 and fall off there.
    /// </summary>
    private string[] last_page = new string[10];
    /// <summary>
    /// Index into MapPreviewImages, kept between 0 and its length minus one by ChangeMap.
    /// </summary>
    private int select_map_time = 0;
    // The game's own version: the update check compares versionCode, the online check mp_ver.
    public const string versionCode = "1", versionName = "1.0", mp_ver = "1";
    
    /// <summary>
    /// Runs before Start on every menu load. Only the block guarded by "first_start" runs once. The
    /// prices are written again on each load, the clan fields only while not signed in.
    /// </summary>
    void Awake () 
    {	
        PlayerPrefs.SetString("versionCode", versionCode);
        PlayerPrefs.SetString("versionName", versionName);
        PlayerPrefs.SetString("mp_ver", mp_ver);
        // Clearing CarID on every menu load means StartGame refuses to start until a car is picked
        // again; BonusID -1 likewise starts with no bonus chosen.
        PlayerPrefs.DeleteKey("CarID");
        PlayerPrefs.SetInt("BonusID", -1);
        // Seeds the history so the first ClosePage or repeated OpenPage("main") sees the main page
        // as current.
        last_page[last_page.Length - 1] = "main";
        if (!PlayerPrefs.HasKey("first_start"))
        {
            PlayerPrefs.SetString("first_start", "true");
            SimpleJSON.JSONClass data = new SimpleJSON.JSONClass();
            // Builds entries for 20 cars even though the price table below covers only cars 0 to
            // 11; only car 0 starts as bought.
            for (int i = 0; i < 20; i++)
            {
                if (i == 0) data["cars"] ["" + i]["buy"] = "true";
                else data["cars"] ["" + i]["buy"] = "false";
                data["cars"] ["" + i]["level"] = "0";
                data["cars"] ["" + i]["exp"] = "0";
                data["cars"] ["" + i]["wheel"] = "0";
                data["cars"] ["" + i]["brake"] = "0";
                data["cars"] ["" + i]["lift"] = "0";
                data["cars"] ["" + i]["suspens"] = "0";
                data["cars"] ["" + i]["tuning"] = "0";
                data["cars"] ["" + i]["transmis"] = "0";
                data["cars"] ["" + i]["power"] = "0";
                data["cars"] ["" + i]["com"] = "0";
                data["cars"] ["" + i]["rope"] = "0";
                data["cars"] ["" + i]["beep"] = "0";
                data["cars"] ["" + i]["garage_body"] = "0";
                data["cars"] ["" + i]["garage_wheel"] = "100000000000000000000000000000";
                data["cars"] ["" + i]["garage_beep"] = "100000000000000000000000000000";
            }
            data["player"]["money"] = "0";
            // The guest number is three digits, the first from 1 to 9 and the others from 0 to 9,
            // so it ranges from 100 to 999, e.g. "№407".
            data["player"]["local_name"] = Lang.mess["guest"] + " №" + Random.Range(1, 10) + "" + Random.Range(0,10) + "" + Random.Range(0,10);
            data["player"]["avatar"] = "0";
            data["player"]["volume"] = "true";
            data["player"]["vibrate"] = "false";
            data["player"]["grass"] = "false";
            data["player"]["animals"] = "false";
            data["player"]["settings_pack"] = "4";
            data["player"]["camera"] = "0";
            data["player"]["control"] = "0";
            data["player"]["trans_id"] = "0";
            data["player"]["exp"] = "0";
            data["player"]["level"] = "0";
            // Needs an active "Achievements" object in the scene on the first run, or the Find
            // returns null.
            data["player"]["achiev"] = GameObject.Find("Achievements").GetComponent<Achievement>().SetPrefs();
            data["player"]["per"] = "0";
            data["other"]["color_nick"] = "0";
            data["other"]["status_acc"] = "0";
            data["other"]["gos_nomer"] = "0";
            data["other"]["ads"] = "YOUR_ADS_APP_KEY";
            data["other"]["garage"] = "0";
            data["other"]["every_time"] = "0";
            data["other"]["every_days"] = "0";
            data["other"]["buy_app"] = "true";
            data["other"]["option1"] = "0";
            data["other"]["option2"] = "0";
            data["other"]["option3"] = "0";
            data["bonus"]["wheelpower"] = "false";
            data["bonus"]["money_x"] = "false";
            data["bonus"]["power"] = "false";
            data["bonus"]["fuel"] = "false";
            data["tasks"]["vk"] = "false";
            data["tasks"]["facebook"] = "false";
            data["tasks"]["deliv_cargo3"] = "0";
            data["tasks"]["deliv_cargo5"] = "0";
            PrefsJSON.EncodeTextMD5(data);
        }
        // Runs on every load, after the first-run block, so a save from the first run already
        // exists when its fields are read.
        AddNonePrefs();
        // The price table is rebuilt and written through LocalJSON on every load rather than kept
        // in the player save, so edits here take effect on the next menu load.
        SimpleJSON.JSONClass data_folder = new SimpleJSON.JSONClass();
        data_folder["cars"]["0"]["price"] = "13000";
        data_folder["cars"]["1"]["price"] = "45000";
        data_folder["cars"]["2"]["price"] = "15000";
        data_folder["cars"]["3"]["price"] = "352500";
        data_folder["cars"]["4"]["price"] = "300000";
        data_folder["cars"]["5"]["price"] = "450000";
        data_folder["cars"]["6"]["price"] = "180000";
        data_folder["cars"]["7"]["price"] = "1000000";
        data_folder["cars"]["8"]["price"] = "0";
        data_folder["cars"]["9"]["price"] = "1500000";
        data_folder["cars"]["10"]["price"] = "1700000";
        data_folder["cars"]["11"]["price"] = "1900000";
        LocalJSON.EncodeText(data_folder);
        UpBar("refresh");
        // While not signed in (at a start), clan skills 0 to 8 and the clan identity are reset to
        // empty until the sign-in reads them back; back from a map, the ones read then are kept.
        if (BrainCloudWrapper.GetBC().IsAuthenticated()) return;
        // Skill indexes 0 to 8 are reset; skill5 is the one the multiplayer page reads to decide
        // whether the private-room toggle is shown.
        for (int i = 0; i < 9; i++)
        {
            PrefsJSON.Set("clan", "skill" + i, "0");
        }
        PrefsJSON.Set("clan", "id", "");
        PrefsJSON.Set("clan", "name", "");
        PrefsJSON.Set("clan", "tag", "");
        PrefsJSON.Set("clan", "owner", "0");
    }

    /// <summary>
    /// Returns a digit from 0 to 8. Bytes 252 to 255 are drawn again because 252 is 9 × 28, so each
    /// remainder from 0 to 8 comes from exactly 28 byte values and is equally likely.
    /// </summary>
    private static int SecureDigit()
    {
        byte[] buffer = new byte[1];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            do
            {
                rng.GetBytes(buffer);
            }
            while (buffer[0] >= 252);
        }
        return buffer[0] % 9;
    }

    /// <summary>
    /// Fills in account fields that the save lacks and is called from Awake on each load. It
    /// changes nothing once a username exists.
    /// </summary>
    public void AddNonePrefs()
    {
        if (PrefsJSON.GetString("player", "username").Length <= 0)
        {
            // The device identifier serves as the username, so the same device gets the same
            // account name even after the save is rebuilt.
            PrefsJSON.Set("player", "username", "" + SystemInfo.deviceUniqueIdentifier);
            // Six digits from SecureDigit, each from 0 to 8, e.g. "305718".
            PrefsJSON.Set("player", "password", "" + SecureDigit() + "" + SecureDigit() + "" + SecureDigit() + "" + SecureDigit() + "" + SecureDigit() + "" + SecureDigit());
            PrefsJSON.Set("player", "profileId", "");
            PrefsJSON.Set("player", "pictureUrl", "");
            // When Settings.log is on, the random password is replaced by a fixed value.
            if (Settings.log) PrefsJSON.Set("player", "password", "1234");
        }
        // While car 8 is not bought, its upgrade levels are forced to these preset values on every
        // load; after purchase they are no longer touched here.
        if (!PrefsJSON.GetBool("cars", "8", "buy"))
        {
            PrefsJSON.Set("cars", "8", "wheel", "7");
            PrefsJSON.Set("cars", "8", "brake", "10");
            PrefsJSON.Set("cars", "8", "transmis", "5");
            PrefsJSON.Set("cars", "8", "power", "5");
            PrefsJSON.Set("cars", "8", "rope", "10");
            PrefsJSON.Set("cars", "8", "beep", "5");
        }
    }
    
	void Start () 
    {
        // The subscribe banner shows until the "vk" task flag is set by OpenURL("vk_subscript").
        if (!PrefsJSON.GetBool("tasks", "vk")) VKSubscribe.SetActive(true);
        // Without a stored licence result the Multiplayer button stays disabled until
        // LicenseRequestResult enables it. Nothing in this class writes "license_ok", so the check
        // starts on each menu load until it is set elsewhere.
        if (PrefsJSON.GetInt("other", "license_ok") != 1)
        {
            GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = false;
            // The handler is added on every Start that needs the check, so the menu must exist
            // when the result comes back, since the handler looks objects up by name.
            AN_LicenseManager.OnLicenseRequestResult += LicenseRequestResult;
            AN_LicenseManager.Instance.StartLicenseRequest(AndroidNativeSettings.Instance.base64EncodedPublicKey);
        }
        else license = 1;
        // Adds progress to achievement 18 on each menu Start, so returning to the menu counts
        // again.
        Achievement.AddProgress(18, 1f);
        GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().Init(false);
    }

    /// <summary>
    /// Maps the licence status onto the license field and the Multiplayer button. In developer mode
    /// the result is ignored, leaving license at 0 and the button disabled, and statuses other than
    /// the three listed also change nothing.
    /// </summary>
    void LicenseRequestResult(AN_LicenseRequestResult result) 
    {
        if (!Settings.DeveloperMode)
        {
            switch (result.Status)
            {
                case AN_LicenseStatusCode.LICENSED:
                    license = 1;
                    GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = true;
                    break;
                case AN_LicenseStatusCode.NOT_LICENSED:
                    license = 2;
                    GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = false;
                    break;
                case AN_LicenseStatusCode.ERROR:
                    license = 3;
                    GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = false;
                    break;
            }
        }
    }
    
    /// <summary>
    /// Goes back one step. It opens the page at index 8 without recording it, then moves every
    /// entry up one slot, dropping the current page at index 9 and leaving index 0 null. For
    /// example, the history [..., "main", "play", "multiplayer"] becomes [..., "main", "play"] with
    /// the play page shown.
    /// </summary>
    public void ClosePage()
    {
        bool close_main = false;
        // Leaving for the main or play page ends the Photon connection.
        if (last_page[last_page.Length - 2] == "main" || last_page[last_page.Length - 2] == "play")
        {
            // The play page is not a stopping point: after the step back onto it, the recursive
            // call below goes back once more, normally to main.
            if (last_page[last_page.Length - 2] == "play") close_main = true;
            GameObject.Find("MAIN").GetComponent<ConnectInMenu>().DisconnectPhoton();
        }
        dont_save = true;
        // A null slot means the history has run out, so the main page is the fallback.
        if (last_page[last_page.Length - 2] != null) OpenPage(last_page[last_page.Length - 2]);
        else OpenPage("main");
        string[] last_page_1 = new string[10];
        for (int i = 1; i < last_page.Length; i++)
        {
            last_page_1[i] = last_page[i-1];
        }
        last_page = last_page_1;
        // Runs after the shift so the recursive step reads the updated history.
        if (close_main) ClosePage();
    }
    
    /// <summary>
    /// Shows the named screen and records it as the newest history entry. Asking for the page
    /// already at index 9 does nothing at all, not even a header refresh.
    /// </summary>
    public void OpenPage(string name)
    {
        if (last_page[last_page.Length - 1] != name)
        {
            // When ClosePage has set dont_save, the history is left alone here because ClosePage
            // shifts it itself afterwards.
            if (!dont_save)
            {
                for (int i = 0; i < last_page.Length - 1; i++)
                {
                    last_page[i] = last_page[i+1];
                }
                last_page[last_page.Length - 1] = name;
            }
            // Cleared only when the page actually changes, so a dont_save set before a call for
            // the current page carries over to the next OpenPage.
            dont_save = false;
            UpBar("refresh");
            // Every page object is hidden first, so each case lists the full set of objects its
            // screen needs; a name with no case leaves all of them hidden.
            for (int i = 0; i < Pages.Length; i++)
            {
                Pages[i].SetActive(false);
            }
            switch (name)
            {
                case "main":
                    if (PlayerPrefs.HasKey("in_game"))PlayerPrefs.DeleteKey("in_game");
                    Pages[0].SetActive(true);
                    break;
                case "bonus":
                    Pages[0].SetActive(true);
                    Pages[1].SetActive(true);
                    break;
                case "save":
                    Pages[0].SetActive(true);
                    Pages[2].SetActive(true);
                    break;
                case "play":
                    Pages[0].SetActive(true);
                    Pages[3].SetActive(true);
                    // Clears any pending room name so that opening the multiplayer page later does
                    // not auto-connect from a stale invite.
                    BrainCloudUnity.GallaRelMainMenu.room_name_autoconnect = "";
                    break;
                case "settings":
                    Pages[0].SetActive(true);
                    Pages[4].SetActive(true);
                    GameObject.Find("MAIN").GetComponent<Settings>().ChangeVolume("show");
                    GameObject.Find("MAIN").GetComponent<Settings>().ChangeVibrate("show");
                    GameObject.Find("MAIN").GetComponent<Settings>().ChangeQuality(-1);
                    GameObject.Find("MAIN").GetComponent<Settings>().ChangeLanguage("show");
                    break;
                case "changenick":
                    Pages[26].SetActive(true);
                    GameObject.Find("MAIN").GetComponent<Settings>().ChangeNick("show");
                    UpBar("refresh");
                    break;
                case "select_level":
                    mp_on = false;
                    PlayerPrefs.SetString("mp", "false");
                    Pages[6].SetActive(true);
                    Pages[7].SetActive(true);
                    // "default" matches neither arrow case in ChangeMap, so it only refreshes the
                    // preview for the map index already chosen.
                    ChangeMap("default");
                    UpBar("title", "" + Lang.mess["select_map"]);
                    GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/Start/Text").GetComponent<Text>().text = "" + Lang.mess["play_go"];
                    break;
                case "select_level_mp":
                    mp_on = true;
                    PlayerPrefs.SetString("mp", "true");
                    Pages[6].SetActive(true);
                    Pages[7].SetActive(true);
                    ChangeMap("default");
                    UpBar("title", "" + Lang.mess["select_map"]);
                    GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/Start/Text").GetComponent<Text>().text = "" + Lang.mess["next"];
                    break;
                case "select_car":
                    Pages[6].SetActive(true);
                    Pages[7].SetActive(true);
                    Pages[8].SetActive(true);
                    OpenSelectCar();
                    break;
                case "select_bonus":
                    Pages[6].SetActive(true);
                    Pages[7].SetActive(true);
                    Pages[9].SetActive(true);
                    OpenSelectBonus();
                    break;
                case "multiplayer":
                    Pages[6].SetActive(true);
                    Pages[10].SetActive(true);
                    GameObject.Find("NickMP").GetComponent<Text>().text = PhotonNetwork.playerName;
                    UpBar("title", "" + Lang.mess["multiplayer_title"]);
                    GameObject.Find("MAIN").GetComponent<ConnectInMenu>().WriteListServer();
                    Pages[11].SetActive(true);
                    // A room name set by the social side (length above 1) is consumed once: it is
                    // copied to ConnectInMenu, cleared, and the connection starts at once.
                    if (BrainCloudUnity.GallaRelMainMenu.room_name_autoconnect.Length > 1)
                    {
                        GameObject.Find("MAIN").GetComponent<ConnectInMenu>().name_server_connect = BrainCloudUnity.GallaRelMainMenu.room_name_autoconnect;
                        BrainCloudUnity.GallaRelMainMenu.room_name_autoconnect = "";
                        GameObject.Find("MAIN").GetComponent<ConnectInMenu>().ConnectServer();
                    }
                    // The private-room toggle is offered when a "Reporter" object is present or
                    // clan skill 5 is 1; Awake resets that skill to 0 while not signed in.
                    if (GameObject.Find("Reporter") != null || PrefsJSON.GetInt("clan", "skill5") == 1)
                    {
                        GameObject.Find("Canvas").transform.Find("MultiplayerPage/RightBlock/FriendBlock/TogglePrivate").gameObject.SetActive(true);
                        GameObject.Find("Canvas").transform.Find("MultiplayerPage/RightBlock/FriendBlock/TogglePrivate").gameObject.GetComponent<Toggle>().interactable = true;
                    }
                    else
                    {
                        GameObject.Find("Canvas").transform.Find("MultiplayerPage/RightBlock/FriendBlock/TogglePrivate").gameObject.SetActive(false);
                        GameObject.Find("Canvas").transform.Find("MultiplayerPage/RightBlock/FriendBlock/TogglePrivate").gameObject.GetComponent<Toggle>().interactable = false;
                    }
                    break;
                case "listserver_block":
                    Pages[6].SetActive(true);
                    Pages[10].SetActive(true);
                    Pages[11].SetActive(true);
                    // Coming straight from the multiplayer page, this steps back at once, so the
                    // history ends on "multiplayer" again with the multiplayer page shown.
                    if (last_page[last_page.Length - 2] == "multiplayer") ClosePage();
                    break;
                case "friend_block":
                    Pages[6].SetActive(true);
                    Pages[10].SetActive(true);
                    Pages[12].SetActive(true);
                    break;
                case "donate":
                    Pages[6].SetActive(true);
                    Pages[13].SetActive(true);
                    Pages[14].SetActive(true);
                    break;
                case "monetshop":
                    Pages[6].SetActive(true);
                    Pages[13].SetActive(true);
                    Pages[14].SetActive(false);
                    Pages[15].SetActive(true);
                    GetComponent<MonetShop>().CheckCatalog();
                    break;
                case "popup_bonus":
                    Pages[13].SetActive(true);
                    Pages[14].SetActive(false);
                    Pages[15].SetActive(true);
                    Pages[16].SetActive(true);
                    break;
                case "popup_colornick":
                    Pages[13].SetActive(true);
                    Pages[14].SetActive(false);
                    Pages[15].SetActive(true);
                    Pages[17].SetActive(true);
                    break;
                case "popup_gosnomer":
                    Pages[13].SetActive(true);
                    Pages[14].SetActive(false);
                    Pages[15].SetActive(true);
                    Pages[18].SetActive(true);
                    break;
                case "none_money":
                    // Steps back first so the screen behind is the previous page, and then lays
                    // the no-money popup on top of it. If that previous page is main or play, the
                    // Photon connection is closed as part of the step back.
                    ClosePage();
                    Pages[19].SetActive(true);
                    break;
                case "accept_connect_to_player":
                    Pages[21].SetActive(true);
                    break;
                case "accept_delete_friend":
                    Pages[22].SetActive(true);
                    break;
                case "optimize":
                    // The target scene name travels through the "loadlevel" key and the LoadLevel
                    // scene is loaded in its place; "garage" and StartGame use the same route.
                    PlayerPrefs.SetString("loadlevel", "Optimize");
                    Application.LoadLevel("LoadLevel");
                    break;
                case "about_us":
                    Pages[0].SetActive(true);
                    Pages[4].SetActive(true);
                    Pages[23].SetActive(true);
                    break;
                case "garage":
                    PlayerPrefs.SetString("loadlevel", "Garage");
                    Application.LoadLevel("LoadLevel");
                    break;
                case "achiv":
                    Pages[24].SetActive(true);
                    Pages[24].GetComponentInParent<Achievement>().ShowListScript();
                    break;
                case "friend_list":
                    Pages[25].SetActive(true);
                    Pages[30].SetActive(true);
                    GameObject.Find("Nick").GetComponent<Text>().text = PrefsJSON.GetString("player", "local_name");
                    break;
                case "sale":
                    Pages[0].SetActive(true);
                    Pages[27].SetActive(true);
                    break;
                case "my_clan":
                    // The skills button is hidden on each visit here; whether it comes back
                    // depends on what OpenMyClan does.
                    GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("SkillsBtn").gameObject.SetActive(false);
                    Pages[25].SetActive(true);
                    Pages[28].SetActive(true);
                    Pages[29].SetActive(true);
                    GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().OpenMyClan();
                    break;
                case "create_clan":
                    GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("NoneClan").gameObject.SetActive(false);
                    Pages[25].SetActive(true);
                    Pages[28].SetActive(true);
                    Pages[29].SetActive(true);
                    Pages[31].SetActive(true);
                    break;
                case "bonus_clan":
                    Pages[25].SetActive(true);
                    Pages[28].SetActive(true);
                    Pages[29].SetActive(true);
                    Pages[32].SetActive(true);
                    break;
                case "info_clan":
                    Pages[25].SetActive(true);
                    Pages[28].SetActive(true);
                    Pages[29].SetActive(true);
                    Pages[33].SetActive(true);
                    break;
                case "none_clan":
                    Pages[25].SetActive(true);
                    Pages[28].SetActive(true);
                    Pages[29].SetActive(true);
                    Pages[34].SetActive(true);
                    break;
            }
        }
    }

    public void MessageNoneFunction()
    {
        new MobileNativeMessage("Информация", "Извините данная опция еще недоступна в игре");
    }

    /// <summary>
    /// The page is shown before the friend list is requested, so the list is filled into a page
    /// that is already active.
    /// </summary>
    public void OpenFriendList()
    {
        OpenPage("friend_list");
        GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().LoadListFriends();
    }

    public void MpScreen(bool action)
    {
        Pages[20].SetActive(action);
    }
    
    public void OpenURL(string name)
    {
        switch (name)
        {
            case "vk":
                Application.OpenURL("https://links.example/vk");
                break;
            case "vk_subscript":
                Application.OpenURL("https://links.example/vk-subscribe");
                // The 2000 money reward and the banner removal happen only while the "vk" task
                // flag is false. The information message shows on every call.
                if (!PrefsJSON.GetBool("tasks", "vk"))
                {
                    MoneyTransaction.AddMoney(2000, true);
                    PrefsJSON.Set("tasks", "vk", "true");
                    VKSubscribe.SetActive(false);
                }
                new MobileNativeMessage("" + Lang.mess["information"], "" + Lang.mess["money_subsc"]);
                break;
            case "fb":
                Application.OpenURL("https://links.example/fb");
                break;
            case "gp":
                Application.OpenURL("https://links.example/gp");
                break;
            case "ispirate_gp":
                Application.OpenURL("https://links.example/store");
                break;
            case "g+":
                Application.OpenURL("https://links.example/gplus");
                break;
            case "twitter":
                Application.OpenURL("https://links.example/twitter");
                break;
        }
    }

    /// <summary>
    /// Rebuilds the car list from its first child, which serves as the template for car 0. Destroy
    /// takes effect at the end of the frame, so the children keep their indexes during the clearing
    /// loop.
    /// </summary>
    public void OpenSelectCar()
    {
        for (int i = 1; i < CanvasObjSelectCar.transform.childCount; i++)
        {
            if (CanvasObjSelectCar.transform.GetChild(i).gameObject) Destroy(CanvasObjSelectCar.transform.GetChild(i).gameObject);
        }
        CanvasObjSelectCar.transform.GetChild(0).Find("car_icon").GetComponent<Image>().sprite = CarsImages[0];
        CanvasObjSelectCar.transform.GetChild(0).Find("car_name").GetComponent<Text>().text = "" + Lang.mess["car_0"];
        
        // Clones are made for cars 1 to CarsImages.Length - 1, each tagged with its car index
        // through ClickButton.value. A car that is not bought gets its buy_win overlay.
        for (int i = 1; i < CarsImages.Length; i++)
        {
            GameObject GO = Instantiate(CanvasObjSelectCar.transform.GetChild(0).gameObject);
          
            GO.transform.SetParent(CanvasObjSelectCar.transform);
            GO.transform.localScale = new Vector3(1f, 1f, 1f);
            GO.transform.Find("car_icon").GetComponent<Image>().sprite = CarsImages[i];
            GO.transform.Find("car_name").GetComponent<Text>().text = "" + Lang.mess["car_" + i];
            GO.GetComponent<ClickButton>().value = i;
            if (!PrefsJSON.GetBool("cars", "" + i, "buy")) GO.transform.Find("buy_win").gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Only hides the purchase overlays for bought bonuses and never turns them back on. Children
    /// "0" to "3" map to money_x, power, fuel and wheelpower in that order.
    /// </summary>
    public void OpenSelectBonus()
    {
        if (PrefsJSON.GetBool("bonus", "money_x")) CanvasObjSelectBonus.transform.Find("0").Find("buy_win").gameObject.SetActive(false);
        if (PrefsJSON.GetBool("bonus", "power")) CanvasObjSelectBonus.transform.Find("1").Find("buy_win").gameObject.SetActive(false);
        if (PrefsJSON.GetBool("bonus", "fuel")) CanvasObjSelectBonus.transform.Find("2").Find("buy_win").gameObject.SetActive(false);
        if (PrefsJSON.GetBool("bonus", "wheelpower")) CanvasObjSelectBonus.transform.Find("3").Find("buy_win").gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the map index with "left" and "right" and stops at both ends. For example, with 3 maps
    /// at index 1, "right" moves to 2 and hides the right arrow. Any other action only redraws the
    /// current map.
    /// </summary>
    public void ChangeMap(string action)
    {
        if (MapPreviewImages.Length > 1)
        {
            switch (action)
            {
                case "left":
                    if (select_map_time != 0)select_map_time--;
                    GameObject.Find("Canvas/SelectLevelPage/LeftArrow").GetComponent<Image>().enabled = select_map_time != 0;
                    GameObject.Find("Canvas/SelectLevelPage/RightArrow").GetComponent<Image>().enabled = true;
                break;
                case "right":
                    if (select_map_time != MapPreviewImages.Length - 1)select_map_time++;
                    GameObject.Find("Canvas/SelectLevelPage/LeftArrow").GetComponent<Image>().enabled = true;
                    GameObject.Find("Canvas/SelectLevelPage/RightArrow").GetComponent<Image>().enabled = select_map_time != MapPreviewImages.Length - 1;
                break;
            }
            GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/PreviewMap").GetComponent<Image>().sprite = MapPreviewImages[select_map_time];
        }
        else
        {
            GameObject.Find("Canvas/SelectLevelPage/LeftArrow").GetComponent<Image>().enabled = false;
            GameObject.Find("Canvas/SelectLevelPage/RightArrow").GetComponent<Image>().enabled = false;
        }
        // StartGame reads this key to choose the level, so it is written on every call, including
        // "default".
        PlayerPrefs.SetInt("select_map", select_map_time);
        GameObject.Find("Canvas/SelectLevelPage/PreviewMapBG/TitleMap").GetComponent<Text>().text = "" + Lang.mess["map_" + select_map_time];
    }

    /// <summary>
    /// "title" sets the header title and current money, "silver" shows the passed value as the
    /// money, and "refresh" rereads the money. The profile page's money is set from
    /// MoneyTransaction in every case, even for an action with no case.
    /// </summary>
    public void UpBar(string action, string value = "")
    {
        GameObject Canvas = GameObject.Find("Canvas");
        switch (action)
        {
            case "title":
                Canvas.transform.Find("UpBarPage/UpBarBg/TitlePage").GetComponent<Text>().text = "" + value;
                Canvas.transform.Find("UpBarPage/UpBarBg/Bar/BG/MoneyCount").GetComponent<Text>().text = "" + MoneyTransaction.GetMoney();
                GameObject.Find("MAIN").GetComponent<ProfileManager>().ShowLevel();
            break;
            case "silver":
                Canvas.transform.Find("UpBarPage/UpBarBg/Bar/BG/MoneyCount").GetComponent<Text>().text = "" + value;
                GameObject.Find("MAIN").GetComponent<ProfileManager>().ShowLevel();
            break;
            case "refresh":
                Canvas.transform.Find("UpBarPage/UpBarBg/Bar/BG/MoneyCount").GetComponent<Text>().text = "" + MoneyTransaction.GetMoney();
                GameObject.Find("MAIN").GetComponent<ProfileManager>().ShowLevel();
            break;
        }
        Canvas.transform.Find("ProfilePage").Find("BG").Find("MoneyCount").GetComponent<Text>().text = "" + MoneyTransaction.GetMoney();
    }

    public void StartGame()
    {
        // CarID is deleted in Awake, so this passes only after a car has been chosen on this menu
        // visit.
        if (PlayerPrefs.HasKey("CarID"))
        {
            if (mp_on) OpenPage("multiplayer");
            else
            {
                // The map index is passed as its decimal string, e.g. "2", through the same
                // "loadlevel" key that the garage and optimize pages use.
                PlayerPrefs.SetString("loadlevel", ""+PlayerPrefs.GetInt("select_map"));
                Application.LoadLevel("LoadLevel");
            }
        }
        else
        {
            new MobileNativeMessage( "" + Lang.mess["attention"], "" + Lang.mess["none_select_car"]);
        }
    }

    /// <summary>
    /// Accepting closes the invite popup and starts the Photon connection. Declining clears the
    /// pending room name so the multiplayer page won't auto-connect to it.
    /// </summary>
    public void ConnectToPlayer(bool isAccept)
    {
        if (isAccept)
        {
            ClosePage();
            GameObject.Find("MAIN").GetComponent<ConnectInMenu>().ConnectPhoton();
        }
        else
        {
            BrainCloudUnity.GallaRelMainMenu.room_name_autoconnect = "";
            ClosePage();
        }
    }
    
    public void AcceptDeleteFriend()
    {
        ClosePage();
    }

    /// <summary>
    /// The logo list is built only on the first call, when the content holder has no children;
    /// later calls just show the popup again.
    /// </summary>
    public void SelectLogoClan()
    {
        GameObject.Find("Canvas").transform.Find("popUpSelectLogo").gameObject.SetActive(true);
        if (ContentSelectLogoClan.childCount <= 0)
        {
            for (int i = 0; i < GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsClan.Length; i++)
            {
                GameObject GO = Instantiate(GameObject.Find("Avatars").GetComponent<Avatars>().PrefabBlockAvatar);
                GO.transform.parent = ContentSelectLogoClan.transform;
                GO.transform.localScale = new Vector3(1f, 1f);
                GO.transform.Find("Icon").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsClan[i];
                GO.transform.Find("Price").Find("text").GetComponent<Text>().text = "" + 0;
                GO.GetComponent<AvatarBlock>().avatar_id = i;
                // GO is declared inside the loop, so each listener captures its own block rather
                // than the last one created.
                GO.GetComponent<Button>().onClick.AddListener(() => { GO.GetComponent<AvatarBlock>().SelectLogoClan(); });
            }
        }
    }
}
