// Stand-in for the Android Native plugin's Google Play saved games: snapshots (name, description,
// data, time) are files in a folder (SAVEDGAMES_DIR, else "<PLAYERPREFS_FILE>.savedgames", else
// the temp folder). The picker prints the snapshots and waits for AnswerPicker (host: `saves new`,
// `saves load NAME`). A stored conflicting version of a snapshot makes its load a conflict.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;
using SA.Common.Pattern;

public class GP_SnapshotMeta {
	public string Title;
	public string Description;
	public long LastModifiedTimestamp;	// ms since 1970 UTC
	public long TotalPlayedTime;
}

public class GP_Snapshot {
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public byte[] bytes = new byte[0];
	public string stringData { get { return Encoding.UTF8.GetString(bytes); } }
}

public class GP_SpanshotLoadResult {
	public bool isSuccess;
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool success, GP_Snapshot snapshot) {
		isSuccess = success;
		Snapshot = snapshot;
	}
}

public class GP_SnapshotConflict {
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflicting) {
		Snapshot = snapshot;
		ConflictingSnapshot = conflicting;
	}

	// Keeps the chosen version as the snapshot, drops the other, then the load goes on with it.
	public void Resolve(GP_Snapshot chosen) {
		GooglePlaySavedGamesManager.Write(chosen, false);
		File.Delete(GooglePlaySavedGamesManager.FilePath(chosen.meta.Title, true));
		EngineHost.Log("Saved games: conflict on " + chosen.meta.Title + " resolved");
		GooglePlaySavedGamesManager.RaiseLoaded(new GP_SpanshotLoadResult(true, chosen));
	}
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager> {
	public static event Action ActionNewGameSaveRequest;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	static bool pickerOpen;
	static bool pickerAllowsNew;

	public void ShowSavedGamesUI(string title, int maxNumberToDisplay, bool allowAddButton, bool allowDelete) {
		// allowDelete is ignored, so no snapshot can be deleted from this picker, unlike the Play
		// Games picker, which can offer deletion.
		List<GP_Snapshot> all = new List<GP_Snapshot>();
		foreach (string file in Directory.GetFiles(Folder(), "*.snapshot.json")) all.Add(Read(file));
		all.Sort((a, b) => b.meta.LastModifiedTimestamp.CompareTo(a.meta.LastModifiedTimestamp));
		EngineHost.Log("Saved games: " + title);
		for (int i = 0; i < all.Count && i < maxNumberToDisplay; i++) {
			GP_SnapshotMeta m = all[i].meta;
			EngineHost.Log("  " + m.Title + " - " + m.Description + " - "
				+ DateTimeOffset.FromUnixTimeMilliseconds(m.LastModifiedTimestamp).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
		}
		if (all.Count == 0) EngineHost.Log("  (no saved games)");
		EngineHost.Log("  [" + (allowAddButton ? "saves new | " : "") + "saves load NAME]");
		pickerOpen = true;
		pickerAllowsNew = allowAddButton;
	}

	public static void AnswerPicker(string nameOrNullForNew) {
		if (!pickerOpen) {
			EngineHost.Log("No saved-games picker is open.");
			return;
		}
		if (nameOrNullForNew == null && !pickerAllowsNew) {
			EngineHost.Log("This saved-games picker has no new-save button.");
			return;
		}
		pickerOpen = false;
		if (nameOrNullForNew == null) {
			if (ActionNewGameSaveRequest != null) ActionNewGameSaveRequest();
			return;
		}
		string name = nameOrNullForNew;
		GP_Snapshot snapshot = File.Exists(FilePath(name, false)) ? Read(FilePath(name, false)) : null;
		if (snapshot == null) {
			EngineHost.Log("Saved games: no snapshot named " + name);
			RaiseLoaded(new GP_SpanshotLoadResult(false, null));
			return;
		}
		if (File.Exists(FilePath(name, true))) {
			if (ActionConflict != null) ActionConflict(new GP_SnapshotConflict(snapshot, Read(FilePath(name, true))));
			return;
		}
		EngineHost.Log("Saved games: loaded " + name);
		RaiseLoaded(new GP_SpanshotLoadResult(true, snapshot));
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime) {
		// coverImage is ignored and never stored, unlike Google Play, which keeps it as the
		// snapshot's cover.
		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.meta.Title = name;
		snapshot.meta.Description = description;
		snapshot.meta.TotalPlayedTime = playedTime;
		snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		snapshot.bytes = Encoding.UTF8.GetBytes(data == null ? "" : data);
		bool ok = true;
		try { Write(snapshot, false); }
		catch (Exception e) { ok = false; EngineHost.Log("Saved games: could not store " + name + ": " + e.Message); }
		if (ok) EngineHost.Log("Saved games: stored " + name + " (" + description + ")");
		if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(ok, ok ? snapshot : null));
	}

	// For tests: stores a second version of a snapshot, as another device would, so that loading
	// it raises ActionConflict.
	public static void StoreConflictingVersionForTest(string name, string description, string data, DateTimeOffset lastModified) {
		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.meta.Title = name;
		snapshot.meta.Description = description;
		snapshot.meta.LastModifiedTimestamp = lastModified.ToUnixTimeMilliseconds();
		snapshot.bytes = Encoding.UTF8.GetBytes(data);
		Write(snapshot, true);
	}

	internal static void RaiseLoaded(GP_SpanshotLoadResult result) {
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
	}

	static string Folder() {
		string dir = Environment.GetEnvironmentVariable("SAVEDGAMES_DIR");
		if (string.IsNullOrEmpty(dir)) {
			string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			dir = string.IsNullOrEmpty(prefs) ? Path.Combine(Path.GetTempPath(), "savedgames") : Path.GetFullPath(prefs) + ".savedgames";
		}
		Directory.CreateDirectory(dir);
		return dir;
	}

	internal static string FilePath(string name, bool conflicting) {
		string safe = name;
		foreach (char c in Path.GetInvalidFileNameChars()) safe = safe.Replace(c, '_');
		return Path.Combine(Folder(), safe + (conflicting ? ".conflict.json" : ".snapshot.json"));
	}

	class Stored {
		public string Name { get; set; }
		public string Description { get; set; }
		public long LastModified { get; set; }
		public long PlayedTime { get; set; }
		public string Data { get; set; }
	}

	internal static void Write(GP_Snapshot s, bool conflicting) {
		Stored st = new Stored { Name = s.meta.Title, Description = s.meta.Description, LastModified = s.meta.LastModifiedTimestamp,
			PlayedTime = s.meta.TotalPlayedTime, Data = s.stringData };
		File.WriteAllText(FilePath(s.meta.Title, conflicting), JsonSerializer.Serialize(st));
	}

	static GP_Snapshot Read(string file) {
		Stored st = JsonSerializer.Deserialize<Stored>(File.ReadAllText(file));
		GP_Snapshot s = new GP_Snapshot();
		s.meta.Title = st.Name;
		s.meta.Description = st.Description;
		s.meta.LastModifiedTimestamp = st.LastModified;
		s.meta.TotalPlayedTime = st.PlayedTime;
		s.bytes = Encoding.UTF8.GetBytes(st.Data == null ? "" : st.Data);
		return s;
	}

	internal static void ResetState() {
		pickerOpen = false;
		ActionNewGameSaveRequest = null;
		ActionGameSaveLoaded = null;
		ActionGameSaveResult = null;
		ActionConflict = null;
	}
}
