// Stand-in for the Photon PUN client (in process, one client): the connection advances one state
// per frame to the lobby, rooms live in this process (made by this client or by the AddRoom hook),
// callbacks go by name to every MonoBehaviour, RPCs run the [PunRPC] methods here (each one sent is
// printed), and other players exist only through the hooks RemoteJoin / RemoteLeave / RemoteRpc.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    // An RPC this client sent (what the other players would get).
    public class SentRpc
    {
        public int viewID;
        public string method;
        public PhotonTargets target;
        public object[] args;
        public int senderId;
    }

    class Step { public int frame; public float time; public Action run; }

    static ClientState state = ClientState.PeerCreated;
    static readonly Queue<Step> steps = new Queue<Step>();
    static readonly List<Room> rooms = new List<Room>();
    static Room current;
    static PhotonPlayer local = new PhotonPlayer(-1, "");
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static readonly List<PhotonView> netViews = new List<PhotonView>();
    static readonly List<SentRpc> buffered = new List<SentRpc>();
    static readonly List<SentRpc> sent = new List<SentRpc>();
    static readonly Dictionary<int, int> viewCounters = new Dictionary<int, int>();
    static int sceneViewIds;
    static string firstPrefab;
    static Vector3 firstPos;
    static Quaternion firstRot;
    static int ping;
    static float lastStep;
    static string address = "";

    public static bool automaticallySyncScene { get; set; }
    public static ClientState connectionStateDetailed { get { return state; } }
    public static bool connected
    {
        get { return state != ClientState.PeerCreated && state != ClientState.ConnectingToNameServer && state != ClientState.Disconnecting && state != ClientState.Disconnected; }
    }
    public static ConnectionState connectionState
    {
        get
        {
            switch (state)
            {
                case ClientState.PeerCreated: case ClientState.Disconnected: return ConnectionState.Disconnected;
                case ClientState.ConnectingToNameServer: return ConnectionState.Connecting;
                case ClientState.Disconnecting: return ConnectionState.Disconnecting;
                default: return ConnectionState.Connected;
            }
        }
    }
    public static bool inRoom { get { return state == ClientState.Joined && current != null; } }
    public static Room room { get { return inRoom ? current : null; } }
    public static PhotonPlayer player { get { return local; } }
    public static string playerName { get { return local.name; } set { local.name = value; } }
    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? current.players.OrderBy(p => p.ID).ToArray() : new PhotonPlayer[0]; }
    }
    internal static bool IsMaster { get { return inRoom && current.masterId == local.ID; } }
    public static string ServerAddress { get { return address; } }

    // Server statistics, as the master server reports them.
    public static int countOfRooms { get { return connected ? rooms.Count : 0; } }
    public static int countOfPlayersInRooms { get { return connected ? rooms.Sum(r => r.playerCount) : 0; } }

    // Round trip of the last answered operation, in ms of engine time.
    public static int GetPing() { return ping; }

    // The lobby's list: visible rooms, with only the properties listed for the lobby.
    public static RoomInfo[] GetRoomList()
    {
        if (state != ClientState.JoinedLobby) return new RoomInfo[0];
        List<RoomInfo> list = new List<RoomInfo>();
        foreach (Room r in rooms)
        {
            if (!r.visible) continue;
            RoomInfo info = new RoomInfo { name = r.name, playerCount = r.playerCount, maxPlayers = r.maxPlayers, open = r.open, visible = r.visible };
            foreach (string k in r.lobbyProps)
                if (r.customProperties.ContainsKey(k)) info.customProperties[k] = r.customProperties[k];
            list.Add(info);
        }
        return list.ToArray();
    }

    // ---------- connection ----------

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + state);
            return false;
        }
        state = ClientState.ConnectingToNameServer;
        address = "nameserver.local";
        Then(() => state = ClientState.ConnectedToNameServer);
        Then(() => state = ClientState.Authenticating);
        Then(() => state = ClientState.DisconnectingFromNameServer);
        Then(() => { state = ClientState.ConnectingToMasterserver; address = "master.local"; });
        Then(() => state = ClientState.ConnectedToMaster);
        Then(() => state = ClientState.JoinedLobby);
        return true;
    }

    public static void Disconnect()
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnecting || state == ClientState.Disconnected) return;
        steps.Clear();
        state = ClientState.Disconnecting;
        Then(Dropped);
    }

    static void Dropped()
    {
        LeaveCurrentRoom();
        state = ClientState.Disconnected;
        address = "";
        Send("OnDisconnectedFromPhoton", null, false);
    }

    // ---------- rooms ----------

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!ReadyOnMaster("CreateRoom")) return false;
        // The typedLobby argument is ignored here; PUN creates the room in the given lobby.
        RoomOptions o = roomOptions ?? new RoomOptions();
        Op(() =>
        {
            if (Find(roomName) != null)
            {
                Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." }, true);
                return;
            }
            // A null roomName stays null here. Photon's server assigns a unique name when none is
            // given.
            Room r = new Room { name = roomName, maxPlayers = o.MaxPlayers, open = o.IsOpen, visible = o.IsVisible };
            if (o.customRoomProperties != null)
                foreach (System.Collections.DictionaryEntry e in o.customRoomProperties) r.customProperties[e.Key] = e.Value;
            if (o.customRoomPropertiesForLobby != null) r.lobbyProps = o.customRoomPropertiesForLobby;
            rooms.Add(r);
            Enter(r, true);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!ReadyOnMaster("JoinRoom")) return false;
        Op(() =>
        {
            Room r = Find(roomName);
            if (r == null) Send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" }, true);
            else if (r.Full) Send("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" }, true);
            else if (!r.open) Send("OnPhotonJoinRoomFailed", new object[] { (short)32764, "Game closed" }, true);
            else Enter(r, false);
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!ReadyOnMaster("JoinRandomRoom")) return false;
        Op(() =>
        {
            Room r = rooms.FirstOrDefault(x => x.open && x.visible && !x.Full);
            if (r == null) Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }, true);
            else Enter(r, false);
        });
        return true;
    }

    // The master client publishes its scene so that joining clients with automaticallySyncScene load it.
    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && IsMaster) current.customProperties["curScn"] = levelName;
        Application.LoadLevel(levelName);
    }

    static bool ReadyOnMaster(string op)
    {
        if (state == ClientState.JoinedLobby || state == ClientState.ConnectedToMaster) return true;
        Debug.LogError(op + " failed. Client is not on the master server or not yet ready to call operations. State: " + state);
        return false;
    }

    // The master server answers an operation on the next frame (if the client is still there).
    static void Op(Action answer)
    {
        Then(() => { if (state == ClientState.JoinedLobby || state == ClientState.ConnectedToMaster) answer(); });
    }

    static Room Find(string name) { return rooms.FirstOrDefault(r => r.name == name); }

    static void Enter(Room r, bool created)
    {
        local.ID = r.nextActor++;
        r.players.Add(local);
        if (created || r.players.Count == 1) r.masterId = local.ID;
        current = r;
        state = ClientState.ConnectingToGameserver;
        address = "gameserver.local";
        Then(() => state = ClientState.Joining);
        Then(() =>
        {
            state = ClientState.Joined;
            if (created) Send("OnCreatedRoom", null, false);
            Send("OnJoinedRoom", null, false);
            object scene = r.customProperties["curScn"];
            if (automaticallySyncScene && !IsMaster && scene != null && scene.ToString() != Application.loadedLevelName)
                Application.LoadLevel(scene.ToString());
        });
    }

    // Leaving removes this client's objects and buffered RPCs; an empty room is gone.
    static void LeaveCurrentRoom()
    {
        if (current == null) return;
        foreach (PhotonView v in netViews) if (v != null) UnityEngine.Object.Destroy(v.gameObject);
        netViews.Clear();
        buffered.Clear();
        viewCounters.Clear();
        firstPrefab = null;
        current.players.Remove(local);
        if (current.players.Count == 0) rooms.Remove(current);
        else if (current.masterId == local.ID) current.masterId = current.players.Min(p => p.ID);
        current = null;
        local.ID = -1;
    }

    // ---------- network objects ----------

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // The group argument is ignored here. In PUN it is the interest group that decides who
        // gets the object's updates.
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + state);
            return null;
        }
        GameObject go = Spawn(prefabName, position, rotation, local);
        // PUN does not do this. The first prefab this client instantiates is also spawned for
        // every other player who has no object, and RemoteJoin spawns it for later newcomers.
        // Other players therefore get one without calling Instantiate.
        if (go != null && firstPrefab == null)
        {
            firstPrefab = prefabName; firstPos = position; firstRot = rotation;
            foreach (PhotonPlayer p in playerList)
                if (p != local && !netViews.Any(v => v != null && v.ownerId == p.ID)) Spawn(firstPrefab, firstPos, firstRot, p);
        }
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        PhotonView v = targetGo == null ? null : targetGo.GetComponent<PhotonView>();
        if (v == null || !netViews.Contains(v))
        {
            Debug.LogError("Failed to network-remove GameObject '" + (targetGo == null ? "null" : targetGo.name) + "': it was not instantiated over the network. Not destroying it.");
            return;
        }
        if (!v.isMine && !IsMaster)
        {
            Debug.LogError("Failed to network-remove GameObject '" + targetGo.name + "': only its owner or the master client may.");
            return;
        }
        netViews.Remove(v);
        buffered.RemoveAll(b => b.viewID == v.viewID);
        UnityEngine.Object.Destroy(targetGo);
    }

    // The prefab is given the view id and owner before the copy is made, so the copy's Awake sees them.
    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". No prefab is registered by that name.");
            return null;
        }
        PhotonView pv = prefab.GetComponent<PhotonView>();
        if (pv == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView component.");
            return null;
        }
        int n;
        viewCounters.TryGetValue(owner.ID, out n);
        viewCounters[owner.ID] = ++n;
        int oldId = pv.viewID, oldOwner = pv.ownerId;
        pv.viewID = owner.ID * 1000 + n;
        pv.ownerId = owner.ID;
        GameObject go;
        try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally { pv.viewID = oldId; pv.ownerId = oldOwner; }
        netViews.Add(go.GetComponent<PhotonView>());
        return go;
    }

    // ---------- RPC ----------

    internal static void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (!inRoom)
        {
            Debug.LogError("RPC '" + method + "' was not sent: RPCs can only be sent in rooms. State: " + state);
            return;
        }
        if (view.viewID == 0) view.viewID = ++sceneViewIds;
        SentRpc rpc = new SentRpc { viewID = view.viewID, method = method, target = target, args = args, senderId = local.ID };
        sent.Add(rpc);
        EngineHost.Log("RPC sent: " + method + " to " + target + " (" + string.Join(", ", args) + ")");
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered) buffered.Add(rpc);
        // Others: nobody else runs in this process.
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && IsMaster))
            Deliver(view, method, args, false);
    }

    // Runs the method on every script of the view's object that has a fitting [PunRPC] one.
    static void Deliver(PhotonView view, string method, object[] args, bool fromText)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (MethodInfo m in Methods(mb.GetType(), method, true))
            {
                object[] a = Fit(m.GetParameters(), args, fromText);
                if (a == null) continue;
                found = true;
                try { m.Invoke(mb, a); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                break;
            }
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + method + "\" marked with [PunRPC] that takes these " + args.Length + " argument(s).");
    }

    static IEnumerable<MethodInfo> Methods(Type t, string name, bool rpcOnly)
    {
        for (; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && (!rpcOnly || m.IsDefined(typeof(PunRPC), true))) yield return m;
    }

    // The arguments for the parameters, or null when they don't fit. Text arguments (from the host)
    // are converted; extra words go into a last string parameter; missing optional ones take their defaults.
    static object[] Fit(ParameterInfo[] ps, object[] args, bool fromText)
    {
        if (fromText && args.Length > ps.Length && ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string))
            args = args.Take(ps.Length - 1).Concat(new object[] { string.Join(" ", args.Skip(ps.Length - 1)) }).ToArray();
        if (args.Length > ps.Length) return null;
        object[] r = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            if (i >= args.Length)
            {
                if (!fromText || !ps[i].HasDefaultValue) return null;
                r[i] = ps[i].DefaultValue ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            }
            else if (args[i] == null) { if (t.IsValueType) return null; }
            else if (t.IsInstanceOfType(args[i])) r[i] = args[i];
            else if (fromText && args[i] is string s)
            {
                try { r[i] = FromText(s, t); }
                catch (Exception) { return null; }
            }
            else return null;
        }
        return r;
    }

    static object FromText(string s, Type t)
    {
        if (t == typeof(Vector3))
        {
            float[] f = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (f.Length != 3) throw new FormatException();
            return new Vector3(f[0], f[1], f[2]);
        }
        if (t == typeof(bool) && (s == "1" || s == "0")) return s == "1";
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // ---------- callbacks ----------

    // Calls the method of that name on every MonoBehaviour, with the argument if it takes one.
    static void Send(string name, object arg, bool hasArg)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = Methods(mb.GetType(), name, false).FirstOrDefault();
            if (m == null) continue;
            int n = m.GetParameters().Length;
            if (n != 0 && !(hasArg && n == 1)) continue;
            try { m.Invoke(mb, n == 0 ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    static void Then(Action run)
    {
        EngineHost.OnFrame -= Tick;
        EngineHost.OnFrame += Tick;
        steps.Enqueue(new Step { frame = Time.frameCount, time = Time.unscaledTime, run = run });
    }

    // One step per frame, never in the frame it was queued in.
    static void Tick()
    {
        if (steps.Count == 0 || steps.Peek().frame >= Time.frameCount) return;
        Step s = steps.Dequeue();
        float from = lastStep <= Time.unscaledTime ? Math.Max(s.time, lastStep) : s.time;
        // This ping measures time spent waiting in the step queue, not a network round trip as in
        // PUN. For example, a step queued at 2.00 s, after a previous step at 1.90 s, and run at
        // 2.05 s gives 50.
        ping = Mathf.RoundToInt((Time.unscaledTime - from) * 1000f);
        lastStep = Time.unscaledTime;
        s.run();
    }

    // ---------- hooks for the host and tests ----------

    // Buffered RPCs of this client (replayed to players who join later), and every RPC it sent.
    public static List<SentRpc> BufferedRpcs { get { return buffered; } }
    public static List<SentRpc> SentRpcs { get { return sent; } }

    // The connection drops at once (no Disconnect call): objects of the room go, OnDisconnectedFromPhoton.
    public static void LoseConnection()
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnected) return;
        steps.Clear();
        Dropped();
    }

    public static void RegisterPrefab(string name, GameObject prefab) { prefabs[name] = prefab; }

    // A room made by other players (not this client), e.g. for the lobby list. scene: the scene its
    // master client has loaded, which a joining client with automaticallySyncScene loads.
    public static Room AddRoom(string name, int players, int max, Hashtable props, string scene = null)
    {
        if (Find(name) != null) { Debug.LogError("AddRoom: a room named '" + name + "' exists."); return null; }
        Room r = new Room { name = name, maxPlayers = max };
        if (props != null)
            foreach (System.Collections.DictionaryEntry e in props) r.customProperties[e.Key] = e.Value;
        r.lobbyProps = r.customProperties.Keys.Cast<object>().Select(k => k.ToString()).ToArray();
        if (scene != null) r.customProperties["curScn"] = scene;
        for (; r.nextActor <= players; r.nextActor++) r.players.Add(new PhotonPlayer(r.nextActor, "Guest" + r.nextActor));
        if (players > 0) r.masterId = 1;
        rooms.Add(r);
        return r;
    }

    // Another player joins the current room; once this client has its car, the newcomer gets one too.
    public static int RemoteJoin(string name, Hashtable props = null)
    {
        if (!inRoom) { Debug.LogError("RemoteJoin: this client is not in a room."); return -1; }
        if (current.Full || !current.open) { Debug.LogError("RemoteJoin: room '" + current.name + "' is full or closed."); return -1; }
        PhotonPlayer p = new PhotonPlayer(current.nextActor++, name);
        if (props != null) p.SetCustomProperties(props);
        current.players.Add(p);
        Send("OnPhotonPlayerConnected", p, true);
        if (firstPrefab != null) Spawn(firstPrefab, firstPos, firstRot, p);
        return p.ID;
    }

    public static void RemoteLeave(int id)
    {
        PhotonPlayer p = Remote(id, "RemoteLeave");
        if (p == null) return;
        current.players.Remove(p);
        if (current.masterId == id) current.masterId = current.players.Min(x => x.ID);
        foreach (PhotonView v in netViews.Where(v => v != null && v.ownerId == id).ToList())
        {
            netViews.Remove(v);
            UnityEngine.Object.Destroy(v.gameObject);
        }
        Send("OnPhotonPlayerDisconnected", p, true);
    }

    // An RPC sent by that remote player arrives: on its own view if that has the method, else on the
    // scene's view that has it. Text arguments are converted to the method's parameter types.
    public static void RemoteRpc(int id, string method, object[] args)
    {
        if (Remote(id, "RemoteRpc") == null) return;
        args = args ?? new object[0];
        List<PhotonView> views = netViews.Where(v => v != null && v.ownerId == id).ToList();
        views.AddRange(UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => !views.Contains(v)));
        foreach (PhotonView v in views)
            foreach (UnityEngine.MonoBehaviour mb in v.GetComponents<UnityEngine.MonoBehaviour>())
                if (mb != null && Methods(mb.GetType(), method, true).Any())
                {
                    Deliver(v, method, args, true);
                    return;
                }
        Debug.LogError("RemoteRpc: no view has a [PunRPC] method '" + method + "'.");
    }

    static PhotonPlayer Remote(int id, string hook)
    {
        PhotonPlayer p = inRoom ? current.players.FirstOrDefault(x => x.ID == id && x != local) : null;
        if (p == null) Debug.LogError(hook + ": no other player #" + id + " in the room.");
        return p;
    }

    // Fresh state for tests: disconnected, no rooms, no prefabs, nothing queued.
    public static void Reset()
    {
        EngineHost.OnFrame -= Tick;
        steps.Clear(); rooms.Clear(); prefabs.Clear(); netViews.Clear(); buffered.Clear(); sent.Clear(); viewCounters.Clear();
        state = ClientState.PeerCreated;
        current = null;
        local = new PhotonPlayer(-1, "");
        automaticallySyncScene = false;
        sceneViewIds = 0; firstPrefab = null; ping = 0; lastStep = 0f; address = "";
    }
}
