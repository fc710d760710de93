// Stand-in for the Android Native plugin's Google Play sign-in: Connect signs in a local player at
// once and raises the connected and result events during the call.
using System;
using UnityEngine;
using SA.Common.Pattern;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS }

public class GooglePlayConnectionResult {
	public GP_ConnectionResultCode code;
	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayerTemplate {
	public string playerId;
	public string name;
	public string iconImageUrl = "";
	public Texture2D image;		// no avatar picture here
}

public class GooglePlayConnection : Singleton<GooglePlayConnection> {
	public static GPConnectionState State { get; private set; }

	public static event Action ActionPlayerConnected;
#pragma warning disable CS0414	// nothing signs out here
	public static event Action ActionPlayerDisconnected;
#pragma warning restore CS0414
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	public void Connect() {
		if (State == GPConnectionState.STATE_CONNECTED) return;
		GooglePlayerTemplate player = new GooglePlayerTemplate();
		player.playerId = "local-player";
		player.name = "Player";
		GooglePlayManager.signedIn = player;
		State = GPConnectionState.STATE_CONNECTED;
		EngineHost.Log("Google Play: signed in as " + player.name + " (" + player.playerId + ")");
		if (ActionPlayerConnected != null) ActionPlayerConnected();
		GooglePlayConnectionResult result = new GooglePlayConnectionResult();
		result.code = GP_ConnectionResultCode.SUCCESS;
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(result);
	}

	internal static void ResetState() {
		State = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.signedIn = null;
		ActionPlayerConnected = null;
		ActionPlayerDisconnected = null;
		ActionConnectionResultReceived = null;
	}
}

public class GooglePlayManager : Singleton<GooglePlayManager> {
	internal static GooglePlayerTemplate signedIn;

	// The signed-in player; null before sign-in.
	public GooglePlayerTemplate player { get { return signedIn; } }
}
