using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using BrainCloud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// The online jobs: the lobby of the MainMenu scene, then a room's map ("mp" "true"). Photon runs one
/// client in process: other players come through the host's `remote` commands (their own scripts
/// don't run here, so a test sends what their client would send), and what this client sends the
/// others is read from the stand-in's sent RPCs.
public class OnlineTests : Fresh, IDisposable
{
    const string Mp = "Canvas/MultiplayerPage/RightBlock/", Main = "Level/MAIN", C = "Level/Canvas/", Chat = C + "Chat/Background/";

    public OnlineTests()
    {
        // A static flag, as in Unity across scenes; a new run of the game has none.
        MainScript.none_show_invite_clan = false;
    }

    /// <summary>
    /// The Dispose() called inside is Fresh's public one: an explicit interface method can't be
    /// reached by its simple name, so this never calls itself. The globals are cleared first
    /// because environment variables outlive the test.
    /// </summary>
    void IDisposable.Dispose()
    {
        Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", null);
        Dispose();
    }

    /// <summary>
    /// A key with no text throws with the key's name, so two missing texts can never compare equal
    /// and let an assertion pass.
    /// </summary>
    static string L(string key) { return (string)Lang.mess[key] ?? throw new KeyNotFoundException(key); }
    string Shown(string path) { return Get<Text>(path).text; }
    bool Active(string path) { return Shell.Get(path).activeInHierarchy; }
    static GameObject Car { get { return MainScript.car; } }
    static List<object[]> Sent(string method) { return PhotonNetwork.SentRpcs.Where(r => r.method == method).Select(r => r.args).ToList(); }
    static JsonNode Me { get { return JsonNode.Parse(BrainCloudClient.PlayerJson(PrefsJSON.GetString("player", "profileId"))); } }
    static string UserId(int id) { return (string)PhotonNetwork.playerList.First(p => p.ID == id).customProperties["UserId"]; }
    static void Room(string name, int players, int max, int map) { PhotonNetwork.AddRoom(name, players, max, new Hashtable { { "map", map } }, "" + map); }

    /// The menu with car 0 picked for online play, connected, on the multiplayer page.
    void Lobby(Action save = null)
    {
        Start("MainMenu");
        // Runs after the scene starts and before any page or the connection reads the save.
        save?.Invoke();
        Do("call MAIN MainMenu OpenPage select_level_mp");
        Do("call MAIN MainMenu OpenPage select_car");
        Get<MainMenu>("MAIN").CanvasObjSelectCar.transform.GetChild(0).GetComponent<ClickButton>().SelectCar();
        Do("call MAIN ConnectInMenu ConnectPhoton");
        // Ten frames bring the connection to the lobby before StartGame.
        Do("frames 10");
        Do("call MAIN MainMenu StartGame");
    }

    /// A room "myroom" made by name from the lobby: map 0 loads with this player's car and generates.
    void Arrive(Action save = null)
    {
        Lobby(save);
        Do("type " + Mp + "FriendBlock/InputField myroom");
        Do("call MAIN ConnectInMenu FriendCreateServer");
        // Thirty frames cover the join and the map's load.
        Do("frames 30");
    }

    /// Another player joins; its client sends its car data (DataSend's fields) to the others.
    int Join(string name, string data = "0;0;0;0;0;0;0;0;0;")
    {
        Do("remote join " + name);
        // The id is read from the host's latest "remote N joined" line. With no such line, Last
        // throws before any RPC is sent.
        int id = int.Parse(Regex.Match(printed.Last(l => l.StartsWith("remote ")), @"^remote (\d+) joined").Groups[1].Value);
        // The joiner's own id goes first, then its car data, as this client's own send carries {1,
        // data}.
        Do("remote rpc " + id + " ChangeParamPlayer " + id + " " + data);
        return id;
    }

    /// The ticker's lines in order, scrolled through once its show animation starts it (Go).
    List<string> Ticker()
    {
        List<string> lines = new List<string>();
        Do("call " + C + "Ticker Ticker Go");
        // The loop allows at most 3000 frames and stops once the text is empty, so an empty ticker
        // gives an empty list. A text kept over several frames is recorded once, so a line shown
        // twice in a row appears once.
        for (int i = 0; i < 3000 && Shown(C + "Ticker/Mask/Text") != ""; i++, Do("frames 1"))
            if (lines.LastOrDefault() != Shown(C + "Ticker/Mask/Text")) lines.Add(Shown(C + "Ticker/Mask/Text"));
        return lines;
    }

    // 1. Connect

    [Fact]
    public void Connecting_signs_in_first_then_the_popup_follows_the_states_the_lobby_opens_the_online_map_choice_and_connects_again_after_a_disconnect()
    {
        // A server version equal to the game's lets the check pass.
        Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", "{\"_MP_VERSION\": " + MainMenu.mp_ver + "}");
        // The menu's own sign-in fails once, so the connect has to sign in first: the popup opens
        // on connect_account_main.
        BrainCloudClient.FailNext(40001, "AuthenticateUniversal");   // the menu's own sign-in fails
        Start("MainMenu");

        Do("call MAIN ConnectInMenu ConnectPhoton");
        List<string> popup = new List<string> { Shown("Canvas/popUpMP/Text") };
        for (int i = 0; i < 10 && Active("Canvas/popUpMP"); i++, Do("frames 1"))
            if (popup.Last() != Shown("Canvas/popUpMP/Text")) popup.Add(Shown("Canvas/popUpMP/Text"));

        Assert.Equal(new[] { L("connect_account_main") + "...", L("ConnectingToNameServer") + "...", L("Authenticating") + "...",
            L("ConnectingToMasterserver") + "...", L("ConnectedToMaster") + "!" }, popup);
        Assert.False(Active("Canvas/popUpMP"));
        Assert.Equal(L("next"), Shown("Canvas/SelectLevelPage/PreviewMapBG/Start/Text"));
        Assert.Equal("true", PlayerPrefs.GetString("mp"));
        Assert.Equal(PrefsJSON.GetString("player", "profileId"), PhotonNetwork.player.customProperties["UserId"]);
        // Non-empty, so the check above can't pass on two empty ids.
        Assert.NotEqual("", PrefsJSON.GetString("player", "profileId"));

        Do("call MAIN ConnectInMenu popUPMPWin disconnect");
        Do("frames 2");
        Do("call MAIN ConnectInMenu ConnectPhoton");
        Do("frames 10");
        Assert.Equal(ClientState.JoinedLobby, PhotonNetwork.connectionStateDetailed);
    }

    [Fact]
    public void An_online_version_below_the_servers_asks_for_an_update_and_does_not_connect()
    {
        // A server version one above the game's.
        Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", "{\"_MP_VERSION\": " + (int.Parse(MainMenu.mp_ver) + 1) + "}");
        Start("MainMenu");

        Do("call MAIN ConnectInMenu ConnectPhoton");
        Do("frames 5");

        Assert.True(Printed(L("please_update_game") + "\n" + L("curr_version") + ": " + MainMenu.versionName));
        Assert.False(PhotonNetwork.connected);
    }

    // 2. Room list

    [Fact]
    public void The_room_list_shows_the_stats_and_every_room_not_full_every_5_s_and_a_row_joins_its_room()
    {
        Room("river", 3, 10, 1);
        Room("packed", 4, 4, 0);
        Lobby();
        Transform list = Get<ConnectInMenu>("MAIN").ContentListServer.transform;
        Func<int, string, string> cell = (i, name) => list.GetChild(i).Find(name + "/Text").GetComponent<Text>().text;

        // Players and servers count the full room too (3 + 4 = 7, two rooms), while the list below
        // leaves it out.
        Assert.Equal(L("players") + ": 7 || " + L("servers_create") + ": 2 || " + L("ping") + ": " + PhotonNetwork.GetPing() + " " + L("ms"),
            Shown(Mp + "ListBlock/StatsServers"));
        Assert.Equal(1, list.childCount);
        Assert.Equal(new[] { "river", "3/10", L("map_1") }, new[] { cell(0, "NameServer"), cell(0, "CountPlayer"), cell(0, "NameMap") });
        Room("forest", 1, 5, 0);
        // 250 frames are 5 s at the 50 frames a second these waits assume (15000 for 300 s, 1000
        // for 20 s).
        Do("frames 250");
        Assert.Equal(new[] { "river", "forest" }, new[] { cell(0, "NameServer"), cell(1, "NameServer") });

        // A row's click only opens the Connect panel. ConnectServer does the join.
        list.GetChild(0).Find("BGClick").GetComponent<ClickButton>().ConnectServer();
        Assert.True(Active(Mp + "ListBlock/ListServer/Connect"));
        Do("call MAIN ConnectInMenu ConnectServer");
        Do("frames 10");

        Assert.Equal("river", PhotonNetwork.room.name);
        Assert.Equal("1", Application.loadedLevelName);
        // The room already had 3 players, and a car is named after its player's id.
        Assert.Equal("Player#4", Car.name);
    }

    // 3. Rooms by name

    [Fact]
    public void A_room_by_name_takes_3_to_10_characters_a_free_name_to_create_and_an_open_room_to_join()
    {
        Room("taken", 1, 10, 0);
        Room("packed", 2, 2, 0);
        Lobby();
        string type = "type " + Mp + "FriendBlock/InputField ", toggle = Mp + "FriendBlock/TogglePrivate";
        Assert.False(Active(toggle));

        // "ab" has 2 characters and "abcdefghijk" has 11, both outside 3 to 10. "taken" already
        // exists. "nothere" doesn't exist, and "packed" is full, so both fail to join.
        foreach (string[] step in new[] { new[] { "ab", "Connect" }, new[] { "abcdefghijk", "Create" }, new[] { "taken", "Create" },
            new[] { "nothere", "Connect" }, new[] { "packed", "Connect" } })
        {
            Do(type + step[0]);
            Do("call MAIN ConnectInMenu Friend" + step[1] + "Server");
            Do("frames 2");
        }
        Assert.Equal(new[] { 2, 1, 2 }, new[] { "server_length", "photon_error_0", "photon_error_1_2" }.Select(k => printed.Count(l => l.Contains(L(k)))));
        // None of the five attempts entered a room.
        Assert.False(PhotonNetwork.inRoom || Active("Canvas/MpScreen"));

        // The page is opened again so StartGame shows the private toggle for the new skill.
        PrefsJSON.Set("clan", "skill5", "1");   // the clan's private rooms
        Do("call MAIN MainMenu OpenPage select_level_mp");
        Do("call MAIN MainMenu StartGame");
        Assert.True(Active(toggle) && Get<Toggle>(toggle).interactable);
        Get<Toggle>(toggle).isOn = true;
        // A name with a quote must reach Photon and the friend summary unchanged.
        Do(type + "mi\"ne");
        Do("call MAIN ConnectInMenu FriendCreateServer");
        Do("frames 10");

        Assert.Equal("mi\"ne", PhotonNetwork.room.name);
        Assert.Equal("mi\"ne", (string)Me["summaryFriendData"]["room_name"]);   // friends see the name as typed
        // A private room isn't listed in the lobby.
        Assert.False(PhotonNetwork.room.visible);
        Assert.Equal("0", Application.loadedLevelName);
        Assert.Equal("Player#1", Car.name);
    }

    // 4. Random game

    [Fact]
    public void A_random_game_joins_an_open_room()
    {
        Room("packed", 2, 2, 0);
        Room("river", 1, 10, 1);
        Lobby();

        Do("call MAIN ConnectInMenu RandomConnect");
        Do("frames 10");

        Assert.Equal("river", PhotonNetwork.room.name);
        Assert.Equal("1", Application.loadedLevelName);
    }

    [Fact]
    public void A_random_game_without_an_open_room_creates_a_visible_room_named_ddd_ddd()
    {
        Room("packed", 2, 2, 0);
        Lobby();

        Do("call MAIN ConnectInMenu RandomConnect");
        Do("frames 10");

        Assert.Matches("^[0-8]{3}-[0-8]{3}$", PhotonNetwork.room.name);
        Assert.True(PhotonNetwork.room.visible);
        Assert.Equal("0", Application.loadedLevelName);
    }

    // 5. Arrival

    [Fact]
    public void Arrival_makes_the_network_car_sends_its_data_to_the_others_and_shows_theirs()
    {
        Arrive(() =>
        {
            PrefsJSON.Set("clan", "tag", "AB");
            PrefsJSON.Set("other", "gos_nomer", "A123BC77");
            PrefsJSON.Set("player", "avatar", "3");
        });

        Assert.Equal("Player#1", Car.name);
        Assert.True(Car.GetComponent<PhotonView>().isMine);
        Assert.True(Car.GetComponent<CarController>() != null && Car.transform.Find("Body/CameraPoints") != null);
        // Only other players' cars carry a nickname label.
        Assert.Null(Car.transform.Find("Body/CarIcons/RotationObj/Nickname"));
        object[] data = Sent("ChangeParamPlayer").Single();
        // Fields 6 to 9 are the plate, level, avatar and clan tag. The id is a separate first
        // argument.
        Assert.Equal(new object[] { 1, "0;0;0;0;0;0;A123BC77;" + PrefsJSON.GetInt("player", "level") + ";3;AB" }, data);
        // Buffered for others, so a player who joins later still receives it.
        Assert.Equal(PhotonTargets.OthersBuffered, PhotonNetwork.BufferedRpcs.Single().target);

        // Bob sends the same data string, so his car shows the same plate, avatar and tag.
        GameObject other = GameObject.Find("Player#" + Join("Bob", (string)data[1]));   // the same car and save there
        Assert.True(other.GetComponent<CarController>() == null && other.tag == "PlayerMP");
        Assert.Equal("[AB]Bob", other.GetComponent<ControllerMP>().Nickname.text);
        Assert.Equal("avatar3", other.GetComponent<ControllerMP>().Avatar.sprite.name);
        // "A123BC77" splits into its first six characters and its last two.
        Assert.Equal(new[] { "A123BC", "77" }, new[] { "part1", "part2" }.Select(p => other.transform.Find("Body/GosNomer1/Text/" + p).GetComponent<Text>().text));

        // The text holds the count at arrival (1/10), although Bob has joined before the ticker is
        // read.
        Assert.Equal("Добро пожаловать на сервер: myroom [Игроков: 1/10]", Ticker()[0]);
        Assert.Equal("1", PrefsJSON.GetString("player", "achiev").Split(':')[16]);
        Assert.Equal("myroom", (string)Me["summaryFriendData"]["room_name"]);
    }

    // 6. Chat

    [Fact]
    public void Chat_masks_listed_words_counts_unread_messages_hides_a_muted_player_and_refresh_shows_the_server_info()
    {
        Arrive();
        int bob = Join("Bob");
        string input = Chat + "ChatBase/BackgroundsMiddle/BackgroundChat/Input", count = C + "MainScreen/Chat/Count";
        Transform messages = Get<ChatManager>(Main).contentMessage;
        Func<int, string> message = i => messages.GetChild(i).GetComponentInChildren<Text>(true).text;

        // A four-letter listed word becomes three asterisks.
        Do("type " + input + " hello сука");
        Do("call " + Main + " ChatManager AddMessageForMe");
        Do("remote rpc " + bob + " ChatMessage " + bob + " hi all");
        // Only the masked text is sent, so others never receive the listed word.
        Assert.Equal(new object[] { 1, "hello ***" }, Sent("ChatMessage").Single());
        Assert.Matches(@"^\[\d\d:\d\d:\d\d\] " + Regex.Escape(PhotonNetwork.playerName) + @": hello \*\*\*$", message(0));
        Assert.Matches(@"^\[\d\d:\d\d:\d\d\] Bob: hi all$", message(1));
        Assert.Equal("", Get<InputField>(input).text);
        // The count includes this player's own message.
        Assert.Equal("2", Shown(count));

        Do("call " + Main + " MainScript OpenPage chat");
        Do("remote rpc " + bob + " ChatMessage " + bob + " while open");
        // Opening the chat resets the count, and messages that arrive while it is open are not
        // counted.
        Assert.Equal("0", Shown(count));
        messages.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Bob, ", Get<InputField>(input).text);
        Do("click " + Chat + "Players/Viewport/Content/PI_" + bob);   // Bob's info window
        Do("call " + Main + " ChatManager MuteChatPlayerForMe");
        Do("remote rpc " + bob + " ChatMessage " + bob + " muted");
        // Two earlier messages plus "while open"; the muted one is never added.
        Assert.Equal(3, messages.childCount);

        string info = Shown(Chat + "InfoServer");
        Join("Ann");
        // A join doesn't update the info text; only Refresh does.
        Assert.Equal(info, Shown(Chat + "InfoServer"));
        Do("call " + Main + " ChatManager Refresh");
        // This player, Bob and Ann make 3.
        Assert.StartsWith(L("players") + ": 3/10 | " + L("map") + ": " + L("map_0") + " | " + L("ping") + ": ", Shown(Chat + "InfoServer"));
        Assert.Equal(L("name_server") + ": 'myroom'", Shown(Chat + "NameServer"));
    }

    // 7. Players and the info window

    [Fact]
    public void The_info_window_shows_a_player_and_offers_friend_and_clan_buttons_and_a_clan_invite_joins_its_clan()
    {
        Arrive(() => { PrefsJSON.Set("clan", "id", "g1"); PrefsJSON.Set("clan", "name", "Bears"); });
        int bob = Join("Bob", "3;0;0;0;0;2;A123BC77;7;4;");
        // The earnings shown are the Photon score, which Bob's client would set.
        PhotonNetwork.playerList.First(p => p.ID == bob).AddScore(1500);   // Bob's earnings, as his client counts them
        string info = C + "InfoPlayer/", act = info + "ActionPlayer/", row = "click " + Chat + "Players/Viewport/Content/PI_" + bob;

        Do("call " + Main + " MainScript OpenPage chat");
        // This player is listed first, then the others by join.
        Assert.Equal(new[] { PhotonNetwork.playerName, "Bob" }, Get<ChatManager>(Main).contentPlayer.Cast<Transform>().Select(t => t.GetComponentInChildren<Text>().text));
        Do(row);
        Do("frames 2");
        Assert.Equal(new[] { L("info_player_title") + " 'Bob'", "Bob", L("level") + ": 7", L("zarabotano") + ": 1500", "A123BC", "77" },
            new[] { "Title", "Nickname", "Level", "Zarabotano", "GosNomer/Part1", "GosNomer/Part2" }.Select(p => Shown(info + p)));
        Assert.Equal("avatar4", Get<Image>(info + "Avatar").sprite.name);
        Assert.True(Active(act + "ButtonKick") && Active(act + "ButtonFriendAdd") && Active(act + "ButtonClanAdd") && !Active(info + "Loader"));

        Do("call " + Main + " MainScript AddFriend");
        Do("call " + Main + " MainScript AddClan");
        Do("frames 2");
        Assert.False(Active(act + "ButtonFriendAdd") || Active(act + "ButtonClanAdd"));
        Assert.Contains(UserId(bob), Me["friends"].AsArray().Select(f => (string)f));
        Assert.Equal(new object[] { bob, "g1", "Bears" }, Sent("InviteClanPlayer").Single());
        Do(row);
        Do("frames 2");
        Assert.False(Active(act + "ButtonFriendAdd"));   // a friend now

        int ann = Join("Ann");
        string wolves = null;
        // Ann's own client creates her clan on the server. Its id comes back in the callback,
        // which the two frames below let arrive.
        BrainCloudClient.ActAs(UserId(ann), () => BrainCloudClient.Instance.GroupService.CreateGroup("Wolves", "clan", true, null, "{}", "{}", "{}",
            (json, o) => wolves = (string)JsonNode.Parse(json)["data"]["groupId"]));
        Do("frames 2");
        // Ann invites this player, id 1.
        Do("remote rpc " + ann + " InviteClanPlayer 1 " + wolves + " Wolves");
        Assert.Equal(L("you_invite_clan") + ": [Wolves]", Shown(C + "AddClanWin/Text"));
        Do("call GallaRel GallaRelGame AddClan");
        Assert.False(Active(C + "AddClanWin"));
        Assert.True(Toasted(L("joined_clan")));
        Assert.Contains("Игрок " + PrefsJSON.GetString("player", "local_name") + " вступил в клан Wolves", Ticker());
    }

    // 8. Kick vote

    [Fact]
    public void A_kick_vote_needs_half_the_room_a_second_vote_waits_five_minutes_and_the_majority_disconnects_the_target()
    {
        Arrive();
        int bob = Join("Bob"), ann = Join("Ann"), cid = Join("Cid");

        Do("call " + Main + " MainScript VoteKickPlayer " + bob);
        Assert.Equal(new object[] { 1, bob }, Sent("VoteKickPlayer").Single());
        Assert.True(Active(C + "VoteKickWin"));
        Assert.Equal(PhotonNetwork.playerName + "\n" + L("player_vote") + "\nBob", Shown(C + "VoteKickWin/Text"));
        Assert.Equal("1/2", Shown(C + "VoteKickWin/Count"));
        // The starter's vote is already counted.
        Assert.False(Active(C + "VoteKickWin/BtnYes"));   // the voter does not vote twice
        // While a vote is open, neither the same target nor another one starts a new vote.
        Do("call " + Main + " MainScript VoteKickPlayer " + bob);
        Assert.True(Printed(L("dont_kick2")));
        Do("call " + Main + " MainScript VoteKickPlayer " + ann);
        Assert.True(Printed(L("dont_kick")));
        Assert.Single(Sent("VoteKickPlayer"));

        Do("frames 15000");   // the vote closed after 20 s; a new one may start after 300 s
        Do("call " + Main + " MainScript VoteKickPlayer " + cid);
        Assert.Equal(new object[] { 1, cid }, Sent("VoteKickPlayer").Last());
        Do("frames 1000");   // the vote closes after 20 s
        Assert.False(Active(C + "VoteKickWin"));
        // Bob's vote is against this player (target 1); his own vote is 1 of the 2 needed in a
        // room of four.
        Do("remote rpc " + bob + " VoteKickPlayer " + bob + " 1");
        Assert.Equal("1/2", Shown(C + "VoteKickWin/Count"));
        Assert.True(PhotonNetwork.inRoom);
        // Ann's yes makes 2 of 4, half the room, so the target, this client, is disconnected.
        Do("remote rpc " + ann + " AcceptKickPlayer");
        Do("frames 2");

        Assert.False(PhotonNetwork.connected);
        Assert.True(Active(C + "ReconnectWin"));
        Assert.Equal(L("you_kick"), Shown(C + "ReconnectWin/background/Text"));
    }

    // 9. Help

    [Fact]
    public void A_broken_or_empty_car_shows_its_help_trigger_and_the_help_windows_repair_it_or_give_30_percent_of_the_fuel()
    {
        Arrive();
        int bob = Join("Bob");
        string trigger = "Player#" + bob + "/Body/HelpTrigger", give = "call " + Main + " MainScript ClickHelpFuelWin";

        Do("call " + Main + " MainScript CrashToRepair");
        // State 1 is broken down, sent with this player's id.
        Assert.Equal(new object[] { 1, 1 }, Sent("ChangeStateMP").Last());

        Do("remote rpc " + bob + " ChangeStateMP " + bob + " 1");
        Assert.True(Active(trigger));
        Do("trigger " + trigger + " enter");
        Assert.True(Active(C + "HelpRepairWin"));
        Do("call " + Main + " MainScript ClickRepairWin");
        Assert.False(Active(C + "HelpRepairWin"));
        Assert.Equal(new object[] { bob }, Sent("RepairPlayer").Single());
        Do("trigger " + trigger + " exit");

        // State 2 is out of fuel and opens the fuel window instead of repair.
        Do("remote rpc " + bob + " ChangeStateMP " + bob + " 2");
        Do("trigger " + trigger + " enter");
        Assert.True(Active(C + "HelpFuelWin"));
        Assert.Equal(50f, ParamCar.amount_fuel);   // half of car 0's tank; the engine is off while broken down
        Do(give);
        Assert.False(Active(C + "HelpFuelWin"));
        Assert.Equal(new object[] { bob, 15f }, Sent("HelpFuelPlayer").Single());
        Assert.Equal(35f, ParamCar.amount_fuel, 3);
        // The first give leaves 35, and each later one gives 30% of what is left. The loop ends
        // once 0.5 or less remains, with at most 20 gives.
        for (int i = 0; i < 20 && ParamCar.amount_fuel > 0.5f; i++) Do(give);
        Do(give);
        Assert.Equal(13, Sent("HelpFuelPlayer").Count);   // 50 × 0.7^13 < 0.5: the 14th gives nothing
        Assert.True(Toasted(L("help_fuel_small")));

        Assert.True(Get<MainScript>(Main).is_repair);
        // Bob repairs this car (target 1), which clears the repair state.
        Do("remote rpc " + bob + " RepairPlayer 1");
        Assert.False(Get<MainScript>(Main).is_repair);
        Assert.True(Toasted(L("repair_player_help")));
    }

    // 10. Late joiners and leavers

    [Fact]
    public void A_late_joiner_gets_the_cars_state_cargo_lights_and_trailer_a_leaver_goes_and_a_lost_connection_shows_reconnect()
    {
        Arrive();
        Do("trigger MissionsGroup/Start0 enter");
        Do("call " + Main + " MainScript StartMission true");
        Do("call " + Main + " MainScript StartEmergencyBtn 1");
        Do("call " + Main + " MainScript CrashToRepair");
        // Cleared so only what Bob's join triggers is recorded.
        PhotonNetwork.SentRpcs.Clear();

        int bob = Join("Bob");
        // Sent in this order on a join: state, cargo, emergency lights, trailer.
        Assert.Equal(new[] { "ChangeStateMP", "ActivateGryzMP", "EmergencyMP", "Trailer" }, PhotonNetwork.SentRpcs.Select(r => r.method));
        // Bob's client runs what this one sent it: seen from here, the same arrives from Bob's car.
        GameObject other = GameObject.Find("Player#" + bob);
        // Turned 90°, the car still has to carry the trailer on its TrailerConnect point.
        other.transform.eulerAngles = new Vector3(0, 90, 0);
        // Each of this client's sends is replayed as if from Bob: the first argument (this
        // player's id) becomes Bob's, and every value turns into invariant-culture text, as the
        // host's remote command passes it, so a float 1.5 arrives as "1.5" and never "1,5".
        foreach (PhotonNetwork.SentRpc rpc in PhotonNetwork.SentRpcs.ToList())
            PhotonNetwork.RemoteRpc(bob, rpc.method, new object[] { bob }.Concat(rpc.args.Skip(1)).Select(a => (object)Convert.ToString(a, CultureInfo.InvariantCulture)).ToArray());
        Do("frames 30");
        Assert.True(other.transform.Find("Body/HelpTrigger").gameObject.activeSelf && other.GetComponent<VehicleMain>().state_emer);
        // The only Truck besides this player's own is Bob's trailer. Single fails on none or
        // several.
        Truck trailer = UnityEngine.Object.FindObjectsOfType<Truck>().Single(t => t != Get<TruckManager>(Main).myTruck);
        Assert.True(trailer.transform.Find("Gryz/Boxes").gameObject.activeSelf);
        Assert.True(other.transform.Find("Body/StaticObject/TrailerConnect").position == trailer.transform.position);

        Do("remote leave " + bob);
        int ann = Join("Ann");
        // Ann leaves during a vote against her, so the ticker words her leaving as a kick.
        Do("call " + Main + " MainScript VoteKickPlayer " + ann);
        Do("remote leave " + ann);
        List<string> ticker = Ticker();
        Assert.Contains(L("OnPhotonPlayerDisconnected1") + " Bob " + L("OnPhotonPlayerDisconnected2"), ticker);
        Assert.Contains(L("OnPhotonPlayerDisconnected1") + " Ann " + L("kiks2").ToLower(), ticker);

        Do("call " + Main + " ConnectInGame TalkOn");
        Assert.True(Car.GetComponent<PhotonVoiceRecorder>().Transmit);
        Do("call " + Main + " ConnectInGame TalkOff");
        Assert.False(Car.GetComponent<PhotonVoiceRecorder>().Transmit);
        Assert.Equal("voice_off", Get<Image>(C + "MainScreen/VoiceBtn").sprite.name);

        PhotonNetwork.LoseConnection();
        Do("frames 2");
        Assert.True(Active(C + "ReconnectWin"));
    }
}
