using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The service jobs of the menu: store, ads, bonus codes, daily bonus, cloud save, screenshot,
/// admin panel and log viewer, each through its stand-in service.
public class ServicesTests : Fresh, IDisposable
{
    const string Code = "Canvas/BonusCodePage/Window/", Every = "Canvas/EveryBonus/window/", AP = "Admin/Reporter/CanvasAP/";
    const string Log = "Admin/Reporter/CanvasReport/Window/ScrollView/Viewport/Content/Text";

    /// <summary>
    /// A key with no text reads as an empty string here rather than throwing.
    /// </summary>
    static string L(string key) { return "" + Lang.mess[key]; }
    string Shown(string path) { return Get<Text>(path).text; }
    bool Active(string path) { return Shell.Get(path).activeInHierarchy; }
    static int Money { get { return MoneyTransaction.GetMoney(); } }
    static string Achiev(int id) { return PrefsJSON.GetString("player", "achiev").Split(':')[id]; }

    void SendCode(string code)
    {
        Do("type " + Code + "InputField " + code);
        Do("call MAIN BonusCode SendCode");
        Do("frames 2");
    }

    /// The menu started with the server's clock shifted by whole days.
    void StartOnDay(int day)
    {
        Environment.SetEnvironmentVariable("TIMESERVER_SHIFT_DAYS", "" + day);
        // Day 0 starts the game anew, and later days reload the scene over the same save.
        if (day == 0) Start("MainMenu");
        else Do("scene MainMenu");
        Do("frames 3");
    }

    /// After the first start, the menu's profile is made a tester on the server, and the game
    /// starts again on it.
    void RestartAsTester()
    {
        // The credentials are read before the reset, so the player added below under them as a
        // tester is the one the restarted menu signs in with.
        string user = PrefsJSON.GetString("player", "username"), password = PrefsJSON.GetString("player", "password");
        BrainCloud.BrainCloudClient.Reset();
        BrainCloud.BrainCloudClient.SetTester(BrainCloud.BrainCloudClient.AddPlayer(user, password, "Tester"), true);
        Do("scene MainMenu");
        Do("frames 5");
    }

    /// <summary>
    /// Because IDisposable is listed again, the interface maps to this public method rather than
    /// Fresh's, so the runner's disposal runs it.
    /// </summary>
    public new void Dispose()
    {
        // A new run of the game has no tester mode and the real clock.
        Settings.DeveloperMode = false;
        Environment.SetEnvironmentVariable("TIMESERVER_SHIFT_DAYS", null);
        Environment.SetEnvironmentVariable("GAMESERVERS_DOWN", null);
        base.Dispose();
        // The saved-games folder beside the prefs file is removed only after base disposal.
        if (Directory.Exists(prefsFile + ".savedgames")) Directory.Delete(prefsFile + ".savedgames", true);
    }

    // 1. Store
    [Fact]
    public void A_purchase_goes_to_billing_which_answers_unpaid_and_nothing_is_credited()
    {
        Start("MainMenu");
        int before = Money;
        Do("call MAIN Donate Buy monets0");
        Do("call MAIN Donate Buy car3");
        Do("frames 3");

        Assert.True(Printed("Информация: Если по каким то причинам"));
        Assert.True(Printed("Billing: purchase monets0 - not paid"));
        Assert.True(Printed("Billing: purchase car3 - not paid"));
        // A purchase whose signature the game's key does not verify is never credited.
        AndroidInAppPurchaseManager.RecordPurchaseForTest("monets1", "{\"productId\":\"monets1\"}", "Zm9yZ2Vk");
        Do("call MAIN Donate RecoveryBuy");
        Do("frames 3");
        Assert.Equal(before, Money);
        Assert.False(PrefsJSON.GetBool("cars", "3", "buy"));
        Do("call MAIN Donate FAQ");
        Assert.True(Printed("FAQ: " + L("faq_text")));
    }

    // 2. Ads
    [Fact]
    public void A_rewarded_video_pays_1000_and_other_ads_show_until_removed()
    {
        Start("MainMenu");
        int before = Money;
        Do("call MAIN Ads showRewardedVideo");
        Do("call MAIN Ads showInterstitial");
        Do("call MAIN Ads showSkippableVideo");
        Do("call MAIN Ads showBanner");
        Do("call MAIN Ads hideBanner");
        Do("call MAIN Ads showInterstitialOrVideo");
        Do("frames 1");

        Assert.Equal(before + 1000, Money);
        Assert.Contains("1000", Shown("Toast/Text"));
        Assert.True(Printed("Ads: showing interstitial (interstitial_button_click)"));
        Assert.True(Printed("Ads: showing interstitial (default)"));
        Assert.True(Printed("Ads: showing skippable video"));
        Assert.True(Printed("Ads: showing bottom banner"));
        Assert.True(Printed("Ads: banner hidden"));
        printed.Clear();
        // With this value under other/ads, interstitials and banners no longer show.
        PrefsJSON.Set("other", "ads", "57e518d2f24eed558c75c7494ec88939");
        Do("call MAIN Ads showInterstitial");
        Do("call MAIN Ads showInterstitialOrVideo");
        Do("call MAIN Ads showBanner");
        Do("frames 2");
        Assert.DoesNotContain(printed, l => l.StartsWith("Ads: showing"));
    }

    // 3. Bonus code
    [Fact]
    public void A_valid_bonus_code_pays_says_so_and_unlocks_achievement_11()
    {
        Start("MainMenu");
        int before = Money;
        Do("call MAIN MainMenu OpenPage bonus");
        Do("type " + Code + "InputField MONEY5K");
        Get<BonusCode>("MAIN").SendCode();
        // The preloader stays until the answer arrives in the frames below.
        Assert.True(Active(Code + "Preloader"));
        Do("frames 2");

        Assert.False(Active(Code + "Preloader"));
        Assert.True(Printed(L("information") + ": " + L("you_will_be_credited") + " 5000"));
        Assert.Equal("1", Achiev(11));
        Assert.Equal(before + 5000 + 1000, Money);  // and the achievement's award
    }

    [Fact]
    public void Bonus_codes_give_a_car_an_upgrade_or_levels_once_and_unknown_codes_or_a_failed_request_nothing()
    {
        Start("MainMenu");
        int level = PrefsJSON.GetInt("player", "level");
        SendCode("CAR3");
        // Buys car 2 and sets its power to 10, leaving the brake as it was.
        SendCode("CAR2POWER");
        SendCode("LEVELS2");

        Assert.True(PrefsJSON.GetBool("cars", "3", "buy"));
        Assert.True(PrefsJSON.GetBool("cars", "2", "buy"));
        Assert.Equal(10, PrefsJSON.GetInt("cars", "2", "power"));
        Assert.Equal(0, PrefsJSON.GetInt("cars", "2", "brake"));
        Assert.True(Printed(L("power_max")));
        Assert.Equal(level + 2, PrefsJSON.GetInt("player", "level"));
        int money = Money;
        // A code already used and an unknown code both pay nothing.
        SendCode("CAR3");
        SendCode("NOSUCHCODE");
        Assert.True(Printed(L("information") + ": " + L("warning_rewrite_code")));
        Assert.True(Printed(L("information") + ": " + L("warning_none_db_code")));
        Assert.Equal(money, Money);

        Environment.SetEnvironmentVariable("GAMESERVERS_DOWN", "1");
        SendCode("CAR4");
        // A failed request still hides the preloader.
        Assert.False(Active(Code + "Preloader"));
        Assert.True(Printed(L("error") + ": Cannot resolve destination host"));
    }

    // 4. Daily bonus
    [Fact]
    public void The_first_start_stores_the_day_the_streak_grows_day_by_day_the_same_day_pays_nothing_and_a_gap_restarts_it()
    {
        StartOnDay(0);
        Assert.False(Active("Canvas/EveryBonus"));
        StartOnDay(1);
        // Taken after day 1, so only day 2's pay is counted.
        int before = Money;
        StartOnDay(2);
        Assert.True(Active("Canvas/EveryBonus"));
        Assert.Equal("2k", Shown(Every + "Curr/CountAward"));
        Assert.Equal("money_icon1", Get<Image>(Every + "day (1)/IconAward").sprite.name);
        Assert.Null(Get<Image>(Every + "day (2)/IconAward").sprite);
        Assert.Equal(before + 2000, Money);

        StartOnDay(2);
        Assert.False(Active("Canvas/EveryBonus"));
        Assert.Equal(before + 2000, Money);

        // Day 3 is skipped, so the streak restarts at 1 and pays 1k.
        StartOnDay(4);
        Assert.Equal("1k", Shown(Every + "Curr/CountAward"));
        Assert.Equal("1", PrefsJSON.GetString("other", "every_days"));
    }

    // 5. Cloud save
    [Fact]
    public void A_cloud_save_stores_the_game_and_loading_it_brings_the_money_back()
    {
        Start("MainMenu");
        int saved = Money;
        Do("call MAIN SaveGame ShowSaves");
        Do("saves new");
        Assert.True(Printed("Saved games: stored dot2save (" + L("ver_game") + ": v.1.0)"));
        Assert.True(Printed(L("save_data_success_title") + ": " + L("save_data_success_text")));

        // Added after the snapshot, so loading must remove it again.
        MoneyTransaction.AddMoney(3000, false);
        Do("call MAIN SaveGame ShowSaves");
        Do("saves load dot2save");

        Assert.True(Printed(L("load_data_success_title") + ": " + L("load_data_success_text")));
        Do("frames 3");
        Assert.False(Active("Canvas/AutoAuthPage"));
        Assert.Equal(saved, Money);
        Assert.Equal("" + saved, Shown("Canvas/UpBarPage/UpBarBg/Bar/BG/MoneyCount"));
    }

    [Fact]
    public void A_conflict_keeps_the_later_snapshot_and_a_missing_one_says_the_load_failed()
    {
        Start("MainMenu");
        MoneyTransaction.AddMoney(7000, false);
        // The snapshot still holds the +7000 that is taken away before the save below.
        string later = PlayerPrefs.GetString("data");
        int laterMoney = Money;
        MoneyTransaction.DeleteMoney(7000);
        Do("call MAIN SaveGame ShowSaves");
        Do("saves new");
        // The conflicting version is an hour later and holds the higher money, so loading keeps
        // it.
        GooglePlaySavedGamesManager.StoreConflictingVersionForTest("dot2save", "other device", later, DateTimeOffset.UtcNow.AddHours(1));

        Do("call MAIN SaveGame ShowSaves");
        Do("saves load dot2save");
        Assert.Equal(laterMoney, Money);

        Do("call MAIN SaveGame ShowSaves");
        Do("saves load nosuchsave");
        Assert.True(Printed(L("attention") + ": " + L("load_data_success_error")));
    }

    // 6. Screenshot
    [Fact]
    public void A_screenshot_opens_its_preview_goes_to_the_gallery_and_is_shared()
    {
        Start("MainMenu");
        Do("call MAIN Screenshot TakeScreenshot");
        Do("frames 1");

        Assert.True(Active("CanvasScreenShot/ScreenShot"));
        // The main canvas moves to display 1 while the preview holds display 0, until the window
        // closes.
        Assert.Equal(1, Get<Canvas>("Canvas").targetDisplay);
        Assert.Equal(0, Get<Canvas>("CanvasScreenShot").targetDisplay);
        Assert.Single(AndroidCamera.SavedImages);
        Assert.StartsWith("Screenshot_", AndroidCamera.SavedImages[0]);
        foreach (string to in new[] { "vk", "whatsapp", "twi", "insta", "gp", "fb", "other" }) Do("call MAIN Screenshot Share " + to);
        Do("call MAIN Screenshot ShareMail");
        // gp is Google+, fb goes to facebook.katana, and other is a plain share.
        string[] targets = { "Share to vk:", "Share to whatsapp:", "Share to twi:", "Share to insta:", "Share to Google+:",
            "Share to facebook.katana:", "Share:", "Mail to mail1@mail.example" };
        Assert.Equal(targets.Length, AndroidSocialGate.Shared.Count);
        for (int i = 0; i < targets.Length; i++)
        {
            Assert.StartsWith(targets[i], AndroidSocialGate.Shared[i]);
            Assert.EndsWith("(with picture)", AndroidSocialGate.Shared[i]);
        }

        Do("call MAIN Screenshot CloseWindowScreenShot");
        Assert.False(Active("CanvasScreenShot"));
        Assert.Equal(0, Get<Canvas>("Canvas").targetDisplay);
    }

    // 7. Admin panel
    [Fact]
    public void A_tester_gets_the_admin_panel_which_credits_the_typed_count()
    {
        Start("MainMenu");
        // Hidden for a player who isn't a tester.
        Assert.False(Active("Admin/Reporter"));
        RestartAsTester();

        Assert.True(Active(AP + "ButtonOpen"));
        Assert.True(Settings.DeveloperMode);
        Do("call Admin/Reporter AP1 OpenWindow");
        Assert.True(Active(AP + "Window"));
        Assert.False(Active(AP + "ButtonOpen"));
        int before = Money;
        Do("type " + AP + "Window/InputFieldCountAP1 2500");
        Do("call Admin/Reporter AP1 AddMoney 0");
        Assert.Equal(before + 2500, Money);
        Do("call Admin/Reporter AP1 CloseWindow");
        Assert.False(Active(AP + "Window"));
        Assert.True(Active(AP + "ButtonOpen"));
    }

    [Fact]
    public void The_admin_panel_asks_for_a_missing_count_and_its_other_actions_change_the_save_or_the_level()
    {
        Start("MainMenu");
        RestartAsTester();
        Do("call Admin/Reporter AP1 OpenWindow");
        int money = Money, exp = PrefsJSON.GetInt("player", "exp");
        // An empty count field: AddMoney and LoadLevelID both refuse and ask for it, giving two
        // prompts.
        Do("type " + AP + "Window/InputFieldCountAP1");
        Do("call Admin/Reporter AP1 AddMoney 0");
        Do("call Admin/Reporter AP1 LoadLevelID");
        Assert.Equal(2, printed.FindAll(l => l == "Введите число: Укажите число >= 0 в поле 'Count'").Count);
        Assert.Equal(money, Money);

        Do("call Admin/Reporter AP1 AddExp");
        // AddExp adds a fixed 500 whatever the field holds.
        Assert.Equal(exp + 500, PrefsJSON.GetInt("player", "exp"));
        Do("call Admin/Reporter AP1 ChangeCopyProfileID");
        Assert.Equal(PrefsJSON.GetString("player", "profileId"), Get<InputField>(AP + "Window/InputFieldCountAP1").text);
        Do("call Admin/Reporter AP1 Premium");
        Assert.Equal("777wsdSq2ZZzx", PrefsJSON.GetString("other", "status_acc"));
        Assert.True(Printed("Application.Quit"));

        Do("type " + AP + "Window/InputFieldCountAP1 2");
        Do("call Admin/Reporter AP1 LoadLevelID");
        Assert.NotEqual("MainMenu", Application.loadedLevelName);
        Assert.False(Active(AP + "Window"));
        Do("call Admin/Reporter AP1 PrefsDelete");
        Assert.False(PlayerPrefs.HasKey("data"));
    }

    // 8. Log viewer
    [Fact]
    public void The_log_viewer_lists_every_line_but_warnings_with_type_and_colour()
    {
        Start("MainMenu");
        RestartAsTester();
        Do("call Admin/Reporter Reporter OpenWindow");
        Assert.True(Active("Admin/Reporter/CanvasReport/Window"));
        Do("call MAIN Ads showRewardedVideo");
        Debug.LogWarning("a warning");
        Debug.LogError("an error");

        string text = Shown(Log);
        // Plain logs are white and errors orange. Warnings are left out.
        Assert.Contains("<b>Тип:</b> Log\n<color=#ffffffff><b>Заголовок: Rewarded Video opened</b></color>", text);
        Assert.Contains("<b>Тип:</b> Error\n<color=#ffa500ff><b>Заголовок: an error</b></color>", text);
        Assert.DoesNotContain("a warning", text);
        int size = Get<Text>(Log).fontSize;
        Do("call Admin/Reporter Reporter FontsChange +");
        // Each font step is 5.
        Assert.Equal(size + 5, Get<Text>(Log).fontSize);
        Do("call Admin/Reporter Reporter FontsChange -");
        Assert.Equal(size, Get<Text>(Log).fontSize);
        Do("call Admin/Reporter Reporter CleanText");
        Assert.Equal("", Shown(Log));
        Debug.Log("after clean");
        // Every entry after a clean starts with a newline.
        Assert.StartsWith("\n<b>Тип:</b> Log\n<color=#ffffffff><b>Заголовок: after clean</b>", Shown(Log));
        Do("call Admin/Reporter Reporter CloseWindow");
        Assert.False(Active("Admin/Reporter/CanvasReport/Window"));
        Assert.True(Active("Admin/Reporter/CanvasReport/ButtonOpen"));
    }
}
