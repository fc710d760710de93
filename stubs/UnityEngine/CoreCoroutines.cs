// Part of the Unity engine stand-in: coroutine handles and yield instructions, AsyncOperation and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }

        /// <summary>
        /// Progress climbs 0.3 a frame and stops at 0.9 (0.3, 0.6, 0.9), while Unity reports real
        /// loading progress.
        /// </summary>
        internal void Advance() { if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.3f); }
    }

    // Requests answer one frame later from the in-process servers; any other address fails (there is no network).
    public class WWW : IDisposable
    {
        readonly string m_url;
        string m_text = "", m_error;
        bool m_done;

        public WWW(string url)
        {
            m_url = url;
            Engine.requests.Add(this);
        }

        internal void Complete()
        {
            if (m_done) return;
            string answer;
            if (GameServers.TryAnswer(m_url, out answer)) m_text = answer ?? "";
            else m_error = "Cannot resolve destination host";
            m_done = true;
        }

        public bool isDone { get { return m_done; } }
        public string error { get { return m_error; } }
        public string text { get { return m_done ? m_text : ""; } }
        public void Dispose() { }
    }
}
