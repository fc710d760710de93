/*
 * Drives the social side of a Unity main menu: it reacts to server responses for stats,
 * authentication, friends, search, the leaderboard and clans, parses them with SimpleJSON, and
 * fills UI lists with rows built from prefabs. Player and clan state is kept in PrefsJSON under
 * the "player" and "clan" groups. For example, the profile id saved after authentication is what
 * the clan callbacks later compare owner ids against. Most public methods only prepare the UI by
 * showing a loader and clearing old rows, and the matching Success or Error callback hides the
 * loader and shows the result. Every UI part is reached by name through GameObject.Find and
 * Transform.Find, so the hierarchy names and active states must match what the code expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the menu's social state and the response callbacks. Several fields are static, so their
/// values are shared across instances and scene objects can read them without a reference to this
/// component.
/// </summary>
public class GallaRelMainMenu : MonoBehaviour
{
	/// <summary>
	/// Set from the "9may" statistic in OnSuccess_Stats: true only when that value parses to 1,
	/// false for any other number.
	/// </summary>
	public static bool may9 = false;
	/// <summary>
	/// Set to true again whenever a stats response arrives.
	/// </summary>
	public bool isAuth = true;
	public UnityEngine.UI.Text NickShow;
	public UnityEngine.UI.Image Avatar;
	public Transform ContentFriendList;
	public GameObject PrefabFriendListBlock;
	public Transform ContentTopList;
	public GameObject PrefabTopListBlock;
	public Transform ContentMembersClan;
	public GameObject PrefabMemberClanBlock;
	public Transform ContentListClans;
	public GameObject PrefabClanList;
	public string _username = "";
	public string _password = "";
	public string _profileId = "";
	public string _pictureUrl = "";
	[HideInInspector]
	public bool multiplayer_run = true;

	/// <summary>
	/// Set by CancelAuth and GoOffline when the user leaves the auto-auth page.
	/// </summary>
	private bool close_auth = false;
	/// <summary>
	/// Becomes true after the first leaderboard response, after which LoadLeaderboard no longer
	/// shows the loader.
	/// </summary>
	private bool is_loadLeaderboard = false;
	/// <summary>
	/// Server build numbers from the stats response. server_code_version is compared with the
	/// locally stored "versionCode" to decide whether to offer an update.
	/// </summary>
	public static int server_code_version = 0;
	public static int server_mp_version = 0;
	private string _authStatus = "Идёт авторизация";
	/// <summary>
	/// Remembers which friend FriendInfo last opened.
	/// </summary>
	private string FriendInfo_Id="";
	[HideInInspector]
	public int logo_int = -1;
	public Transform ContentBonusClan;
	/// <summary>
	/// Room name chosen through a friend's connect button. It is static so that it outlives this
	/// menu object, and it is read from here because OpenPage receives only a page key.
	/// </summary>
	public static string room_name_autoconnect = "";
	/// <summary>
	/// Group id of the player's first clan, stored by SuccessMyGroups.
	/// </summary>
	private string open_group_id="";
	/// <summary>
	/// Clan score from the last SuccessReadGroup. BuySkills checks prices against this cached
	/// value, not against a fresh server value.
	/// </summary>
	private int clan_score_cache=0;

	/// <summary>
	/// Reloads the stored credentials and picture URL into the public fields, and shows the local
	/// nickname. The _forced argument is not read here, and LoadListFriends calls this before every
	/// refresh.
	/// </summary>
	public void Init(bool _forced=false){
		_username = PrefsJSON.GetString ("player", "username");
		_password = PrefsJSON.GetString ("player", "password");
		_pictureUrl = PrefsJSON.GetString ("player", "pictureUrl");
		NickShow.text = PrefsJSON.GetString ("player", "local_name");
	}

	void Update (){
	}

	public void AddClanScore(){
	}

	/// <summary>
	/// Resets the pending "add_score" value to "0" once the server has accepted it.
	/// </summary>
	private void SuccessAddClanScore(string responseData, object cbObject) {
		PrefsJSON.Set ("clan", "add_score", "0");
	}

	/// <summary>
	/// Sets close_auth and hides the auto-auth page. GoOffline does exactly the same.
	/// </summary>
	public void CancelAuth(){
		close_auth = true;
		GameObject.Find ("Canvas").transform.Find ("AutoAuthPage").gameObject.SetActive (false);
	}

	/// <summary>
	/// Handles the statistics response. The version and "9may" fields go through Int32.Parse, so
	/// the server must send them as integer strings. The same applies to the "versionCode" value in
	/// PlayerPrefs, which must already hold an integer string.
	/// </summary>
	public void OnSuccess_Stats(string responseData, object cbObject){
		SimpleJSON.JSONNode parseData = SimpleJSON.JSONNode.Parse (responseData);
		server_code_version = Int32.Parse(parseData ["data"] ["statistics"] ["_GAME_VERSION"].AsString);
		server_mp_version = Int32.Parse(parseData ["data"] ["statistics"] ["_MP_VERSION"].AsString);
		if(Int32.Parse(parseData ["data"] ["statistics"] ["9may"].AsString)==1){
			may9 = true;
		}else{
			may9 = false;
		}

		// Example: if the server reports version 42 and the stored versionCode is "41", the update
		// dialog opens. If they are equal, no dialog appears.
		if(server_code_version > Int32.Parse(PlayerPrefs.GetString("versionCode"))){
			MobileNativeDialog dialog = new MobileNativeDialog (""+Lang.mess["update_win_title"], ""+Lang.mess["context_update"], ""+Lang.mess ["update_win_download"], ""+Lang.mess["close"]);
			dialog.OnComplete += OnDialogClose;
		}
		isAuth = true;

		// The flag is cleared before connecting, so a second stats response does not start a
		// second ConnectPhoton call.
		if(multiplayer_run){
			multiplayer_run = false;
			GameObject.Find ("MAIN").GetComponent<ConnectInMenu> ().ConnectPhoton ();
		}
	}

	/// <summary>
	/// Only the positive button does anything, and it opens the download link. Closing or
	/// dismissing the dialog falls through the switch without any effect.
	/// </summary>
	void OnDialogClose(MNDialogResult result){
		//parsing result
		switch (result) {
		case MNDialogResult.POSITIVE:
			Application.OpenURL("https://goo.gl/e9u330");
			break;
		}
	}

	public void OnError_Stats(int statusCode, int reasonCode, string statusMessage, object cbObject){
	}

	public void PrintError(int statusCode, int reasonCode, string statusMessage, object cbObject){
		MonoBehaviour.print (statusMessage);
	}

	public void PrintResponse (string responseData, object cbObject){
		MonoBehaviour.print (responseData);
	}

	/// <summary>
	/// Processes the authentication reply. A ban check decides whether the statistics block runs.
	/// The profile id and picture URL are always saved, even for banned players, and the auto-auth
	/// page is hidden at the end in every case.
	/// </summary>
	public void OnSuccess_Authenticate(string responseData, object cbObject) {
		if (Settings.log) {
			MonoBehaviour.print ("Authenticate successful!");
		}

		SimpleJSON.JSONNode parseData = SimpleJSON.JSONNode.Parse (responseData);
		bool flag_ban = false;

		// isBanned 1 shows a ban notice. isBanned 2 stores 2 as "isPirate", shows the buy_app
		// panel and opens the "ispirate_gp" link. Any other value leaves flag_ban false.
		switch(parseData["data"]["statistics"]["isBanned"].AsInt){
			case 1:
				flag_ban = true;
				new MobileNativeMessage ("Внимание!", "Вы забанены администратором игры, за неоднократное нарушение правил игры");
				break;
			case 2:
				flag_ban = true;
				
				PlayerPrefs.SetInt("isPirate", parseData["data"]["statistics"]["isBanned"].AsInt);
				GameObject.Find ("Canvas").transform.Find ("buy_app").gameObject.SetActive (true);
				GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenURL("ispirate_gp");
				break;
		}

		// _profileId must be set before the clan callbacks run, because SuccessMyGroupsInfo
		// compares group owner ids against it.
		_profileId = parseData["data"]["profileId"].AsString;
		_pictureUrl = parseData["data"]["pictureUrl"].AsString;
		PrefsJSON.Set ("player", "pictureUrl", _pictureUrl);
		PrefsJSON.Set ("player", "profileId", _profileId);

		// The picture is only fetched when the returned URL is not the literal text "null".
		if(_pictureUrl != "null" ){
			StartCoroutine(StartLoad (_profileId, _pictureUrl));
		}

		if(!flag_ban){
			int license = 1;

			// Maps MainMenu.license to a 0/1 statistic. Only license 2 gives 0, and 1, 3 and every
			// other value give 1.
			switch(GameObject.Find("MAIN").GetComponent<MainMenu>().license){
				case 1:
					license = 1;
				break;
				case 2:
					license = 0;
				break;
				case 3:
					license = 1;
				break;
				default:
					license = 1;
				break;
			}
			// Counts the cars with ids 0 to 19 whose "buy" flag is set. Ids of 20 and above are
			// not counted.
			int cars_buy = 0;
			for (int i = 0; i < 20; i++) {
				if (PrefsJSON.GetBool ("cars", ""+i, "buy")) {
					cars_buy++;
				}
			}

			// Each value is prefixed with "SET#". Example: with license 2 and three bought cars,
			// the entries are "SET#0" and "SET#3".
			System.Collections.Generic.Dictionary<string, object> jsonStat = new System.Collections.Generic.Dictionary<string, object> ();
			jsonStat.Add ("license", "SET#"+license);
			jsonStat.Add ("count_cars", "SET#"+cars_buy);
			jsonStat.Add ("curr_money", "SET#"+PrefsJSON.GetString ("player", "money"));
			jsonStat.Add ("complete_missions", "SET#"+PrefsJSON.GetInt ("other", "complete_missions"));

			// UpdateNick runs whether or not playerName is empty.
			if(parseData["data"]["playerName"].AsString.Length>0){
				UpdateNick();
			}else{
				UpdateNick();
			}

			// bool.Parse accepts only "true" or "false" (in any letter case), and the Reporter
			// object under Admin is shown or hidden to match.
			if(bool.Parse(parseData ["data"] ["isTester"].AsString)){
				(GameObject.Find ("Admin").transform.Find ("Reporter")).gameObject.SetActive (true);
				(GameObject.Find ("Admin").transform.Find ("Reporter")).GetComponent<AP1> ().Visible(true);
			}else{
				(GameObject.Find ("Admin").transform.Find ("Reporter")).gameObject.SetActive (false);
				(GameObject.Find ("Admin").transform.Find ("Reporter")).GetComponent<AP1> ().Visible(false);
			}
		}

		GameObject.Find ("Canvas").transform.Find ("AutoAuthPage").gameObject.SetActive (false);
	}

	/// <summary>
	/// Reads only the first group in the reply. Count here counts the fields of groups[0], so an
	/// empty first entry leaves the stored clan prefs as they were.
	/// </summary>
	private void SuccessMyGroupsInfo(string responseData, object cbObject) {
		SimpleJSON.JSONNode jsonResult = SimpleJSON.JSONNode.Parse (responseData);
		if (jsonResult ["data"] ["groups"][0].Count >= 1) {
			PrefsJSON.Set ("clan", "id", jsonResult ["data"] ["groups"][0]["groupId"].AsString);
			PrefsJSON.Set ("clan", "name", jsonResult ["data"] ["groups"][0]["name"].AsString);
			PrefsJSON.Set ("clan", "tag", jsonResult ["data"] ["groups"][0]["tag"].AsString);
			// The player is marked as owner only when the group's ownerId equals the _profileId
			// saved during authentication.
			if (_profileId == jsonResult ["data"] ["groups"] [0] ["ownerId"].AsString) {
				PrefsJSON.Set ("clan", "owner", "1");
			} else {
				PrefsJSON.Set ("clan", "owner", "0");
			}
		}
	}

	/// <summary>
	/// Copies the purchased clan skills from the group data reply into the "clan" prefs.
	/// </summary>
	private void SuccessMyGroupsSkills(string responseData, object cbObject) {
		SimpleJSON.JSONNode jsonResult = SimpleJSON.JSONNode.Parse (responseData);
		// Skills 0 to 5 are copied here, and only set to "1". A skill reported as 0 does not
		// clear a stored "1".
		for(int i=0;i<6;i++){
			if(jsonResult ["data"] ["data"]["skill"+i].AsInt==1){
				PrefsJSON.Set ("clan", "skill"+i+"", "1");
			}
		}
	}

	public void UpdateNick(){
	}

	public void OnError_Authenticate(int statusCode, int reasonCode, string statusMessage, object cbObject){
	}

	/// <summary>
	/// Dismisses the auto-auth page the same way CancelAuth does, so the menu can be used without
	/// logging in.
	/// </summary>
	public void GoOffline(){
		close_auth = true;
		GameObject.Find ("Canvas").transform.Find ("AutoAuthPage").gameObject.SetActive (false);
	}

	/// <summary>
	/// Prepares the friends tab. It refreshes stored data, shows the friends block instead of the
	/// top list, turns on the loader and removes the old rows, and SuccessLoadFriends later fills
	/// the list again.
	/// </summary>
	public void LoadListFriends(){ 
		Init ();
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").gameObject.SetActive (true);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("TopPlayersListBlock").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").Find ("Loader").gameObject.SetActive (true);
		// Destroy only takes effect at the end of the frame, so childCount stays the same during
		// the loop and every index stays valid.
		for (int i = 0; i < ContentFriendList.childCount; i++) {
			Destroy (ContentFriendList.GetChild (i).gameObject);
		}
	}

	/// <summary>
	/// Waits for the download at _url to finish and then disposes the WWW object.
	/// </summary>
	IEnumerator StartLoad(string _playerId,string _url) {
		WWW www = new WWW (_url);
		yield return www;
		www.Dispose ();
	}

	/// <summary>
	/// Builds one row per friend from the reply. When MainMenu.license is not 1 it returns at once,
	/// so nothing on the page changes, and the loader shown by LoadListFriends stays on.
	/// </summary>
	private void SuccessLoadFriends(string responseData, object cbObject){
		if(GameObject.Find("MAIN").GetComponent<MainMenu>().license != 1){
			return;
		}
		int count_friends_online = 0;
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").Find ("Loader").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").Find ("NoneFriends").gameObject.SetActive (false);
		SimpleJSON.JSONNode jsonFriend = SimpleJSON.JSONNode.Parse (responseData);
		// With no friends, the else branch shows the NoneFriends panel instead of any rows.
		if (jsonFriend ["data"]["response"]["data"]["friends"].Count >= 1) {
			for (int i = 0; i < jsonFriend ["data"]["response"]["data"]["friends"].Count; i++) {
				// GO is declared inside the loop, so each button lambda below captures its own row
				// rather than the last one.
				GameObject GO = Instantiate (PrefabFriendListBlock, new Vector3 (0, 0, 0), Quaternion.identity);
				GO.transform.parent = ContentFriendList;
				GO.transform.localScale = new Vector3 (1f, 1f);
			
				// Each row is named after the friend's playerId, so the row can later be found by
				// that id with Find.
				GO.name = ""+jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["playerId"];
				GO.transform.Find ("Nickname").GetComponent<UnityEngine.UI.Text> ().text = jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["name"];

				// The picture is only loaded when the string form of pictureUrl is at least 5
				// characters long.
				if(jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["pictureUrl"].ToString ().Length>=5){
					StartCoroutine (StartLoad (jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["playerId"], jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["pictureUrl"]));
				}

				if(GameObject.Find("MAIN").GetComponent<MainMenu>().license == 1){
					// The connect button is wired only when the friend reports a non-empty
					// room_name. Otherwise it is hidden.
					if(jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"] ["room_name"].AsString.Length>=1){
						GO.transform.Find ("Status").Find ("On").Find ("ButtonConnect").GetComponent<Values> ().str = jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"] ["room_name"].AsString;
						// The handler reads Values.str when the button is clicked, so it uses
						// whatever room name the button holds at that moment.
						GO.transform.Find ("Status").Find ("On").Find ("ButtonConnect").GetComponent<Button> ().onClick.AddListener (() => ConnectToFriend(GO.transform.Find ("Status").Find ("On").Find ("ButtonConnect").GetComponent<Values> ().str));
					}else{
						GO.transform.Find ("Status").Find ("On").Find ("ButtonConnect").gameObject.SetActive(false);
					}
				}else{
					GO.transform.Find ("Status").Find ("On").Find ("ButtonConnect").gameObject.SetActive(false);
				}

				// Avatar ids below 200 index AvatarsIcon directly. Ids of 200 and above index
				// RealMoneyAvatarsIcon after 200 is subtracted, so 203 selects
				// RealMoneyAvatarsIcon[3]. An empty avatar string keeps the prefab's sprite.
				if(jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"]["avatar"].AsString.Length>=1){
					if(jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"]["avatar"].AsInt<200){
						GO.transform.Find ("Avatar").GetComponent<Image> ().sprite = GameObject.Find ("Avatars").GetComponent<Avatars> ().AvatarsIcon[jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"]["avatar"].AsInt];
					}else{
						int avatar_id = jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["summaryFriendData"]["avatar"].AsInt;
						avatar_id -= 200;
						GO.transform.Find ("Avatar").GetComponent<Image> ().sprite = GameObject.Find ("Avatars").GetComponent<Avatars> ().RealMoneyAvatarsIcon[avatar_id];
					}
				}

				// The delete button keeps the friend's id in Values.str, and its handler reads
				// that value when the button is clicked.
				GO.transform.Find ("ButtonDelete").GetComponent<Values> ().str = jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["playerId"].AsString;
				GO.transform.Find ("ButtonDelete").GetComponent<Button> ().onClick.AddListener (() => RemoveFriend (GO.transform.Find ("ButtonDelete").GetComponent<Values> ().str));

				// The online state is the friend's "online" flag. Only rows counted as online show
				// the "On" status object.
				if(jsonFriend ["data"] ["response"] ["data"] ["friends"] [i] ["online"].AsBool == true){//if online
					count_friends_online++;
					GO.transform.Find("Status").transform.Find ("On").gameObject.SetActive (true);
				}else{
					// Offline friends keep "On" hidden and show the Status object's own Image
					// instead.
					GO.transform.Find("Status").GetComponent<Image> ().enabled = true;
				}
			}
			// Example: if InfoText reads "Friends: 5 || <old count>" and two friends are online,
			// it becomes "Friends: 5 || " followed by the in_online text, ": 2".
			Text infoText = GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").Find ("InfoText").GetComponent<Text> ();
			// The online count follows InfoText's own text, in place of the count shown before.
			infoText.text = infoText.text.Split (new string[] { " || " }, StringSplitOptions.None) [0] + " || "+Lang.mess["in_online"]+": "+count_friends_online;
		} else {
			GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").Find ("NoneFriends").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Stores the room name and opens the confirmation page, which can then read
	/// GallaRelMainMenu.room_name_autoconnect.
	/// </summary>
	public void ConnectToFriend (string room_name) {
		GallaRelMainMenu.room_name_autoconnect = room_name;
		GameObject.Find ("MAIN").GetComponent<MainMenu>().OpenPage ("accept_connect_to_player");
	}
	/// <summary>
	/// Prints the error text only. The loader is not hidden here.
	/// </summary>
	private void ErrorLoadFriends(int status, int reasonCode,
		string jsonError, object cbObject) {
		MonoBehaviour.print (jsonError);
	}

	/// <summary>
	/// Opens the friend info panel in a loading state and fills the avatar and online status from
	/// the friend's existing row. The row must exist under FriendsPage's list, named by _playerId,
	/// or the chained Find calls return null.
	/// </summary>
	private void FriendInfo(string _playerId){
		GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background").Find ("Fields").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background").Find ("Loader").gameObject.SetActive (true);
		FriendInfo_Id = _playerId;
		// This local variable hides the ContentFriendList field, so the lookups below search the
		// FriendsPage list and not the social page list.
		Transform ContentFriendList = GameObject.Find ("Canvas").transform.Find ("FriendsPage").Find ("Background").Find ("ScrollViewFriendsList").Find ("Viewport").Find ("Content");

		if(ContentFriendList.Find(_playerId+"").Find("Avatar").GetComponent<Image>().enabled){
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Avatar").GetComponent<Image>().enabled = true;
			// The sprite comes from GameObject.Find(_playerId), which returns the first active
			// object with that name anywhere in the scene.
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Avatar").GetComponent<Image>().sprite = GameObject.Find (_playerId+"").transform.Find ("Avatar").GetComponent<Image> ().sprite;
		}else{
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Avatar").GetComponent<Image>().enabled = false;
		}

		GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Status").GetComponent<Text>().text = "";
		Transform Fields = GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background").Find ("Fields");
		// A friend counts as online here when the Image on the row's Status/On child is enabled.
		// In that case the Connect field is shown and the status text turns green.
		if(ContentFriendList.Find(_playerId+"").Find("Status").Find("On").GetComponent<Image>().enabled == true){
			Fields.Find ("Connect").gameObject.SetActive (true);
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Status").GetComponent<Text> ().text = Lang.mess ["on_online"].ToString().ToUpper();
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Status").GetComponent<Text>().color = new Color(0f,255,0f);
		}else{
			Fields.Find ("Connect").gameObject.SetActive (false);
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Status").GetComponent<Text> ().text = Lang.mess ["off_online"].ToString().ToUpper();
			GameObject.Find ("Canvas").transform.Find ("FriendInfoPage").Find ("Background/Status").GetComponent<Text>().color = new Color32(198,198,198,255);
		}
	}


	/// <summary>
	/// Destroys every row in ContentFriendList. It does this for any _playerId.
	/// </summary>
	private void RemoveFriend(string _playerId) {
		for(int i = 0; i< ContentFriendList.childCount; i++){
			Destroy(ContentFriendList.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Reloads the friend list after a successful removal, which also resets the loader and rows.
	/// </summary>
	private void SuccessRemoveFriend(string responseData, object cbObject) {
		LoadListFriends ();
	}

	/// <summary>
	/// Even on failure the list is reloaded, so the rows that RemoveFriend destroyed come back, and
	/// then a notice is shown.
	/// </summary>
	private void ErrorDeleteFriend(int status, int reasonCode,
		string jsonError, object cbObject) {
		LoadListFriends ();
		new MobileNativeMessage (""+Lang.mess["attention"], ""+Lang.mess["err_delete_friend"]);
	}

	/// <summary>
	/// Only prints the room name. No connection is attempted here.
	/// </summary>
	private void ConnectRoomFriend(string room_name){
		MonoBehaviour.print ("Подключение к комнате:"+room_name);
	}

	/// <summary>
	/// Fills the friend info fields. GameObject.Find skips inactive objects, so nothing happens if
	/// the panel was closed before the reply arrived.
	/// </summary>
	private void SuccessLoadFriendInfo(string responseData, object cbObject) {
		if (GameObject.Find ("FriendInfoPage")) {
			GameObject.Find ("FriendInfoPage").transform.Find ("Background").Find ("Fields").gameObject.SetActive (true);
			GameObject.Find ("FriendInfoPage").transform.Find ("Background").Find ("Loader").gameObject.SetActive (false);
			SimpleJSON.JSONNode parseData = SimpleJSON.JSONNode.Parse (responseData);

			Transform Fields = GameObject.Find ("FriendInfoPage").transform.Find ("Background").Find ("Fields");

			Fields.Find ("InfoFriend").GetComponent<UnityEngine.UI.Text> ().text =
				parseData ["data"] ["playerName"]+"\n" +
				Lang.mess ["level"] + ": " + parseData["data"]["statistics"]["level"]+"\n"+
				Lang.mess ["automobil"] + ": " + parseData["data"]["statistics"]["count_car"]
				;
			// Old listeners are removed first, so opening the panel for several friends does not
			// stack delete handlers on the same button.
			Fields.Find ("Delete").GetComponent<UnityEngine.UI.Button> ().onClick.RemoveAllListeners ();
			Fields.Find ("Delete").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => RemoveFriend (parseData ["data"] ["id"]));
			// Connect2 is shown only when room_name converts to an integer greater than 0. A value
			// of 0, or text that does not convert, hides it.
			if (parseData ["data"] ["statistics"] ["room_name"].AsInt > 0) {				
				Fields.Find ("Connect").Find ("Connect2").gameObject.SetActive (true);
				Fields.Find ("Connect").Find ("Connect2").GetComponent<UnityEngine.UI.Button> ().onClick.RemoveAllListeners ();
				Fields.Find ("Connect").Find ("Connect2").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => ConnectRoomFriend (parseData ["data"] ["statistics"] ["room_name"]));
			} else {
				Fields.Find ("Connect").Find ("Connect2").gameObject.SetActive (false);
			}
		}
	}

	//Search friends
	public void SearchFriend(){
		// Reads the nickname before OpenPage switches pages, while the FriendsPage input field can
		// still be found through the Canvas.
		string nick = GameObject.Find ("Canvas").transform.Find ("FriendsPage").Find ("Background").Find ("SearchNick").GetComponent<InputField> ().text;

		// The page must be opened before the GameObject.Find calls below, because Find does not
		// return inactive objects.
		GameObject.Find ("MAIN").GetComponent<MainMenu>().OpenPage ("friend_search");

		GameObject.Find("FriendSearchPage").transform.Find("Background").Find("LoaderSearch").gameObject.SetActive(true);
		GameObject.Find("FriendSearchPage").transform.Find("Background").Find("SearchNull").gameObject.SetActive(false);
		Transform ContentFriendSearchList = GameObject.Find ("FriendSearchPage").transform.Find ("Background").Find ("ScrollViewFriendSearch").Find ("Viewport").Find ("Content");
		// Clears old results. Destroy is deferred, so walking by index over childCount stays
		// valid.
		for(int i = 0; i< ContentFriendSearchList.childCount; i++){
			Destroy(ContentFriendSearchList.GetChild(i).gameObject);
		}
	}

	private void SuccessSearchFriend(string responseData, object cbObject) {
	}

	/// <summary>
	/// On failure the loader is replaced by the "nothing found" panel.
	/// </summary>
	private void ErrorSearchFriend(int status, int reasonCode, string jsonError, object cbObject){
		GameObject.Find("FriendSearchPage").transform.Find("Background").Find("LoaderSearch").gameObject.SetActive(false);
		GameObject.Find("FriendSearchPage").transform.Find("Background").Find("SearchNull").gameObject.SetActive(true);
	}

	/// <summary>
	/// Wraps the id in a one-item list, returns to the friends page and clears the search box so
	/// the next search starts empty.
	/// </summary>
	private void AddFriend(string _playerId) {
		List<string> IDs = new List<string> {};
		IDs.Add (_playerId);

		GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("friends_page");

		GameObject.Find ("Canvas").transform.Find ("FriendsPage").Find ("Background").Find ("SearchNick").GetComponent<InputField> ().text = "";
	}

	private void SuccessAddFriend(string responseData, object cbObject) {}
	private void ErrorAddFriend(int status, int reasonCode,string jsonError, object cbObject) {}

	//Leaderboard
	public void LoadLeaderboard(){ 
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("FriendsListBlock").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("TopPlayersListBlock").gameObject.SetActive (true);
		if (!is_loadLeaderboard)
			GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("TopPlayersListBlock").Find ("Loader").gameObject.SetActive (true);
	}

	/// <summary>
	/// Appends one row per leaderboard entry to ContentTopList, using the same avatar split as the
	/// friend list: ids below 200 come from AvatarsIcon and ids of 200 and above come from
	/// RealMoneyAvatarsIcon at id minus 200.
	/// </summary>
	private void SuccessLoadLeaderboard(string responseData, object cbObject) {
		is_loadLeaderboard = true;
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("TopPlayersListBlock").Find ("Loader").gameObject.SetActive (false);

		SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse (responseData);
		if (json ["data"] ["leaderboard"].Count >= 1) {
			for (int i = 0; i < json ["data"] ["leaderboard"].Count; i++) {
				GameObject GO = Instantiate (PrefabTopListBlock, new Vector3 (0, 0, 0), Quaternion.identity);
				GO.transform.parent = ContentTopList;
				GO.transform.localScale = new Vector3 (1f, 1f);
				// AsInt turns a missing avatar into 0, so such entries show AvatarsIcon[0].
				int avatarID = json ["data"] ["leaderboard"] [i] ["summaryFriendData"] ["avatar"].AsInt;
				if (avatarID < 200) {
					GO.transform.Find ("Avatar").GetComponent<Image> ().sprite = GameObject.Find ("Avatars").GetComponent<Avatars> ().AvatarsIcon [avatarID];
				} else {
					avatarID -= 200;
					GO.transform.Find ("Avatar").GetComponent<Image> ().sprite = GameObject.Find ("Avatars").GetComponent<Avatars> ().RealMoneyAvatarsIcon [avatarID];
				}
				GO.transform.Find ("Nickname").GetComponent<Text> ().text = json ["data"] ["leaderboard"] [i] ["name"].AsString;
				GO.transform.Find ("Missions").GetComponent<Text> ().text = json ["data"] ["leaderboard"] [i] ["data"] ["missions"].AsString;
				GO.transform.Find ("Earned").GetComponent<Text> ().text = json ["data"] ["leaderboard"] [i] ["score"].AsString;
			}
		}
	}
	private void ErrorLoadLeaderboard(int status, int reasonCode, string jsonError, object cbObject) {
	}

	//Service Clans

	public void OpenMyClan(){
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (true);
	}

	/// <summary>
	/// Decides whether the player has a clan. If the first group entry has no fields, the preloader
	/// is hidden and the "none_clan" page opens, but only while Canvas/SocialPage is active.
	/// </summary>
	private void SuccessMyGroups(string responseData, object cbObject) {
		SimpleJSON.JSONNode jsonResult = SimpleJSON.JSONNode.Parse (responseData);
		if (jsonResult ["data"] ["groups"][0].Count <= 0) {
			GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
			if (GameObject.Find ("Canvas/SocialPage")) {
				GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("none_clan");
			}
		} else {
			// Saves the first group's id for the clan calls that follow.
			open_group_id = jsonResult ["data"] ["groups"] [0] ["groupId"].AsString;
		}
	}
	private void ErrorMyGroups (int status, int reasonCode, string jsonError, object cbObject) {
	}

	/// <summary>
	/// Fills the clan info panel and sets each skill button's state. ContentBonusClan must have at
	/// least six children, one per skill id from 0 to 5.
	/// </summary>
	private void SuccessReadGroup(string responseData, object cbObject){
		SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse (responseData);
		Transform InfoClan = GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("InfoClan");
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("InfoClan").Find ("ListMembers").Find ("Prealoder").gameObject.SetActive (false);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("SkillsBtn").gameObject.SetActive (true);

		if (GameObject.Find ("Canvas/SocialPage")) {
			// The page switch happens only while Canvas/SocialPage is still active, so a reply
			// that arrives after the user leaves does not reopen it.
			GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("info_clan");
		}

		InfoClan.Find ("Name").GetComponent<Text> ().text = ""+json ["data"] ["name"].AsString+" ["+json ["data"] ["data"] ["tag"].AsString+"]";
		// The stored logo number is used directly as an index into AvatarsClan.
		InfoClan.Find ("ImageLogo").GetComponent<Image> ().sprite = GameObject.Find ("Avatars").GetComponent<Avatars> ().AvatarsClan [json ["data"] ["data"] ["logo"].AsInt] ;
		InfoClan.Find ("Slogan").GetComponent<Text> ().text = json ["data"] ["data"] ["slogan"].AsString;
		InfoClan.Find ("Desc").GetComponent<Text> ().text = ""+
			json ["data"] ["data"] ["desc"].AsString;
		InfoClan.Find ("Score").GetComponent<Text> ().text = json ["data"] ["data"] ["clan_score"].AsString;

		// The owner gets the delete-clan button, and every other member gets the leave button
		// instead.
		if (PrefsJSON.GetInt ("clan", "owner") == 1) { // владелец
			InfoClan.Find ("DeleteClanBtn").gameObject.SetActive (true);
			InfoClan.Find ("RemoveMeBtn").gameObject.SetActive (false);
		} else {
			InfoClan.Find ("DeleteClanBtn").gameObject.SetActive (false);
			InfoClan.Find ("RemoveMeBtn").gameObject.SetActive (true);
		}

		// Cached for BuySkills, which compares skill prices against it.
		clan_score_cache = json ["data"] ["data"] ["clan_score"].AsInt;

		for(int i=0;i<6;i++){
			// A skill value of 0 means it is not bought yet. Only the owner gets a clickable
			// button with its price, and other members see a disabled button labelled "none_buy".
			if (json ["data"] ["data"] ["skill" + i].AsInt == 0) {
				ContentBonusClan.GetChild (i).gameObject.SetActive(true);
				if (PrefsJSON.GetInt ("clan", "owner") != 1) {
					
					ContentBonusClan.GetChild (i).gameObject.SetActive(true);
					ContentBonusClan.GetChild (i).GetComponent<Button> ().interactable = false;//disable action for not owner
					ContentBonusClan.GetChild (i).Find ("Price").gameObject.SetActive(false);
					ContentBonusClan.GetChild (i).Find ("Active").gameObject.SetActive(true);
					ContentBonusClan.GetChild (i).Find ("Active").GetComponent<Text> ().text = ""+Lang.mess["none_buy"];
				}else{
					ContentBonusClan.GetChild (i).gameObject.SetActive(true);
					ContentBonusClan.GetChild (i).GetComponent<Button> ().interactable = true;
					ContentBonusClan.GetChild (i).Find ("Price").gameObject.SetActive(true);
					ContentBonusClan.GetChild (i).Find ("Active").gameObject.SetActive(false);
				}
			} else {
				// Any non-zero skill value counts as bought, so the button is disabled and
				// labelled "activated".
				ContentBonusClan.GetChild (i).gameObject.SetActive(true);
				ContentBonusClan.GetChild (i).GetComponent<Button> ().interactable = false;
				ContentBonusClan.GetChild (i).Find ("Price").gameObject.SetActive(false);
				ContentBonusClan.GetChild (i).Find ("Active").gameObject.SetActive(true);
				ContentBonusClan.GetChild (i).Find ("Active").GetComponent<Text> ().text = ""+Lang.mess["activated"];
			}
		}
	}

	private void ErrorReadGroup(int status, int reasonCode, string jsonError, object cbObject) {
	}

	/// <summary>
	/// Rebuilds the member list from the reply. json["data"] is an object keyed by member id, and
	/// each entry is also read by position.
	/// </summary>
	private void SuccessReadGroupMembers(string responseData, object cbObject){
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		SimpleJSON.JSONNode json = SimpleJSON.JSONNode.Parse (responseData);

		Transform InfoClan = GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("InfoClan");
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("InfoClan").Find("ListMembers").Find("Prealoder").gameObject.SetActive(false);
		for(int i=0;i<ContentMembersClan.childCount;i++){
			Destroy(ContentMembersClan.GetChild(i).gameObject);
		}
		int j=0;
		// The keys are collected in enumeration order. Ids[i] is then paired with json["data"][i],
		// so this relies on the keys and the indexed entries coming in the same order.
		string[] Ids = new string[json["data"].Count];
		foreach (var item in json["data"].Keys) {
			Ids[j] = item;
			j++;
		}
		for (int i = 0; i < json ["data"].Count; i++) {
			GameObject GO = Instantiate (PrefabMemberClanBlock, new Vector3 (0, 0, 0), Quaternion.identity);
			GO.transform.parent = ContentMembersClan;
			GO.transform.localScale = new Vector3 (1f, 1f);

			GO.transform.Find ("Nickname").GetComponent<Text> ().text = json ["data"] [i] ["playerName"] + "";
			// Only the row whose name matches the local nickname and whose role is "OWNER" loses
			// its delete button. Every other row stores its member id for deletion.
			if (json ["data"] [i] ["playerName"].AsString == PrefsJSON.GetString("player", "local_name") && json ["data"] [i] ["role"].AsString =="OWNER") {
				GO.transform.Find ("DeleteBtn").gameObject.SetActive (false);
			} else {
				GO.transform.Find ("DeleteBtn").GetComponent<Values> ().str = Ids[i];
			}
			// When the viewer is not the owner, every delete button is hidden, whatever the branch
			// above did.
			if (PrefsJSON.GetInt ("clan", "owner") == 0) {
				GO.transform.Find ("DeleteBtn").gameObject.SetActive (false);
			}
		}
	}

	private void ErrorReadGroupMembers(int status, int reasonCode, string jsonError, object cbObject) {
	}

	/// <summary>
	/// Validates the clan form, charges the creation price and builds the clan data. Failing
	/// validation shows the message for the first rule broken. Failing the charge opens the
	/// "none_money" page.
	/// </summary>
	public void CreateClan(){
		string nameClan = GameObject.Find ("InputFieldName").GetComponent<InputField> ().text;
		string tagClan = GameObject.Find ("InputFieldTag").GetComponent<InputField> ().text;
		string logoClan = ""+logo_int;
		string sloganClan = GameObject.Find ("InputFieldSlogan").GetComponent<InputField> ().text;
		string descClan = GameObject.Find ("InputFieldDesc").GetComponent<InputField> ().text;
		bool ok_clan = false;
		string error_mess = "";
		// The checks run in a fixed order: name 3–12 characters, tag 2–4, a chosen logo, slogan
		// 4–35 and description 10–100, all bounds inclusive. Example: a 2-character name gives
		// "name_length" even if every other field is also wrong.
		if (nameClan.Length >= 3 && nameClan.Length <= 12) {//name
			if (tagClan.Length >= 2 && tagClan.Length <= 4) {
				if (logo_int > -1) {
					if (sloganClan.Length >= 4 && sloganClan.Length <= 35) {
						if (descClan.Length >= 10 && descClan.Length <= 100) {
							ok_clan = true;
						} else {
							error_mess = "desc_length";
						}
					} else {
						error_mess = "slogan_length";
					}
				} else {
					error_mess = "none_logo";
				}
			} else {
				error_mess = "tag_length";
			}
		} else {
			error_mess = "name_length";
		}

		if (ok_clan) {
			// The 1,000,000 price is taken only when DeleteMoney returns true. ErrorCreateClan
			// adds the same amount back.
			if (MoneyTransaction.DeleteMoney(1000000)){
				Toast.Show (""+Lang.mess["price_create_clan2"]);
				// User text goes through SimpleJSON.JSONData ToString so it is written as a JSON
				// string literal, while the logo index is quoted directly. The score and skills 0
				// to 9 all start at 0.
				string clanData = "{" + "\"logo\":\"" + logoClan + "\""
					+ ",\"tag\":" + new SimpleJSON.JSONData (tagClan).ToString ()
					+ ",\"slogan\":" + new SimpleJSON.JSONData (sloganClan).ToString ()
					+ ",\"desc\":" + new SimpleJSON.JSONData (descClan).ToString ()
					+ ",\"clan_score\":0"
					+ ",\"skill0\":0"
					+ ",\"skill1\":0"
					+ ",\"skill2\":0"
					+ ",\"skill3\":0"
					+ ",\"skill4\":0"
					+ ",\"skill5\":0"
					+ ",\"skill6\":0"
					+ ",\"skill7\":0"
					+ ",\"skill8\":0"
					+ ",\"skill9\":0"
					+ "}";
				GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (true);
			}else{
				GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("none_money");
			}
		}else{
			new MobileNativeMessage (""+Lang.mess["attention"], ""+Lang.mess[error_mess]);
		}
	}

	/// <summary>
	/// Marks the player as owner of the new clan and stores its name from the reply, then opens
	/// "my_clan" while the social page is active.
	/// </summary>
	private void SuccessCreateClan(string responseData, object cbObject) {
		SimpleJSON.JSONNode jsonResult = SimpleJSON.JSONNode.Parse (responseData);
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		if (GameObject.Find ("Canvas/SocialPage")) {
			GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("my_clan");
		}
		PrefsJSON.Set ("clan", "owner", "1");
		PrefsJSON.Set ("clan", "name", jsonResult["data"]["name"].AsString);
	}
	/// <summary>
	/// Hides the preloader, returns the 1,000,000 charged in CreateClan and shows a generic error.
	/// </summary>
	private void ErrorCreateClan (int status, int reasonCode, string jsonError, object cbObject) {
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		MoneyTransaction.AddMoney (1000000, true);
		new MobileNativeMessage (""+Lang.mess["attention"], ""+Lang.mess["error"]);
	}

	/// <summary>
	/// Shows the clan preloader while the delete request is in progress.
	/// </summary>
	public void DeleteClan(){
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (true);
	}

	/// <summary>
	/// Resets the owner, id and name prefs to "0", the same values SuccessLeaveGroup writes when a
	/// clan is gone.
	/// </summary>
	private void SuccessDeleteClan(string responseData, object cbObject) {
		PrefsJSON.Set ("clan", "owner", "0");
		PrefsJSON.Set ("clan", "id", "0");
		PrefsJSON.Set ("clan", "name", "0");
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		if (GameObject.Find ("Canvas/SocialPage")) {
			GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("main");
		}
		new MobileNativeMessage (""+Lang.mess["information"], ""+Lang.mess["deleted_clan"]);
	}
	private void ErrorDeleteClan(int status, int reasonCode, string jsonError, object cbObject) {
	}

	/// <summary>
	/// Buys a clan skill with clan score. The prices are 100, 1000, 6000 and 8000 for skills 0 to
	/// 3, and 12000 for skills 4, 5 and any other id. The initial 10000 is always replaced by the
	/// switch.
	/// </summary>
	public void BuySkills(int _skill_id){
		int score = 10000;
		switch (_skill_id) {
			case 0:
				score = 100;
				break;
			case 1:
				score = 1000;
				break;
			case 2:
				score = 6000;
				break;
			case 3:
				score = 8000;
				break;
			case 4:
				score = 12000;
				break;
			case 5:
				score = 12000;
				break;
			default:
				score = 12000;
				break;
		}

		// The check uses clan_score_cache from the last SuccessReadGroup. Example: with a cache of
		// 7000, skill 2 (6000) passes and skill 3 (8000) shows "clan_scores_none".
		if (clan_score_cache >= score) {
			GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (true);
			// For skill 2 this builds {"clan_score":-6000,"skill2":1}, which lowers the score and
			// sets the skill flag.
			string retailedJSON = "{";
			retailedJSON += "\"clan_score\":-"+score;
			retailedJSON += ",\"skill"+_skill_id+"\":1";
			retailedJSON += "}";

			// The local skill flag is set to "1" as soon as the purchase is started, before any
			// server reply.
			PrefsJSON.Set ("clan", "skill" + _skill_id + "", "1");
		} else {
			new MobileNativeMessage (""+Lang.mess["information"], ""+Lang.mess["clan_scores_none"]);
		}
	}
	/// <summary>
	/// Hides the preloader, reopens the clan page so it shows the new skill state, and confirms the
	/// purchase.
	/// </summary>
	private void SuccessIncrementGroupData(string responseData, object cbObject) {
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		if (GameObject.Find ("Canvas/SocialPage")) {
			GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("my_clan");
		}
		new MobileNativeMessage (""+Lang.mess["information"], ""+Lang.mess["bonus_buy_ok"]);
	}
	/// <summary>
	/// Hides the preloader and reopens the clan page just like the success path, but shows a
	/// purchase error message.
	/// </summary>
	private void ErrorIncrementGroupData(int status, int reasonCode, string jsonError, object cbObject) {
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (false);
		if (GameObject.Find ("Canvas/SocialPage")) {
			GameObject.Find ("MAIN").GetComponent<MainMenu> ().OpenPage ("my_clan");
		}
		new MobileNativeMessage (""+Lang.mess["information"], "Ошибка покупки бонуса, попробуйте позже");
	}

	/// <summary>
	/// Shows the member list preloader while the removal is in progress.
	/// </summary>
	public void DeleteMember(string _profileId){
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("InfoClan").Find ("ListMembers").Find ("Prealoder").gameObject.SetActive (true);
	}

	/// <summary>
	/// Only reports the removal. The member list is not rebuilt here.
	/// </summary>
	private void SuccessDeleteMember(string responseData, object cbObject) {
		new MobileNativeMessage (""+Lang.mess["information"], ""+Lang.mess["removed_member"]);
	}

	/// <summary>
	/// Shows the clan preloader while the leave request is in progress.
	/// </summary>
	public void LeaveMember(){ //Покинуть клан
		GameObject.Find ("Canvas").transform.Find ("SocialPage").Find ("RightBlock").Find ("ClansBlock").Find ("MyClansBlock").Find ("Prealoder").gameObject.SetActive (true);
	}
		
	/// <summary>
	/// Clears the stored clan membership the same way SuccessDeleteClan does, then returns to the
	/// main page. Unlike the delete path, it opens the page without checking whether the social
	/// page is active.
	/// </summary>
	private void SuccessLeaveGroup(string responseData, object cbObject) {
		PrefsJSON.Set ("clan", "owner", "0");
		PrefsJSON.Set ("clan", "id", "0");
		PrefsJSON.Set ("clan", "name", "0");
		GameObject.Find ("MAIN").GetComponent<MainMenu>().OpenPage ("main");
		new MobileNativeMessage (""+Lang.mess["information"], ""+Lang.mess["leaved_clan"]);
	}
}
