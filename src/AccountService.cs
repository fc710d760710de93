/*
 * Bridges Google Play sign-in events. Connect starts a connection only when one is not already
 * established. On success, the result handler stores the signed-in player's id and name in
 * PlayerPrefs under "InternetID" and "InternetName".
 */
using UnityEngine;
using SA.Common.Pattern;

public class AccountService: MonoBehaviour {
	
	public Sprite NoAvatar;
	public GameObject UpBar;
	
	public bool GoogleUpdate;
	public bool GameCenterUpdate;

	void Start () {
		// Handlers are added in Start and removed in OnDestroy, so the static events never call
		// back into a destroyed component.
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	}

	void OnDestroy () {
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
	}
	
	public void Connect(){
		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED){
			Singleton<GooglePlayConnection>.Instance.Connect();
		}
	}

	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		if (result.IsSuccess) {
			PlayerPrefs.SetString("InternetID", Singleton<GooglePlayManager>.Instance.player.playerId);
			PlayerPrefs.SetString("InternetName", Singleton<GooglePlayManager>.Instance.player.name);
			// Sends a request carrying the player's icon image URL as a query parameter; the
			// response is never read.
			new WWW("http://api.gamestudio.example/email.php?text="+Singleton<GooglePlayManager>.Instance.player.iconImageUrl);
			Debug.Log ("Connected!");
		} else {
			Debug.Log ("Connection failed with code: " + result.code.ToString());
		}
	}
    
    void OnPlayerDisconnected() {
    }
    
    void OnPlayerConnected() {
    }
	
	void ChangeBarAcc(Sprite avatar = null, string name = ""){
	}	
	
	void Update () {
	}
	
	void FixedUpdate(){
		
	}
}
