/*
 * Runs the main menu's online features against the brainCloud client: signing in with stored
 * credentials, pushing player statistics and a leaderboard score, checking server versions,
 * managing friends, showing the top list and managing a clan (a brainCloud group). Each public
 * method sends one or more asynchronous requests, and the paired callbacks parse the reply with
 * SimpleJSON, fill UI objects found by path under "Canvas", and write player and clan state back
 * to PrefsJSON. Init starts the sign-in chain, and OnSuccess_Authenticate then posts statistics
 * and refreshes the cached clan data. OpenMyClan must succeed before DeleteClan, BuySkills,
 * DeleteMember or LeaveMember are used, because SuccessMyGroups sets open_group_id and
 * SuccessReadGroup sets clan_score_cache, which those methods read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using BrainCloud;
using BrainCloud.Common;
using SimpleJSON;

namespace BrainCloudUnity
{
    /// <summary>
    /// Its public methods are entry points called from the rest of the menu; most private methods
    /// are success or error callbacks handed to brainCloud services, and they run later, when the
    /// reply arrives.
    /// </summary>
    public class GallaRelMainMenu : MonoBehaviour
    {
        /// <summary>
        /// This becomes true in OnSuccess_Stats, once the global statistics have arrived, and not
        /// in the authentication callback itself.
        /// </summary>
        public bool isAuth = false;

        /// <summary>
        /// When true, Init signs in again even if the client is already authenticated. Both the
        /// stats callback and the authentication error callback clear it and then hand control to
        /// ConnectInMenu.
        /// </summary>
        [HideInInspector]public bool multiplayer_run = false;

        /// <summary>
        /// Init reloads these from PrefsJSON just before AuthenticateUniversal, so changing the
        /// stored "player" values and calling Init again signs in with the new ones.
        /// </summary>
        public string _username = string.Empty;
        public string _password = string.Empty;
        /// <summary>
        /// Set from the authentication reply. SuccessMyGroupsInfo compares it with the group's
        /// ownerId, so it must be filled in before that callback runs, which the call order in
        /// OnSuccess_Authenticate ensures.
        /// </summary>
        public string _profileId = string.Empty;
        public string _pictureUrl = string.Empty;
        /// <summary>
        /// Static, so other classes can read the server versions without an instance. Both are zero
        /// until OnSuccess_Stats has parsed them.
        /// </summary>
        public static int server_code_version;
        public static int server_mp_version;
        /// <summary>
        /// True only when the global statistic "9may" parses to exactly 1; every other value sets
        /// it back to false.
        /// </summary>
        public static bool may9 = false;
        private string _authStatus = "Идёт авторизация";
        private string FriendInfo_Id = string.Empty;
        /// <summary>
        /// Once true, Update stops reopening AutoAuthPage. CancelAuth and GoOffline set it, and
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool close_auth = false;
        /// <summary>
        /// Group id saved by SuccessMyGroups. DeleteClan, BuySkills, DeleteMember and LeaveMember
        /// send it as is, so until OpenMyClan has succeeded it is still null.
        /// </summary>
        private string open_group_id;

        /// <summary>
        /// -1 means no logo has been chosen yet. CreateClan rejects a clan with the "none_logo"
        /// message while it is below zero.
        /// </summary>
        [HideInInspector]public int logo_int = -1;

        #region ОСНОВНЫЕ ПЕРЕМЕННЫЕ
            public Text NickShow;
            public Image Avatar;

            /// <summary>
            /// Friend rows built from PrefabFriendListBlock are parented here. LoadListFriends and
            /// RemoveFriend destroy every child before a new list is requested.
            /// </summary>
            public Transform ContentFriendList;
            public GameObject PrefabFriendListBlock;

            /// <summary>
            /// SuccessLoadLeaderboard adds rows here. They are added only once, because of
            /// is_loadLeaderboard.
            /// </summary>
            public Transform ContentTopList;
            public GameObject PrefabTopListBlock;

            /// <summary>
            /// SuccessReadGroupMembers destroys and rebuilds these rows on every member read,
            /// including the read that follows a removal.
            /// </summary>
            public Transform ContentMembersClan;
            public GameObject PrefabMemberClanBlock;

            public Transform ContentListClans;
            public GameObject PrefabClanList;
            /// <summary>
            /// Child i stands for clan skill i. SuccessReadGroup reads children 0 to 5 by index, so
            /// this container needs at least six children, in skill order.
            /// </summary>
            public Transform ContentBonusClan;
        #endregion

        /// <summary>
        /// Sign-in entry point. It first tries to send pending clan score. Then, unless the
        /// "isPirate" key exists, it initializes the client and authenticates when the client is
        /// signed out, a multiplayer run is pending or _forced is set. Only the presence of the key
        /// is tested, so once OnSuccess_Authenticate has stored it, every later Init shows the
        /// "buy_app" page instead of signing in.
        /// </summary>
        public void Init(bool _forced = false)
        {
            // AddClanScore does nothing until the client is authenticated, so on a first,
            // signed-out Init the pending score waits in PrefsJSON for a later Init.
            AddClanScore();

            if (!PlayerPrefs.HasKey("isPirate"))
            {
                if (!BrainCloudClient.Get().Authenticated || multiplayer_run || _forced)
                {
                    BrainCloudWrapper.Initialize();
                    _username = PrefsJSON.GetString("player","username");
                    _password = PrefsJSON.GetString("player","password");
                    _pictureUrl = PrefsJSON.GetString("player","pictureUrl");
                    // Resets the summary data that friends see: an empty room_name hides their
                    // connect button for this player in SuccessLoadFriends. The avatar number is
                    // stored as text; readers treat values under 200 as plain avatars and 200 or
                    // more as the second icon set.
                    string summary_data = "{ \"room_name\" : \"\", \"avatar\" : \""+PrefsJSON.GetInt("player","avatar")+"\" }";
                    // These three requests go out one after another without waiting for each
                    // other. The stats callback and the authentication callback each act on their
                    // own reply.
                    BrainCloudClient.Instance.GetGlobalStatisticsService().ReadAllGlobalStats(OnSuccess_Stats, OnError_Stats);
                    BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData(summary_data,null,null,null);
                    BrainCloudWrapper.GetInstance().AuthenticateUniversal(_username, _password, true, OnSuccess_Authenticate, OnError_Authenticate);
                }
                // The nickname label comes from the local name whether or not a sign-in was
                // started.
                NickShow.text = PrefsJSON.GetString("player","local_name");
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("buy_app").gameObject.SetActive(true);
            }
        }
        public static string room_name_autoconnect = string.Empty;
        /// <summary>
        /// Runs each frame. While the client is signed out and the player has not dismissed the
        /// page, AutoAuthPage is forced visible. After a successful sign-in IsAuthenticated holds,
        /// so the page hidden by OnSuccess_Authenticate stays hidden.
        /// </summary>
        private void Update()
        {
            if (!close_auth && !BrainCloudWrapper.GetBC().IsAuthenticated())
            {
                GameObject.Find("Canvas").transform.Find("AutoAuthPage").gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Sends clan score earned while offline as an increment to the clan's group data. For
        /// example, a stored add_score of 250 sends {"clan_score":250} to the stored clan id. A
        /// stored value of 0 sends nothing.
        /// </summary>
        public void AddClanScore()
        {
            if (BrainCloudWrapper.GetBC().IsAuthenticated())
            {
                if (PrefsJSON.GetInt("clan","add_score") != 0)
                {
                    string _data = "{";
                    _data += "\"clan_score\":" + PrefsJSON.GetInt("clan","add_score") + "";
                    _data += "}";
                    BrainCloudClient.Instance.GroupService.IncrementGroupData(PrefsJSON.GetString("clan","id"), _data, SuccessAddClanScore);
                }
            }
        }

        /// <summary>
        /// Clearing add_score only after the server accepts the increment stops the same points
        /// from being added twice. No error callback is passed, so a failed increment leaves the
        /// value for the next attempt.
        /// </summary>
        private void SuccessAddClanScore(string responseData, object cbObject)
        {
            PrefsJSON.Set("clan","add_score","0");
        }

        /// <summary>
        /// Same effect as GoOffline: it stops Update from reopening the sign-in page and hides it
        /// now.
        /// </summary>
        public void CancelAuth()
        {
            close_auth = true;
            GameObject.Find("Canvas").transform.Find("AutoAuthPage").gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the version numbers and the holiday flag from the global statistics. Each one goes
        /// through int.Parse, so a missing or non-numeric statistic throws and the steps after it
        /// do not run. PlayerPrefs must also hold "versionCode" as numeric text. For example, a
        /// server version of 42 against a stored "41" opens the update dialog.
        /// </summary>
        public void OnSuccess_Stats(string responseData, object cbObject)
        {
            JSONNode data = SimpleJSON.JSONNode.Parse(responseData);

            server_code_version = int.Parse(""+data["data"]["statistics"]["_GAME_VERSION"].AsString);
            server_mp_version = int.Parse(""+data["data"]["statistics"]["_MP_VERSION"].AsString);

            if (int.Parse(""+data["data"]["statistics"]["9may"].AsString) == 1)
            {
                may9 = true;
            }
            else
            {
                may9 = false;
            }

            if (server_code_version > int.Parse(PlayerPrefs.GetString("versionCode")))
            {
                // The dialog takes a title, a message, the download button and the close button,
                // all taken from Lang.mess. OnDialogClose receives the player's choice.
                MobileNativeDialog dialog = new MobileNativeDialog(""+Lang.mess["update_win_title"], ""+Lang.mess["context_update"], ""+Lang.mess["update_win_download"], ""+Lang.mess["close"]);
                dialog.OnComplete += OnDialogClose;
            }
            isAuth = true;
            // A pending multiplayer start waits for this reply. The flag is cleared first, so a
            // later stats reply does not connect again.
            if (multiplayer_run)
            {
                multiplayer_run = false;
                GameObject.Find("MAIN").GetComponent<ConnectInMenu>().ConnectPhoton();
            }
        }



        /// <summary>
        /// YES opens the download page in the system browser. NO and any other result do nothing.
        /// </summary>
        private void OnDialogClose( MNDialogResult result ) {
            switch( result )
            {
                case MNDialogResult.YES:
                {
                    Application.OpenURL("https://app-update.example/download");
                    break;
                }
                case MNDialogResult.NO:
                {
                    break;
                }
            }
        }

        // function for getting error callback
        public void OnError_Stats(int statusCode, int reasonCode, string statusMessage, object cbObject)
        {
        }

        /// <summary>
        /// Generic callbacks with the service callback signatures; they only print what they
        /// receive.
        /// </summary>
        public void PrintError(int statusCode, int reasonCode, string statusMessage, object cbObject)
        {
            print(statusMessage);
        }
        public void PrintResponse(string responseData, object cbObject)
        {
            print(responseData);
        }

        // function for getting success callback
        public void OnSuccess_Authenticate(string responseData, object cbObject)
        {
                // The score is posted before the ban check, so it is sent even for a banned
                // player. The extra JSON carries the mission count that SuccessLoadLeaderboard
                // shows as "missions". For example, all_money 5000 and 12 completed missions post
                // a score of 5000 with {"missions":"12"}.
                string leaderboardId = "all_top";
                int score = PrefsJSON.GetInt("player","all_money");
                string jsonScoreData = "{ \"missions\" : \"" + PrefsJSON.GetInt("other","complete_missions") + "\" }";
                BrainCloudClient.Instance.LeaderboardService.PostScoreToLeaderboard(leaderboardId, score, jsonScoreData);



            if (Settings.log)
            {
                print("Authenticate successful!");
            }

            // The ban value comes from the player statistic isBanned. A missing statistic reads as
            // 0 and counts as not banned.
            JSONNode data = SimpleJSON.JSONNode.Parse(responseData);
            bool is_ban = false;
            if (data["data"]["statistics"]["isBanned"].AsInt == 1)
            {
                is_ban = true;

                new MobileNativeMessage("Внимание!", "Вы забанены администратором игры, за неоднократное нарушение правил игры");
            }
            // Value 2 sets the "isPirate" key, which makes every later Init show the purchase page
            // instead of signing in. The value itself is stored, but Init only checks that the key
            // exists.
            if (data["data"]["statistics"]["isBanned"].AsInt == 2)
            {
                is_ban = true;

                PlayerPrefs.SetInt("isPirate",data["data"]["statistics"]["isBanned"].AsInt);
                GameObject.Find("Canvas").transform.Find("buy_app").gameObject.SetActive(true);
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenURL("ispirate_gp");
            }



            // The profile id and picture URL are saved locally on every sign-in. The literal text
            // "null" is what skips the picture download.
            _profileId = data["data"]["profileId"].AsString;
            _pictureUrl = data["data"]["pictureUrl"].AsString;

            PrefsJSON.Set("player","pictureUrl",_pictureUrl);
            PrefsJSON.Set("player","profileId",_profileId);
            if (_pictureUrl!="null")
            {
                // StartLoad requests the image and disposes of the request once it completes.
                StartCoroutine(StartLoad(_profileId,_pictureUrl));
            }



            // Statistics, clan refresh, name update and the tester check run only for players who
            // are not banned. The AutoAuthPage step at the end runs in both cases.
            if (!is_ban)
            {
                // License value 2 is reported as 0; 1, 3 and any other value are reported as 1.
                int _license = 1;
                switch (GameObject.Find("MAIN").GetComponent<MainMenu>().license)
                {
                    case 1: _license = 1; break;
                    case 2: _license = 0; break;
                    case 3: _license = 1; break;
                    default: _license = 1; break;
                }


                Dictionary<string,object> statistics = new Dictionary<string,object>();

                int count_cars = 0;
                // Counts bought cars among slots 0 to 19. For example, if cars 0, 3 and 7 are
                // bought, count_cars is sent as "SET#3".
                for(int i = 0; i < 20; i++)
                {
                    if (PrefsJSON.GetBool("cars",""+i,"buy"))
                    {
                        count_cars++;
                    }
                }
                // Every value is a string made of the "SET#" prefix followed by the local value;
                // ProcessStatistics receives all four in a single call.
                statistics.Add("license", "SET#" + _license + "");
                statistics.Add("count_cars", "SET#" + count_cars + "");
                statistics.Add("curr_money", "SET#" + PrefsJSON.GetString("player","money") + "");
                statistics.Add("complete_missions", "SET#" + PrefsJSON.GetInt("other","complete_missions") + "");
                BrainCloudClient.Instance.PlayerStatisticsService.ProcessStatistics(statistics);

                // Refreshes the cached clan id, name, tag, owner flag and skills from the server
                // after each sign-in.
                BrainCloudClient.Instance.GroupService.GetMyGroups(SuccessMyGroupsInfo);

                // Both branches call UpdateNick, so the server name is replaced with the local
                // name whether or not the profile already had one.
                if (data["data"]["playerName"].AsString.Length <= 0)
                {
                    UpdateNick();
                }
                else
                {
                    UpdateNick();
                }

                // bool.Parse accepts only "True" or "False" in any letter case; any other text
                // throws here, and the Reporter toggling below does not run.
                bool _tester = bool.Parse(data["data"]["isTester"].AsString);

                if (_tester)
                {
                    GameObject.Find("Admin").transform.Find("Reporter").gameObject.SetActive(true);
                    GameObject.Find("Admin").transform.Find("Reporter").GetComponent<AP1>().Visible(true);
                }
                else
                {
                    GameObject.Find("Admin").transform.Find("Reporter").gameObject.SetActive(false);
                    // AP1 removes itself on the first hidden sign-in; a later sign-in (after a cloud load) finds none.
                    if (GameObject.Find("Admin").transform.Find("Reporter").GetComponent<AP1>()) GameObject.Find("Admin").transform.Find("Reporter").GetComponent<AP1>().Visible(false);
                }
            }

            // Runs for banned and for other players alike, so the sign-in page closes once any
            // authentication reply succeeds.
            GameObject.Find("Canvas").transform.Find("AutoAuthPage").gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies the first group returned into the local "clan" prefs. With an empty list the
        /// first entry has no fields and Count is 0, so nothing is written and any previously
        /// stored clan data is left in place.
        /// </summary>
        private void SuccessMyGroupsInfo(string responseData, object cbObject)
        {
            var data = SimpleJSON.JSONNode.Parse(responseData);
            if (data["data"]["groups"][0].Count >= 1)
            {
                PrefsJSON.Set("clan","id",data["data"]["groups"][0]["groupId"].AsString);
                PrefsJSON.Set("clan","name",data["data"]["groups"][0]["name"].AsString);
                PrefsJSON.Set("clan","tag",data["data"]["groups"][0]["tag"].AsString);

                // The owner flag is "1" only when the group's ownerId equals the profile id saved
                // by OnSuccess_Authenticate just before this request was made.
                if (_profileId == data["data"]["groups"][0]["ownerId"].AsString)
                {
                    PrefsJSON.Set("clan","owner","1");
                }
                else
                {
                    PrefsJSON.Set("clan","owner","0");
                }


                // A second read fetches the group's data, because the skill flags are kept there.
                BrainCloudClient.Instance.GroupService.ReadGroup(data["data"]["groups"][0]["groupId"].AsString, SuccessMyGroupsSkills);
            }
        }

        /// <summary>
        /// Marks skills 0 to 5 that the group has bought. Only "1" is ever written here, so a skill
        /// flag that is already set locally is not cleared by this callback.
        /// </summary>
        private void SuccessMyGroupsSkills(string responseData, object cbObject)
        {
            var data = SimpleJSON.JSONNode.Parse(responseData);
            for (int i = 0; i < 6; i++)
            {
                if (data["data"]["data"]["skill"+i].AsInt == 1)
                {
                    PrefsJSON.Set("clan","skill"+i,"1");
                }
            }
        }

        /// <summary>
        /// Sends the locally stored name as the server player name. No callback is given, so a
        /// failure goes unreported.
        /// </summary>
        public void UpdateNick()
        {
            BrainCloudClient.Instance.PlayerStateService.UpdatePlayerName(PrefsJSON.GetString("player","local_name"), null);
        }

        // function for getting error callback
        public void OnError_Authenticate(int statusCode, int reasonCode, string statusMessage, object cbObject)
        {
            // Every failure is logged only when Settings.log is on; the switch below decides how
            // to recover.
            if (Settings.log)
            {
                print("Authenticate failed, statusCode: " + statusCode + " reasonCode: " + reasonCode + " statusMessage: " + statusMessage);
            }
            switch (reasonCode)
            {
                // The stored username gets a dash and a random number from 0 to 998, and Init
                // signs in again with it. For example, "racer" becomes "racer-417". If the same
                // code comes back, the suffix is added again to the new name.
                case 40307 :
                {
                    PrefsJSON.Set("player","username",_username+"-"+Random.Range(0,999));
                    Init();
                    break;
                }
                // The player is switched to offline mode. The message shown depends on whether a
                // multiplayer start was waiting.
                case 90001 :
                {
                    GoOffline();
                    if (multiplayer_run)
                    {
                        multiplayer_run = false;
                        GameObject.Find("MAIN").GetComponent<ConnectInMenu>().popUPMPWin("");
                        new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["timeout_mp"]);
                    }
                    else
                    {
                        new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["timeout"]);
                    }

                    break;
                }
                // Clears the profile id kept by the wrapper, then signs in again with the same
                // stored credentials.
                case 40207 :
                {
                    BrainCloudWrapper.GetInstance().ResetStoredProfileId();
                    Init();
                    break;
                }
                // For any other code, the player goes offline; a waiting multiplayer start is
                // cancelled without a message.
                default :
                {
                        GoOffline();
                    if (multiplayer_run)
                    {
                        multiplayer_run = false;
                        GameObject.Find("MAIN").GetComponent<ConnectInMenu>().popUPMPWin("");
                    }
                    break;
                }
        }
        }

        /// <summary>
        /// Stops Update from reopening the sign-in page and hides it now; the authentication error
        /// paths use it.
        /// </summary>
        public void GoOffline()
        {
            close_auth = true;
            GameObject.Find("Canvas").transform.Find("AutoAuthPage").gameObject.SetActive(false);
        }

        /// <summary>
        /// Calls Init first, which sends pending clan score and signs in again if the client is
        /// signed out. It then shows the friends block with its loader and empties the old rows
        /// before the "list_friends" cloud script is run with empty parameters.
        /// </summary>
        public void LoadListFriends()
        {
            Init();

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("TopPlayersListBlock").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").Find("Loader").gameObject.SetActive(true);

            // Destroy removes objects only at the end of the frame, so childCount stays the same
            // during the loop and every index still points to a live row.
            for (int i=0; i < ContentFriendList.childCount; i++)
            {
                Destroy(ContentFriendList.GetChild(i).gameObject);
            }

            string scriptName = "list_friends";
            string jsonScriptData = "{}";

            BrainCloudClient.Instance.ScriptService.RunScript(
                scriptName,
                jsonScriptData,
                SuccessLoadFriends,
                ErrorLoadFriends);
        }

        /// <summary>
        /// Downloads the picture at the URL and disposes of the request once it finishes; the
        /// player id argument is not used inside.
        /// </summary>
        private IEnumerator StartLoad(string _playerId, string _url)
        {
            WWW www = new WWW(_url);
            yield return www;
            www.Dispose();
        }

        /// <summary>
        /// Builds one row per friend from the cloud script reply. When the license is not 1 it
        /// returns at once, so the loader shown by LoadListFriends stays visible and no rows are
        /// added.
        /// </summary>
        private void SuccessLoadFriends(string responseData, object cbObject)
        {
            if (GameObject.Find("MAIN").GetComponent<MainMenu>().license != 1)
            {
                return;
            }

            int count = 0;

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").Find("Loader").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").Find("NoneFriends").gameObject.SetActive(false);


            JSONNode data = SimpleJSON.JSONNode.Parse(responseData);

            // The friend list is nested under response.data because the reply wraps the script's
            // own output.
            if (data["data"]["response"]["data"]["friends"].Count >= 1)
            {
                for (int i = 0; i < data["data"]["response"]["data"]["friends"].Count; i++)
                {
                    GameObject GO = Instantiate(PrefabFriendListBlock, new Vector3(0.0f, 0.0f, 0), Quaternion.identity);
                    GO.transform.parent = ContentFriendList;
                    GO.transform.localScale =  new Vector3(1f,1f);
                    // Each row is named after the friend's player id, which FriendInfo uses to
                    // look the row up again.
                    GO.name = "" + (string) data["data"]["response"]["data"]["friends"][i]["playerId"];

                    GO.transform.Find("Nickname").GetComponent<Text>().text = ""+(string)data["data"]["response"]["data"]["friends"][i]["name"];
                    //Load avatar
                    if (data["data"]["response"]["data"]["friends"][i]["pictureUrl"].ToString().Length >= 5)
                    {
                        StartCoroutine(StartLoad((string) data["data"]["response"]["data"]["friends"][i]["playerId"], (string) data["data"]["response"]["data"]["friends"][i]["pictureUrl"]));
                    }

                    if (GameObject.Find("MAIN").GetComponent<MainMenu>().license == 1)
                    {
                        if (data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["room_name"].AsString.Length >= 1 )
                        {
                            // The room name is kept on the button's Values component and read
                            // again when the button is clicked. GO is declared inside the loop, so
                            // each listener refers to its own row.
                            GO.transform.Find("Status").Find("On").Find("ButtonConnect").GetComponent<Values>().str = data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["room_name"].AsString;
                            GO.transform.Find("Status").Find("On").Find("ButtonConnect").GetComponent<Button>().onClick.AddListener(
                            () => {
                                ConnectToFriend(GO.transform.Find("Status").Find("On").Find("ButtonConnect").GetComponent<Values>().str);
                            });
                        }
                        else
                        {
                            GO.transform.Find("Status").Find("On").Find("ButtonConnect").gameObject.SetActive(false);

                        }
                    }
                    else
                    {
                        GO.transform.Find("Status").Find("On").Find("ButtonConnect").gameObject.SetActive(false);
                    }

                    // Avatar numbers below 200 index AvatarsIcon directly; from 200 up they index
                    // RealMoneyAvatarsIcon after subtracting 200. For example, 7 selects
                    // AvatarsIcon[7] and 205 selects RealMoneyAvatarsIcon[5]. An index outside the
                    // list leaves the prefab's own sprite.
                    if (data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["avatar"].AsString.Length >= 1)
                    {
                        if (data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["avatar"].AsInt < 200)
                        {
                            int avatar_id = data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["avatar"].AsInt;
                            if (IsIconIndex(GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsIcon, avatar_id))
                            {
                                GO.transform.Find("Avatar").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsIcon[avatar_id];
                            }
                        }
                        else
                        {
                            int avatar_id = data["data"]["response"]["data"]["friends"][i]["summaryFriendData"]["avatar"].AsInt;
                            avatar_id -= 200;
                            if (IsIconIndex(GameObject.Find("Avatars").GetComponent<Avatars>().RealMoneyAvatarsIcon, avatar_id))
                            {
                                GO.transform.Find("Avatar").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().RealMoneyAvatarsIcon[avatar_id];
                            }
                        }
                    }

                    // The delete button keeps the friend's id on its Values component, and
                    // RemoveFriend reads it from there when clicked.
                    GO.transform.Find("ButtonDelete").GetComponent<Values>().str = data["data"]["response"]["data"]["friends"][i]["playerId"].AsString;
                    GO.transform.Find("ButtonDelete").GetComponent<Button>().onClick.AddListener(
                    () => {
                        RemoveFriend(GO.transform.Find("ButtonDelete").GetComponent<Values>().str);
                    });

                    // Only online friends count toward the number shown in the info text. Offline
                    // rows show the Status image instead of its "On" child.
                    if (data["data"]["response"]["data"]["friends"][i]["online"].AsBool == true)
                    {
                        count++;
                        GO.transform.Find("Status").transform.Find("On").gameObject.SetActive(true);
                    }
                    else
                    {
                        GO.transform.Find("Status").GetComponent<Image>().enabled = true;
                    }
                }

                    Text infoText = GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").Find("InfoText").GetComponent<Text>();
                    // Only the text before the first " || " is kept, so reloading replaces the old
                    // count instead of adding another one. For example, "Friends || Online: 3"
                    // becomes "Friends || Online: 5" when five friends are online.
                    string curr_text =  infoText.text.Split(new string[] { " || " }, System.StringSplitOptions.None)[0];
                    infoText.text = ""+curr_text+" || "+Lang.mess["in_online"]+": "+count;
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").Find("NoneFriends").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The room name is saved in a static field before the confirmation page opens, so code on
        /// that page can read it without a reference to this component.
        /// </summary>
        public void ConnectToFriend(string room_name)
        {
            room_name_autoconnect = room_name;
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("accept_connect_to_player");
        }

        // function for getting error callback
        private void ErrorLoadFriends(int status, int reasonCode, string jsonError, object cbObject)
        {
            print(jsonError);
        }

        /// <summary>
        /// Fills the friend info page from the row named after the player id under FriendsPage.
        /// This local ContentFriendList hides the field of the same name, so rows under the social
        /// page are not searched. The avatar and online status are copied from that row before the
        /// full player state is requested.
        /// </summary>
        private void FriendInfo(string _playerId)
        {
            GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background").Find("Fields").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background").Find("Loader").gameObject.SetActive(true);
            FriendInfo_Id = _playerId;

            Transform ContentFriendList = GameObject.Find("Canvas").transform.Find("FriendsPage").Find("Background").Find("ScrollViewFriendsList").Find("Viewport").Find("Content");

            if (ContentFriendList.Find(""+_playerId).Find("Avatar").GetComponent<Image>().enabled)
            {
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Avatar").GetComponent<Image>().enabled = true;
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Avatar").GetComponent<Image>().sprite = GameObject.Find(""+_playerId).transform.Find("Avatar").GetComponent<Image>().sprite;
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Avatar").GetComponent<Image>().enabled = false;
            }
            GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Status").GetComponent<Text>().text = "";

            Transform Fields = GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background").Find("Fields");

            // The online state is read from whether the row's "Status/On" Image is enabled, not
            // from the server reply.
            if (ContentFriendList.Find(""+_playerId).Find("Status").Find("On").GetComponent<Image>().enabled)
            {
                Fields.Find("Connect").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Status").GetComponent<Text>().text = Lang.mess["on_online"].ToString().ToUpper();
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Status").GetComponent<Text>().color = new Color(0,255,0);
            }
            else
            {
                Fields.Find("Connect").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Status").GetComponent<Text>().text = Lang.mess["off_online"].ToString().ToUpper();
                GameObject.Find("Canvas").transform.Find("FriendInfoPage").Find("Background/Status").GetComponent<Text>().color = new Color32(198,198,198,255);
            }

            BrainCloudClient.Instance.FriendService.ReadFriendPlayerState(_playerId, SuccessLoadFriendInfo);
        }

        /// <summary>
        /// Clears the rows before sending the request. Both the success and the error callback
        /// reload the whole list, so the rows come back either way.
        /// </summary>
        private void RemoveFriend(string _playerId)
        {
            for (int i=0; i < ContentFriendList.childCount; i++)
            {
                Destroy(ContentFriendList.GetChild(i).gameObject);
            }
            string[] playerIds = new string[]{_playerId};
            BrainCloudClient.Instance.FriendService.RemoveFriends(
                playerIds,
                SuccessRemoveFriend,
                ErrorDeleteFriend);
        }

        private void SuccessRemoveFriend(string responseData, object cbObject)
        {
            LoadListFriends();
        }

        // function for getting error callback
        private void ErrorDeleteFriend(int status, int reasonCode, string jsonError, object cbObject)
        {
            // The list is reloaded before the error message is shown, so the rows cleared by
            // RemoveFriend reappear.
            LoadListFriends();
            new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["err_delete_friend"]);
        }

        /// <summary>
        /// Only logs the room name; it does not connect.
        /// </summary>
        private void ConnectRoomFriend(string room_name)
        {
            print("Подключение к комнате:"+room_name);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so nothing is filled in if the player has
        /// closed the page before the reply arrives.
        /// </summary>
        private void SuccessLoadFriendInfo(string responseData, object cbObject)
        {
            if (GameObject.Find("FriendInfoPage"))
            {
                GameObject.Find("FriendInfoPage").transform.Find("Background").Find("Fields").gameObject.SetActive(true);
                GameObject.Find("FriendInfoPage").transform.Find("Background").Find("Loader").gameObject.SetActive(false);

                SimpleJSON.JSONNode parseData = SimpleJSON.JSONNode.Parse(responseData);

                Transform Fields = GameObject.Find("FriendInfoPage").transform.Find("Background").Find("Fields");
                Fields.Find("InfoFriend").GetComponent<Text>().text =       ""+
                    (string)parseData["data"]["playerName"]+"\n"+
                    ""+Lang.mess["level"]+": "+(string)parseData["data"]["statistics"]["level"]+"\n"+
                    ""+Lang.mess["automobil"]+": "+(string)parseData["data"]["statistics"]["count_car"];

                // Old listeners are removed first, so opening the page for several friends does
                // not stack handlers that would remove more than one player.
                Fields.Find("Delete").GetComponent<Button>().onClick.RemoveAllListeners();
                Fields.Find("Delete").GetComponent<Button>().onClick.AddListener(
                () => {
                    RemoveFriend((string)parseData["data"]["id"]);
                });

                // room_name is read as an int here, so the second connect button appears only when
                // it parses to a number above zero.
                if (parseData["data"]["statistics"]["room_name"].AsInt > 0)
                {
                    Fields.Find("Connect").Find("Connect2").gameObject.SetActive(true);
                    Fields.Find("Connect").Find("Connect2").GetComponent<Button>().onClick.RemoveAllListeners();
                    Fields.Find("Connect").Find("Connect2").GetComponent<Button>().onClick.AddListener(
                    () => {
                        ConnectRoomFriend((string)parseData["data"]["statistics"]["room_name"]);
                    });
                }
                else
                {
                    Fields.Find("Connect").Find("Connect2").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// OpenPage runs before the GameObject.Find lookups below, which find only active objects.
        /// The search asks for at most 5 players whose names contain the typed text.
        /// </summary>
        public void SearchFriend()
        {
            string _nickFriend = GameObject.Find("Canvas").transform.Find("FriendsPage").Find("Background").Find("SearchNick").GetComponent<InputField>().text;
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("friend_search");


            var LoaderSearch = GameObject.Find("FriendSearchPage").transform.Find("Background").Find("LoaderSearch").gameObject;
            LoaderSearch.SetActive(true);

            var SearchNull = GameObject.Find("FriendSearchPage").transform.Find("Background").Find("SearchNull").gameObject;
            SearchNull.SetActive(false);


            Transform ContentFriendSearchList = GameObject.Find("FriendSearchPage").transform.Find("Background").Find("ScrollViewFriendSearch").Find("Viewport").Find("Content");
            for (int i=0; i < ContentFriendSearchList.childCount; i++)
            {
                Destroy(ContentFriendSearchList.GetChild(i).gameObject);
            }
            BrainCloudClient.Instance.FriendService.FindUsersBySubstrName(_nickFriend, 5, SuccessSearchFriend, ErrorSearchFriend);
        }

        private void SuccessSearchFriend(string responseData, object cbObject)
        {
            JSONNode data = SimpleJSON.JSONNode.Parse(responseData);
            GameObject.Find("FriendSearchPage").transform.Find("Background").Find("LoaderSearch").gameObject.SetActive(false);
            // The "SearchNull" message shows exactly when the reply has no matches.
            GameObject.Find("FriendSearchPage").transform.Find("Background").Find("SearchNull").gameObject.SetActive(data["data"]["matches"].Count <= 0);
            for (int i = 0; i < data["data"]["matches"].Count; i++)
            {
                string _playerId = data["data"]["matches"][i]["profileId"].AsString;
                GameObject GO = Instantiate(GameObject.Find("MAIN").GetComponent<MainMenu>().PrefabListFriends, new Vector3(0.0f, 0.0f, 0), Quaternion.identity);
                GO.transform.parent = GameObject.Find("FriendSearchPage").transform.Find("Background").Find("ScrollViewFriendSearch").Find("Viewport").Find("Content");
                GO.transform.localScale =  new Vector3(1f,1f);
                GO.transform.Find("Nickname").GetComponent<Text>().text = data["data"]["matches"][i]["playerName"].AsString;
                // _playerId is declared inside the loop, so each result's listener adds its own
                // player.
                GO.GetComponent<Button>().onClick.AddListener(() => { AddFriend(_playerId); });
            }
        }

        /// <summary>
        /// Any failure is shown the same way as an empty result.
        /// </summary>
        private void ErrorSearchFriend(int status, int reasonCode, string jsonError, object cbObject)
        {
            GameObject.Find("FriendSearchPage").transform.Find("Background").Find("LoaderSearch").gameObject.SetActive(false);

            var SearchNull = GameObject.Find("FriendSearchPage").transform.Find("Background").Find("SearchNull").gameObject;
            SearchNull.SetActive(true);
        }

        /// <summary>
        /// The friends page opens and the search field is cleared at once, without waiting for the
        /// reply; both callbacks for this request are empty.
        /// </summary>
        private void AddFriend(string _playerId)
        {
            IList<string> playerIds = new List<string>();
            playerIds.Add(_playerId);

            BrainCloudClient.Instance.FriendService.AddFriends(playerIds, SuccessAddFriend, ErrorAddFriend);
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("friends_page");

            GameObject.Find("Canvas").transform.Find("FriendsPage").Find("Background").Find("SearchNick").GetComponent<InputField>().text = "";
        }

        private void SuccessAddFriend(string responseData, object cbObject)
        {
        }

        // function for getting error callback
        private void ErrorAddFriend(int status, int reasonCode, string jsonError, object cbObject)
        {
        }

        /// <summary>
        /// Switches the right block to the top list. The page is requested only until one request
        /// has succeeded; after that, later calls just show the rows already built. A failed
        /// request leaves the flag false and the loader visible, so the next call tries again.
        /// </summary>
        public void LoadLeaderboard()
        {

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("FriendsListBlock").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("TopPlayersListBlock").gameObject.SetActive(true);

            if (!is_loadLeaderboard)
            {
                GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("TopPlayersListBlock").Find("Loader").gameObject.SetActive(true);
                string leaderboardId = "all_top";
                int startIndex = 0;
                int endIndex = 30;
                // Asks for the global "all_top" board sorted from high to low, from index 0 to 30.
                BrainCloudClient.Instance.LeaderboardService.GetGlobalLeaderboardPage(leaderboardId, BrainCloudSocialLeaderboard.SortOrder.HIGH_TO_LOW, startIndex, endIndex, SuccessLoadLeaderboard,ErrorLoadLeaderboard);
            }
        }
        bool is_loadLeaderboard = false;
        private void SuccessLoadLeaderboard(string responseData, object cbObject)
        {
            // The flag is set before the rows are built, so a second call does not request the
            // page again.
            is_loadLeaderboard = true;
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("TopPlayersListBlock").Find("Loader").gameObject.SetActive(false);
            SimpleJSON.JSONNode data = SimpleJSON.JSONNode.Parse(responseData);

            if (data["data"]["leaderboard"].Count >= 1)
            {
                for (int i = 0; i < data["data"]["leaderboard"].Count; i++)
                {
                    GameObject GO = Instantiate(PrefabTopListBlock, new Vector3(0.0f, 0.0f, 0), Quaternion.identity);
                    GO.transform.parent = ContentTopList;
                    GO.transform.localScale =  new Vector3(1f,1f);

                    // The same avatar rule as the friends list: below 200 uses AvatarsIcon, from
                    // 200 up uses RealMoneyAvatarsIcon at the value minus 200. A missing avatar
                    // reads as 0.
                    int _avatar = data["data"]["leaderboard"][i]["summaryFriendData"]["avatar"].AsInt;
                    if (_avatar < 200)
                    {
                        if (IsIconIndex(GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsIcon, _avatar))
                        {
                            GO.transform.Find("Avatar").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsIcon[_avatar];
                        }
                    }
                    else
                    {
                        _avatar -= 200;
                        if (IsIconIndex(GameObject.Find("Avatars").GetComponent<Avatars>().RealMoneyAvatarsIcon, _avatar))
                        {
                            GO.transform.Find("Avatar").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().RealMoneyAvatarsIcon[_avatar];
                        }
                    }

                    GO.transform.Find("Nickname").GetComponent<Text>().text = data["data"]["leaderboard"][i]["name"].AsString;
                    // "missions" comes from the extra JSON attached when the score was posted in
                    // OnSuccess_Authenticate.
                    GO.transform.Find("Missions").GetComponent<Text>().text = ""+data["data"]["leaderboard"][i]["data"]["missions"].AsString;
                    GO.transform.Find("Earned").GetComponent<Text>().text = ""+data["data"]["leaderboard"][i]["score"].AsString;
                }
            }
        }

        // function for getting error callback
        private void ErrorLoadLeaderboard(int status, int reasonCode, string jsonError, object cbObject)
        {
        }

        /// <summary>
        /// True only for a non-null list and an index from 0 up to Count minus 1. For example, with
        /// 10 icons, 9 passes while 10 and -1 fail.
        /// </summary>
        private static bool IsIconIndex(IList<Sprite> icons, int index)
        {
            return icons != null && index >= 0 && index < icons.Count;
        }
        /// <summary>
        /// Shows the clan preloader and asks which groups the player belongs to; SuccessMyGroups
        /// continues from there.
        /// </summary>
        public void OpenMyClan()
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(true);
            BrainCloudClient.Instance.GroupService.GetMyGroups(SuccessMyGroups, ErrorMyGroups);
        }

        private void SuccessMyGroups(string responseData, object cbObject)
        {
            var data = SimpleJSON.JSONNode.Parse(responseData);

            // An empty group list means no clan. The "none_clan" page is opened only while the
            // social page is active.
            if (data["data"]["groups"][0].Count <= 0)
            {
                GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
                if (GameObject.Find("Canvas/SocialPage"))
                {
                    GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_clan");
                }
            }
            else
            {
                // Saves the id for the later clan actions, then requests the group data and the
                // member list at the same time. Both callbacks hide the preloader, so the order in
                // which they arrive does not matter.
                open_group_id = data["data"]["groups"][0]["groupId"].AsString;
                BrainCloudClient.Instance.GroupService.ReadGroup(data["data"]["groups"][0]["groupId"].AsString, SuccessReadGroup, ErrorReadGroup);
                BrainCloudClient.Instance.GroupService.ReadGroupMembers(data["data"]["groups"][0]["groupId"].AsString, SuccessReadGroupMembers, ErrorReadGroupMembers);
            }
        }

        // function for getting error callback
        private void ErrorMyGroups(int status, int reasonCode, string jsonError, object cbObject)
        {
        }

        /// <summary>
        /// Shows the clan's name, logo, slogan, description and score. It also stores the score for
        /// BuySkills and sets up the six skill buttons based on whether each skill is bought and
        /// whether the player owns the clan.
        /// </summary>
        private void SuccessReadGroup(string responseData, object cbObject)
        {
            var data = SimpleJSON.JSONNode.Parse(responseData);

            Transform InfoClan = GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("InfoClan");


            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("InfoClan").Find("ListMembers").Find("Prealoder").gameObject.SetActive(false);

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("SkillsBtn").gameObject.SetActive(true);

            if (GameObject.Find("Canvas/SocialPage"))
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("info_clan");
            }

            // The name is followed by the tag in brackets; for example, name "Wolves" and tag
            // "WLF" give "Wolves [WLF]".
            InfoClan.Find("Name").GetComponent<Text>().text = data["data"]["name"].AsString+" ["+data["data"]["data"]["tag"].AsString+"]";
            if (IsIconIndex(GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsClan, data["data"]["data"]["logo"].AsInt))
            {
                InfoClan.Find("ImageLogo").GetComponent<Image>().sprite = GameObject.Find("Avatars").GetComponent<Avatars>().AvatarsClan[data["data"]["data"]["logo"].AsInt];
            }
            InfoClan.Find("Slogan").GetComponent<Text>().text = data["data"]["data"]["slogan"].AsString;
            InfoClan.Find("Desc").GetComponent<Text>().text = data["data"]["data"]["desc"].AsString;
            InfoClan.Find("Score").GetComponent<Text>().text = data["data"]["data"]["clan_score"].AsString;

            // The owner flag comes from PrefsJSON, set during sign-in or creation, not from this
            // reply.
            if (PrefsJSON.GetInt("clan","owner") == 1)
            {
                InfoClan.Find("DeleteClanBtn").gameObject.SetActive(true);
                InfoClan.Find("RemoveMeBtn").gameObject.SetActive(false);
            }
            else
            {
                InfoClan.Find("DeleteClanBtn").gameObject.SetActive(false);
                InfoClan.Find("RemoveMeBtn").gameObject.SetActive(true);
            }


            // This is the score BuySkills checks prices against. It is not lowered after a
            // purchase until the group is read again.
            clan_score_cache = data["data"]["data"]["clan_score"].AsInt;
            for (int i = 0; i < 6; i++)
            {
                // Skill states: a bought skill shows "activated" and cannot be clicked; for an
                // unbought skill, the owner gets a clickable button with its price, while other
                // members see "none_buy".
                if (data["data"]["data"]["skill"+i].AsInt == 0)
                {
                    ContentBonusClan.GetChild(i).gameObject.SetActive(true);

                    if (PrefsJSON.GetInt("clan","owner") != 1)
                    {
                        ContentBonusClan.GetChild(i).gameObject.SetActive(true);
                        ContentBonusClan.GetChild(i).GetComponent<Button>().interactable = false;
                        ContentBonusClan.GetChild(i).Find("Price").gameObject.SetActive(false);
                        ContentBonusClan.GetChild(i).Find("Active").gameObject.SetActive(true);
                        ContentBonusClan.GetChild(i).Find("Active").GetComponent<Text>().text = ""+Lang.mess["none_buy"];
                    }
                    else
                    {
                            ContentBonusClan.GetChild(i).gameObject.SetActive(true);
                            ContentBonusClan.GetChild(i).GetComponent<Button>().interactable = true;
                            ContentBonusClan.GetChild(i).Find("Price").gameObject.SetActive(true);
                            ContentBonusClan.GetChild(i).Find("Active").gameObject.SetActive(false);
                    }
                }
                else
                {
                    ContentBonusClan.GetChild(i).gameObject.SetActive(true);
                    ContentBonusClan.GetChild(i).GetComponent<Button>().interactable = false;
                    ContentBonusClan.GetChild(i).Find("Price").gameObject.SetActive(false);
                    ContentBonusClan.GetChild(i).Find("Active").gameObject.SetActive(true);
                    ContentBonusClan.GetChild(i).Find("Active").GetComponent<Text>().text = ""+Lang.mess["activated"];
                }
            }
        }
        /// <summary>
        /// Starts at 0, so before any group read every skill price is too high and BuySkills only
        /// shows the not-enough-score message.
        /// </summary>
        int clan_score_cache = 0;

        // function for getting error callback
        private void ErrorReadGroup(int status, int reasonCode, string jsonError, object cbObject)
        {
        }
        /// <summary>
        /// Rebuilds the member rows. The reply's data object is keyed by member profile id.
        /// </summary>
        private void SuccessReadGroupMembers(string responseData, object cbObject)
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            var data_cache = SimpleJSON.JSONNode.Parse(responseData);
            var data = data_cache["data"];

            Transform InfoClan = GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("InfoClan");

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("InfoClan").Find("ListMembers").Find("Prealoder").gameObject.SetActive(false);

            for (int i = 0; i < ContentMembersClan.childCount; i++)
            {
                Destroy(ContentMembersClan.GetChild(i).gameObject);
            }

            int num_key = 0;
            // The keys are copied in enumeration order so that keys[i] pairs with data[i]; both
            // walk the object in the same order.
            string[] keys = new string[data.Count];
            foreach (string key in data.Keys)
            {
                keys[num_key] = key;
                num_key++;
            }
            for (int i = 0; i < data.Count; i++)
            {
                GameObject GO = Instantiate(PrefabMemberClanBlock, new Vector3(0.0f, 0.0f, 0), Quaternion.identity);
                GO.transform.parent = ContentMembersClan;
                GO.transform.localScale =  new Vector3(1f,1f);

                GO.transform.Find("Nickname").GetComponent<Text>().text = ""+(string)data[i]["playerName"];


                // Only the player's own row, when that player is the owner, loses its delete
                // button. Every other row's button removes the member whose profile id key was
                // stored on it.
                if (data[i]["playerName"].AsString == PrefsJSON.GetString("player","local_name") && data[i]["role"].AsString == "OWNER")
                {
                    GO.transform.Find("DeleteBtn").gameObject.SetActive(false);
                }
                else
                {
                    GO.transform.Find("DeleteBtn").GetComponent<Values>().str = keys[i];
                    GO.transform.Find("DeleteBtn").GetComponent<Button>().onClick.AddListener(
                    () => {
                        DeleteMember(GO.transform.Find("DeleteBtn").GetComponent<Values>().str);
                    });
                }

                // Players who do not own the clan see no delete buttons at all.
                if ((PrefsJSON.GetInt("clan","owner") == 0))
                {
                    GO.transform.Find("DeleteBtn").gameObject.SetActive(false);
                }
            }
        }

        // function for getting error callback
        private void ErrorReadGroupMembers(int status, int reasonCode, string jsonError, object cbObject)
        {
        }

        /// <summary>
        /// Checks the form fields in order, and the first failing check picks the error key.
        /// Allowed ranges: name 3 to 12 characters, tag 2 to 4, slogan 4 to 35, description 10 to
        /// 100, and a chosen logo. For example, a 2-character name reports "name_length" even if
        /// the tag is also invalid.
        /// </summary>
        public void CreateClan()
        {
            string _name = GameObject.Find("InputFieldName").GetComponent<InputField>().text;
            string _tag = GameObject.Find("InputFieldTag").GetComponent<InputField>().text;
            string _logo = ""+logo_int;
            string _slogan = GameObject.Find("InputFieldSlogan").GetComponent<InputField>().text;
            string _desc = GameObject.Find("InputFieldDesc").GetComponent<InputField>().text;

            bool is_valid = false;
            string _str_error = "";
            if (_name.Length >= 3 && _name.Length <= 12)
            {
                if (_tag.Length >= 2 && _tag.Length <= 4)
                {
                    if (logo_int > -1)
                    {
                        if (_slogan.Length >= 4 && _slogan.Length <= 35)
                        {
                            if (_desc.Length >= 10 && _desc.Length <= 100)
                            {
                                is_valid = true;
                            }
                            else
                            {
                                _str_error = "desc_length";
                            }
                        }
                        else
                        {
                            _str_error = "slogan_length";
                        }
                    }
                    else
                    {
                        _str_error = "none_logo";
                    }
                }
                else
                {
                    _str_error = "tag_length";
                }
            }
            else
            {
                _str_error = "name_length";
            }

            if (is_valid)
            {
                // The creation price is taken from local money first; ErrorCreateClan adds it back
                // if the server rejects the group.
                if (MoneyTransaction.DeleteMoney(1000000))
                {
                    Toast.Show(""+Lang.mess["price_create_clan2"]);


                    string _data = "{";

                    _data += "\"logo\":\"" + _logo + "\"";
                    // JSONData.ToString writes each text as a quoted, escaped JSON string, so
                    // quotes typed by the player do not break the JSON built here. The logo is
                    // written as a quoted number.
                    _data += ",\"tag\":" + new JSONData(_tag).ToString();
                    _data += ",\"slogan\":" + new JSONData(_slogan).ToString();
                    _data += ",\"desc\":" + new JSONData(_desc).ToString();
                    // The clan starts with score 0 and skills 0 to 9 all not bought.
                    _data += ",\"clan_score\":0";
                    _data += ",\"skill0\":0";
                    _data += ",\"skill1\":0";
                    _data += ",\"skill2\":0";
                    _data += ",\"skill3\":0";
                    _data += ",\"skill4\":0";
                    _data += ",\"skill5\":0";
                    _data += ",\"skill6\":0";
                    _data += ",\"skill7\":0";
                    _data += ",\"skill8\":0";
                    _data += ",\"skill9\":0";

                    _data += "}";
                    string _groupType = "default";
                    bool _isOpenGroup = true;
                    GroupACL _acl = new GroupACL(GroupACL.Access.ReadOnly, GroupACL.Access.ReadWrite);
                    string _defaultMemberAttributes = "";
                    string _customGroupMemberAttributes = "";

                    // The preloader stays on until SuccessCreateClan or ErrorCreateClan hides it.
                    BrainCloudClient.Instance.GroupService.CreateGroup(_name, _groupType, _isOpenGroup, _acl, _data, _customGroupMemberAttributes, _defaultMemberAttributes, SuccessCreateClan, ErrorCreateClan);
                    GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(true);
                }
                else
                {
                    GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_money");
                }
            }
            else
            {
                // The error key chosen above selects the localized message.
                new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess[""+_str_error+""]);
            }
        }
        /// <summary>
        /// Saves the new group's id, name and tag, and marks the player as owner, so later sign-ins
        /// and clan pages show this clan.
        /// </summary>
        private void SuccessCreateClan(string responseData, object cbObject)
        {
            var data = SimpleJSON.JSONNode.Parse(responseData);

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            if (GameObject.Find("Canvas/SocialPage"))
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("my_clan");
            }
            PrefsJSON.Set("clan","id",data["data"]["groupId"].AsString);
            PrefsJSON.Set("clan","owner","1");
            PrefsJSON.Set("clan","name",data["data"]["name"].AsString);
            PrefsJSON.Set("clan","tag",data["data"]["data"]["tag"].AsString);

        }
        private void ErrorCreateClan(int status, int reasonCode, string jsonError, object cbObject)
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            // Refunds the price taken in CreateClan before the error message is shown.
            MoneyTransaction.AddMoney(1000000, true);
            new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["error"]);
        }

        /// <summary>
        /// Deletes the group saved in open_group_id and passes -1 as the version argument.
        /// </summary>
        public void DeleteClan()
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(true);
            BrainCloudClient.Instance.GroupService.DeleteGroup(open_group_id, -1, SuccessDeleteClan, ErrorDeleteClan);
        }
        private void SuccessDeleteClan(string responseData, object cbObject)
        {
            // Clears the local clan state. The id and name become "0", the tag becomes empty, and
            // skill flags 0 to 8 are reset.
            PrefsJSON.Set("clan","owner","0");
            PrefsJSON.Set("clan","id","0");
            PrefsJSON.Set("clan","name","0");
            PrefsJSON.Set("clan","tag","");
            for (int i = 0; i < 9; i++) PrefsJSON.Set("clan","skill"+i,"0");

            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            if (GameObject.Find("Canvas/SocialPage"))
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("main");
            }
            new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["deleted_clan"]);

        }
        /// <summary>
        /// Empty, so after a failed delete the preloader shown by DeleteClan stays on.
        /// </summary>
        private void ErrorDeleteClan(int status, int reasonCode, string jsonError, object cbObject)
        {
        }
        /// <summary>
        /// Prices in clan score by skill id: 0 costs 100, 1 costs 1000, 2 costs 6000, 3 costs 8000,
        /// 4 and 5 cost 12000, and any other id also costs 12000. For example, buying skill 2 with
        /// a cached score of 7000 sends {"clan_score":-6000,"skill2":1}.
        /// </summary>
        public void BuySkills(int _skill_id)
        {
            int score = 10000;
            switch (_skill_id)
            {
                case 0: score = 100; break;
                case 1: score = 1000; break;
                case 2: score = 6000; break;
                case 3: score = 8000; break;
                case 4: score = 12000; break;
                case 5: score = 12000; break;
                default: score = 12000; break;
            }



            if (clan_score_cache >= score)
            {
                GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(true);


                string _data = "{";
                // A negative increment subtracts the price on the server, and the same request
                // marks the skill as bought.
                _data += "\"clan_score\":-" + score + "";
                _data += ",\"skill"+_skill_id+"\":1";
                _data += "}";

                // The skill id is passed as the callback object, so the error callback knows which
                // local flag to reset.
                BrainCloudClient.Instance.GroupService.IncrementGroupData(open_group_id, _data, SuccessIncrementGroupData, ErrorIncrementGroupData, _skill_id);

                // The local flag is set before the server confirms; ErrorIncrementGroupData sets
                // it back to "0" if the request fails.
                PrefsJSON.Set("clan","skill"+_skill_id,"1");
            }
            else
            {
                new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["clan_scores_none"]);
            }
        }
        /// <summary>
        /// Reopens the clan page. The cached score is not reduced here, so it is only up to date
        /// after the group is read again.
        /// </summary>
        private void SuccessIncrementGroupData(string responseData, object cbObject)
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            if (GameObject.Find("Canvas/SocialPage"))
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("my_clan");
            }
            new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["bonus_buy_ok"]);
        }

        private void ErrorIncrementGroupData(int status, int reasonCode, string jsonError, object cbObject)
        {
            // cbObject is the skill id given in BuySkills, so this builds the same key, for
            // example "skill2".
            PrefsJSON.Set("clan","skill"+cbObject,"0");
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(false);
            if (GameObject.Find("Canvas/SocialPage"))
            {
                GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("my_clan");
            }
            new MobileNativeMessage(""+Lang.mess["information"], "Ошибка покупки бонуса, попробуйте позже");
        }
        /// <summary>
        /// Removes a member and shows the member list's preloader. No error callback is passed, so
        /// a failure leaves the preloader on.
        /// </summary>
        public void DeleteMember(string _profileId)
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("InfoClan").Find("ListMembers").Find("Prealoder").gameObject.SetActive(true);
            BrainCloudClient.Instance.GroupService.RemoveGroupMember(open_group_id, _profileId, SuccessDeleteMember);
        }
        private void SuccessDeleteMember(string responseData, object cbObject)
        {
            // Reads the member list again, which rebuilds the rows and hides the preloader.
            BrainCloudClient.Instance.GroupService.ReadGroupMembers(open_group_id, SuccessReadGroupMembers, ErrorReadGroupMembers);
            new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["removed_member"]);
        }

        /// <summary>
        /// Leaves the group saved in open_group_id; only a success reply is handled.
        /// </summary>
        public void LeaveMember()
        {
            GameObject.Find("Canvas").transform.Find("SocialPage").Find("RightBlock").Find("ClansBlock").Find("MyClansBlock").Find("Prealoder").gameObject.SetActive(true);
            BrainCloudClient.Instance.GroupService.LeaveGroup(open_group_id, SuccessLeaveGroup);
        }
        private void SuccessLeaveGroup(string responseData, object cbObject)
        {
            // Clears the same local clan state as a deleted clan. The main page then opens without
            // checking whether the social page is active.
            PrefsJSON.Set("clan","owner","0");
            PrefsJSON.Set("clan","id","0");
            PrefsJSON.Set("clan","name","0");
            PrefsJSON.Set("clan","tag","");
            for (int i = 0; i < 9; i++) PrefsJSON.Set("clan","skill"+i,"0");
            GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("main");
            new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["leaved_clan"]);
        }


    }
}
