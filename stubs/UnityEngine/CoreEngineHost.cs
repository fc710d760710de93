// Part of the Unity engine stand-in: EngineHost, the control surface for the host program, tests and other stand-ins.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Everything printed goes through here.
        public static Action<string> Log = Console.WriteLine;

        // Raised once per frame, after Update and the coroutines, before LateUpdate.
        public static event Action OnFrame;

        // Set by Application.Quit.
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action setup)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = setup;
        }

        // Immediate load: destroys all but DontDestroyOnLoad objects, runs the set-up, then Awake/OnEnable.
        public static void LoadScene(string name) { Engine.LoadScene(name); }

        public static void Frame() { Engine.Frame(); }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        // A prefab: an object outside the scene (never active, not found) to Instantiate from; the next scene load destroys it.
        // Parent its children to it before adding their components.
        public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

        // For tests: destroys everything (DontDestroyOnLoad objects too), clears time and the log event; the scene list is kept.
        public static void Reset()
        {
            Engine.ResetAll();
            Application.ClearLogHandlers();
            Application.loadedLevelName = "";
            Application.systemLanguage = SystemLanguage.English;
            Time.Reset();
            QuitRequested = false;
            PlayerPrefs.Reload();
        }

        // By path, inactive objects included: a root's name, then children ("A/B/C"); a segment "#N" is the Nth child (from 0).
        public static GameObject FindPath(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.isPrefab || go.transform.parentValue != null || go.name != names[0]) continue;
                Transform t = go.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    int n;
                    if (!names[i].StartsWith("#") || !int.TryParse(names[i].Substring(1), out n)) t = t.Find(names[i]);
                    else t = n >= 0 && n < t.childCount ? t.GetChild(n) : null;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // message: OnTriggerEnter / OnTriggerStay / OnTriggerExit, called on every script of target.
        public static void SendTrigger(GameObject target, string message, Collider other)
        {
            SendToScripts(target, message, other);
        }

        // OnCollisionEnter on target's scripts, from a passing object tagged `tag`.
        public static void SendCollision(GameObject target, string tag)
        {
            GameObject from = new GameObject("Collision(" + tag + ")") { tag = tag };
            from.AddComponent<BoxCollider>();
            SendCollision(target, from);
            Engine.DestroyNow(from);
        }

        // OnCollisionEnter on target's scripts, from the object `from` (its collider, if any, the one in the collision).
        public static void SendCollision(GameObject target, GameObject from)
        {
            SendToScripts(target, "OnCollisionEnter", new Collision { gameObject = from, collider = from.GetComponentInChildren<Collider>(), transform = from.transform });
        }

        static void SendToScripts(GameObject target, string message, object arg)
        {
            if (target == null) return;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallByName(mb, message, arg, true);
        }

        // A stationary touch whose ray hits `hit`, seen by the next frame.
        public static void Touch(GameObject hit)
        {
            Physics.TouchHit = hit;
            Input.SimulateTouch(true);
            Engine.touchFrames = 1;
        }

        internal static void EndTouch()
        {
            Physics.TouchHit = null;
            Input.SimulateTouch(false);
        }

        internal static void RaiseFrame() { OnFrame?.Invoke(); }
    }
}
