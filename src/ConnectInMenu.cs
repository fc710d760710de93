/*
 * Runs the main-menu multiplayer flow on Photon. ConnectPhoton checks that the account is signed
 * in and that the game version is current, then connects. While start_connect is set, Update turns
 * the detailed connection state into popup text. When the lobby is reached, Update opens the
 * level-select page and tags the player with a UserId. A coroutine rebuilds the room list every
 * five seconds. Players can join a picked room, a named room or a random room. A failed random
 * join creates a room with a generated name, and a created room loads the scene for the selected
 * map. The failure callbacks close the multiplayer screen and show a message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BrainCloudUnity;
using System.Collections.Generic;

public class ConnectInMenu : MonoBehaviour
{

    public GameObject popUpMP;
    public Text popUpMP_text;

    /// <summary>
    /// Set when connecting fails.
    /// </summary>
    bool connectFailed = false;
    /// <summary>
    /// Controls the polling in Update. ConnectPhoton sets it; DisconnectPhoton and an empty popup
    /// text clear it.
    /// </summary>
    bool start_connect = false;
    /// <summary>
    /// Used as the room size in _CreateServer after a cast to byte.
    /// </summary>
    int maxPlayersRoom = 10;


    public GameObject ContentListServer;
    public GameObject BlockListServerPrefab;

    public string SecretKey = "";

    [HideInInspector]
    public string name_server_connect = "";

    /// <summary>
    /// Loops forever at five-second intervals and rebuilds the list only while connected, so the
    /// list stays as it was while offline.
    /// </summary>
    IEnumerator RefreshListPlayers()
    {
        while (true)
        {
            if (PhotonNetwork.connected)
            {
                WriteListServer();
            }
            yield return new WaitForSeconds(5);
        }
    }

    public void ConnectPhoton()
    {
        if (GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().isAuth)
        {
            GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().multiplayer_run = false;
            //проверить версию игры       
            if (int.Parse(PlayerPrefs.GetString("mp_ver")) >= BrainCloudUnity.GallaRelMainMenu.server_mp_version)
            {
                start_connect = true;
                // With scene sync on, the other players follow the level that the room's master
                // client loads through PhotonNetwork.LoadLevel, as OnCreatedRoom does.
                PhotonNetwork.automaticallySyncScene = true;
                // ConnectUsingSettings is called only while disconnected (a fresh peer or after a
                // disconnect), so pressing again during a connection does not start a second one.
                if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
                {
                    // The game version string is a fixed prefix plus SecretKey. Photon only
                    // matches clients that connect with the same version string.
                    PhotonNetwork.ConnectUsingSettings("velteZoDOT2_"+SecretKey);
                }
                PhotonNetwork.playerName = PrefsJSON.GetString("player", "local_name");
            }
            else
            {
                new MobileNativeMessage("" + Lang.mess["error"], "" + Lang.mess["please_update_game"] + "\n" + Lang.mess["curr_version"] + ": " + PlayerPrefs.GetString("versionName") + "");
            }
        }
        else
        {
            // Without an account, sign-in is started through Init(false) and multiplayer_run is
            // set. The popup shows progress in the meantime.
            GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().multiplayer_run = true;
            GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().Init(false);
            popUPMPWin("" + Lang.mess["connect_account_main"] + "...");
        }
    }

    public void DisconnectPhoton()
    {
        // The flag is cleared before disconnecting, so Update stops writing status text for the
        // connection that is closing.
        start_connect = false;
        PhotonNetwork.Disconnect();
    }

    //Список серверов
    public void WriteListServer()
    {
        // The header shows the player count, the room count and the current ping, joined with " ||
        // ".
        string statsPlayers = "" + Lang.mess["players"] +": " + PhotonNetwork.countOfPlayersInRooms + "";
        string statsServers = "" + Lang.mess["servers_create"] + ": " + PhotonNetwork.countOfRooms + "";
        string statsPing = "" + Lang.mess["ping"] + ": " + PhotonNetwork.GetPing() + " " + Lang.mess["ms"] + "";
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("MultiplayerPage/RightBlock/ListBlock/StatsServers").GetComponent<Text>().text = statsPlayers + " || " + statsServers + " || " + statsPing + "";

        // Every existing row is destroyed before the list is rebuilt. Unity runs Destroy at the
        // end of the frame, so childCount and the indexes stay valid during this loop.
        for (int i = 0; i < ContentListServer.transform.childCount; i++)
        {
            if (ContentListServer.transform.GetChild(i).gameObject)
            {
                Destroy(ContentListServer.transform.GetChild(i).gameObject);
            }
        }

        RoomInfo[] allRooms = PhotonNetwork.GetRoomList();

        for (int i = 0; i < allRooms.Length; i++)
        {
            // Full rooms are left out. A room with 10 of 10 players is skipped; one with 9 of 10
            // is listed.
            if (allRooms[i].maxPlayers - allRooms[i].playerCount != 0)
            {
                GameObject BlockObj = Instantiate(BlockListServerPrefab);
                BlockObj.transform.parent = ContentListServer.transform;
                BlockObj.transform.localScale = new Vector3(1f, 1f);
                BlockObj.transform.Find("NameServer/Text").GetComponent<Text>().text = allRooms[i].name;
                BlockObj.transform.Find("CountPlayer/Text").GetComponent<Text>().text = "" + allRooms[i].playerCount + "/" + allRooms[i].maxPlayers;
                // The map label is looked up as map_ plus the room's map property. _CreateServer
                // publishes that property to the lobby, which is why it can be read here.
                BlockObj.transform.Find("NameMap/Text").GetComponent<Text>().text = "" + Lang.mess["map_" + allRooms[i].customProperties["map"]] + "";
                // The row's click target stores the room name.
                BlockObj.transform.Find("BGClick").GetComponent<ClickButton>().value_str = allRooms[i].name;
            }
        }
    }

    void Start()
    {
        // A connection that is still open, for example on coming back to the menu, is closed
        // first.
        if (PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            PhotonNetwork.Disconnect();
        }

        // The coroutine is started by name, which allows it to be stopped by name as well.
        StartCoroutine("RefreshListPlayers");
    }

    public void popUPMPWin(string text)
    {
        // The text is used as a command as well as display text. disconnect hides the popup and
        // disconnects. An empty string hides the popup and ends the connection polling. Any other
        // text is shown in the popup.
        switch (text)
        {
            case "disconnect":
                popUpMP.SetActive(false);
                DisconnectPhoton();
                break;

            default:
                {
                    if (text.Length > 0)
                    {
                        popUpMP.SetActive(true);
                        popUpMP_text.text = text;
                    }
                    else
                    {
                        popUpMP.SetActive(false);
                        start_connect = false;
                    }
                }
                break;
        }

    }




    // Update is called once per frame
    void Update()
    {
        // States missing from the switch (a dropped connection) give an empty status, which hides
        // the popup and ends polling.
        if (start_connect)
        {
            string status = "";
            switch (PhotonNetwork.connectionStateDetailed.ToString())
            {
                // Several states share a message. For example, ConnectedToNameServer shows the
                // same text as ConnectingToNameServer, and DisconnectingFromNameServer shows the
                // master-server text.
                case "ConnectingToNameServer": status = "" + Lang.mess["ConnectingToNameServer"] + "..."; break;
                case "ConnectedToNameServer": status = "" + Lang.mess["ConnectingToNameServer"] + "..."; break;
                case "DisconnectingFromNameServer": status = "" + Lang.mess["ConnectingToMasterserver"] + "..."; break;
                case "PeerCreated": status = "" + Lang.mess["PeerCreated"] + ""; break;
                case "Authenticating": status = "" + Lang.mess["Authenticating"] + "..."; break;
                case "Authenticated": status = "" + Lang.mess["Authenticating"] + "..."; break;
                case "ConnectingToMasterserver": status = "" + Lang.mess["ConnectingToMasterserver"] + "..."; break;
                case "ConnectedToMaster": status = "" + Lang.mess["ConnectedToMaster"] + "!"; break;
                case "ConnectingToGameserver": status = "" + Lang.mess["ConnectingToGameserver"] + "..."; break;
                case "Joining": status = "" + Lang.mess["Joining"] + "..."; break;
                case "Joined": status = "" + Lang.mess["Joined"] + ""; break;
                case "JoinedLobby": status = "" + Lang.mess["Joining"] + "..."; break;
            }
            // This runs on every frame while connecting, so the popup always shows the latest
            // state.
            popUPMPWin(status);

            if (PhotonNetwork.connectionStateDetailed.ToString() == "JoinedLobby")
            {
                // Passing an empty string clears start_connect. Because of that, the lobby
                // handling below runs only once for each connection attempt.
                popUPMPWin("");

                //Открытие вкладки мультиплеерной
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("select_level_mp");

                PhotonPlayer MyPlayer = PhotonNetwork.player;
                ExitGames.Client.Photon.Hashtable CustomPlayerProperties = new ExitGames.Client.Photon.Hashtable();
                // The account profile ID is attached as a custom player property, so other clients
                // in the room can read it.
                CustomPlayerProperties.Add("UserId", GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>()._profileId);
                MyPlayer.SetCustomProperties(CustomPlayerProperties);
            }


        }
    }

    //Выбор потенциального сервера
    public void NamePotentialServer(string name)
    {
        // Only remembers the chosen room and shows the Connect button. The join itself happens in
        // ConnectServer.
        name_server_connect = name;

        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("MultiplayerPage/RightBlock/ListBlock/ListServer/Connect").gameObject.SetActive(true);
    }

    public void ConnectServer()
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(true);

        // If the join fails, OnPhotonJoinRoomFailed closes the multiplayer screen again.
        PhotonNetwork.JoinRoom(name_server_connect);
    }

    public void RandomConnect()
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(true);

        // If no room is found, OnPhotonRandomJoinFailed creates one.
        PhotonNetwork.JoinRandomRoom();
    }

    private string GenerateName()
    {
        string GenerateRoomName = "";
        // Builds a name made of two three-digit groups with a dash between them, for example
        // 315-072.
        GenerateRoomName = "" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "";
        GenerateRoomName = GenerateRoomName + "-" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "" + Random.Range(0, 9) + "";

        return GenerateRoomName;
    }

    public void FriendConnectServer()
    {
        string input_text = GameObject.Find("Canvas/MultiplayerPage/RightBlock/FriendBlock/InputField").GetComponent<InputField>().text;

        // The room name must be 3 to 10 characters long. For example, ab is rejected and abc is
        // accepted.
        if (input_text.Length >= 3 && input_text.Length <= 10)
        {
            GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(true);

            PhotonNetwork.JoinRoom(input_text);
        }
        else
        {
            new MobileNativeMessage("" + Lang.mess["error"] + "", "" + Lang.mess["server_length"] + "");
        }
    }

    public void FriendCreateServer()
    {
        string input_text = GameObject.Find("Canvas/MultiplayerPage/RightBlock/FriendBlock/InputField").GetComponent<InputField>().text;
        // A checked private toggle creates a room that is hidden from the room list. It can still
        // be joined by typing its name.
        bool toogle_visible = !GameObject.Find("Canvas").transform.Find("MultiplayerPage/RightBlock/FriendBlock/TogglePrivate").GetComponent<Toggle>().isOn;

        if (input_text.Length >= 3 && input_text.Length <= 10)
        {
            GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(true);

            _CreateServer(input_text, toogle_visible);
        }
        else
        {
            new MobileNativeMessage("" + Lang.mess["error"] + "", "" + Lang.mess["server_length"] + "");
        }
    }

    public void OnJoinedRoom()
    {
        Debug.Log("Подключен к серверу");
    }

    public void OnPhotonCreateRoomFailed()
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(false);

        new MobileNativeMessage("" + Lang.mess["error"] + "", "" + Lang.mess["photon_error_0"] + "");

        if (Settings.log)
            Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
    }

    public void OnPhotonJoinRoomFailed(object[] cause)
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(false);

        new MobileNativeMessage("" + Lang.mess["error"] + "", "" + Lang.mess["photon_error_1_2"] + "");

        if (Settings.log)
            Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
    }

    public void OnPhotonRandomJoinFailed()
    {
        if (Settings.log)
            Debug.Log("Не удалось найти случайный сервер, создаем сервер сами.");
        // The new room from a failed random join is always visible and gets a generated name.
        _CreateServer(GenerateName(), true);
    }

    public void OnCreatedRoom()
    {
        if (Settings.log)
            Debug.Log("Комната создана");

        // The scene is named by the selected map number, so a select_map of 2 loads scene "2".
        PhotonNetwork.LoadLevel("" + PlayerPrefs.GetInt("select_map") + "");
    }

    public void OnDisconnectedFromPhoton()
    {
        // Any disconnect closes the multiplayer screen, including one started by DisconnectPhoton.
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(false);

        if (Settings.log)
            Debug.Log("Disconnected from Photon.");
    }

    public void OnFailedToConnectToPhoton(object parameters)
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(false);

        connectFailed = true;

        // The message shows the failure code and the server address that was being used.
        new MobileNativeMessage("" + Lang.mess["error"] + "", "" + Lang.mess["photon_error_2"] + " (Code: "
            + parameters + ", Address:" + PhotonNetwork.ServerAddress + ").");

        if (Settings.log)
            Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " + PhotonNetwork.ServerAddress);
    }


    public virtual void OnPhotonMaxCccuReached()
    {
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(false);

        if (Settings.log)
            Debug.Log("Сервер переполнен");

        new MobileNativeMessage("" + Lang.mess["attention"] + "", "" + Lang.mess["photon_ccu_max"] + "");
    }


    private void _CreateServer(string name, bool visible)
    {
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
        props.Add("map", PlayerPrefs.GetInt("select_map"));
        string[] roomPropsInLobby = { "map" };
        // Listing map in the lobby properties is what lets WriteListServer read it from the room
        // list. The room opens with room for maxPlayersRoom players.
        RoomOptions roomOptions = new RoomOptions() { customRoomProperties = props, customRoomPropertiesForLobby = roomPropsInLobby, IsOpen = true, IsVisible = visible, MaxPlayers = (byte)maxPlayersRoom };
        // The multiplayer screen is shown here as well as by the Friend callers.
        GameObject.Find("MAIN").GetComponent<MainMenu>().MpScreen(true);
        PhotonNetwork.CreateRoom(name, roomOptions, TypedLobby.Default);
    }

}
