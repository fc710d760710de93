/*
 * Sends and receives the per-player Photon RPCs of a multiplayer session. Remote cars are found by
 * the GameObject name "Player#" plus the Photon player id. Most handlers skip the sender's own id,
 * while targeted ones (repair, fuel, admin actions, clan invites) act only on the client whose id
 * matches. Start publishes this client's car and profile data as one semicolon-joined string. A
 * vote-kick keeps its counters in fields shared by VoteKickPlayer, AcceptKickPlayer and the
 * CancelKick timer. Init must run before ChatMessage arrives, since it fills ChatM.
 */
using UnityEngine;
using System.Collections;

public class DataSend : MonoBehaviour {

	ChatManager ChatM;
	public int SelectKickPlayerID;
	
	public void Init(){
		ChatM = GameObject.Find("MAIN").GetComponent<ChatManager>();
	}
	
	void Awake(){
	}

	void Start(){
		if(MainScript.multiplayer){
			int car_id = PlayerPrefs.GetInt("CarID");
			string DataCar = string.Empty;
			// Ten fields in fixed order: car id, wheel, tuning, beep, lift, color_nick, gos_nomer,
			// level, avatar, clan tag. ControllerMP receives them as a string array in this order.
			DataCar = string.Empty+car_id+";"+
				PrefsJSON.GetInt("cars", string.Empty+car_id, "wheel")+";"+
				PrefsJSON.GetInt("cars", string.Empty+car_id, "tuning")+";"+
				PrefsJSON.GetInt("cars", string.Empty+car_id, "beep")+";"+
				PrefsJSON.GetInt("cars", string.Empty+car_id, "lift")+";"+
				PrefsJSON.GetInt("other", "color_nick")+";"+
				PrefsJSON.GetString("other", "gos_nomer")+";"+
				PrefsJSON.GetInt("player", "level")+";"+
				PrefsJSON.GetInt("player", "avatar")+";"+
				PrefsJSON.GetString("clan", "tag");
			// OthersBuffered keeps the call in the room buffer, so players who join later still
			// receive it. It skips this client, which sets its own copy on the next line.
			GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ChangeParamPlayer", PhotonTargets.OthersBuffered, PhotonNetwork.player.ID, DataCar);
			MainScript.car.GetComponent<ControllerMP>().player_data = DataCar.Split(";"[0]);
		}
	}
	
	[PunRPC]
	void ChangeParamPlayer(int _player_id, string _data){
		GameObject.Find("Player#"+_player_id).GetComponent<ControllerMP>().ChangeCurrDataCar(_data);
	}
	
	void Update(){
	}
	
	[PunRPC]
	void ChatMessage(int _player_id, string _text){
		ChatM.AddMessage(_player_id, _text);
	}
	
	[PunRPC]
	void ChangeStateMP(int _player_id, int _value){
		// Only clients other than the sender update that car's trigger state.
		if(PhotonNetwork.player.ID != _player_id){
			_ChangeStateMP(_player_id, _value);
		}
	}
	
	public void _ChangeStateMP(int _player_id, int _value){
		VehicleMain vm = GameObject.Find("Player#"+_player_id).GetComponent<VehicleMain>();
		vm.ForOtherPlayerTrigger.GetComponent<TriggerCarMP>().state_id = _value;
		// States 1 and 2 enable the trigger that TriggerCarMP uses to offer repair or fuel help; 0
		// and any other value disable it.
		switch(_value){
			case 0: vm.ForOtherPlayerTrigger.SetActive(false); break;
			case 1: vm.ForOtherPlayerTrigger.SetActive(true); break;
			case 2: vm.ForOtherPlayerTrigger.SetActive(true); break;
			default: vm.ForOtherPlayerTrigger.SetActive(false); break;
		}
	}
	
	[PunRPC]
	void RepairPlayer(int _player_id){
		// Every client receives this call, but only the named player repairs.
		if(PhotonNetwork.player.ID == _player_id){
			Toast.Show(""+Lang.mess["repair_player_help"]);
			MainScript.car.GetComponent<VehicleMain>().Repair();
		}
	}
	
	[PunRPC]
	void HelpFuelPlayer(int _player_id, float _capacity){
		if(PhotonNetwork.player.ID == _player_id){
			Toast.Show(""+Lang.mess["fuel_player_help"]);
			GameObject.Find("MAIN").GetComponent<ParamCar>().ChangeAmountFuel(_capacity);
		}
	}
	
	[PunRPC]
	void ActivateGryzMP(int _player_id, bool _activate, string _type_gryz, bool _trailer = false){
		if(PhotonNetwork.player.ID != _player_id){
			VehicleMain vm = GameObject.Find("Player#"+_player_id).GetComponent<VehicleMain>();
			vm.ActivateGryz(_activate, _type_gryz, _trailer);
		}
	}
	
	[PunRPC]
	void BeepMP(int _player_id, int beep_id){
		if(PhotonNetwork.player.ID != _player_id){
			VehicleMain vm = GameObject.Find("Player#"+_player_id).GetComponent<VehicleMain>();
			vm.SetBeepSource(beep_id);
			vm.PressBeepMP();
		}
	}
	
	[PunRPC]
	void EmergencyMP(int _player_id, bool _action){
		if(PhotonNetwork.player.ID != _player_id){
			VehicleMain vm = GameObject.Find("Player#"+_player_id).GetComponent<VehicleMain>();
			vm.StartEmergencyMP(_action);
		}
	}
	
	[PunRPC]
	void ActionADM(int _player_id, string action){
		// Same targeting as RepairPlayer; other clients ignore the command.
		if(PhotonNetwork.player.ID == _player_id){
			switch(action){
				case "kick":
					PhotonNetwork.Disconnect();
					GameObject.Find("MAIN").GetComponent<MainScript>().OpenPage("kickwin");
				break;
				case "voicemute":
					Destroy(GameObject.Find("Canvas").transform.Find("MainScreen").transform.Find("VoiceBtn").gameObject);
					new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["voicemute_you_text"]);
				break;
				case "chatmute":
					GameObject.Find("Canvas").transform.Find("Chat").Find("Background").Find("ChatBase").Find("BackgroundsMiddle").Find("BackgroundChat").Find("Input")
						.Find("SendMessage").GetComponent<UnityEngine.UI.Button>().interactable = false;
					new MobileNativeMessage(""+Lang.mess["attention"], ""+Lang.mess["chatmute_you_text"]);
				break;
			}
		}
	}
	
	[PunRPC]
	void ShowRope(bool isActive, int fromPlayerID, string fromRopeName = "", int toPlayerID = -1, string toRopeName = "", Vector3 treePosition = new Vector3()){
		if(PhotonNetwork.player.ID != fromPlayerID){
			GameObject.Find("MAIN").GetComponent<Rope>().ActionRope(isActive, fromPlayerID, fromRopeName, toPlayerID, toRopeName, treePosition);
		}
	}

	private bool isKick;
	private int kick_vote;
	private int kick_all;
	[PunRPC]
	void VoteKickPlayer(int fromPlayerID, int kickPlayerID){
		// Only one vote runs at a time; a second VoteKickPlayer within the 20 seconds before
		// CancelKick is ignored.
		if(!isKick){
			isKick = true;
			GameObject.Find("Canvas").transform.Find("VoteKickWin").gameObject.SetActive(true);
			string fromPlayerName = string.Empty;
			string kickPlayerName = string.Empty;
			for(int i=0; i<PhotonNetwork.playerList.Length; i++){
				if(PhotonNetwork.playerList[i].ID == fromPlayerID){
					fromPlayerName = PhotonNetwork.playerList[i].name;
				}
				if(PhotonNetwork.playerList[i].ID == kickPlayerID){
					kickPlayerName = PhotonNetwork.playerList[i].name;
				}
			}
			// The initiator's call counts as the first yes vote.
			kick_vote = 1;
			SelectKickPlayerID = kickPlayerID;
			// Votes needed: half the room, rounded, plus one when above 3. Examples: 6 players
			// need 3; 8 players give 4, then 5; 2 players need 1, which the initial vote already
			// meets, so the target disconnects at once.
			kick_all = Mathf.RoundToInt(PhotonNetwork.room.playerCount/2f);
			if(kick_all > 3){
				kick_all+=1;
			}
			GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("Text").GetComponent<UnityEngine.UI.Text>().text = fromPlayerName+"\n"+
			Lang.mess["player_vote"]+"\n"+kickPlayerName;
			// The initiator and the target see no vote buttons.
			if(PhotonNetwork.player.ID == kickPlayerID || PhotonNetwork.player.ID == fromPlayerID){
				GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnNo").gameObject.SetActive(false);
				GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnYes").gameObject.SetActive(false);
			}else{
				GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnNo").gameObject.SetActive(true);
				GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("BtnYes").gameObject.SetActive(true);
			}
			// A scene object named "Reporter" prevents the kick on this client.
			if(PhotonNetwork.player.ID == SelectKickPlayerID && kick_vote >= kick_all && GameObject.Find("Reporter") == null){
				GameObject.Find("Canvas").transform.Find("ReconnectWin").Find("background").Find("Text").GetComponent<UnityEngine.UI.Text>().text = ""+
					Lang.mess["you_kick"];
				PhotonNetwork.Disconnect();
			}
			GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("Count").GetComponent<UnityEngine.UI.Text>().text = kick_vote+"/"+kick_all;
			StartCoroutine(CancelKick());
		}
	}
	
	/// <summary>
	/// Ends the vote window after 20 seconds and hides the dialog. kick_vote is reset only when the
	/// next vote starts.
	/// </summary>
	IEnumerator CancelKick() {
		yield return new WaitForSeconds(20f);
		isKick = false;
		GameObject.Find("Canvas").transform.Find("VoteKickWin").gameObject.SetActive(false);
	}
	
	[PunRPC]
	void AcceptKickPlayer(){
		// Each received call adds one vote to the current total.
		kick_vote +=1;
		GameObject.Find("Canvas").transform.Find("VoteKickWin").Find("Count").GetComponent<UnityEngine.UI.Text>().text = kick_vote+"/"+kick_all;
		if(PhotonNetwork.player.ID == SelectKickPlayerID && kick_vote >= kick_all && GameObject.Find("Reporter") == null){
			GameObject.Find("Canvas").transform.Find("ReconnectWin").Find("background").Find("Text").GetComponent<UnityEngine.UI.Text>().text = ""+
				Lang.mess["you_kick"];
			PhotonNetwork.Disconnect();
		}
	}
	
	[PunRPC]
	void InviteClanPlayer(int _player_id, string _group_id, string _group_name){
		// MainScript.none_show_invite_clan suppresses all invites on this client.
		if(!MainScript.none_show_invite_clan){
			if(PhotonNetwork.player.ID == _player_id){
				GameObject.Find("Canvas").transform.Find("AddClanWin").gameObject.SetActive(true);
				GameObject.Find("Canvas").transform.Find("AddClanWin").Find("Text").GetComponent<UnityEngine.UI.Text>().text = Lang.mess["you_invite_clan"]+": ["+_group_name+"]";
				// Only the latest invite's group is kept; a new invite overwrites these fields.
				GameObject.Find("GallaRel").GetComponent<GallaRelGame>().PotentialGroupId = _group_id;
				GameObject.Find("GallaRel").GetComponent<GallaRelGame>().PotentialGroupName = _group_name;
			}
		}
	}
	
	[PunRPC]
	void Trailer(int _playerId, bool _active, string type_gryz){
		if(PhotonNetwork.player.ID != _playerId){
			GameObject.Find("MAIN").GetComponent<TruckManager>().ActionTruck(_active, _playerId, type_gryz);
		}
	}
    private Ticker tickCacheTicker;
    private bool isCacheTicker;
    /// <summary>
    /// Looks up the Ticker once and reuses it. The bool flag, not a null check, marks the cache as
    /// filled, so the lookup never runs again.
    /// </summary>
    public Ticker CacheTicker() {
        if (!isCacheTicker)
        {
            isCacheTicker = true;
            tickCacheTicker = GameObject.Find("Canvas").transform.Find("Ticker").
                GetComponent<Ticker>();
        }
        return tickCacheTicker;
    }

    [PunRPC]
    void ShowTicker(string _text)
    {
        CacheTicker().ShowText(_text);
    }
}
