/*
 * Runs the local player's in-game multiplayer side. Start turns off the voice recorder on the car
 * in MainScript.car, and TalkOn and TalkOff switch voice sending from the voice button. The Photon
 * callbacks react to players joining and leaving. When a player leaves, their voice-list row is
 * removed and a ticker message is posted. When a player joins, the local car's current state is
 * sent again through RPCs on the MAINMP PhotonView, so the new copy of this car matches what the
 * local player sees.
 */
using Photon;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BrainCloudUnity;
using System.Collections.Generic;

public class ConnectInGame : Photon.MonoBehaviour
{

    public Button VoiceBtn;
    public Sprite[] VoiceIconBtn;

    public GameObject ReconnectWin;

    PhotonVoiceRecorder rec;

    void Start()
    {
        PlayerPrefs.SetInt("in_game", 1);

        // Start assumes MainScript.car already exists and has a PhotonVoiceRecorder; TalkOn and
        // TalkOff use rec without checking it.
        rec = MainScript.car.GetComponent<PhotonVoiceRecorder>();
        // Transmit and Detect both start off, so no voice is sent until TalkOn sets Transmit.
        rec.Transmit = false;
        rec.Detect = false;

        if (PhotonNetwork.inRoom)
        {
            GameObject.Find("GallaRel").GetComponent<GallaRelGame>().UpdateUserRoomName();
        }
    }

    public GameObject CreateMpPlayer(string _prefab_name)
    {
        // Spawns the named prefab for every room member at the StartPointCar0 position and
        // rotation, in group 0. The caller gets back the local instance.
        return PhotonNetwork.Instantiate(_prefab_name, GameObject.Find("StartPointCar0").transform.position, GameObject.Find("StartPointCar0").transform.rotation, 0);
    }

    public void TalkOn()
    {
        // Voice is turned on only when the player-volume setting is on. Otherwise the player is
        // asked to turn that setting on, and Transmit stays false.
        if(GameObject.Find("MAIN").GetComponent<Settings>().volume_player)
        {
            rec.Transmit = true;
            // Sprite index 1 marks talking and index 0, set in TalkOff, marks silent, so
            // VoiceIconBtn needs at least two entries.
            VoiceBtn.image.sprite = VoiceIconBtn[1];
        }
        else
        {
            new MobileNativeMessage("" + Lang.mess["attention"] + "!", "" + Lang.mess["please_on_player_vol"]);
        }
    }


    public void TalkOff()
    {
        rec.Transmit = false;
        VoiceBtn.image.sprite = VoiceIconBtn[0];
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // An open chat is closed by calling OpenWindow again, the same way the OpenWindow
        // coroutine does it.
        if(GetComponent<ChatManager>().is_open)
        {
            GetComponent<ChatManager>().OpenWindow();
        }

        // Voice-list rows are named player_ plus the Photon ID, for example player_3. The leaving
        // player's row is destroyed only if it is found.
        Transform UserVoiceBlock = GameObject.Find("Canvas").transform.Find("MainScreen").Find("VoiceListActive").Find("Scroll View").Find("Viewport").Find("Content").Find("player_" + player.ID);
        if (UserVoiceBlock)
        {
            Destroy(UserVoiceBlock.gameObject);
        }

        // If the leaver was the player picked for a vote kick, the message reports a kick and the
        // vote window is hidden. Otherwise a plain leave message is shown.
        if (GameObject.Find("MAINMP").GetComponent<DataSend>().SelectKickPlayerID == player.ID)
        {
            MainScript.MyShowTextTicker("" + Lang.mess["OnPhotonPlayerDisconnected1"] + ' ' + player.name + ' ' + Lang.mess["kiks2"].ToString().ToLower() + "");

            GameObject.Find("Canvas").transform.Find("VoteKickWin").gameObject.SetActive(false);
        }
        else
        {
            MainScript.MyShowTextTicker("" + Lang.mess["OnPhotonPlayerDisconnected1"] + ' ' + player.name + ' ' + Lang.mess["OnPhotonPlayerDisconnected2"] + "");            
        }

    }


    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        // The chat is closed three seconds after the join, through the coroutine below.
        StartCoroutine(OpenWindow());
        MainScript.MyShowTextTicker("" + Lang.mess["OnPhotonPlayerDisconnected1"] + ' ' + player.name + ' ' + Lang.mess["OnPhotonPlayerConnected1"] + "");

        //Если главный за рулем - в фоне обновить на игроках состояние машины (фары, газель и т.д.)	
        if (MainScript.car.GetComponent<ControllerMP>().last_value_state != 0)
        {
            // Each RPC goes to all other players, not only the newcomer. It carries the local
            // player ID so receivers update the right car. States that are off are not sent.
            GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ChangeStateMP", PhotonTargets.Others, PhotonNetwork.player.ID, MainScript.car.GetComponent<ControllerMP>().last_value_state);
        }

        VehicleMain vm = MainScript.car.GetComponent<VehicleMain>();

        if (vm._activate_gryz_cache)
        {
            // The cargo state is sent from VehicleMain's cached values, and only while cargo is
            // active.
            GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActivateGryzMP", PhotonTargets.Others, PhotonNetwork.player.ID, vm._activate_gryz_cache, vm._type_gryz_cache, vm._trailer_gryz_cache);
        }

        if (vm.state_emer)
        {
            GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("EmergencyMP", PhotonTargets.Others, PhotonNetwork.player.ID, true);
        }

        if (MainScript.is_pricep_curr)
        {
            // The trailer RPC also sends the cached cargo type.
            GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("Trailer", PhotonTargets.Others, PhotonNetwork.player.ID, true, vm._type_gryz_cache);
        }
    }

    IEnumerator OpenWindow()
    {
        yield return new WaitForSeconds(3);

        //Если открыт чат, закрыть его для просмтротра игроков
        if (GetComponent<ChatManager>().is_open)
        {
            GetComponent<ChatManager>().OpenWindow();
        }
    }

    public void OnDisconnectedFromPhoton()
    {
        if(Settings.log)
            Debug.Log("Отключен от сервера");

        // Losing the Photon connection while in game always opens the reconnect window.
        ReconnectWin.SetActive(true);
    }

}
