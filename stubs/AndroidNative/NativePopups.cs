// Stand-in for the Android Native plugin's native popups: a message or dialog prints
// "title: text"; the open dialog is answered by the host's `dialog yes|no` through AnswerOpen.
using System;
using UnityEngine;

public enum MNDialogResult { YES, NO, POSITIVE = YES }

public class MobileNativeMessage {
	public MobileNativeMessage(string title, string message) {
		EngineHost.Log(title + ": " + message);
	}
}

public class MobileNativeDialog {
	static MobileNativeDialog open;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no) {
		EngineHost.Log(title + ": " + message);
		EngineHost.Log("  [dialog yes = " + yes + " | dialog no = " + no + "]");
		open = this;
	}

	public static void AnswerOpen(bool yes) {
		MobileNativeDialog dialog = open;
		if (dialog == null) {
			EngineHost.Log("No dialog is open.");
			return;
		}
		open = null;
		if (dialog.OnComplete != null) dialog.OnComplete(yes ? MNDialogResult.YES : MNDialogResult.NO);
	}

	internal static void ResetState() {
		open = null;
	}
}
