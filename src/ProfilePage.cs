/*
 * Drives the profile screen: it switches between sub-pages and previews and buys a nickname
 * colour, a gos_nomer value and an avatar. OpenPage hides every entry of Pages and then shows one.
 * Purchases go through MoneyTransaction.DeleteMoney. When that succeeds the choice is saved with
 * PrefsJSON; when it fails the main menu's none_money page opens. The preview methods keep the
 * pending choice in fields (select_color, num1_gosnomer, num2_gosnomer) that the matching Buy
 * method later saves, so a preview has to run before its purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProfilePage : MonoBehaviour
{
    /// <summary>
    /// Sub-pages addressed by fixed index from OpenPage and CloseGosNomer, which use indices 0, 1,
    /// 3, 4 and 5, so the array must hold at least six entries.
    /// </summary>
    public GameObject[] Pages;
    Color new_color;
    string num1_gosnomer, num2_gosnomer, gosnomer;
    /// <summary>
    /// Code of the colour to buy, "0" to "3". ColorNick resets it to the saved code,
    /// PreviewColorNick overwrites it, and BuyColor stores whatever it holds at that moment.
    /// </summary>
    string select_color = "-1";
    void Start()
    {
        // Refreshes the displayed avatar as soon as the page starts, through the Avatars component
        // found by object name.
        GameObject.Find("Avatars").GetComponent<Avatars>().ShowAvatar(false);
    }

    public void OpenPage(string name)
    {
        // Every page is hidden first so only the requested one stays visible; a name matching no
        // case leaves all pages hidden.
        for(int i = 0; i < Pages.Length; i++)
        {
            Pages[i].SetActive(false);
        }
        switch(name)
        {
            case "change_nick":

                Pages[0].SetActive(true);
                GameObject.Find("MAIN").GetComponent<Settings>().ChangeNick("show");

                break;
            case "change_color":
                Pages[1].SetActive(true);
                ColorNick();
                break;
            case "change_gosnomer":
                Pages[3].SetActive(true);
                GosNomer();
                break;
            case "change_avatar":
                Pages[5].SetActive(true);
                GameObject.Find("Avatars").GetComponent<Avatars>().Init();
                // The avatar list always opens on the in-game-money tab. Its button is disabled to
                // mark it as current and its scroll view (two parents above the content) is shown,
                // the same state OpenSortAvatar(true) sets.
                Pages[5].transform.Find("Money").GetComponent<Button>().interactable = false;
                Pages[5].transform.Find("RealMoney").GetComponent<Button>().interactable = true;
                GameObject.Find("Avatars").GetComponent<Avatars>().ContentAvatars.transform.parent.parent.gameObject.SetActive(true);
                GameObject.Find("Avatars").GetComponent<Avatars>().ContentRealMoney.transform.parent.parent.gameObject.SetActive(false);
            break;
            case "preview_avatar":
                Pages[4].SetActive(true);
            // The price line is shown only for avatars bought with in-game money; real-money
            // avatars hide it.
            if (!GameObject.Find("Avatars").GetComponent<Avatars>().select_is_realmoney)
            {
                Pages[4].transform.Find("gray/black/Price").gameObject.SetActive(true);
                Pages[4].transform.Find("gray/black/Price").GetComponent<Text>().text = Lang.mess["price"] + ": " + GameObject.Find("Avatars").GetComponent<Avatars>().select_price;
            }
            else
            {
                Pages[4].transform.Find("gray/black/Price").gameObject.SetActive(false);
            }

            // Ids below 200 index AvatarsIcon. Ids from 200 up index RealMoneyAvatarsIcon after
            // subtracting 200, so id 203 shows RealMoneyAvatarsIcon[3].
            if (GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar < 200)
            {
                Pages[4].transform.Find("gray/black/Icon").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsIcon[GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar];
            }
            else
            {
                int selectavatar = GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar;
                selectavatar -= 200;
                Pages[4].transform.Find("gray/black/Icon").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().RealMoneyAvatarsIcon[selectavatar];
            }
            break;
        }
    }

    public void OpenSortAvatar(bool _isDefault)
    {
        // The button of the tab being shown is made non-interactable and the other one enabled,
        // and only the matching scroll view is active.
        if(_isDefault)
        {
            Pages[5].transform.Find("Money").GetComponent<Button>().interactable = false;
            Pages[5].transform.Find("RealMoney").GetComponent<Button>().interactable = true;
            GameObject.Find("Avatars").GetComponent<Avatars>().ContentAvatars.transform.parent.parent.gameObject.SetActive(true);
            GameObject.Find("Avatars").GetComponent<Avatars>().ContentRealMoney.transform.parent.parent.gameObject.SetActive(false);
        }
        else
        {
            Pages[5].transform.Find("Money").GetComponent<Button>().interactable = true;
            Pages[5].transform.Find("RealMoney").GetComponent<Button>().interactable = false;
            GameObject.Find("Avatars").GetComponent<Avatars>().ContentAvatars.transform.parent.parent.gameObject.SetActive(false);
            GameObject.Find("Avatars").GetComponent<Avatars>().ContentRealMoney.transform.parent.parent.gameObject.SetActive(true);
        }
    }

    public void ClosePrivewAvatar()
    {
        // Returning from the preview reopens the avatar list, which also resets it to the
        // in-game-money tab.
        OpenPage("change_avatar");
    }

    public void CloseGosNomer()
    {
        // Only pages 0 and 3 are toggled, and any other page keeps its current state.
        Pages[0].SetActive(true);
        Pages[3].SetActive(false);
    }

    public void ColorNick()
    {
           // The saved code picks the colour. A code outside "0" to "3" matches no case and leaves
           // new_color as it last was.
           string nick = PrefsJSON.GetString("other", "color_nick");
            select_color = nick;
            switch (nick)
            {
                case "0":
                    new_color = new Color32(221, 221, 221, 255);
                    break;
                case "1":
                    new_color = new Color32(225, 0, 200, 255);
                    break;
                case "2":
                    new_color = new Color32(0, 208, 19, 255);
                    break;
                case "3":
                    new_color = new Color32(66, 6, 255, 255);
                    break;
            }
            GameObject.Find("ChangeColor/Text").GetComponent<Text>().color = new_color;
        
    }

    public void PreviewColorNick(string action)
    {
        // Remembered so that BuyColor saves the colour just previewed rather than the stored one.
        select_color = action;
        switch (action)
        {
            case "0":
                new_color = new Color32(221, 221, 221, 255);
                break;
            case "1":
                new_color = new Color32(225, 0, 200, 255);
                break;
            case "2":
                new_color = new Color32(0, 208, 19, 255);
                break;
            case "3":
                new_color = new Color32(66, 6, 255, 255);
                break;
        }
        GameObject.Find("ChangeColor/Text").GetComponent<Text>().color = new_color;
    }

    public void BuyColor()
    {
        // Costs 50000, and the colour code is saved only after the money has been taken.
        if (MoneyTransaction.DeleteMoney(50000))
        {
            new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["nick_color_success"] + "");
            PrefsJSON.Set("other", "color_nick", "" + select_color);
        }
        else
        {
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_money");
        }
    }
    public void GosNomer()
    {
        // The stored value is split after its sixth character: the first six go to num1 and the
        // rest, the region, to num2.
        if(PrefsJSON.GetString("other", "gos_nomer").Length >= 5)
        {
            string nomer = PrefsJSON.GetString("other", "gos_nomer");
            string num1 = nomer.Substring(0, 6);
            string num2 = nomer.Substring(6, nomer.Length - 6);
            GameObject.Find("gray/black/num1").GetComponent<Text>().text = num1;
            GameObject.Find("gray/black/num2").GetComponent<Text>().text = num2;
        }
    }

    public void ShowPreviewGosNomer()
    {
        string[] mass = new string[3];
        string[] mass2 = new string[3];
        string[] mass3 = new string[3];

        // Letter fields i0, i4 and i5: an empty field becomes "A" and all of them are lower-cased.
        mass[0] = GameObject.Find("i0").GetComponent<InputField>().text;
        mass[1] = GameObject.Find("i4").GetComponent<InputField>().text;
        mass[2] = GameObject.Find("i5").GetComponent<InputField>().text;
        mass[0] = CheckLength(mass[0]);
        mass[1] = CheckLength(mass[1]);
        mass[2] = CheckLength(mass[2]);

        // Digit fields i1 to i3: "-" or an empty field becomes "0".
        mass2[0] = GameObject.Find("i1").GetComponent<InputField>().text;
        mass2[1] = GameObject.Find("i2").GetComponent<InputField>().text;
        mass2[2] = GameObject.Find("i3").GetComponent<InputField>().text;
        mass2[0] = CheckNum1(mass2[0]);
        mass2[1] = CheckNum1(mass2[1]);
        mass2[2] = CheckNum1(mass2[2]);

        // Region fields i6 to i8: only "-" becomes "0", so an empty field stays empty and shortens
        // the region.
        mass3[0] = GameObject.Find("i6").GetComponent<InputField>().text;
        mass3[1] = GameObject.Find("i7").GetComponent<InputField>().text;
        mass3[2] = GameObject.Find("i8").GetComponent<InputField>().text;
        mass3[0] = CheckNum2(mass3[0]);
        mass3[1] = CheckNum2(mass3[1]);
        mass3[2] = CheckNum2(mass3[2]);

        string num2_1 = string.Empty;
        string num2_2 = string.Empty;
        string num2_3 = string.Empty;
        // For the number check, any field that is not exactly one character counts as empty.
        if (mass3[0].Length != 1){num2_1 = "";}else{num2_1 = mass3[0];}
        if (mass3[1].Length != 1){num2_2 = "";}else{num2_2 = mass3[1];}
        if (mass3[2].Length != 1){num2_3 = "";}else{num2_3 = mass3[2];}
        int num_all = int.Parse("0" + num2_1 + num2_2 + num2_3);
        // A region whose number is 0 or 1, or an empty one, becomes "01". So "0","0","" and
        // "0","1","" give "01", while "1","0","" stays "10".
        if (num_all <= 1)
        {
            mass3[0] = "0";
            mass3[1] = "1";
            mass3[2] = string.Empty;
        }

        // Field order is i0, i1, i2, i3, i4, i5. For example, the inputs empty, "7", "-", empty,
        // "X", "y" give "a700xy".
        num1_gosnomer = mass[0] + "" + mass2[0] + "" + mass2[1] + "" + mass2[2] + "" + mass[1] + "" + mass[2];
        num2_gosnomer = mass3[0] + "" + mass3[1] + "" + mass3[2];

        // A one-digit region is padded with a leading zero, so "5", "", "" becomes "05".
        if (num2_gosnomer.Length <= 1)
        {
            num2_gosnomer = "0" + num2_gosnomer;
        }

        GameObject.Find("gray/black/num1").GetComponent<Text>().text = num1_gosnomer;
        GameObject.Find("gray/black/num2").GetComponent<Text>().text = num2_gosnomer;
    }

    private string CheckLength(string par)
    {
        // An empty input becomes "A", and lower-casing then turns it into "a".
        if(par.Length <= 0)
        {
            par = "A";
        }
        par = par.ToLower();
        return par;
    }

    private string CheckNum1(string par)
    {
        if (par == "-" || par.Length <= 0)
        {
            par = "0";
        }
        return par;
    }

    private string CheckNum2(string par)
    {
        if (par == "-")
        {
            par = "0";
        }
        return par;
    }

    public void BuyGosNomer()
    {
        // Joins whatever the last ShowPreviewGosNomer built, so the purchase saves that preview
        // and does not reread the input fields.
        gosnomer = num1_gosnomer + num2_gosnomer;

        // Costs 30000. On success the value is saved, a message is shown and CloseGosNomer returns
        // the view to page 0.
        if (MoneyTransaction.DeleteMoney(30000))
        {
            PrefsJSON.Set("other", "gos_nomer", "" + gosnomer);
            new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["change_gosnomer"] + "");
            CloseGosNomer();
        }
        else
        {
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_money");
        }
    }

    public void BuyAvatar()
    {
        // When an object named Reporter exists in the scene, the selected avatar is treated as an
        // in-game-money purchase whatever its kind.
        if(GameObject.Find("Reporter") != null)
        {
            GameObject.Find("Avatars").GetComponent<Avatars>().select_is_realmoney = false;
        }
        if (!GameObject.Find("Avatars").GetComponent<Avatars>().select_is_realmoney)
        {
            // Charges the selected avatar's price. On success the id is saved under player/avatar,
            // the list is reopened and the shown avatar is refreshed.
            if (MoneyTransaction.DeleteMoney(GameObject.Find("Avatars").GetComponent<Avatars>().select_price))
            {
                new MobileNativeMessage(Lang.mess["information"] + "", Lang.mess["change_avatar_success"] + "");
                PrefsJSON.Set("player", "avatar", "" + GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar);
                ClosePrivewAvatar();
                //изменим аватар
                GameObject.Find("Avatars").GetComponent<Avatars>().ShowAvatar(false);
                // Builds JSON such as { "avatar" : "12" } by concatenation and sends it as the
                // player's summary friend data, with no callbacks.
                string data = "{ \"avatar\" : \"" + GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar + "\" }";
                BrainCloud.BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData("" + data, null, null, null);
            }
            else
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_money");
            }
        }
        else
        {
            //RealMoney Donate
            PlayerPrefs.SetInt("donate_avatar_id", GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar);
            // The avatar id is stored in PlayerPrefs under donate_avatar_id before the Donate
            // component's avatar purchase starts.
            GameObject.Find("MAIN").GetComponent<Donate>().Buy("avatar");
        }
    }
}
