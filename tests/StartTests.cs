using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The start at the main menu (first and second start on one save) and the settings page's nick and
/// language, through the MainMenu scene set-up.
public class StartTests : Fresh
{
    /// <summary>
    /// Concatenating with "" turns whatever the table holds into a string, so a missing text
    /// compares as "".
    /// </summary>
    static string L(string key) { return "" + Lang.mess[key]; }

    [Fact]
    public void First_start_seeds_the_save_refuses_the_licence_and_a_second_start_keeps_money_and_name()
    {
        Start("MainMenu");

        // A fresh save knows cars 0 to 19 and owns only car 0; car 20 does not exist, hence "".
        for (int i = 0; i < 20; i++) Assert.Equal(i == 0, PrefsJSON.GetBool("cars", "" + i, "buy"));
        Assert.Equal("", PrefsJSON.GetString("cars", "20", "buy"));
        string name = PrefsJSON.GetString("player", "local_name");
        // The guest nick carries a three-digit number from 100 to 999.
        Assert.Matches("^" + L("guest") + " №[1-9][0-9][0-9]$", name);
        string[] achiev = PrefsJSON.GetString("player", "achiev").Split(':');
        Assert.Equal(24, achiev.Length);
        Assert.Equal(new[] { "0", "0_0", "0_1" }, new[] { achiev[0], achiev[3], achiev[18] });   // one visit toward 18
        Assert.Equal(45000, LocalJSON.GetInt("cars", "1", "price"));
        Assert.Equal(1900000, LocalJSON.GetInt("cars", "11", "price"));
        string password = PrefsJSON.GetString("player", "password");
        // Six digits, each 0 to 8.
        Assert.Matches("^[0-8]{6}$", password);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, PrefsJSON.GetString("player", "username"));
        Assert.Equal(2, Get<MainMenu>("MAIN").license);
        Assert.False(Get<Button>("Canvas/PlayPage/Window/Multiplayer").interactable);

        // The clan tag set here must be gone after the restart, and the money must read 2000.
        Do("call MAIN MainMenu OpenURL vk_subscript");
        PrefsJSON.Set("clan", "tag", "TAG");
        // A new run of the program: the engine, the in-process server stand-in and the game's static
        // state start again from the file.
        EngineHost.Reset();
        // Everything is reset before Start so that the second run sees only what the first wrote
        // to the file, not values left in memory.
        BrainCloud.BrainCloudClient.Reset();
        PrefsJSON.RefreshJSON();
        MoneyTransaction.Refresh();
        Start("MainMenu");

        Assert.Equal(2000, MoneyTransaction.GetMoney());
        Assert.Equal("2000", Get<Text>("Canvas/UpBarPage/UpBarBg/Bar/BG/MoneyCount").text);
        Assert.Equal(name, PrefsJSON.GetString("player", "local_name"));
        Assert.Equal(name, Get<Text>("Canvas/MainPage/EnterAccount/NickName").text);
        Assert.Equal(password, PrefsJSON.GetString("player", "password"));
        // The second start counts a second visit.
        Assert.Equal("0_2", PrefsJSON.GetString("player", "achiev").Split(':')[18]);
        Assert.Equal("", PrefsJSON.GetString("clan", "tag"));
        Assert.Equal(2, Get<MainMenu>("MAIN").license);
    }

    [Fact]
    public void A_nick_is_refused_below_3_and_above_10_characters_and_stored_at_5()
    {
        Start("MainMenu");
        string guest = PrefsJSON.GetString("player", "local_name");
        Do("call MAIN MainMenu OpenPage changenick");
        Assert.Equal(guest, Get<InputField>("Canvas/ChangeNickPage/InputField").text);

        Do("call MAIN Settings ChangeNick ab");
        Do("call MAIN Settings ChangeNick abcdefghijk");
        // Two and eleven characters are both refused with the same message.
        Assert.Equal(2, printed.Count(l => l == L("error") + ": " + L("e_nick_length")));
        Assert.Equal(guest, PrefsJSON.GetString("player", "local_name"));

        Do("call MAIN Settings ChangeNick Ivan5");
        Assert.True(Printed(L("information") + ": " + L("nick_change_success")));
        Assert.Equal("Ivan5", PrefsJSON.GetString("player", "local_name"));
        Assert.Equal("Ivan5", Get<Text>("Canvas/MainPage/EnterAccount/NickName").text);
    }

    [Fact]
    public void The_language_switch_moves_to_the_next_language_and_changes_the_shown_texts()
    {
        Start("MainMenu");
        Do("call MAIN MainMenu OpenPage settings");
        Assert.Equal("English", Get<Text>("Canvas/SettingsPage/Window/Language/Text").text);
        Assert.Equal("On.", Get<Text>("Canvas/SettingsPage/Window/Volume/Text").text);

        Do("call MAIN Settings ChangeLanguage next");   // 2 is the last of 3: back to 0

        Assert.Equal(0, PlayerPrefs.GetInt("Lang"));
        Assert.Equal("Русский", Get<Text>("Canvas/SettingsPage/Window/Language/Text").text);
        Assert.Equal(L("on."), Get<Text>("Canvas/SettingsPage/Window/Volume/Text").text);
        // Checks that the Russian text really differs, so the assert above proves a switch.
        Assert.NotEqual("On.", L("on."));
        Do("call MAIN Settings ChangeLanguage next");
        Assert.Equal(1, PlayerPrefs.GetInt("Lang"));
    }
}
