using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts each test from a fresh save file, through the game's own public calls, and drives the
/// scenes through the host's commands as a player does.
public abstract class Fresh : IDisposable
{
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    /// Every line the game printed (logs, native messages and dialogs, URLs opened).
    protected readonly List<string> printed = new List<string>();

    protected Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        EngineHost.Reset();
        PhotonNetwork.Reset();
        BrainCloud.BrainCloudClient.Reset();
        AndroidNativeStandIn.Reset();
        AppodealAds.Unity.Api.Appodeal.Reset();
        GameServers.Reset();
        EngineHost.Log = printed.Add;
        PrefsJSON.RefreshJSON();
        MoneyTransaction.Refresh();
    }

    /// Loads a scene through the host's set-ups and lets it run its first frames.
    protected void Start(string scene)
    {
        Shell.Start(scene);
    }

    /// One typed host command.
    protected void Do(string command)
    {
        Shell.Execute(command);
    }

    protected T Get<T>(string path) where T : Component
    {
        return Shell.Get(path).GetComponent<T>();
    }

    protected bool Printed(string part)
    {
        return printed.Exists(l => l.Contains(part));
    }

    /// Runs frames until the toast shows the text (each toast stays a few seconds, in order).
    protected bool Toasted(string text)
    {
        for (int i = 0; i < 2000; i++, Do("frames 1"))
            if (Get<UnityEngine.UI.Text>("Toast/Text").text.Contains(text)) return true;
        return false;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        File.Delete(prefsFile);
    }
}
