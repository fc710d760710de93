// Stand-in for the brainCloud client services the game calls (player state, statistics, global
// statistics, friends, groups, leaderboards, cloud scripts) and the group ACL. Each call queues a
// request to the in-memory backend (Server.cs); the answer reaches the callbacks on a later frame.
using System.Collections.Generic;
using BrainCloud.Common;

namespace BrainCloud.Common
{
    public class GroupACL
    {
        public enum Access { None, ReadOnly, ReadWrite }
        public Access Other, Member;
        public GroupACL(Access other, Access member) { Other = other; Member = member; }
    }
}

namespace BrainCloud
{
    public class BrainCloudGlobalStatistics
    {
        public void ReadAllGlobalStats(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("ReadAllGlobalStats", p => Server.ReadAllGlobalStats(), success, failure, cbObject);
        }
    }

    public class BrainCloudPlayerState
    {
        public void UpdateSummaryFriendData(string jsonSummaryData, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("UpdateSummaryFriendData", p => Server.UpdateSummaryFriendData(p, jsonSummaryData), success, failure, cbObject);
        }

        public void UpdatePlayerName(string playerName, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("UpdatePlayerName", p => Server.UpdatePlayerName(p, playerName), success, failure, cbObject);
        }
    }

    public class BrainCloudPlayerStatistics
    {
        public void ProcessStatistics(IDictionary<string, object> statistics, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            var copy = new Dictionary<string, object>(statistics);
            BrainCloudClient.Send("ProcessStatistics", p => Server.ProcessStatistics(p, copy), success, failure, cbObject);
        }
    }

    public class BrainCloudFriend
    {
        public enum FriendPlatform { brainCloud }

        public void ListFriends(FriendPlatform friendPlatform, bool includeSummaryData, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            // friendPlatform and includeSummaryData are ignored, so summary data always comes
            // back. brainCloud sends it only when asked.
            BrainCloudClient.Send("ListFriends", p => Server.ListFriends(p), success, failure, cbObject);
        }

        public void AddFriends(IList<string> profileIds, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            var ids = new List<string>(profileIds);
            BrainCloudClient.Send("AddFriends", p => Server.AddFriends(p, ids), success, failure, cbObject);
        }

        public void RemoveFriends(IList<string> profileIds, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            var ids = new List<string>(profileIds);
            BrainCloudClient.Send("RemoveFriends", p => Server.RemoveFriends(p, ids), success, failure, cbObject);
        }

        public void ReadFriendPlayerState(string friendId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("ReadFriendPlayerState", p => Server.ReadFriendPlayerState(friendId), success, failure, cbObject);
        }

        public void FindUsersBySubstrName(string searchText, int maxResults, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("FindUsersBySubstrName", p => Server.FindUsersBySubstrName(p, searchText, maxResults), success, failure, cbObject);
        }
    }

    public class BrainCloudScript
    {
        public void RunScript(string scriptName, string jsonScriptData, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("RunScript", p => Server.RunScript(p, scriptName, jsonScriptData), success, failure, cbObject);
        }
    }

    public class BrainCloudSocialLeaderboard
    {
        /// <summary>
        /// Only HIGH_TO_LOW exists here; brainCloud also offers LOW_TO_HIGH.
        /// </summary>
        public enum SortOrder { HIGH_TO_LOW }

        public void PostScoreToLeaderboard(string leaderboardId, long score, string jsonData, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("PostScoreToLeaderboard", p => Server.PostScoreToLeaderboard(p, leaderboardId, score, jsonData), success, failure, cbObject);
        }

        public void GetGlobalLeaderboardPage(string leaderboardId, SortOrder sortOrder, int startIndex, int endIndex, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("GetGlobalLeaderboardPage", p => Server.GetGlobalLeaderboardPage(leaderboardId, sortOrder == SortOrder.HIGH_TO_LOW, startIndex, endIndex), success, failure, cbObject);
        }
    }

    public class BrainCloudGroup
    {
        public void CreateGroup(string name, string groupType, bool isOpenGroup, GroupACL acl, string jsonData, string jsonOwnerAttributes, string jsonDefaultMemberAttributes, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            // The owner and default member attributes are dropped here; brainCloud stores them on
            // the members.
            BrainCloudClient.Send("CreateGroup", p => Server.CreateGroup(p, name, groupType, isOpenGroup, acl, jsonData), success, failure, cbObject);
        }

        public void GetMyGroups(SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("GetMyGroups", p => Server.GetMyGroups(p), success, failure, cbObject);
        }

        public void ListGroupsWithMember(string profileId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("ListGroupsWithMember", p => Server.ListGroupsWithMember(profileId), success, failure, cbObject);
        }

        public void ReadGroup(string groupId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("ReadGroup", p => Server.ReadGroup(p, groupId), success, failure, cbObject);
        }

        public void ReadGroupMembers(string groupId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("ReadGroupMembers", p => Server.ReadGroupMembers(p, groupId), success, failure, cbObject);
        }

        public void IncrementGroupData(string groupId, string jsonData, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("IncrementGroupData", p => Server.IncrementGroupData(p, groupId, jsonData), success, failure, cbObject);
        }

        public void JoinGroup(string groupId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("JoinGroup", p => Server.JoinGroup(p, groupId), success, failure, cbObject);
        }

        public void LeaveGroup(string groupId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("LeaveGroup", p => Server.LeaveGroup(p, groupId), success, failure, cbObject);
        }

        public void RemoveGroupMember(string groupId, string profileId, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("RemoveGroupMember", p => Server.RemoveGroupMember(p, groupId, profileId), success, failure, cbObject);
        }

        public void DeleteGroup(string groupId, long version, SuccessCallback success = null, FailureCallback failure = null, object cbObject = null)
        {
            BrainCloudClient.Send("DeleteGroup", p => Server.DeleteGroup(p, groupId, version), success, failure, cbObject);
        }
    }
}
