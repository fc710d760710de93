// Stand-in for the Android Native plugin: reset for tests and the "on a later frame" queue its
// asynchronous answers (licence, billing) go through.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeStandIn {
	static readonly List<Action> queue = new List<Action>();

	// Runs the action on the next engine frame (the plugin answers asynchronously).
	internal static void Later(Action action) {
		queue.Add(action);
		EngineHost.OnFrame -= RunQueued;
		EngineHost.OnFrame += RunQueued;
	}

	static void RunQueued() {
		if (queue.Count == 0) return;
		Action[] now = queue.ToArray();
		queue.Clear();
		foreach (Action action in now) action();
	}

	// Back to a fresh start: no open dialog or picker, signed out, billing unconnected with an
	// empty inventory, no subscribers, nothing queued. Saved-game files stay in their folder.
	public static void Reset() {
		queue.Clear();
		MobileNativeDialog.ResetState();
		AN_LicenseManager.ResetState();
		AndroidInAppPurchaseManager.ResetState();
		GooglePlayConnection.ResetState();
		GooglePlaySavedGamesManager.ResetState();
		AndroidCamera.SavedImages.Clear();
		AndroidSocialGate.Shared.Clear();
	}
}
