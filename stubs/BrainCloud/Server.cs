// Stand-in for the brainCloud server: an in-memory backend (profiles, statistics, summary friend
// data, friends, groups, leaderboards, global statistics, the "list_friends" cloud script). It
// keeps nothing on disk. Each operation returns the "data" part of the answer in the shapes the
// game's callbacks read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using BrainCloud.Common;

namespace BrainCloud
{
    internal class BcError : Exception
    {
        public int Reason;
        public int Status { get { return Reason / 100; } }
        public BcError(int reason, string message) : base(message) { Reason = reason; }
        public string Json()
        {
            return Server.Write(new JsonObject { ["status"] = Status, ["reason_code"] = Reason, ["status_message"] = Message });
        }
    }

    internal class Profile
    {
        public string Id, UniversalId, Password, Name = "";
        public JsonObject Summary = new JsonObject();
        public Dictionary<string, long> Stats = new Dictionary<string, long>();
        public List<string> Friends = new List<string>();
        public bool Tester, Online;
    }

    internal class Group
    {
        public string Id, Name, Type, OwnerId;
        public bool Open;
        public GroupACL Acl;
        public JsonObject Data;
        public long Version = 1;
        public Dictionary<string, string> Members = new Dictionary<string, string>(); // profile id -> OWNER/MEMBER
    }

    internal class Score
    {
        public string ProfileId; public long Value; public JsonNode Data; public long Order;
    }

    internal static class Server
    {
        static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static Dictionary<string, Profile> profiles = new Dictionary<string, Profile>();
        static Dictionary<string, Group> groups = new Dictionary<string, Group>();
        static Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();
        static long order;
        public static Profile Session;

        public static void Reset()
        {
            profiles = new Dictionary<string, Profile>();
            groups = new Dictionary<string, Group>();
            boards = new Dictionary<string, List<Score>>();
            Session = null;
        }

        public static string Write(JsonNode node) { return node.ToJsonString(writeOptions); }

        static JsonObject ParseObject(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new JsonObject();
            try
            {
                JsonObject o = JsonNode.Parse(json) as JsonObject;
                if (o == null) throw new BcError(40001, "JSON object expected: " + json);
                return o;
            }
            catch (JsonException e) { throw new BcError(40001, "Invalid JSON: " + e.Message); }
        }

        static JsonNode Copy(JsonNode n) { return n == null ? null : n.DeepClone(); }

        public static Profile Find(string profileId)
        {
            Profile p;
            if (profileId == null || !profiles.TryGetValue(profileId, out p)) throw new BcError(40400, "No player " + profileId);
            return p;
        }

        public static Profile Create(string universalId, string password, string name)
        {
            if (string.IsNullOrEmpty(universalId)) throw new BcError(40206, "Empty universal id");
            if (profiles.Values.Any(x => x.UniversalId == universalId)) throw new BcError(40212, "Universal id in use: " + universalId);
            Profile p = new Profile { Id = Guid.NewGuid().ToString(), UniversalId = universalId, Password = password ?? "", Name = name ?? "" };
            // The setting BRAINCLOUD_TESTERS lists the universal ids (comma-separated) that are made testers.
            p.Tester = (Environment.GetEnvironmentVariable("BRAINCLOUD_TESTERS") ?? "").Split(',').Contains(universalId);
            profiles[p.Id] = p;
            return p;
        }

        // ---- authentication ----
        public static JsonNode AuthenticateUniversal(string user, string password, bool forceCreate, string storedProfileId)
        {
            if (string.IsNullOrEmpty(user)) throw new BcError(40206, "Empty universal id");
            Profile p = profiles.Values.FirstOrDefault(x => x.UniversalId == user);
            if (p != null && p.Password != (password ?? "")) throw new BcError(40307, "Password does not match the universal id");
            if (p == null && !forceCreate) throw new BcError(40206, "Unknown universal id");
            if (!string.IsNullOrEmpty(storedProfileId) && (p == null || p.Id != storedProfileId))
                throw new BcError(40207, "The universal id belongs to another profile than the stored one");
            bool created = p == null;
            if (created) p = Create(user, password, "");
            if (Session != null) Session.Online = false;
            Session = p;
            p.Online = true;
            JsonObject d = PlayerState(p);
            d["newUser"] = created ? "true" : "false";
            d["isTester"] = p.Tester;
            return d;
        }

        // profileId/id, playerName, pictureUrl, statistics, summaryFriendData
        public static JsonObject PlayerState(Profile p)
        {
            JsonObject stats = new JsonObject();
            foreach (var kv in p.Stats) stats[kv.Key] = kv.Value;
            return new JsonObject
            {
                ["profileId"] = p.Id, ["id"] = p.Id, ["playerName"] = p.Name, ["pictureUrl"] = null,
                ["statistics"] = stats, ["summaryFriendData"] = Copy(p.Summary)
            };
        }

        // ---- global statistics: defaults 0, overridden by the BRAINCLOUD_GLOBALS environment variable (JSON object) ----
        public static JsonNode ReadAllGlobalStats()
        {
            JsonObject stats = new JsonObject { ["_GAME_VERSION"] = 0, ["_MP_VERSION"] = 0, ["9may"] = 0 };
            string env = Environment.GetEnvironmentVariable("BRAINCLOUD_GLOBALS");
            if (!string.IsNullOrWhiteSpace(env))
                foreach (var kv in ParseObject(env)) stats[kv.Key] = Copy(kv.Value);
            return new JsonObject { ["statistics"] = stats };
        }

        // ---- player state and statistics ----
        public static JsonNode UpdateSummaryFriendData(Profile p, string json)
        {
            p.Summary = ParseObject(json);
            return new JsonObject { ["summaryFriendData"] = Copy(p.Summary) };
        }

        public static JsonNode UpdatePlayerName(Profile p, string name)
        {
            p.Name = name ?? "";
            return new JsonObject { ["playerName"] = p.Name };
        }

        // "SET#n" sets, a plain number adds.
        public static JsonNode ProcessStatistics(Profile p, IDictionary<string, object> stats)
        {
            foreach (var kv in stats)
            {
                string v = Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                bool set = v.StartsWith("SET#");
                long n;
                if (!long.TryParse(set ? v.Substring(4) : v, out n)) throw new BcError(40001, "Bad statistic value " + kv.Key + "=" + v);
                long old;
                p.Stats.TryGetValue(kv.Key, out old);
                p.Stats[kv.Key] = set ? n : old + n;
            }
            return new JsonObject { ["statistics"] = PlayerState(p)["statistics"].DeepClone() };
        }

        // ---- friends ----
        static JsonObject FriendEntry(Profile f)
        {
            return new JsonObject
            {
                ["playerId"] = f.Id, ["name"] = f.Name, ["pictureUrl"] = null,
                ["summaryFriendData"] = Copy(f.Summary), ["online"] = f.Online
            };
        }

        public static JsonNode ListFriends(Profile p)
        {
            JsonArray a = new JsonArray();
            foreach (string id in p.Friends) a.Add(FriendEntry(Find(id)));
            return new JsonObject { ["friends"] = a };
        }

        public static JsonNode AddFriends(Profile p, IList<string> ids)
        {
            foreach (string id in ids) Find(id);
            foreach (string id in ids)
                if (id != p.Id && !p.Friends.Contains(id)) p.Friends.Add(id);
            return null;
        }

        public static JsonNode RemoveFriends(Profile p, IList<string> ids)
        {
            foreach (string id in ids) p.Friends.Remove(id);
            return null;
        }

        public static JsonNode ReadFriendPlayerState(string id)
        {
            return PlayerState(Find(id));
        }

        public static JsonNode FindUsersBySubstrName(Profile p, string part, int max)
        {
            JsonArray a = new JsonArray();
            foreach (Profile x in profiles.Values)
            {
                if (a.Count >= max) break;
                if (x != p && x.Name.Length > 0 && x.Name.IndexOf(part ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                    a.Add(new JsonObject { ["profileId"] = x.Id, ["playerName"] = x.Name, ["pictureUrl"] = null, ["summaryFriendData"] = Copy(x.Summary) });
            }
            return new JsonObject { ["matches"] = a, ["matchesFound"] = a.Count };
        }

        // ---- cloud scripts ----
        public static JsonNode RunScript(Profile p, string name, string json)
        {
            ParseObject(json);
            JsonNode response;
            switch (name)
            {
                // Only this script exists here, and any other name fails with reason 40400;
                // brainCloud runs whichever scripts the app has set up. The script data is parsed
                // but not used.
                case "list_friends": response = new JsonObject { ["status"] = 200, ["data"] = ListFriends(p) }; break;
                default: throw new BcError(40400, "No script " + name);
            }
            return new JsonObject { ["response"] = response, ["success"] = true };
        }

        // ---- leaderboards: the best score of each player is kept ----
        public static JsonNode PostScoreToLeaderboard(Profile p, string board, long score, string json)
        {
            JsonObject data = ParseObject(json);
            List<Score> list;
            if (!boards.TryGetValue(board, out list)) boards[board] = list = new List<Score>();
            Score s = list.FirstOrDefault(x => x.ProfileId == p.Id);
            if (s == null) list.Add(s = new Score { ProfileId = p.Id, Value = long.MinValue });
            // Only a higher score ever replaces the stored one. In brainCloud, the leaderboard's
            // configured type decides instead (high value, low value, last value or cumulative).
            if (score > s.Value) { s.Value = score; s.Data = data; s.Order = ++order; }
            return null;
        }

        public static JsonNode GetGlobalLeaderboardPage(string board, bool highToLow, int start, int end)
        {
            List<Score> list;
            if (!boards.TryGetValue(board, out list)) list = new List<Score>();
            List<Score> sorted = (highToLow ? list.OrderByDescending(x => x.Value) : list.OrderBy(x => x.Value)).ThenBy(x => x.Order).ToList();
            JsonArray a = new JsonArray();
            for (int i = Math.Max(0, start); i <= end && i < sorted.Count; i++)
            {
                Profile f = Find(sorted[i].ProfileId);
                a.Add(new JsonObject
                {
                    ["playerId"] = f.Id, ["score"] = sorted[i].Value, ["data"] = Copy(sorted[i].Data), ["rank"] = i + 1,
                    ["name"] = f.Name, ["pictureUrl"] = null, ["summaryFriendData"] = Copy(f.Summary)
                });
            }
            return new JsonObject
            {
                ["leaderboardId"] = board, ["leaderboard"] = a,
                ["moreBefore"] = start > 0, ["moreAfter"] = end + 1 < sorted.Count
            };
        }

        // ---- groups ----
        static Group FindGroup(string id)
        {
            Group g;
            if (id == null || !groups.TryGetValue(id, out g)) throw new BcError(40400, "No group " + id);
            return g;
        }

        static JsonObject AclJson(GroupACL acl)
        {
            return new JsonObject { ["other"] = (int)acl.Other, ["member"] = (int)acl.Member };
        }

        // A group as read: id, name, owner, ACL, data and members with roles.
        static JsonObject GroupJson(Group g)
        {
            JsonObject members = new JsonObject();
            foreach (var kv in g.Members) members[kv.Key] = kv.Value;
            return new JsonObject
            {
                ["groupId"] = g.Id, ["groupType"] = g.Type, ["name"] = g.Name, ["ownerId"] = g.OwnerId,
                ["isOpenGroup"] = g.Open, ["acl"] = AclJson(g.Acl), ["data"] = Copy(g.Data),
                ["memberCount"] = g.Members.Count, ["members"] = members, ["version"] = g.Version
            };
        }

        // The short form in group lists; the clan tag of the group data is given as "tag".
        static JsonObject GroupSummary(Group g)
        {
            JsonObject s = new JsonObject
            {
                ["groupId"] = g.Id, ["groupType"] = g.Type, ["name"] = g.Name, ["ownerId"] = g.OwnerId,
                ["isOpenGroup"] = g.Open, ["memberCount"] = g.Members.Count
            };
            if (g.Data["tag"] != null) s["tag"] = Copy(g.Data["tag"]);
            return s;
        }

        static JsonArray GroupsOf(string profileId)
        {
            JsonArray a = new JsonArray();
            foreach (Group g in groups.Values)
                if (g.Members.ContainsKey(profileId)) a.Add(GroupSummary(g));
            return a;
        }

        public static JsonNode CreateGroup(Profile p, string name, string type, bool open, GroupACL acl, string json)
        {
            if (string.IsNullOrEmpty(name)) throw new BcError(40001, "Empty group name");
            Group g = new Group
            {
                Id = Guid.NewGuid().ToString(), Name = name, Type = type, OwnerId = p.Id, Open = open,
                Acl = acl ?? new GroupACL(GroupACL.Access.None, GroupACL.Access.ReadOnly), Data = ParseObject(json)
            };
            g.Members[p.Id] = "OWNER";
            groups[g.Id] = g;
            return GroupJson(g);
        }

        public static JsonNode GetMyGroups(Profile p)
        {
            // "requested" is always empty here. brainCloud lists the groups this player has asked
            // to join.
            return new JsonObject { ["requested"] = new JsonArray(), ["groups"] = GroupsOf(p.Id) };
        }

        public static JsonNode ListGroupsWithMember(string profileId)
        {
            Find(profileId);
            return new JsonObject { ["groups"] = GroupsOf(profileId) };
        }

        public static JsonNode ReadGroup(Profile p, string id)
        {
            Group g = FindGroup(id);
            if (!g.Members.ContainsKey(p.Id) && g.Acl.Other == GroupACL.Access.None) throw new BcError(40300, "Group not readable");
            return GroupJson(g);
        }

        // Members keyed by profile id: role and playerName.
        public static JsonNode ReadGroupMembers(Profile p, string id)
        {
            Group g = FindGroup(id);
            if (!g.Members.ContainsKey(p.Id) && g.Acl.Other == GroupACL.Access.None) throw new BcError(40300, "Group not readable");
            JsonObject o = new JsonObject();
            foreach (var kv in g.Members)
                o[kv.Key] = new JsonObject { ["role"] = kv.Value, ["playerName"] = Find(kv.Key).Name };
            return o;
        }

        // Adds the numeric fields of json to the group data (a missing field counts as 0).
        public static JsonNode IncrementGroupData(Profile p, string id, string json)
        {
            Group g = FindGroup(id);
            string role;
            if (!g.Members.TryGetValue(p.Id, out role) || (role != "OWNER" && g.Acl.Member != GroupACL.Access.ReadWrite))
                throw new BcError(40300, "No write access to the group data");
            JsonObject inc = ParseObject(json);
            var sums = new Dictionary<string, double>();
            foreach (var kv in inc)
                sums[kv.Key] = Number(g.Data[kv.Key], true) + Number(kv.Value, false);
            foreach (var kv in sums)
                g.Data[kv.Key] = Math.Floor(kv.Value) == kv.Value ? JsonValue.Create((long)kv.Value) : JsonValue.Create(kv.Value);
            g.Version++;
            return GroupJson(g);
        }

        static double Number(JsonNode n, bool missingIsZero)
        {
            if (n == null && missingIsZero) return 0;
            JsonValue v = n as JsonValue;
            string text = v == null ? null : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            double d;
            if (text != null && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return d;
            throw new BcError(40001, "Not a number: " + (n == null ? "null" : n.ToJsonString()));
        }

        public static JsonNode JoinGroup(Profile p, string id)
        {
            Group g = FindGroup(id);
            if (!g.Open) throw new BcError(40300, "The group is not open");
            if (!g.Members.ContainsKey(p.Id)) g.Members[p.Id] = "MEMBER";
            return GroupJson(g);
        }

        public static JsonNode LeaveGroup(Profile p, string id)
        {
            Group g = FindGroup(id);
            if (!g.Members.ContainsKey(p.Id)) throw new BcError(40300, "Not a member");
            if (g.OwnerId == p.Id) throw new BcError(40300, "The owner cannot leave the group");
            g.Members.Remove(p.Id);
            return null;
        }

        public static JsonNode RemoveGroupMember(Profile p, string id, string profileId)
        {
            Group g = FindGroup(id);
            if (g.OwnerId != p.Id) throw new BcError(40300, "Only the owner removes members");
            if (profileId == g.OwnerId || !g.Members.ContainsKey(profileId ?? "")) throw new BcError(40300, "Cannot remove " + profileId);
            g.Members.Remove(profileId);
            return null;
        }

        public static JsonNode DeleteGroup(Profile p, string id, long version)
        {
            Group g = FindGroup(id);
            if (g.OwnerId != p.Id) throw new BcError(40300, "Only the owner deletes the group");
            if (version != -1 && version != g.Version) throw new BcError(40300, "Version mismatch");
            groups.Remove(id);
            return null;
        }
    }
}
