using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BrainCloud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Sign-in, offline, friends, friend search, top players and clans at the main menu, on the
/// brainCloud stand-in (other players are made through its hooks, as other devices).
public class SocialTests : Fresh
{
    /// <summary>
    /// Each path ends in '/', so a child name can be appended; a path used alone has the slash
    /// trimmed.
    /// </summary>
    const string Friends = "Canvas/SocialPage/RightBlock/FriendsListBlock/", Clans = "Canvas/SocialPage/RightBlock/ClansBlock/",
        Info = Clans + "MyClansBlock/InfoClan/", Search = "Canvas/FriendSearchPage/Background/";

    /// <summary>
    /// A missing key throws instead of giving null, so a renamed key fails the test rather than
    /// matching nothing.
    /// </summary>
    static string L(string key) { return (string)Lang.mess[key] ?? throw new KeyNotFoundException(key); }
    static string Me() { return PrefsJSON.GetString("player", "profileId"); }
    static JsonNode Player(string id) { return JsonNode.Parse(BrainCloudClient.PlayerJson(id)); }
    bool Active(string path) { return Shell.Get(path).activeInHierarchy; }
    string Text(string path) { return Get<Text>(path).text; }
    Transform Rows(string path) { return Shell.Get(path).transform; }

    /// Calls made as another player (another device); their answers arrive on the next frames.
    static void As(string profileId, Action calls)
    {
        BrainCloudClient.ActAs(profileId, calls);
        // Two frames let the answers to those calls arrive before the test goes on.
        EngineHost.Frames(2);
    }

    static string Friend(string name, string room, int avatar, bool online)
    {
        string id = BrainCloudClient.AddPlayer("u-" + name, "pw", name);
        // The room and the avatar go into the friend summary as strings. An empty room leaves the
        // friend with no connect button.
        As(id, () => BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData("{ \"room_name\" : \"" + room + "\", \"avatar\" : \"" + avatar + "\" }"));
        BrainCloudClient.SetOnline(id, online);
        return id;
    }

    // ---- 1. sign-in at start ----

    [Fact]
    public void Sign_in_at_start_shows_the_page_until_signed_in_and_stores_the_profile_statistics_and_nick()
    {
        Shell.Register();
        EngineHost.LoadScene("MainMenu");
        // One frame in, the sign-in page is up; five frames later the sign-in has finished and the
        // page is gone.
        EngineHost.Frame();
        Assert.True(Active("Canvas/AutoAuthPage"));
        Do("frames 5");

        Assert.False(Active("Canvas/AutoAuthPage"));
        JsonNode me = Player(Me());
        Assert.Equal(PrefsJSON.GetString("player", "local_name"), (string)me["playerName"]);
        // A first sign-in stores these starting statistics.
        Assert.Equal("{\"license\":0,\"count_cars\":1,\"curr_money\":0,\"complete_missions\":0}", me["statistics"].ToJsonString());
        Assert.False(Active("Admin/Reporter"));
        // Without server globals no update dialog is shown.
        Assert.False(Printed(L("update_win_title")));
    }

    [Fact]
    public void Sign_in_shows_the_reporter_to_a_tester_and_bans_skip_the_statistics_or_mark_a_pirate()
    {
        Start("MainMenu");
        BrainCloudClient.SetTester(Me(), true);
        // Init with true runs the sign-in again in the open menu.
        Do("call GallaRel GallaRelMainMenu Init true");
        Do("frames 2");
        Assert.True(Active("Admin/Reporter"));

        // With SET#1 the sign-in warns but never posts statistics, so the 700 added below must not
        // reach curr_money.
        As(Me(), () => BrainCloudClient.Instance.PlayerStatisticsService.ProcessStatistics(new Dictionary<string, object> { { "isBanned", "SET#1" } }));
        MoneyTransaction.AddMoney(700, false);
        Do("call GallaRel GallaRelMainMenu Init true");
        Do("frames 2");
        Assert.True(Printed("Внимание!: Вы забанены администратором игры"));
        Assert.Equal(0, (int)Player(Me())["statistics"]["curr_money"]);

        // With SET#2 the player is marked pirate (isPirate 2), the buy window opens and the store
        // link is opened.
        As(Me(), () => BrainCloudClient.Instance.PlayerStatisticsService.ProcessStatistics(new Dictionary<string, object> { { "isBanned", "SET#2" } }));
        Do("call GallaRel GallaRelMainMenu Init true");
        Do("frames 2");
        Assert.Equal(2, PlayerPrefs.GetInt("isPirate"));
        Assert.True(Active("Canvas/buy_app"));
        Assert.True(Printed("OpenURL: https://links.example/store"));

        // The reset stands for a restart. The JSON prefs and money are refreshed before Start, so
        // the second start sees the pirate mark from what was stored.
        EngineHost.Reset();   // the next start
        PrefsJSON.RefreshJSON();
        MoneyTransaction.Refresh();
        Start("MainMenu");
        Assert.True(Active("Canvas/buy_app"));
    }

    [Fact]
    public void A_server_game_version_above_the_own_opens_the_update_dialog_whose_yes_opens_the_download()
    {
        // Server globals with _GAME_VERSION 2 and the 9may flag. The finally block clears them so
        // later tests start without them.
        Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", "{\"_GAME_VERSION\":2,\"_MP_VERSION\":1,\"9may\":1}");
        try
        {
            Start("MainMenu");
            Assert.True(Printed(L("update_win_title") + ": " + L("context_update")));
            Assert.True(BrainCloudUnity.GallaRelMainMenu.may9);
            Do("dialog yes");
            Assert.True(Printed("OpenURL: https://app-update.example/download"));
        }
        finally { Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", null); }
    }

    // ---- 2. offline and reason codes ----

    [Fact]
    public void A_sign_in_timeout_goes_offline_for_good_with_the_timeout_message()
    {
        // A sign-in timeout leaves no profile id and closes the sign-in page without retrying.
        BrainCloudClient.FailNext(90001, "AuthenticateUniversal");
        Start("MainMenu");

        Assert.True(Printed(L("attention") + ": " + L("timeout")));
        Do("frames 5");
        Assert.False(Active("Canvas/AutoAuthPage"));
        Assert.Equal("", Me());
    }

    [Fact]
    public void Reason_40207_forgets_the_stored_profile_40307_retries_under_a_new_user_name_and_a_timeout_closes_the_online_wait()
    {
        // The statistics call fails, so online play waits for the sign-in.
        Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", "not json");
        try
        {
            // A player already exists under the device id with another password, so signing in
            // under the plain device id cannot give this profile.
            string taken = BrainCloudClient.AddPlayer(SystemInfo.deviceUniqueIdentifier, "not-mine", "Other");
            BrainCloudClient.FailNext(40207, "AuthenticateUniversal");
            Start("MainMenu");
            string user = PrefsJSON.GetString("player", "username");
            // After the refusal the user name becomes the device id with a dash and digits, and
            // the profile is the one made for it.
            Assert.Matches("^" + SystemInfo.deviceUniqueIdentifier + "-[0-9]+$", user);
            Assert.Equal(user, (string)Player(Me())["universalId"]);
            Assert.NotEqual(taken, Me());
            Assert.False(Active("Canvas/AutoAuthPage"));

            // The next sign-in made for online play times out: the wait popup opens, closes within
            // two frames, and no connection is made.
            BrainCloudClient.FailNext(90001, "AuthenticateUniversal");
            Get<ConnectInMenu>("MAIN").ConnectPhoton();
            Assert.True(Active("Canvas/popUpMP"));
            Do("frames 2");
            Assert.False(Active("Canvas/popUpMP"));
            Assert.True(Printed(L("attention") + ": " + L("timeout_mp")));
            Assert.False(PhotonNetwork.connected);
        }
        finally { Environment.SetEnvironmentVariable("BRAINCLOUD_GLOBALS", null); }
    }

    // ---- 3. friends ----

    [Fact]
    public void The_friend_list_shows_nick_avatar_online_mark_and_a_connect_button_that_joins_the_friends_room()
    {
        Start("MainMenu");
        string petya = Friend("Petya", "room1", 3, true), olga = Friend("Olga", "", 201, false);
        As(Me(), () => BrainCloudClient.Instance.FriendService.AddFriends(new[] { petya, olga }));
        Get<MainMenu>("MAIN").license = 1;   // behind the licence check
        Do("call MAIN MainMenu OpenFriendList");
        Do("frames 2");

        Assert.False(Active(Friends + "Loader"));
        string rows = Friends + "ScrollView/Viewport/Content/";
        Assert.Equal(2, Rows(rows).childCount);
        Assert.Equal("Petya", Text(rows + petya + "/Nickname"));
        Assert.Equal("avatar3", Get<Image>(rows + petya + "/Avatar").sprite.name);
        // Avatar 201 is expected as avatar_real1 and 3 as avatar3, and the top list expects 202 as
        // avatar_real2.
        Assert.Equal("avatar_real1", Get<Image>(rows + olga + "/Avatar").sprite.name);
        Assert.True(Active(rows + petya + "/Status/On/ButtonConnect"));
        Assert.False(Shell.Get(rows + olga + "/Status/On").activeSelf);
        Assert.True(Get<Image>(rows + olga + "/Status").enabled);
        // Only Petya is online at this point, so the count is 1.
        Assert.Equal(" || " + L("in_online") + ": 1", Text(Friends + "InfoText"));
        BrainCloudClient.SetOnline(olga, true);
        Do("call GallaRel GallaRelMainMenu LoadListFriends");
        Do("frames 2");
        // The online count is replaced, not appended: two online friends give one "2", not "1"
        // followed by "2".
        Assert.Equal(" || " + L("in_online") + ": 2", Text(Friends + "InfoText"));   // one count, the current one

        Do("click " + rows + petya + "/Status/On/ButtonConnect");
        Assert.True(Active("Canvas/AcceptConnectToPlayer"));
        // The friend's room must exist, with 1 of 10 places taken, before the join is confirmed.
        PhotonNetwork.AddRoom("room1", 1, 10, null);
        Do("call MAIN MainMenu ConnectToPlayer true");
        Do("frames 10");
        Do("call MAIN MainMenu OpenPage multiplayer");
        Do("frames 5");
        Assert.Equal("room1", PhotonNetwork.room.name);
    }

    [Fact]
    public void The_friend_list_stays_loading_without_the_licence_and_shows_NoneFriends_after_the_last_friend_is_deleted()
    {
        Start("MainMenu");
        string petya = Friend("Petya", "", 0, true);
        As(Me(), () => BrainCloudClient.Instance.FriendService.AddFriends(new[] { petya }));
        Do("call MAIN MainMenu OpenFriendList");
        Do("frames 2");
        // Without the licence the loader never closes and no rows are built.
        Assert.True(Active(Friends + "Loader"));
        Assert.Equal(0, Rows(Friends + "ScrollView/Viewport/Content").childCount);

        Get<MainMenu>("MAIN").license = 1;
        Do("call GallaRel GallaRelMainMenu LoadListFriends");
        Do("frames 2");
        Do("click " + Friends + "ScrollView/Viewport/Content/" + petya + "/ButtonDelete");
        Do("frames 3");
        // Deleting the only friend leaves an empty friends array on the server.
        Assert.Equal("[]", Player(Me())["friends"].ToJsonString());
        Assert.True(Active(Friends + "NoneFriends"));
        Assert.Equal(0, Rows(Friends + "ScrollView/Viewport/Content").childCount);
    }

    // ---- 4. friend search ----

    [Fact]
    public void Friend_search_lists_the_matching_players_and_a_row_adds_its_player_as_a_friend()
    {
        Start("MainMenu");
        string petya = Friend("Petya", "", 0, false);
        Friend("Petr", "", 0, false);
        Friend("Olga", "", 0, false);
        Do("type Canvas/FriendsPage/Background/SearchNick pet");
        Do("call GallaRel GallaRelMainMenu SearchFriend");
        Do("frames 2");

        Assert.False(Active(Search + "LoaderSearch"));
        Assert.False(Active(Search + "SearchNull"));
        Transform rows = Rows(Search + "ScrollViewFriendSearch/Viewport/Content");
        // Lowercase "pet" matches Petya and Petr but not Olga, so the match ignores case. The rows
        // come in the order the players were made.
        Assert.Equal(new[] { "Petya", "Petr" }, Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).Find("Nickname").GetComponent<Text>().text));
        rows.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Do("frames 2");
        Assert.Equal("[\"" + petya + "\"]", Player(Me())["friends"].ToJsonString());
        // Adding a friend from a search row clears the search field.
        Assert.Equal("", Get<InputField>("Canvas/FriendsPage/Background/SearchNick").text);

        Do("type Canvas/FriendsPage/Background/SearchNick zzz");
        Do("call GallaRel GallaRelMainMenu SearchFriend");
        Do("frames 2");
        Assert.False(Active(Search + "LoaderSearch"));
        Assert.True(Active(Search + "SearchNull"));
        Assert.Equal(0, rows.childCount);
    }

    // ---- 5. top players ----

    [Fact]
    public void Top_players_show_avatar_nick_missions_and_score_from_high_to_low()
    {
        Start("MainMenu");
        PrefsJSON.Set("player", "all_money", "7000");
        PrefsJSON.Set("other", "complete_missions", "3");
        Do("call GallaRel GallaRelMainMenu Init true");   // the sign-in posts the player's earnings and missions
        string best = Friend("Best", "", 5, false), low = Friend("Low", "", 202, false);
        As(best, () => BrainCloudClient.Instance.LeaderboardService.PostScoreToLeaderboard("all_top", 90000, "{ \"missions\" : \"9\" }"));
        As(low, () => BrainCloudClient.Instance.LeaderboardService.PostScoreToLeaderboard("all_top", 1000, "{ \"missions\" : \"1\" }"));
        Do("call GallaRel GallaRelMainMenu LoadLeaderboard");
        Do("frames 2");

        Assert.False(Active("Canvas/SocialPage/RightBlock/TopPlayersListBlock/Loader"));
        Transform rows = Rows("Canvas/SocialPage/RightBlock/TopPlayersListBlock/ScrollView/Viewport/Content");
        Func<int, string> row = i => string.Join("|", new[] { "Nickname", "Missions", "Earned" }.Select(n => rows.GetChild(i).Find(n).GetComponent<Text>().text))
            + "|" + rows.GetChild(i).Find("Avatar").GetComponent<Image>().sprite.name;
        string nick = PrefsJSON.GetString("player", "local_name");
        // Rows run from the highest score down (90000, 7000, 1000), so the player's own row sits
        // between the other two.
        Assert.Equal(new[] { "Best|9|90000|avatar5", nick + "|3|7000|avatar0", "Low|1|1000|avatar_real2" }, Enumerable.Range(0, rows.childCount).Select(row));
    }

    // ---- 6. clans ----

    void FillClan(string name, string tag, int logo, string slogan, string desc)
    {
        string form = Clans + "MyClansBlock/CreateClan/";
        Do("call MAIN MainMenu OpenPage create_clan");
        Do("type " + form + "InputFieldName " + name);
        Do("type " + form + "InputFieldTag " + tag);
        Do("type " + form + "InputFieldSlogan " + slogan);
        Do("type " + form + "InputFieldDesc " + desc);
        // A negative logo skips choosing a logo, for the none_logo case.
        if (logo < 0) return;
        Do("call MAIN MainMenu SelectLogoClan");
        Rows("Canvas/popUpSelectLogo/ScrollView/Viewport/Content").GetChild(logo).GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void Creating_a_clan_takes_the_fee_and_my_clan_shows_it_with_its_owner_and_the_bonuses_to_buy()
    {
        Start("MainMenu");
        MoneyTransaction.AddMoney(1000000, false);
        FillClan("Trucks", "T\"K", 3, "Go go go", "Best truckers of the north");   // a quote stays text
        BrainCloudClient.FailNext(40001, "CreateGroup");   // a refused first try gives the fee back
        Do("call GallaRel GallaRelMainMenu CreateClan");
        Do("frames 3");
        // A refused creation prints the error and hides the preloader.
        Assert.True(Printed(L("attention") + ": " + L("error")) && !Shell.Get(Clans + "MyClansBlock/Prealoder").activeSelf);
        int money = MoneyTransaction.GetMoney();
        Do("call GallaRel GallaRelMainMenu CreateClan");
        Do("frames 6");

        // The money is read after the refused first try, so any refund is already in it. The drop
        // must lie between 990000 and 1000000: the fee, less an achievement award of at most
        // 10000.
        Assert.InRange(money - MoneyTransaction.GetMoney(), 990000, 1000000);   // the fee, less the spending achievement's award
        Assert.True(Active(Info.TrimEnd('/')));
        Assert.Equal("Trucks [T\"K]", Text(Info + "Name"));
        Assert.Equal("clan_logo3", Get<Image>(Info + "ImageLogo").sprite.name);
        Assert.Equal("Go go go", Text(Info + "Slogan"));
        Assert.Equal("Best truckers of the north", Text(Info + "Desc"));
        Assert.Equal("0", Text(Info + "Score"));
        Assert.True(Active(Info + "DeleteClanBtn"));
        Transform members = Rows(Info + "ListMembers/ScrollView/Viewport/Content");
        Assert.Equal(1, members.childCount);
        Assert.Equal(PrefsJSON.GetString("player", "local_name"), members.GetChild(0).Find("Nickname").GetComponent<Text>().text);
        // The owner's own row has no delete button.
        Assert.False(members.GetChild(0).Find("DeleteBtn").gameObject.activeSelf);
        // The six bonus slots, 0 to 5, are all buyable with a price for the owner of a new clan.
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Get<Button>(Clans + "BonusClan/Content/" + i).interactable);
            Assert.True(Shell.Get(Clans + "BonusClan/Content/" + i + "/Price").activeSelf);
        }
    }

    [Fact]
    public void A_clan_needs_name_3_to_12_tag_2_to_4_a_logo_slogan_4_to_35_description_10_to_100_and_the_fee()
    {
        Start("MainMenu");
        // The five attempts each break one rule, in this order. "Abc" has no logo, "TooLongName13"
        // is 13 characters, "T" is 1, "Go!" is 3 and the description is 101.
        string[] cases = { "none_logo", "name_length", "tag_length", "slogan_length", "desc_length" };
        FillClan("Abc", "TRKS", -1, "Go go", "Ten chars!");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        FillClan("TooLongName13", "TRK", 0, "Go go", "Ten chars!");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        FillClan("Abc", "T", 0, "Go go", "Ten chars!");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        FillClan("Abc", "TRKS", 0, "Go!", "Ten chars!");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        FillClan("Abc", "TRKS", 0, "Go go", new string('d', 101));
        Do("call GallaRel GallaRelMainMenu CreateClan");
        // Only these five warnings may start with the attention prefix, in the order the attempts
        // were made.
        Assert.Equal(cases.Select(c => L("attention") + ": " + L(c)), printed.Where(l => l.StartsWith(L("attention") + ": ")));

        // A 35-character slogan is the upper bound and passes, so the fee check is reached with no
        // money.
        FillClan("Abc", "TRKS", 0, new string('s', 35), "Ten chars!");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        Do("frames 3");
        Assert.True(Active("Canvas/NoneMoney"));
        Assert.Equal(0, MoneyTransaction.GetMoney());
    }

    string CreateClan(string name)
    {
        MoneyTransaction.AddMoney(1000000, false);
        FillClan(name, "TRK", 0, "Go go go", "Best truckers of the north");
        Do("call GallaRel GallaRelMainMenu CreateClan");
        Do("frames 6");
        string id = null;
        // The helper returns the id of the first of the player's groups.
        As(Me(), () => BrainCloudClient.Instance.GroupService.GetMyGroups((r, o) => id = (string)JsonNode.Parse(r)["data"]["groups"][0]["groupId"]));
        return id;
    }

    void OpenMyClan()
    {
        // The main page is opened first so that my_clan is opened again from another page each
        // time.
        Do("call MAIN MainMenu OpenPage main");
        Do("call MAIN MainMenu OpenPage my_clan");
        Do("frames 4");
    }

    [Fact]
    public void The_clan_and_its_bonuses_stay_after_a_map_whose_clan_score_reaches_the_clan_and_buys_a_bonus_or_is_refused()
    {
        Start("MainMenu");
        string gid = CreateClan("Trucks");
        Assert.Equal(new[] { gid, "TRK", "1" }, new[] { "id", "tag", "owner" }.Select(k => PrefsJSON.GetString("clan", k)));
        // skill5 is raised on the server, bypassing the menu; only a new sign-in brings it into
        // the local clan prefs.
        As(Me(), () => BrainCloudClient.Instance.GroupService.IncrementGroupData(gid, "{\"skill5\":1}"));
        Do("call GallaRel GallaRelMainMenu Init true");   // a new sign-in (as after a cloud save) reads the bonuses back
        Do("frames 3");
        PrefsJSON.Set("clan", "add_score", "150");   // as earlier missions added it; the one on the map adds 1
        foreach (string c in new[] { "call MAIN MainMenu OpenPage select_level", "call MAIN MainMenu OpenPage select_car",
            "call Canvas/SelectCar/window/ScrollView/Viewport/Content/0 ClickButton SelectCar", "call MAIN MainMenu StartGame", "frames 200",
            "trigger MissionsGroup/Start0 enter", "call Level/MAIN MainScript StartMission false", "trigger MissionsGroup/Finish0_0 enter",
            "call Level/MAIN MainScript OpenPage mainmenu", "frames 200" }) Do(c);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The map must leave the clan id, the owner mark and the server-set skill5 in place, and
        // add_score goes back to 0 once its points have reached the clan.
        Assert.Equal(new[] { gid, "1", "1", "0" }, new[] { "id", "owner", "skill5", "add_score" }.Select(k => PrefsJSON.GetString("clan", k)));

        OpenMyClan();
        // 150 stored by earlier missions plus 1 from this map gives 151. The 1000 bonus is
        // refused, the 100 bonus leaves 51 (151 - 100).
        Assert.Equal("151", Text(Info + "Score"));
        Do("call GallaRel GallaRelMainMenu BuySkills 1");   // 1000
        Assert.True(Printed(L("information") + ": " + L("clan_scores_none")));
        BrainCloudClient.FailNext(40001, "IncrementGroupData");   // a refused purchase grants no bonus
        Do("call GallaRel GallaRelMainMenu BuySkills 0");
        Do("frames 6");
        // The refused purchase leaves skill0 at 0.
        Assert.Equal(0, PrefsJSON.GetInt("clan", "skill0"));
        Do("call GallaRel GallaRelMainMenu BuySkills 0");   // 100
        Do("frames 6");
        Assert.True(Printed(L("information") + ": " + L("bonus_buy_ok")));
        Assert.Equal("51", Text(Info + "Score"));
        Assert.False(Get<Button>(Clans + "BonusClan/Content/0").interactable);
        // A bought bonus turns inactive and shows activated, while the next one stays buyable.
        Assert.Equal(L("activated"), Text(Clans + "BonusClan/Content/0/Active"));
        Assert.True(Get<Button>(Clans + "BonusClan/Content/1").interactable);
        Assert.Equal(1, PrefsJSON.GetInt("clan", "skill0"));
    }

    [Fact]
    public void A_member_sees_the_bonuses_as_none_buy_and_leaves_then_has_none_clan()
    {
        Start("MainMenu");
        string boss = Friend("Boss", "", 0, false), gid = null;
        // The other player's clan is made with skill2 already set, so the sign-in after joining
        // must copy it.
        As(boss, () => BrainCloudClient.Instance.GroupService.CreateGroup("Bosses", "default", true, new BrainCloud.Common.GroupACL(BrainCloud.Common.GroupACL.Access.ReadOnly, BrainCloud.Common.GroupACL.Access.ReadWrite),
            "{\"logo\":\"1\",\"tag\":\"BS\",\"slogan\":\"We lead\",\"desc\":\"The bosses\",\"clan_score\":0,\"skill2\":1}", "", "", (r, o) => gid = (string)JsonNode.Parse(r)["data"]["groupId"]));
        As(Me(), () => BrainCloudClient.Instance.GroupService.JoinGroup(gid));
        Do("call GallaRel GallaRelMainMenu Init true");   // the sign-in reads the clan's bonuses
        Do("frames 3");
        Assert.Equal(new[] { "BS", "1" }, new[] { "tag", "skill2" }.Select(k => PrefsJSON.GetString("clan", k)));
        OpenMyClan();

        Assert.Equal("Bosses [BS]", Text(Info + "Name"));
        Assert.True(Active(Info + "RemoveMeBtn"));
        Assert.False(Active(Info + "DeleteClanBtn"));
        // A member cannot buy bonuses; each shows none_buy instead of a price.
        Assert.False(Get<Button>(Clans + "BonusClan/Content/0").interactable);
        Assert.Equal(L("none_buy"), Text(Clans + "BonusClan/Content/0/Active"));
        Transform members = Rows(Info + "ListMembers/ScrollView/Viewport/Content");
        Assert.Equal(2, members.childCount);
        // A member sees no delete button on any row, the owner's included.
        Assert.False(members.GetChild(0).Find("DeleteBtn").gameObject.activeSelf);
        Assert.False(members.GetChild(1).Find("DeleteBtn").gameObject.activeSelf);

        Do("call GallaRel GallaRelMainMenu LeaveMember");
        Do("frames 2");
        Assert.True(Printed(L("information") + ": " + L("leaved_clan")));
        // Leaving clears the clan tag and the bonuses it gave.
        Assert.Equal(new[] { "", "0" }, new[] { "tag", "skill2" }.Select(k => PrefsJSON.GetString("clan", k)));
        OpenMyClan();
        Assert.True(Active(Clans + "MyClansBlock/NoneClan"));
    }

    [Fact]
    public void The_owner_removes_a_member_and_deletes_the_clan()
    {
        Start("MainMenu");
        string gid = CreateClan("Trucks"), vasya = Friend("Vasya", "", 0, false);
        As(vasya, () => BrainCloudClient.Instance.GroupService.JoinGroup(gid));
        OpenMyClan();
        Transform members = Rows(Info + "ListMembers/ScrollView/Viewport/Content");
        Assert.Equal(2, members.childCount);
        Assert.Equal("Vasya", members.GetChild(1).Find("Nickname").GetComponent<Text>().text);
        // The delete button carries the member's profile id, and the click removes that member.
        Assert.Equal(vasya, members.GetChild(1).Find("DeleteBtn").GetComponent<Values>().str);
        Assert.True(members.GetChild(1).Find("DeleteBtn").gameObject.activeSelf);

        members.GetChild(1).Find("DeleteBtn").GetComponent<Button>().onClick.Invoke();
        Do("frames 3");
        Assert.True(Printed(L("information") + ": " + L("removed_member")));
        Assert.Equal(1, members.childCount);

        Do("call GallaRel GallaRelMainMenu DeleteClan");
        Do("frames 2");
        Assert.True(Printed(L("information") + ": " + L("deleted_clan")));
        // Deleting the clan returns to the main page.
        Assert.True(Active("Canvas/MainPage"));
        OpenMyClan();
        Assert.True(Active(Clans + "MyClansBlock/NoneClan"));
    }
}
