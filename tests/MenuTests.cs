using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The menu jobs, one test each, from the MainMenu scene set-up (the garage, the graphics check and
/// the map start go on through the LoadLevel scene).
public class MenuTests : Fresh
{
    const string Level = "Canvas/SelectLevelPage/", Profile = "Canvas/ProfilePage/";

    /// <summary>
    /// The concatenation turns the entry into a string, and a null entry into an empty one.
    /// </summary>
    static string L(string key) { return "" + Lang.mess[key]; }
    string Shown(string path) { return Get<Text>(path).text; }
    string Sprite(string path) { return Get<Image>(path).sprite.name; }
    bool Active(string path) { return Shell.Get(path).activeInHierarchy; }
    MainMenu Menu { get { return Get<MainMenu>("MAIN"); } }
    Transform Content(string path) { return Shell.Get(path).transform; }

    /// Runs frames while the LoadLevel scene fills its bar; returns the last percent it showed.
    string Load()
    {
        Assert.Equal("LoadLevel", Application.loadedLevelName);
        string shown = "";
        // The 1000-frame bound keeps the test from hanging if the scene never leaves LoadLevel.
        for (int i = 0; i < 1000 && Application.loadedLevelName == "LoadLevel"; i++)
        {
            // The text is read before each frame, so the value kept is the last one shown in
            // LoadLevel.
            shown = Shown("Canvas/BGLoad/ProgressProcent");
            Do("frames 1");
        }
        // This gives the loaded scene a few frames to start before it is checked.
        Do("frames 5");
        return shown;
    }

    void PickCar0()
    {
        Do("call MAIN MainMenu OpenPage select_level");
        Do("call MAIN MainMenu OpenPage select_car");
        // Child 0 is the only car owned at a fresh start, so choosing it sets CarID without a
        // purchase.
        Menu.CanvasObjSelectCar.transform.GetChild(0).GetComponent<ClickButton>().SelectCar();
    }

    // 1
    [Fact]
    public void Pages_open_their_layers_and_going_back_passes_play_to_main_and_drops_photon()
    {
        Start("MainMenu");
        // This gives the 2000 balance checked below on both bars.
        Do("call MAIN MainMenu OpenURL vk_subscript");
        Do("call MAIN MainMenu OpenPage play");
        Assert.True(Active("Canvas/MainPage") && Active("Canvas/PlayPage"));
        Do("call MAIN MainMenu OpenPage select_level_mp");
        Assert.False(Active("Canvas/MainPage") || Active("Canvas/PlayPage"));
        Assert.True(Active("Canvas/UpBarPage") && Active("Canvas/SelectLevelPage"));
        Assert.Equal("2000", Shown("Canvas/UpBarPage/UpBarBg/Bar/BG/MoneyCount"));
        Assert.Equal("2000", Shown(Profile + "BG/MoneyCount"));
        Assert.Equal("0", Shown("Canvas/UpBarPage/UpBarBg/Bar/Level/Text"));
        Do("call MAIN ConnectInMenu ConnectPhoton");
        Do("frames 20");
        Assert.True(PhotonNetwork.connected);
        Do("call MAIN MainMenu OpenPage select_level_mp");   // the current page: not pushed again

        // Closing from the multiplayer list skips the play page and ends the Photon connection
        // made above.
        Do("call MAIN MainMenu ClosePage");

        Assert.True(Active("Canvas/MainPage"));
        Assert.False(Active("Canvas/PlayPage") || Active("Canvas/SelectLevelPage"));
        Assert.False(PhotonNetwork.connected);
    }

    // 2
    [Fact]
    public void The_map_arrows_move_between_the_two_previews_and_store_select_map()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage select_level");
        Assert.Equal(L("map_0"), Shown(Level + "PreviewMapBG/TitleMap"));
        Assert.Equal(L("play_go"), Shown(Level + "PreviewMapBG/Start/Text"));

        Do("call MAIN MainMenu ChangeMap right");
        // The second right press is on the last map and must leave select_map at 1.
        Do("call MAIN MainMenu ChangeMap right");
        Assert.Equal(1, PlayerPrefs.GetInt("select_map"));
        Assert.Equal(L("map_1"), Shown(Level + "PreviewMapBG/TitleMap"));
        Assert.Equal("map1", Sprite(Level + "PreviewMapBG/PreviewMap"));
        Assert.True(Get<Image>(Level + "LeftArrow").enabled);
        Assert.False(Get<Image>(Level + "RightArrow").enabled);

        Do("call MAIN MainMenu ChangeMap left");
        Assert.Equal(0, PlayerPrefs.GetInt("select_map"));
        Assert.Equal("map0", Sprite(Level + "PreviewMapBG/PreviewMap"));
        Assert.False(Get<Image>(Level + "LeftArrow").enabled);
    }

    // 3
    [Fact]
    public void The_car_list_marks_cars_not_owned_an_owned_car_is_chosen_and_another_goes_to_the_purchase()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage select_level");
        Do("call MAIN MainMenu OpenPage select_car");
        Transform rows = Menu.CanvasObjSelectCar.transform;
        Assert.Equal(12, rows.childCount);
        Assert.Equal("Ural", rows.GetChild(11).Find("car_name").GetComponent<Text>().text);
        Assert.Equal("car5", rows.GetChild(5).Find("car_icon").GetComponent<Image>().sprite.name);
        // At a fresh start only car 0 is owned, so every other row shows its buy mark.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i > 0), Enumerable.Range(0, 12).Select(i => rows.GetChild(i).Find("buy_win").gameObject.activeSelf));

        rows.GetChild(3).GetComponent<ClickButton>().SelectCar();
        Assert.True(Printed("Billing: purchase car3"));
        // A car that is not owned starts a purchase and must not become the chosen car.
        Assert.False(PlayerPrefs.HasKey("CarID"));

        rows.GetChild(0).GetComponent<ClickButton>().SelectCar();
        Assert.Equal(0, PlayerPrefs.GetInt("CarID", -1));
        Assert.Equal("car0", Sprite(Level + "PreviewMapBG/ButtonSelectCar/CarIcon"));
        Assert.False(Active("Canvas/SelectCar"));
        Assert.True(Active("Canvas/SelectLevelPage"));
    }

    // 4
    [Fact]
    public void The_bonus_list_hides_the_buy_mark_of_owned_bonuses_and_a_choice_stores_BonusID()
    {
        Start("MainMenu");
        PrefsJSON.Set("bonus", "power", "true");
        Do("call MAIN MainMenu OpenPage select_level");
        Do("call MAIN MainMenu OpenPage select_bonus");
        string content = "Canvas/SelectBonus/window/Scroll View/Viewport/Content/";
        // Index 1 is the power bonus stored as owned above, so it alone hides its buy mark.
        Assert.Equal(new[] { true, false, true, true }, Enumerable.Range(0, 4).Select(i => Active(content + i + "/buy_win")));

        // The path is quoted because "Scroll View" contains a space.
        Do("call \"" + content + "1\" ClickButton SelectBonus");

        Assert.Equal(1, PlayerPrefs.GetInt("BonusID"));
        Assert.Equal("bonus1", Sprite(Level + "PreviewMapBG/ButtonSelectBonus/BonusIcon"));
        Assert.False(Active("Canvas/SelectBonus"));
    }

    // 5
    [Fact]
    public void Play_needs_a_car_then_loads_the_chosen_map_after_the_bar_reaches_100_percent()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage select_level");
        Do("call MAIN MainMenu StartGame");
        // Without a CarID, StartGame only prints the attention and stays in MainMenu.
        Assert.True(Printed(L("attention") + ": " + L("none_select_car")));
        Assert.Equal("MainMenu", Application.loadedLevelName);

        PickCar0();
        Do("call MAIN MainMenu StartGame");

        // The map index from select_map is stored as the scene name to load, here map 0.
        Assert.Equal("0", PlayerPrefs.GetString("loadlevel"));
        Assert.Equal("[100%]", Load());
        Assert.Equal("0", Application.loadedLevelName);
    }

    // 6
    [Fact]
    public void Profile_colour_plate_and_avatar_are_previewed_and_bought_with_coins_or_open_none_money()
    {
        Start("MainMenu");
        Do("call MAIN ProfilePage OpenPage change_color");
        Do("call MAIN ProfilePage PreviewColorNick 2");
        Assert.Equal((Color)new Color32(0, 208, 19, 255), Get<Text>(Profile + "ChangeColor/Text").color);
        Do("call MAIN ProfilePage BuyColor");
        Assert.True(Active("Canvas/NoneMoney"));
        Assert.Equal("0", PrefsJSON.GetString("other", "color_nick"));

        // 90000 covers 50000 + 30000 + 10000 even without the 1500 paid back by achievements.
        MoneyTransaction.AddMoney(90000, false);
        int coins = MoneyTransaction.GetMoney();
        Do("call MAIN ProfilePage OpenPage change_color");
        Do("call MAIN ProfilePage PreviewColorNick 2");
        Do("call MAIN ProfilePage BuyColor");
        Assert.Equal("2", PrefsJSON.GetString("other", "color_nick"));
        // Buying costs 50000, and the achievement paid inside the purchase gives 500 back, so the
        // balance falls by 49500.
        Assert.Equal(coins -= 50000 - 500, MoneyTransaction.GetMoney());   // achievement 15 (coins spent) pays 500

        Do("call MAIN ProfilePage OpenPage change_gosnomer");
        string[] fields = { "X", "1", "-", "", "y", "", "1", "0", "" };
        for (int i = 0; i < 9; i++) Do("type " + Profile + "GosNomer/i" + i + " " + fields[i]);
        Do("call MAIN ProfilePage ShowPreviewGosNomer");
        Assert.Equal("x100ya", Shown(Profile + "GosNomer/gray/black/num1"));
        Assert.Equal("10", Shown(Profile + "GosNomer/gray/black/num2"));
        // Typing nothing clears i7, and the one-digit region 1 is then shown padded as "01".
        Do("type " + Profile + "GosNomer/i7");
        Do("call MAIN ProfilePage ShowPreviewGosNomer");
        Assert.Equal("01", Shown(Profile + "GosNomer/gray/black/num2"));   // region 1
        Do("type " + Profile + "GosNomer/i6 7");
        Do("type " + Profile + "GosNomer/i7 7");
        Do("call MAIN ProfilePage ShowPreviewGosNomer");
        Do("call MAIN ProfilePage BuyGosNomer");
        Assert.Equal("x100ya77", PrefsJSON.GetString("other", "gos_nomer"));
        // The plate costs 30000, less 1000 paid back, so the balance falls by 29000.
        Assert.Equal(coins -= 30000 - 1000, MoneyTransaction.GetMoney());   // and 1000 for its second step

        Do("call MAIN ProfilePage OpenPage change_avatar");
        Transform list = Content(Profile + "AvatarsPage/ScrollMoney/Viewport/Content");
        Assert.Equal(11, list.childCount);   // avatars 1 to 11
        Assert.Equal(new[] { "0", "10000", "50000" }, new[] { 0, 3, 7 }.Select(i => list.GetChild(i).Find("Price/text").GetComponent<Text>().text));
        // Children are avatars 1 to 11, so child 3 is avatar4 at 10000.
        list.GetChild(3).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(L("price") + ": 10000", Shown(Profile + "PreviewAvatar/gray/black/Price"));
        Assert.Equal("avatar4", Sprite(Profile + "PreviewAvatar/gray/black/Icon"));
        Do("call MAIN ProfilePage BuyAvatar");

        Assert.Equal("4", PrefsJSON.GetString("player", "avatar"));
        Assert.Equal(coins - 10000, MoneyTransaction.GetMoney());
        Assert.Equal("avatar4", Sprite("Canvas/MainPage/EnterAccount/icon"));
        Assert.True(Active(Profile + "AvatarsPage"));
    }

    // 7
    [Fact]
    public void Coins_give_a_sixth_as_experience_and_a_full_bar_raises_the_level_with_a_toast_and_achievement_0()
    {
        Start("MainMenu");
        PrefsJSON.Set("player", "level", "5");   // a save at level 5: its bar is 1500*5 - 1150*4 = 2900
        PickCar0();
        Do("scene 0");
        Do("frames 10");

        MoneyTransaction.AddMoney(10000, false);   // achievement 3 (10000 coins earned) pays 500 within it
        // Each payment adds its own floored sixth: 1666 for the 10000 and 83 for achievement 3's
        // 500, so 1749, one more than 10500 / 6 would round to.
        Assert.Equal(10000 / 6 + 500 / 6, PrefsJSON.GetInt("player", "exp"));
        MoneyTransaction.AddMoney(6900, false);
        // 1749 + 6900 / 6 = 2899, one short of the 2900 bar, so the level must not rise yet.
        Assert.Equal(2899, PrefsJSON.GetInt("player", "exp"));
        Assert.Equal(5, PrefsJSON.GetInt("player", "level"));
        // 6 / 6 = 1 fills the bar exactly, which leaves nothing over for level 6.
        MoneyTransaction.AddMoney(6, false);

        Assert.Equal(6, PrefsJSON.GetInt("player", "level"));
        // Achievement 0's 1000 is paid after the level-up and adds 166 to the new bar.
        Assert.Equal(1000 / 6, PrefsJSON.GetInt("player", "exp"));   // the rest is 0; achievement 0 paid 1000
        // The 10500 already holds achievement 3's 500.
        Assert.Equal(10500 + 6900 + 6 + 1000, MoneyTransaction.GetMoney());
        Assert.Equal(L("new_up_level") + ": 6", Shown("Achievements/Popup/Name"));
        bool toast = false;
        // The text is checked before each frame runs, so a toast already showing counts.
        for (int i = 0; i < 500 && !toast; i++, Do("frames 1")) toast = Shown("Toast/Text") == L("new_level") + ": 6";
        Assert.True(toast);
    }

    // 8
    [Fact]
    public void A_shop_bonus_is_confirmed_then_bought_for_5000_and_leaves_the_catalogue_or_opens_none_money()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage monetshop");
        Do("call MAIN MonetShop Bonus bonus1");
        Assert.True(Active("Canvas/PopUpBonus"));
        Assert.Equal(L("you_are_sure") + ": '" + L("bonus1_title") + "'?", Shown("Canvas/PopUpBonus/win/Text"));
        Do("call MAIN MonetShop Buy");
        Assert.True(Active("Canvas/NoneMoney"));
        Assert.False(PrefsJSON.GetBool("bonus", "power"));

        MoneyTransaction.AddMoney(6000, false);
        Do("call MAIN MainMenu OpenPage monetshop");
        Do("call MAIN MonetShop Bonus bonus1");
        Do("call MAIN MonetShop Buy");

        Assert.True(PrefsJSON.GetBool("bonus", "power"));
        // 6000 - 5000 = 1000; the earlier failed Buy took nothing.
        Assert.Equal(1000, MoneyTransaction.GetMoney());
        Assert.True(Printed(L("information") + ": " + L("buy_success")));
        Assert.False(Active("Canvas/PopUpBonus"));
        // Once owned, the power bonus is removed from the shop list.
        Assert.Null(Content("Canvas/ShopPage/MonetShopBlock/ScrollView/Viewport/Content").Find("power"));
    }

    // 9
    [Fact]
    public void The_group_subscription_opens_the_link_and_pays_2000_once()
    {
        Start("MainMenu");
        Assert.True(Active("Canvas/MainPage/VKSubscribe"));

        Do("call MAIN MainMenu OpenURL vk_subscript");
        Do("call MAIN MainMenu OpenURL vk_subscript");

        // Both clicks open the link and print the message, yet the balance shows only one payment
        // of 2000.
        Assert.Equal(2, printed.Count(l => l == "OpenURL: https://links.example/vk-subscribe"));
        Assert.Equal(2, printed.Count(l => l == L("information") + ": " + L("money_subsc")));
        Assert.Equal(2000, MoneyTransaction.GetMoney());
        Assert.True(PrefsJSON.GetBool("tasks", "vk"));
        Assert.False(Active("Canvas/MainPage/VKSubscribe"));
    }

    // 10
    [Fact]
    public void An_achievement_pays_once_with_its_popup_the_list_shows_titles_progress_done_marks_and_info_and_an_older_save_loads()
    {
        Start("MainMenu");
        Achievement.Unlock(2);
        Achievement.Unlock(2);
        // A second unlock of the same achievement pays nothing.
        Assert.Equal(500, MoneyTransaction.GetMoney());
        Assert.Equal(L("an_achievement"), Shown("Achievements/Popup/Title"));
        Assert.Equal(L("achiv_2"), Shown("Achievements/Popup/Name"));

        Do("call MAIN MainMenu OpenPage achiv");

        Transform rows = Content("Achievements/List/Scroll View/Viewport/Content");
        Assert.Equal(23, rows.childCount);   // 1 to 23: the level-up entry 0 is not listed
        Assert.Equal("1/48", Shown("Achievements/List/Count"));
        // Rows start at achievement 1, so child 1 is achievement 2 and child 17 is achievement 18.
        Transform done = rows.GetChild(1), visits = rows.GetChild(17);
        Assert.False(done.Find("Text/Award").gameObject.activeSelf);
        Assert.Equal(L("achiv_18") + " (0)", visits.Find("Text/Title").GetComponent<Text>().text);
        Assert.Equal("20%", visits.Find("Ico(progress)/Icon/Text").GetComponent<Text>().text);   // 1 visit of 5
        visits.GetComponent<Button>().onClick.Invoke();
        Assert.True(Active("Achievements/InfoWindow"));
        Assert.Equal(L("achiv_18") + " (0)", Shown("Achievements/InfoWindow/Title"));

        string[] saved = PrefsJSON.GetString("player", "achiev").Split(':');
        // Only the first 22 entries, 0 to 21, are kept.
        PrefsJSON.Set("player", "achiev", string.Join(":", saved.Take(22)));   // a save from before achievements 22 and 23
        Do("scene MainMenu");
        Achievement.Unlock(22);
        // The short save is padded to hold entries 22 and 23, and unlocking 22 then marks it "1"
        // like entry 2.
        Assert.Equal(new[] { "1", "0_2", "1", "0_0" }, new[] { 2, 18, 22, 23 }.Select(i => PrefsJSON.GetString("player", "achiev").Split(':')[i]));
    }

    // 11
    [Fact]
    public void The_settings_page_switches_sound_and_vibration_and_stores_the_quality_level()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage settings");
        Assert.Equal(new[] { "On.", "Off." }, new[] { Shown("Canvas/SettingsPage/Window/Volume/Text"), Shown("Canvas/SettingsPage/Window/Vibrate/Text") });
        // The button for the current quality level is disabled, and 319 and 320 check this after
        // the change.
        Assert.False(Get<Button>("Canvas/SettingsPage/Window/Quality/4").interactable);

        Do("call MAIN Settings ChangeVolume switch");
        Do("call MAIN Settings ChangeVibrate switch");
        Do("call MAIN Settings ChangeQuality 2");

        Assert.Equal(new[] { "Off.", "On." }, new[] { Shown("Canvas/SettingsPage/Window/Volume/Text"), Shown("Canvas/SettingsPage/Window/Vibrate/Text") });
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(PrefsJSON.GetBool("player", "volume"));
        Assert.True(PrefsJSON.GetBool("player", "vibrate"));
        Assert.Equal(2, PrefsJSON.GetInt("player", "settings_pack"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(Get<Button>("Canvas/SettingsPage/Window/Quality/2").interactable);
        Assert.True(Get<Button>("Canvas/SettingsPage/Window/Quality/4").interactable);
        Do("call MAIN Settings ChangeVolume switch");
        Assert.Equal(1f, AudioListener.volume);
    }

    // 12
    [Fact]
    public void The_garage_loads_through_the_loading_scene_and_shows_the_car_and_the_balance()
    {
        Start("MainMenu");
        // The subscription pays the 2000 that the garage shows.
        Do("call MAIN MainMenu OpenURL vk_subscript");
        Do("call MAIN MainMenu OpenPage garage");

        Assert.Equal("Garage", PlayerPrefs.GetString("loadlevel"));
        Assert.Equal("[100%]", Load());
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.Same(Shell.Get("Cars/car0"), ls_garagemain.CAR);
        Assert.True(ls_garagemain.CAR.activeInHierarchy);
        Assert.False(Active("Cars/car1"));
        Assert.Equal("2000", Shown("Canvas/MoneyCount"));
    }

    // 13
    [Fact]
    public void The_graphics_check_shows_the_measured_fps_every_5_seconds()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage optimize");
        Load();
        Assert.Equal("Optimize", Application.loadedLevelName);

        Do("frames 200");
        Assert.Equal("", Shown("Canvas/FPS"));
        Do("frames 60");
        // At 50 FPS, 5 seconds is 250 frames, so the first reading lands between frame 200 and
        // frame 260.
        Assert.Equal("50.00 FPS", Shown("Canvas/FPS"));
    }
}
