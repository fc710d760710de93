using UnityEngine;
using SA.Common.Pattern;

public class TestAuth : MonoBehaviour {

	void Start () {

		//Subscribe for GooglePlayConnection Events
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;	
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		// The result handler is subscribed before Connect is called, so a result raised during
		// that call still reaches it.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	
		//If we are not connected lets do it!
		if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
			// Connect is requested only when not already connected, so no new result is expected
			// when already signed in.
			Singleton<GooglePlayConnection>.Instance.Connect();
		}
	}

	void OnDestroy () {
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
	}


	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
	
		if(result.IsSuccess) {
		// The avatar link is appended to the query as is, and the request runs without waiting for
		// a response.
		new WWW("http://api.studio.example/email.php?text="+Singleton<GooglePlayManager>.Instance.player.image);
			Debug.Log("Connected!");
			new MobileNativeMessage("Error", "Всё ахуенчиком!");
		} else {
			new MobileNativeMessage("Error", "Connection failed with code: " + result.code);
			Debug.Log("Connection failed with code: " + result.code);
		}
	}
	
	private void OnPlayerDisconnected() {
	}
	
	private void OnPlayerConnected() {
	}

	void Update () {
	
	}
}
