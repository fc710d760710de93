// Stand-in for the brainCloud client library: the client object with its services, the callback
// delegates and the request queue. Answers come from the in-memory backend (Server.cs) and reach
// the callbacks on a later frame, delivered from UnityEngine.EngineHost.OnFrame.
// Test/host hooks: Reset, FailNext, AddPlayer, ActAs, SetTester, SetOnline, PlayerJson.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

namespace BrainCloud
{
    public delegate void SuccessCallback(string jsonResponse, object cbObject);
    public delegate void FailureCallback(int status, int reasonCode, string jsonError, object cbObject);

    public class BrainCloudClient
    {
        static readonly BrainCloudClient instance = new BrainCloudClient();
        public static BrainCloudClient Instance { get { return instance; } }
        public static BrainCloudClient Get() { return instance; }

        public BrainCloudPlayerState PlayerStateService { get; } = new BrainCloudPlayerState();
        public BrainCloudPlayerStatistics PlayerStatisticsService { get; } = new BrainCloudPlayerStatistics();
        public BrainCloudFriend FriendService { get; } = new BrainCloudFriend();
        public BrainCloudGroup GroupService { get; } = new BrainCloudGroup();
        public BrainCloudSocialLeaderboard LeaderboardService { get; } = new BrainCloudSocialLeaderboard();
        public BrainCloudScript ScriptService { get; } = new BrainCloudScript();
        readonly BrainCloudGlobalStatistics globalStatistics = new BrainCloudGlobalStatistics();
        public BrainCloudGlobalStatistics GetGlobalStatisticsService() { return globalStatistics; }

        public bool Authenticated { get { return Server.Session != null; } }
        public bool IsAuthenticated() { return Authenticated; }

        // ---- request queue ----
        class Call
        {
            public string Op; public bool IsAuth; public Profile Who; public int Frame;
            public Func<Profile, JsonNode> Run; public SuccessCallback Ok; public FailureCallback Fail; public object CbObject;
        }
        static List<Call> queue = new List<Call>();
        static Profile actingAs;
        static int failCode; static string failOp;

        // Queues a request; run gets the acting player (null only for sign-in requests) and returns
        // the "data" part of the answer or throws BcError.
        internal static void Send(string op, Func<Profile, JsonNode> run, SuccessCallback ok, FailureCallback fail, object cbObject, bool isAuth = false)
        {
            queue.Add(new Call { Op = op, IsAuth = isAuth, Who = actingAs, Frame = Time.frameCount, Run = run, Ok = ok, Fail = fail, CbObject = cbObject });
            EngineHost.OnFrame -= Pump;
            EngineHost.OnFrame += Pump;
        }

        // Runs, in order, the requests made in an earlier frame. Requests made before sign-in wait
        // for a sign-in of the same batch; without one they fail with "no session".
        static void Pump()
        {
            List<Call> batch = queue.FindAll(c => c.Frame != Time.frameCount);
            if (batch.Count == 0) return;
            queue.RemoveAll(c => c.Frame != Time.frameCount);
            List<Call> waiting = new List<Call>();
            for (int i = 0; i < batch.Count; i++)
            {
                Call c = batch[i];
                if (!c.IsAuth && c.Who == null && Server.Session == null && batch.FindIndex(i + 1, x => x.IsAuth) >= 0)
                {
                    waiting.Add(c);
                    continue;
                }
                bool signedIn = Process(c);
                if (signedIn)
                {
                    foreach (Call w in waiting) Process(w);
                    waiting.Clear();
                }
            }
            foreach (Call w in waiting) Process(w);
        }

        static bool Process(Call c)
        {
            string answer = null;
            BcError error = null;
            try
            {
                if (failCode != 0 && (failOp == null || failOp == c.Op))
                {
                    int code = failCode;
                    failCode = 0; failOp = null;
                    throw new BcError(code, code == 90001 ? "Request timed out" : "Forced failure");
                }
                Profile who = c.Who ?? Server.Session;
                if (!c.IsAuth && who == null) throw new BcError(40304, "No session");
                JsonNode data = c.Run(who);
                answer = Server.Write(new JsonObject { ["status"] = 200, ["data"] = data ?? new JsonObject() });
            }
            catch (BcError e) { error = e; }
            try
            {
                if (error == null) { if (c.Ok != null) c.Ok(answer, c.CbObject); }
                else if (c.Fail != null) c.Fail(error.Status, error.Reason, error.Json(), c.CbObject);
            }
            catch (Exception e) { Debug.LogError("Exception in " + c.Op + " callback: " + e); }
            return error == null && c.IsAuth;
        }

        // ---- hooks for the host and tests ----

        // A fresh backend: no players, groups, scores, session, stored profile id or queued requests.
        public static void Reset()
        {
            queue = new List<Call>();
            actingAs = null; failCode = 0; failOp = null;
            Server.Reset();
            BrainCloudWrapper.ResetStored();
        }

        // The next request (or the next request of that operation, e.g. "AuthenticateUniversal")
        // fails with this reason code (90001: timeout).
        public static void FailNext(int reasonCode, string operation = null)
        {
            failCode = reasonCode; failOp = operation;
        }

        // Another player, as if signed in once elsewhere. Returns the profile id.
        public static string AddPlayer(string universalId, string password, string name)
        {
            return Server.Create(universalId, password, name).Id;
        }

        // Requests made inside calls are made by that player (another device), not by the session.
        public static void ActAs(string profileId, Action calls)
        {
            Profile p = Server.Find(profileId);
            Profile before = actingAs;
            actingAs = p;
            try { calls(); } finally { actingAs = before; }
        }

        public static void SetTester(string profileId, bool tester) { Server.Find(profileId).Tester = tester; }
        public static void SetOnline(string profileId, bool online) { Server.Find(profileId).Online = online; }

        // The stored player: profileId, universalId, playerName, isTester, online, statistics,
        // summaryFriendData, friends (ids).
        public static string PlayerJson(string profileId)
        {
            Profile p = Server.Find(profileId);
            JsonObject o = Server.PlayerState(p);
            o["universalId"] = p.UniversalId;
            o["isTester"] = p.Tester;
            o["online"] = p.Online;
            JsonArray f = new JsonArray();
            foreach (string id in p.Friends) f.Add(id);
            o["friends"] = f;
            return Server.Write(o);
        }
    }
}
