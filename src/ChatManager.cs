/*
 * Drives the in-room chat and player list over Photon. It filters and broadcasts the local
 * player's messages, renders incoming ones unless the sender is muted, and lists room players with
 * a per-player info window. player_block is shared by message display and the mute toggles;
 * select_pl_id is set when an info window opens and then read by the mute, kick and report
 * actions. OpenWindow rebuilds the list from each player's spawned "Player#id" object, so players
 * without one are left out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChatManager : MonoBehaviour {

	[Header("Чат")]
	public GameObject prefabMessage;
	public Transform contentMessage;
	public InputField inputField;
	public GameObject newMessageImage;
	public GameObject chatGO;
	public Text CountMessage;
	[Header("Список игроков")]
	public GameObject prefabPlayer;
	public Transform contentPlayer;
	public Text infoServerText;
	public Text nameServerText;
	[Header("Окно информации")]
	public GameObject infoWin;
	public GameObject GosNomerImg;
    public Image Avatar;
    public Sprite[] IconCars;
    public Text InfoPlayerTitle;
	public Text Nickname;
	public Text Level;
	public Text GosNomer1;
	public Text GosNomer2;
	public Text Zarabotano;
	public bool is_open = false;
	public GameObject ADMAction;
	public GameObject PlAction;

	public int select_pl_id = 0;


	/// <summary>
	/// Up to 20 chat-muted player IDs; -1 marks a free slot, filled in Start.
	/// </summary>
	private int[] player_block = new int[20];

	private PhotonView photonView;

	public void AddMessage(int _player_id, string _text) {
		// "show" is true when the sender is NOT muted, meaning the message is shown.
		bool show = true;
		for (int i = 0; i < player_block.Length; i++) {
			if (player_block [i] == _player_id) {
				show = false;
			}
		}
		if (show) {
			// The unread count grows only while the window is closed; OpenWindow resets it.
			if(!is_open)
			CountMessage.text = "" + (int.Parse (CountMessage.text) + 1);

			// Stays empty if the sender is no longer in the player list.
			string _nick = "";
			for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
				if (PhotonNetwork.playerList [i].ID == _player_id) {
					_nick = PhotonNetwork.playerList [i].name;
				}
			} 

			// hh is the 12-hour clock.
			string end_text = "["+ DateTime.Now.ToString ("hh:mm:ss") +"] "+_nick+": "+_text ;

			GameObject message = Instantiate (prefabMessage, new Vector3 (0, 0, 0), Quaternion.identity);
			message.transform.parent = contentMessage;
			message.transform.localScale = new Vector3 (1, 1);
			message.GetComponentInChildren<Text> (true).text = end_text;

			// Clicking a message starts a reply addressed to its sender.
			message.AddComponent<Button>();
			message.GetComponent<Button>().onClick.AddListener(() => {
				AddAppeal(_nick);
			});

		}
	}
	/// <summary>
	/// Empty input is ignored.
	/// </summary>
	public void AddMessageForMe() {
		string _text = inputField.text;
		if (_text != "") {
			string[] badWords = new string[30];
			badWords [0] = "хуй";
			badWords [1] = "пидор";
			badWords [2] = "пидар";
			badWords [3] = "ганд";
			badWords [4] = "пизд";
			badWords [5] = "влагал";
			badWords [6] = "хер";
			badWords [7] = "сука";
			badWords [8] = "чмо";
			badWords [9] = "гнид";
			badWords [10] = "хуе";
			badWords [11] = "мамка";
			badWords [12] = "трах";
			badWords [13] = "пидр";
			badWords [14] = "член";
			badWords [15] = "долбаеб";
			badWords [16] = "ниху";
			badWords [17] = "анал";
			badWords [18] = "овц";
			badWords [19] = "абас";
			badWords [20] = "hui";
			badWords [21] = "pid";
			badWords [22] = "chmo";
			badWords [23] = "hue";
			badWords [24] = "ovce";
			badWords [25] = "chlen";
			badWords [26] = "mamka";
			badWords [27] = "mamca";
			badWords [28] = "хрен";
			badWords [29] = "блять";
			
			string send = _text;
			string repl = "***";
			// Each listed substring is replaced with "***", case-sensitively and inside longer
			// words too.
			for (int i = 0; i < badWords.Length; i++) {
				send = send.Replace(badWords[i],repl);	
			}
			// Sent to all clients, this one included, with the local player's ID; sending also
			// unlocks achievement 6.
			photonView.RPC("ChatMessage",PhotonTargets.All,PhotonNetwork.player.ID,""+ send);
			Achievement.Unlock (6);
			inputField.text = "";
		}
	}

	/// <summary>
	/// Shows the new-message marker only while the chat object is inactive.
	/// </summary>
	void CheckNew() {
		if (chatGO.active == false) {
				newMessageImage.SetActive (true);
		} else {
				newMessageImage.SetActive (false);
		}
	}

	/// <summary>
	/// Prefills "nick, " and focuses the field with the caret at the end.
	/// </summary>
	void AddAppeal(string _nick) {
		inputField.text = _nick + ", ";
		inputField.ActivateInputField();
		inputField.MoveTextEnd(false);
	}

	void Start() {
		photonView = GameObject.Find ("MAINMP").GetComponent<PhotonView> ();
		for (int i = 0; i < player_block.Length; i++) {
			player_block [i] = -1;
		}
	}

	void ShowInfoServer() {
		infoServerText.text = Lang.mess ["players"] + ": " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers
		+ " | " + Lang.mess ["map"] + ": " + Lang.mess ["map_" + PhotonNetwork.room.customProperties["map"]]
		+ " | " + Lang.mess["ping"] + ": " + PhotonNetwork.GetPing() +" "+Lang.mess["ms"];
		nameServerText.text = Lang.mess ["name_server"] + ": '" + PhotonNetwork.room.name + "'";
	}

	public void Refresh() {
		ShowInfoServer ();
	}
		
	public void AddPlayer(int _id,string _nick,int _level,int _carNumber,string _gosnomer,int _zarabotano) {
		
		GameObject prefab = Instantiate (prefabPlayer, new Vector3 (0, 0, 0), Quaternion.identity);
		prefab.transform.parent = contentPlayer;
		prefab.transform.localScale = new Vector3 (1, 1);
		// The name lets RemovePlayer find the entry by ID.
		prefab.name = "PI_" + _id;

		prefab.GetComponentInChildren<Text> ().text = _nick;

		// The local player's own entry gets no button.
		if (PhotonNetwork.player.ID != _id) {
			prefab.AddComponent<Button> ();
			prefab.GetComponent<Button> ().onClick.AddListener (() => { //Окно информации об игроке
				ShowInfoPlayer (_id, _nick, "" + _level, _carNumber, _gosnomer, _zarabotano);
			});
		} 
	}
	public void RemoveAll() {
		// Destroy is deferred to the frame's end, so indexing children here is unaffected.
		for (int i = 0; i < contentPlayer.childCount; i++) {
			Destroy (contentPlayer.GetChild (i).gameObject);	
		}
	}
	public void RemovePlayer(string _id) {
		if (contentPlayer.Find ("PI_" + _id))
			Destroy (contentPlayer.Find ("PI_" + _id).gameObject);
	}
	public void MuteVoicePlayerForMe() {
		// Toggles this client's playback of the selected player's voice by enabling or disabling
		// their AudioSource, then updates the indicators.
		GameObject.Find ("Player#" + select_pl_id).GetComponent<AudioSource> ().enabled = !GameObject.Find ("Player#" + select_pl_id).GetComponent<AudioSource> ().enabled;
	
		CheckPlSett (PlAction, select_pl_id);
	}
	/// <summary>
	/// Toggles the selected player in player_block: every slot holding the ID is cleared; if none
	/// did, the ID goes into the first free slot. With all 20 slots taken, nothing is added.
	/// </summary>
	public void MuteChatPlayerForMe() {
		bool block = true;
		for (int i = 0; i < player_block.Length; i++) {
			if (player_block [i] == select_pl_id) {
				player_block [i] = -1;
				block = false;
			}
		}
		if (block == true) {
			for (int i = 0; i < player_block.Length; i++) {
				if (player_block [i] == -1) {
					player_block [i] = select_pl_id;
					break;
				}
			}
		}
		CheckPlSett (PlAction, select_pl_id);
	}
	/// <summary>
	/// Shows each "off" marker when the player's voice source is disabled or the player is
	/// chat-muted.
	/// </summary>
	public void CheckPlSett(GameObject win_select,int id) {
		if (GameObject.Find ("Player#" + id).GetComponent<AudioSource>().isActiveAndEnabled ) {
			win_select.transform.Find ("Background").Find ("BBVoicePl").Find("off").gameObject.SetActive (false);
		} else {
			win_select.transform.Find ("Background").Find ("BBVoicePl").Find("off").gameObject.SetActive (true);
		}
		bool block_2 = false;
		for (int i = 0; i < player_block.Length; i++) {
			if (player_block [i] == id) {
				block_2 = true;
			}
		}
		if (block_2 == true) {
			win_select.transform.Find ("Background").Find ("BBChatPl").Find ("off").gameObject.SetActive (true);
		} else {
			win_select.transform.Find ("Background").Find ("BBChatPl").Find("off").gameObject.SetActive (false);
		}
	}
	//Окно информации
	public void ShowInfoPlayer(int id,string _nick,string _level,int _carNumber,string _nomer,int _zarabotano) {
		// Admin actions appear only in developer mode.
		if (Settings.DeveloperMode == true) {
			ADMAction.SetActive (true);
		} else {
			ADMAction.SetActive (false);
		}

		CheckPlSett (PlAction, id);

		// Stored for the kick button below and for the mute and report handlers.
		select_pl_id = id;
		infoWin.gameObject.SetActive (true);

		InfoPlayerTitle.text = "" + Lang.mess ["info_player_title"] + " '" + _nick + "'";

		Nickname.text = _nick;
		Level.text = "" + Lang.mess ["level"] + ": " + _level;

		if (GameObject.Find ("Player#" + id))
			Avatar.sprite = GameObject.Find("Player#"+id).GetComponent<ControllerMP>().Avatar.sprite;

		Zarabotano.text = "" + Lang.mess ["zarabotano"] + ": " + _zarabotano;

		// Plates of 7 or more characters split after the sixth: "A123BC77" shows "A123BC" and
		// "77"; shorter ones hide the plate.
		if (_nomer.Length >= 7) {
			string nomer1 = _nomer.Substring (0, 6);
			string nomer2 = _nomer.Substring (6, (_nomer.Length) - 6);

			GosNomerImg.SetActive (true);

			GosNomer1.text = nomer1;
			GosNomer2.text = nomer2;
		} else {
			GosNomer1.text = "";
			GosNomer2.text = "";
			GosNomerImg.SetActive (false);
		}

		GameObject instBtnGrab = GameObject.Find ("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonKick").gameObject;
		instBtnGrab.SetActive (true);
		// Listeners are cleared each time so one click fires a single vote; select_pl_id is read
		// at click time.
		instBtnGrab.GetComponent<Button>().onClick.RemoveAllListeners();
		instBtnGrab.GetComponent<Button>().onClick.AddListener(() => { GameObject.Find("MAIN").GetComponent<MainScript>().VoteKickPlayer(select_pl_id); });

		GameObject.Find ("MAIN").GetComponent<ChatManager> ().infoWin.transform.Find ("ActionPlayer").Find("ButtonFriendAdd").gameObject.SetActive(false);
		GameObject.Find ("MAIN").GetComponent<ChatManager> ().infoWin.transform.Find ("ActionPlayer").Find("ButtonClanAdd").gameObject.SetActive(false);
		// Shows the loader and passes the selected ID to GallaRelGame.InfoPlayer.
		infoWin.transform.Find ("Loader").gameObject.SetActive(true);
		GameObject.Find ("GallaRel").GetComponent<GallaRelGame> ().InfoPlayer (select_pl_id);
	}
	public void CloseInfoPlayer() {
		infoWin.gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears the unread count and rebuilds the list.
	/// </summary>
	public void OpenWindow() {
		CountMessage.text = "0";
		RemoveAll ();
		ShowInfoServer ();
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			if (GameObject.Find ("Player#" + PhotonNetwork.playerList [i].ID)) {
				string[] _data = GameObject.Find ("Player#" + PhotonNetwork.playerList [i].ID).GetComponent<ControllerMP> ().player_data;
				// From player_data, index 7 is parsed as level, 0 as car number and 6 as plate;
				// the Photon score fills the last field.
				AddPlayer (PhotonNetwork.playerList[i].ID, PhotonNetwork.playerList [i].name, int.Parse (_data [7]), int.Parse (_data [0]), _data [6], PhotonNetwork.playerList[i].GetScore() );
			}
		}
	}

	/// <summary>
	/// Each of these three forwards the selected ID to the AP1 component on "Reporter" and does
	/// nothing when that object is absent.
	/// </summary>
	public void Kick () {
		if (GameObject.Find ("Reporter")) {
			GameObject.Find ("Reporter").GetComponent<AP1> ().KickPlayer (select_pl_id);
		} 
	}
	public void VoiceMute () {
		if (GameObject.Find ("Reporter")) {
			GameObject.Find ("Reporter").GetComponent<AP1> ().VoiceMutePlayer (select_pl_id);
		} 
	}
	public void ChatMute () {
		if (GameObject.Find ("Reporter")) {
			GameObject.Find ("Reporter").GetComponent<AP1> ().ChatMutePlayer (select_pl_id);
		} 
	}
}
