/*
 * Connects the account, shows the Google Play saved games UI and reacts to its callbacks. Creating
 * a save writes PlayerPrefs "data" into a snapshot named dot2save. Loading a save decompresses its
 * string data into PrefsJSON and refreshes the profile, money, menus and BrainCloud state. A
 * conflict keeps the most recently modified snapshot. Results are reported in native dialogs with
 * localized texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using SA.Common.Pattern;

public class SaveGame : MonoBehaviour
{
    /// <summary>
    /// Image attached to every snapshot this component creates.
    /// </summary>
    public Texture2D PictureSave;

    void Start()
    {

    }

    public void ShowSaves()
    {
        GameObject.Find("MAIN").GetComponent<AccountService>().Connect();
        // The state is checked right after Connect, so the UI opens only if the connection is
        // already established at that point.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            int maxNumberToDisplay = 1;
            Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI(Lang.mess["save_win_title"] + "", maxNumberToDisplay, true, true);
            // Removing each handler before adding it keeps exactly one subscription when ShowSaves
            // runs more than once.
            GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
           GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        }
    }

    private void ActionConflict(GP_SnapshotConflict result)
    {
        Debug.Log("Conflict Detected: ");

        GP_Snapshot baseSnapshot = result.Snapshot;
        GP_Snapshot conflictSnapshot = result.ConflictingSnapshot;

        //resolving conflict by choosing the save which was modified last
        GP_Snapshot resolvedSnapshot = baseSnapshot;
        // The newer timestamp wins; on a tie the base snapshot is kept.
        if (baseSnapshot.meta.LastModifiedTimestamp < conflictSnapshot.meta.LastModifiedTimestamp)
        {
            resolvedSnapshot = conflictSnapshot;
        }

        result.Resolve(resolvedSnapshot);
    }

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (result.isSuccess)
        {
            // The snapshot text is Base64-decoded and decompressed, then handed to PrefsJSON.
            // Every later step reads the prefs this restores.
            PrefsJSON.EncodeTextMD5(PrefsJSON.DeCompressBase64(result.Snapshot.stringData));
            GameObject.Find("MAIN").GetComponent<ProfileManager>().Refresh();
            MoneyTransaction.Refresh();
            PrefsJSON.Set("tasks", "vk", "true");
            PrefsJSON.RefreshJSON();
  
            GameObject.Find("MAIN").GetComponent<MainMenu>().AddNonePrefs();
            // After the restore, the stored BrainCloud profile id is cleared and GallaRel is
            // reinitialised before the AutoAuthPage is shown.
            BrainCloudWrapper.GetInstance().ResetStoredProfileId();
            GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().Init(true);
            GameObject.Find("Canvas").transform.Find("AutoAuthPage").gameObject.SetActive(true);
            GameObject.Find("MAIN").GetComponent<Settings>().SetParams();
            // Multiplayer is enabled only when the restored license_ok equals 1; otherwise its
            // button keeps its current state.
            if(PrefsJSON.GetInt("other", "license_ok") == 1){
                GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = true;
            }
            GameObject.Find("MAIN").GetComponent<MainMenu>().UpBar("refresh", "");
            new MobileNativeMessage(string.Empty + Lang.mess["load_data_success_title"],
                                      string.Empty + Lang.mess["load_data_success_text"]);
        }
        else
        {
            new MobileNativeMessage(string.Empty + Lang.mess["attention"],
                                      string.Empty + Lang.mess["load_data_success_error"]);
        }
    }

    private void ActionNewGameSaveRequest()
    {
        string currentSaveName = "dot2save";
        string description = "" + Lang.mess["ver_game"] + ": v." + PlayerPrefs.GetString("versionName");
		string json_data = PlayerPrefs.GetString("data");

		// Subscribed for each request. ActionGameSaveResult removes itself, so each request
		// produces one result message.
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(currentSaveName, description, PictureSave, json_data, DateTime.Now.Second);
	}

    private IEnumerator MakeScreenshotAndSaveGameData()
    {
        // ReadPixels reads the current render target, so the coroutine waits until the frame has
        // finished rendering.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        string currentSaveName = "dot2save";
        string description = "" + Lang.mess["ver_game"] + ": v." + PlayerPrefs.GetString("versionName");
        string json_data = PlayerPrefs.GetString("data");

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(currentSaveName, description, PictureSave, json_data, DateTime.Now.Second);

        // The temporary texture is destroyed to release its memory.
        Destroy(Screenshot);
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        if (result.isSuccess)
        {
            new MobileNativeMessage(string.Empty + Lang.mess["save_data_success_title"],
                                      string.Empty + Lang.mess["save_data_success_text"]);
        }
        else
        {
            new MobileNativeMessage(string.Empty + Lang.mess["attention"],
                                      string.Empty + Lang.mess["save_data_success_error"]);
        }
    }
}
