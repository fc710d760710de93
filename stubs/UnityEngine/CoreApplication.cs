// Part of the Unity engine stand-in: Application (scene loading, quit, URLs, log event) and Debug.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum SystemLanguage
    {
        English, Russian, Ukrainian, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string loadedLevelName { get; internal set; } = "";
        // the player's system language; settable so a test or the host can pick one (default English)
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void LoadLevel(int index) { LoadLevel(SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            Engine.asyncOps.Add(op);
            return op;
        }
        static string SceneName(int index) { return index >= 0 && index < Engine.sceneOrder.Count ? Engine.sceneOrder[index] : "#" + index; }

        public static void Quit()
        {
            // Only logs and raises a flag for the host, while Unity closes the player (outside the
            // editor).
            EngineHost.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address, while Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Log("OpenURL: " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }
        internal static void ClearLogHandlers() { logMessageReceived = null; }
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string prefix, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.Log(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message) { Write(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, "Warning: "); }
        public static void LogError(object message) { Write(message, LogType.Error, "Error: "); }
        public static void LogException(Exception exception)
        {
            string trace = string.Join("\n", (exception.StackTrace ?? "").Split('\n').Where(l => !l.Contains(" System.Reflection.")));
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, "Exception: ", trace);
            if (trace.Length > 0) EngineHost.Log(trace);
        }
    }
}
