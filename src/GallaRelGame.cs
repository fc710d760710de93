/*
 * Links players in the Photon room to brainCloud friend and group services to drive a player info
 * window and clan joining. Start loads stored credentials and authenticates if the client is not
 * already authenticated. InfoPlayer requests the friend list and the chosen player's groups. Their
 * callbacks hide the loader and show the add-friend or add-clan button. AddClan joins
 * PotentialGroupId only when the local user has no group, so PotentialGroupId and
 * PotentialGroupName must be set before it runs. UpdateUserRoomName stores the current room name
 * and avatar in the user's summary friend data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BrainCloud;
using SimpleJSON;

public class GallaRelGame : MonoBehaviour {

    public bool isAuth;
    public string _username = string.Empty;
    public string _password = string.Empty;
    public GameObject InfoPlayerWin;
    public JSONNode friendList;
    public string PotentialGroupId = string.Empty;
    public string PotentialGroupName = string.Empty;

    void Start()
    {
        _username = PrefsJSON.GetString("player", "username");
        _password = PrefsJSON.GetString("player", "password");

        Init();
    }

    public void Init()
    {
        if (!BrainCloudClient.Get().Authenticated)
        {
            BrainCloudWrapper.Initialize();
            BrainCloudWrapper.GetInstance().AuthenticateUniversal(_username, _password, true, null, null, null);
        }
    }

    public void InfoPlayer(int _player_id = 0)
    {
        Init();

        // The friend-list callback identifies the player through ChatManager.select_pl_id rather
        // than _player_id, so both should refer to the same player before this is called.
        BrainCloudClient.Instance.FriendService.ListFriends(BrainCloudFriend.FriendPlatform.brainCloud, false, SuccessLoadFriends, ErrorLoadFriends, null);

        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if(PhotonNetwork.playerList[i].ID == _player_id)
            {
                // The Photon player's UserId custom property supplies the brainCloud id for the
                // group lookup. If no player has this ID, no group request is sent.
                BrainCloudClient.Instance.GroupService.ListGroupsWithMember((string)PhotonNetwork.playerList[i].customProperties["UserId"], SuccessGroupPlayer, null, null);
            }
        }
    }

    public void SuccessGroupPlayer(string responseData, object cbObject)
    {
        var json_res = JSONNode.Parse(responseData);
        
        // Only a player in no group gets the clan button. When groups exist, this method changes
        // neither the loader nor the button.
        if (json_res["data"]["groups"].Count <= 0)
        {
            GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("Loader").gameObject.SetActive(false);
            GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonClanAdd").gameObject.SetActive(true);
        }
    }

    void SuccessLoadFriends(string responseData, object cbObject)
    {
        friendList = JSONNode.Parse(responseData);
        int id_pl = GameObject.Find("MAIN").GetComponent<ChatManager>().select_pl_id;

        // Acts only while a GameObject named for the selected player exists; for example, id 3
        // looks up "Player#3".
        if (GameObject.Find("Player#" + id_pl))
        {

            bool addButton = true;

            // addButton stays true when the list is empty or when no friend's playerId equals
            // userId. If the selected player is not in the room, userId stays empty.
            if (friendList["data"]["friends"].Count >= 1)
            {
                string userId = string.Empty;
                for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
                {
                    if(PhotonNetwork.playerList[i].ID == id_pl)
                    {
                        userId = PhotonNetwork.playerList[i].customProperties["UserId"].ToString();
                    }
                }

                for(int i = 0; i < friendList["data"]["friends"].Count; i++)
                {
                    if(friendList["data"]["friends"][i]["playerId"].AsString == userId)
                    {
                        addButton = false;
                    }
                }
            }

            GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("Loader").gameObject.SetActive(false);
            GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonFriendAdd").gameObject.SetActive(addButton);
        }
    }

    void ErrorLoadFriends(int status, int reasonCode, string jsonError, object cbObject)
    {
        // On failure the add-friend button is still shown, just as when the player is not yet a
        // friend.
        GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("Loader").gameObject.SetActive(false);
        GameObject.Find("MAIN").GetComponent<ChatManager>().infoWin.transform.Find("ActionPlayer").Find("ButtonFriendAdd").gameObject.SetActive(true);
    }

    public void AddFriend(string _playerId)
    {
        IList<string> _playerIds = new List<string>();
        // AddFriends takes a list, so the single id is wrapped in one.
        _playerIds.Add(_playerId);

        BrainCloudClient.Instance.FriendService.AddFriends(_playerIds, SuccessAddFriend, ErrorAddFriend, null);
    }

    void SuccessAddFriend(string responseData, object cbObject)
    {

    }

    void ErrorAddFriend(int status, int reasonCode, string jsonError, object cbObject)
    {
        print(jsonError);
    }

    public void CancelClan()
    {
        GameObject.Find("Canvas").transform.Find("AddClanWin").gameObject.SetActive(false);
    }

    public void AddClan()
    {
        GameObject.Find("Canvas").transform.Find("AddClanWin").gameObject.SetActive(false);
        BrainCloudClient.Instance.GroupService.GetMyGroups(SuccessGetMyGroup, null, null);
    }

    void SuccessGetMyGroup(string responseData, object cbObject)
    {
        var json_res = JSONNode.Parse(responseData);

        // A user who already belongs to any group is not joined, so this path joins at most one
        // clan.
        if (json_res["data"]["groups"].Count <= 0)
        {
            BrainCloudClient.Instance.GroupService.JoinGroup(PotentialGroupId, SuccessJoinGroup, null, null);
        }
    }

    void SuccessJoinGroup(string responseData, object cbObject)
    {
        Toast.Show("" + Lang.mess["joined_clan"]);
        // The ticker message names the local player and PotentialGroupName, so that field must
        // still hold the joined group's name here.
        MainScript.ShowTextTicker("Игрок " + PrefsJSON.GetString("player", "local_name") + " вступил в клан " + PotentialGroupName);
    }

    public void UpdateUserRoomName()
    {
        // JSONData.ToString quotes and escapes the room name, while the avatar int is quoted by
        // hand. For example, room A with avatar 5 gives { "room_name" : "A", "avatar" : "5" }.
        var update_latest_name_json = "{ \"room_name\" : " + new JSONData(PhotonNetwork.room.name).ToString() + ", " + "\"avatar\" : \"" + PrefsJSON.GetInt("player", "avatar") + "\" }";
        BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData(update_latest_name_json, null, null, null);
    }
}
