// Stand-in for the Photon PUN client's types (in process, one client): views, players, rooms,
// room options, states, the RPC attribute, score extensions and the property Hashtable.
using System;

namespace ExitGames.Client.Photon
{
    // Property table: a missing key reads as null.
    public class Hashtable : System.Collections.Hashtable
    {
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

public enum ClientState
{
    PeerCreated, ConnectingToNameServer, ConnectedToNameServer, Authenticating, DisconnectingFromNameServer,
    ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, ConnectingToGameserver, Joining, Joined, Disconnecting,
    Disconnected
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    // 0: a scene view, owned by the master client
    public int ownerId;

    public bool isMine { get { return ownerId == 0 ? PhotonNetwork.IsMaster : ownerId == PhotonNetwork.player.ID; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.SendRpc(this, methodName, target, parameters ?? new object[0]);
    }
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get; set; }
    public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();

    internal PhotonPlayer(int id, string name) { ID = id; this.name = name; }

    // Merges: a null value removes the key.
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        // A null table throws here; PUN's PhotonPlayer returns without change when given null.
        foreach (System.Collections.DictionaryEntry e in propertiesToSet)
        {
            if (e.Value == null) customProperties.Remove(e.Key);
            else customProperties[e.Key] = e.Value;
        }
    }

    public override string ToString() { return "#" + ID + " '" + name + "'"; }
}

public class RoomInfo
{
    public string name { get; internal set; }
    public virtual int playerCount { get; internal set; }
    public int maxPlayers { get; internal set; }
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
    public ExitGames.Client.Photon.Hashtable customProperties { get; internal set; } = new ExitGames.Client.Photon.Hashtable();
}

// A room as the server keeps it; PhotonNetwork.room is the one the local player is in.
public class Room : RoomInfo
{
    internal readonly System.Collections.Generic.List<PhotonPlayer> players = new System.Collections.Generic.List<PhotonPlayer>();
    internal string[] lobbyProps = new string[0];
    internal int nextActor = 1;
    internal int masterId;

    public override int playerCount { get { return players.Count; } }

    internal bool Full { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }
}

public class RoomOptions
{
    public bool IsOpen = true;
    public bool IsVisible = true;
    public byte MaxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public static class ScoreExtensions
{
    const string Key = "score";

    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
        h[Key] = player.GetScore() + scoreToAddToCurrent;
        player.SetCustomProperties(h);
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object v = player.customProperties[Key];
        return v is int ? (int)v : 0;
    }
}
