// Plays the part of Unity's MainMenu scene file: the objects, components and inspector values the
// menu's code looks up or reads, by its names and paths; art and prefabs are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class MainMenuScene
    {
        public static void Build()
        {
            Begin();
            O("Lang", typeof(Lang));
            GameObject main = O("MAIN", typeof(MainMenu), typeof(Settings), typeof(ConnectInMenu), typeof(ProfileManager), typeof(ProfilePage),
                typeof(MonetShop), typeof(Donate), typeof(BonusCode), typeof(Everybonus), typeof(AccountService), typeof(SaveGame), typeof(Ads), typeof(Screenshot));
            O("Canvas", typeof(Canvas));

            // These prefixes end in '/', so names append directly.
            string mp = "Canvas/MultiplayerPage/", clans = "Canvas/SocialPage/RightBlock/ClansBlock/", my = clans + "MyClansBlock/";
            // The order here is each page's index in menu.Pages. Only index 0, MainPage, stays
            // active; the rest start hidden.
            string[] pages = { "Canvas/MainPage", "Canvas/BonusCodePage", "Canvas/SavePage", "Canvas/PlayPage", "Canvas/SettingsPage",
                "Canvas/FriendsPage", "Canvas/UpBarPage", "Canvas/SelectLevelPage", "Canvas/SelectCar", "Canvas/SelectBonus",
                mp + "", mp + "RightBlock/ListBlock", mp + "RightBlock/FriendBlock/Panel", "Canvas/ShopPage", "Canvas/ShopPage/DonateBlock",
                "Canvas/ShopPage/MonetShopBlock", "Canvas/PopUpBonus", "Canvas/PopUpColorNick", "Canvas/PopUpGosNomer", "Canvas/NoneMoney",
                "Canvas/MpScreen", "Canvas/AcceptConnectToPlayer", "Canvas/AcceptDeleteFriend", "Canvas/AboutUs", "Achievements/List",
                "Canvas/SocialPage", "Canvas/ChangeNickPage", "Canvas/SalePage", clans, my,
                "Canvas/SocialPage/FriendsTab", my + "CreateClan", clans + "BonusClan", my + "InfoClan", my + "NoneClan" };
            MainMenu menu = main.GetComponent<MainMenu>();
            // Trailing slashes are trimmed, so mp + "" names Canvas/MultiplayerPage itself.
            menu.Pages = pages.Select(p => O(p.TrimEnd('/'))).ToArray();
            foreach (GameObject page in menu.Pages.Skip(1)) page.SetActive(false);
            // Twelve car images, one per car, and two map previews, one per map scene.
            menu.CarsImages = Blanks("car", 12);
            menu.MapPreviewImages = Blanks("map", 2);
            menu.VKSubscribe = Hidden("Canvas/MainPage/VKSubscribe", Btn);
            menu.ContentSelectLogoClan = O("Canvas/popUpSelectLogo/ScrollView/Viewport/Content").transform;
            Hidden("Canvas/popUpSelectLogo");
            O("Canvas/MainPage/EnterAccount/icon", Img);
            O("Canvas/PlayPage/Window/Multiplayer", Img, Btn);
            Hidden("Canvas/AutoAuthPage");
            Hidden("Canvas/buy_app");

            Hidden("Canvas/BonusCodePage/Window/Preloader");
            // The input field's textComponent is its own Text child.
            C<InputField>("Canvas/BonusCodePage/Window/InputField").textComponent = C<Text>("Canvas/BonusCodePage/Window/InputField/Text");

            Settings settings = main.GetComponent<Settings>();
            settings.VolumeText = C<Text>("Canvas/SettingsPage/Window/Volume/Text");
            settings.VibrateText = C<Text>("Canvas/SettingsPage/Window/Vibrate/Text");
            settings.LangText = C<Text>("Canvas/SettingsPage/Window/Language/Text");
            // Six quality buttons, named 0 to 5.
            settings.QualityButtons = Enumerable.Range(0, 6).Select(i => C<Button>("Canvas/SettingsPage/Window/Quality/" + i)).ToArray();
            // Both nickname fields: the change-nick page's and the profile page's.
            settings.NickFields = new[] { C<InputField>("Canvas/ChangeNickPage/InputField"), C<InputField>("Canvas/ProfilePage/ChangeNick/InputField") };

            O("Canvas/UpBarPage/UpBarBg/TitlePage", Txt);
            O("Canvas/UpBarPage/UpBarBg/Bar/BG/MoneyCount", Txt);
            ProfileManager profile = main.GetComponent<ProfileManager>();
            profile.progressImage = C<Image>("Canvas/UpBarPage/UpBarBg/Bar/Level/Fill");
            profile.progressText = C<Text>("Canvas/UpBarPage/UpBarBg/Bar/Level/Text");

            string level = "Canvas/SelectLevelPage/";
            O(level + "LeftArrow", Img, Btn);
            O(level + "RightArrow", Img, Btn);
            O(level + "PreviewMapBG/PreviewMap", Img);
            O(level + "PreviewMapBG/TitleMap", Txt);
            O(level + "PreviewMapBG/Start/Text", Txt);
            O(level + "PreviewMapBG/ButtonSelectCar/CarIcon", Img);
            O(level + "PreviewMapBG/ButtonSelectBonus/BonusIcon", Img);

            menu.CanvasObjSelectCar = O("Canvas/SelectCar/window/ScrollView/Viewport/Content");
            // A single car row, named "0", with its buy_win hidden.
            GameObject row = In(menu.CanvasObjSelectCar, "0", Img, Btn, typeof(ClickButton));
            In(row, "car_icon", Img);
            In(row, "car_name", Txt);
            In(row, "buy_win", Img).SetActive(false);
            menu.CanvasObjSelectBonus = O("Canvas/SelectBonus/window/Scroll View/Viewport/Content");
            // There are four bonus entries, and each ClickButton value is the entry's index.
            // Unlike the car row, their buy_win stays visible.
            for (int i = 0; i < 4; i++)
            {
                GameObject bonus = In(menu.CanvasObjSelectBonus, "" + i, Img, Btn, typeof(ClickButton));
                bonus.GetComponent<ClickButton>().value = i;
                C<Image>(bonus, "icon_bonus").sprite = Blank("bonus" + i);
                In(bonus, "buy_win", Img);
            }

            ConnectInMenu connect = main.GetComponent<ConnectInMenu>();
            O(mp + "LeftBlock/NickMP", Txt);
            O(mp + "RightBlock/ListBlock/StatsServers", Txt);
            Hidden(mp + "RightBlock/ListBlock/ListServer/Connect", Btn);
            connect.ContentListServer = O(mp + "RightBlock/ListBlock/ListServer/ScrollView/Viewport/Content");
            O(mp + "RightBlock/FriendBlock/InputField", Inp);
            O(mp + "RightBlock/FriendBlock/TogglePrivate", typeof(Toggle));
            connect.popUpMP = Hidden("Canvas/popUpMP");
            connect.popUpMP_text = C<Text>("Canvas/popUpMP/Text");
            GameObject server = connect.BlockListServerPrefab = Prefab("BlockListServer", Img);
            In(server, "NameServer/Text", Txt);
            In(server, "CountPlayer/Text", Txt);
            In(server, "NameMap/Text", Txt);
            In(server, "BGClick", Img, Btn, typeof(ClickButton));

            main.GetComponent<Donate>().PriceText = Enumerable.Range(0, 6).Select(i => C<Text>("Canvas/ShopPage/DonateBlock/monets" + i + "/Price")).ToArray();
            GameObject shop = main.GetComponent<MonetShop>().ContentMonetShop = O("Canvas/ShopPage/MonetShopBlock/ScrollView/Viewport/Content");
            foreach (string name in new[] { "money_x", "power", "fuel", "wheel_power" }) In(shop, name, Img, Btn);
            O("Canvas/PopUpBonus/win/Text", Txt);

            Everybonus every = main.GetComponent<Everybonus>();
            every.Win = Hidden("Canvas/EveryBonus");
            every.MoneyIcon = Blanks("money_icon", 2);
            // These objects are named "day (0)" to "day (5)", with a space, so a command must
            // quote their paths.
            for (int i = 0; i < 6; i++)
            {
                O("Canvas/EveryBonus/window/day (" + i + ")/IconAward", Img);
                O("Canvas/EveryBonus/window/day (" + i + ")/CountAward", Txt);
            }
            O("Canvas/EveryBonus/window/Curr/CountAward", Txt);

            ProfilePage profilePage = main.GetComponent<ProfilePage>();
            O("Canvas/ProfilePage/BG/MoneyCount", Txt);
            string pp = "Canvas/ProfilePage/";
            // The profile subpages all start hidden, in this index order.
            profilePage.Pages = new[] { "ChangeNick", "ChangeColor", "BuyColor", "GosNomer", "PreviewAvatar", "AvatarsPage" }.Select(p => Hidden(pp + p)).ToArray();
            O(pp + "ChangeColor/Text", Txt);
            O(pp + "GosNomer/gray/black/num1", Txt);
            O(pp + "GosNomer/gray/black/num2", Txt);
            // Nine plate inputs, i0 to i8.
            for (int i = 0; i < 9; i++) O(pp + "GosNomer/i" + i, Inp);
            O(pp + "PreviewAvatar/gray/black/Price", Txt);
            O(pp + "PreviewAvatar/gray/black/Icon", Img);
            O(pp + "AvatarsPage/Money", Img, Btn);
            O(pp + "AvatarsPage/RealMoney", Img, Btn);

            Avatars avatars = C<Avatars>("Avatars");
            // 12 avatars for money, 3 for real money and 10 clan logos.
            avatars.AvatarsIcon = Blanks("avatar", 12);
            avatars.RealMoneyAvatarsIcon = Blanks("avatar_real", 3);
            avatars.AvatarsClan = Blanks("clan_logo", 10);
            avatars.ContentAvatars = O(pp + "AvatarsPage/ScrollMoney/Viewport/Content");
            avatars.ContentRealMoney = O(pp + "AvatarsPage/ScrollRealMoney/Viewport/Content");
            GameObject block = avatars.PrefabBlockAvatar = Prefab("BlockAvatar", Img, Btn, typeof(AvatarBlock));
            In(block, "Icon", Img);
            In(block, "Price/text", Txt);
            // Every avatar block starts with its donate price hidden.
            In(block, "PriceDonate", Txt).SetActive(false);

            BrainCloudUnity.GallaRelMainMenu rel = C<BrainCloudUnity.GallaRelMainMenu>("GallaRel");
            rel.NickShow = C<Text>("Canvas/MainPage/EnterAccount/NickName");
            O("Canvas/SocialPage/FriendsTab/Nick", Txt);
            string friends = "Canvas/SocialPage/RightBlock/FriendsListBlock/", top = "Canvas/SocialPage/RightBlock/TopPlayersListBlock/";
            Hidden(friends + "Loader");
            Hidden(friends + "NoneFriends");
            O(friends + "InfoText", Txt);
            rel.ContentFriendList = O(friends + "ScrollView/Viewport/Content").transform;
            // The top-players block starts hidden; the friends block does not.
            Hidden(top.TrimEnd('/'));
            Hidden(top + "Loader");
            rel.ContentTopList = O(top + "ScrollView/Viewport/Content").transform;
            GameObject friend = rel.PrefabFriendListBlock = Prefab("FriendListBlock", Img);
            In(friend, "Nickname", Txt);
            In(friend, "Avatar", Img);
            // Status keeps its object active but its image off, and its On child starts hidden.
            C<Image>(friend, "Status").enabled = false;
            In(friend, "Status/On", Img).SetActive(false);
            In(friend, "Status/On/ButtonConnect", Img, Btn, typeof(Values));
            In(friend, "ButtonDelete", Img, Btn, typeof(Values));
            GameObject player = rel.PrefabTopListBlock = Prefab("TopListBlock", Img);
            In(player, "Avatar", Img);
            foreach (string name in new[] { "Nickname", "Missions", "Earned" }) In(player, name, Txt);
            GameObject member = rel.PrefabMemberClanBlock = Prefab("MemberClanBlock", Img);
            In(member, "Nickname", Txt);
            In(member, "DeleteBtn", Img, Btn, typeof(Values));
            Hidden(clans + "SkillsBtn", Img, Btn);
            Hidden(my + "Prealoder");
            foreach (string name in new[] { "InputFieldName", "InputFieldTag", "InputFieldSlogan", "InputFieldDesc" }) O(my + "CreateClan/" + name, Inp);
            O(my + "CreateClan/ImageLogo", Img);
            foreach (string name in new[] { "Name", "Slogan", "Desc", "Score" }) O(my + "InfoClan/" + name, Txt);
            O(my + "InfoClan/ImageLogo", Img);
            O(my + "InfoClan/DeleteClanBtn", Img, Btn);
            O(my + "InfoClan/RemoveMeBtn", Img, Btn);
            Hidden(my + "InfoClan/ListMembers/Prealoder");
            rel.ContentMembersClan = O(my + "InfoClan/ListMembers/ScrollView/Viewport/Content").transform;
            rel.ContentBonusClan = O(clans + "BonusClan/Content").transform;
            // Six clan bonus slots, each with its Active label hidden.
            for (int i = 0; i < 6; i++)
            {
                O(clans + "BonusClan/Content/" + i, Img, Btn);
                O(clans + "BonusClan/Content/" + i + "/Price", Txt);
                Hidden(clans + "BonusClan/Content/" + i + "/Active", Txt);
            }
            O("Canvas/FriendsPage/Background/SearchNick", Inp);
            string search = "Canvas/FriendSearchPage/Background/";
            Hidden(search + "LoaderSearch");
            Hidden(search + "SearchNull");
            O(search + "ScrollViewFriendSearch/Viewport/Content");
            In(menu.PrefabListFriends = Prefab("ListFriends", Img, Btn), "Nickname", Txt);

            Shared.Achievements();
            Shared.Toast();

            GameObject reporter = O("Admin/Reporter", typeof(AP1), typeof(Reporter));
            O("Admin/Reporter/CanvasReport/Window/ScrollView/Viewport/Content/Text", Txt);
            Hidden("Admin/Reporter/CanvasReport/Window");
            reporter.GetComponent<Reporter>().ButtonOpen = Hidden("Admin/Reporter/CanvasReport/ButtonOpen", Btn);
            C<InputField>("Admin/Reporter/CanvasAP/Window/InputFieldCountAP1").textComponent = C<Text>("Admin/Reporter/CanvasAP/Window/InputFieldCountAP1/Text");
            Hidden("Admin/Reporter/CanvasAP/Window");
            reporter.GetComponent<AP1>().ButtonOpen = Hidden("Admin/Reporter/CanvasAP/ButtonOpen", Btn);
            // The reporter is hidden only after its children and buttons are wired.
            reporter.SetActive(false);

            Screenshot shot = main.GetComponent<Screenshot>();
            shot.canvas = C<Canvas>("CanvasScreenShot");
            // Display index 1 is the second display, so this canvas does not draw on the main
            // display at 0.
            shot.canvas.targetDisplay = 1;
            shot.image = C<Image>("CanvasScreenShot/ScreenShot/Image");
            Hidden("CanvasScreenShot/ScreenShot");
            Hidden("CanvasScreenShot");
            main.GetComponent<SaveGame>().PictureSave = new Texture2D(1, 1);
        }
    }
}
