// Stand-in for the Android Native plugin's gallery, share intents and Google Analytics: each keeps
// what it is given and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public class AndroidCamera : Singleton<AndroidCamera> {
	public static readonly List<string> SavedImages = new List<string>();
	static readonly System.Random random = new System.Random();

	public void SaveImageToGallery(Texture2D image, string name) {
		// Only the name is kept and the texture is never written, whereas the plugin saves the
		// picture to the device gallery.
		SavedImages.Add(name);
		EngineHost.Log("Gallery: saved " + name + (image == null ? " (no picture)" : ""));
	}

	public static string GetRandomString() {
		const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
		char[] result = new char[10];
		lock (random) {
			for (int i = 0; i < result.Length; i++) result[i] = chars[random.Next(chars.Length)];
		}
		return new string(result);
	}
}

public static class AndroidSocialGate {
	public static readonly List<string> Shared = new List<string>();

	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) {
		Keep("Share" + (packageNamePattern == "" ? "" : " to " + packageNamePattern) + ": " + caption + ": " + message + Picture(texture));
	}

	public static void StartGooglePlusShare(string text, Texture2D texture) {
		Keep("Share to Google+: " + text + Picture(texture));
	}

	public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture) {
		Keep("Mail to " + recipients + " (" + caption + "), subject " + subject + ": " + message + Picture(texture));
	}

	static string Picture(Texture2D texture) {
		return texture == null ? " (no picture)" : " (with picture)";
	}

	static void Keep(string line) {
		Shared.Add(line);
		EngineHost.Log(line);
	}
}

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics> {
	public void SendEvent(string category, string action, string label) {
		EngineHost.Log("Analytics event: " + category + " / " + action + " / " + label);
	}

	public void SendEvent(string category, string action, string label, string value, string extra) {
		EngineHost.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value + " / " + extra);
	}

	public void SendView(string appScreen) {
		EngineHost.Log("Analytics view: " + appScreen);
	}
}
