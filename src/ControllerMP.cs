/*
 * Sets up a car object for single-player or multiplayer mode and keeps its network state. In
 * Awake, the mp pref decides the mode. Single-player removes the voice, network and multiplayer UI
 * parts. Multiplayer splits on PhotonView.isMine: the local car stays drivable, while a remote
 * copy loses its driving parts, becomes kinematic and shows a name tag. ChangeCurrDataCar applies
 * a remote player's tuning string, and ChangeState keeps a set of state flags and sends the chosen
 * state to other players.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerMP : MonoBehaviour
{

    bool isMine = false;

    /// <summary>
    /// Starts at -1 and becomes the PhotonView owner ID in SetParam.
    /// </summary>
    public int player_id = -1;

    public Text Nickname;

    public Image Avatar;

    public string profileId;

    /// <summary>
    /// Keeps the last accepted set of fields from ChangeCurrDataCar.
    /// </summary>
    public string[] player_data = new string[10];

    PhotonView pv;

    [HideInInspector]
    public int last_value_state = 0;

    /// <summary>
    /// One flag per state index 0 to 2. Awake sets index 0 in multiplayer mode.
    /// </summary>
    bool[] old_state_car = new bool[3];
    void Awake()
    {
        // The mp pref must hold a string that bool.Parse accepts.
        if (bool.Parse(PlayerPrefs.GetString("mp")) == true)
        {
            old_state_car[0] = true;
            SetParam();
        }
        else
        {
            CleanMPMode();
            // In single-player mode this component removes itself after the cleanup.
            Destroy(GetComponent<ControllerMP>());
        }
    }

    void SetParam()
    {
        pv = GetComponent<PhotonView>();

        // isMine is read once here, so later changes of ownership are not picked up.
        isMine = pv.isMine;
        player_id = pv.ownerId;

        CleanMPObjs(isMine);
        SetNameObj(player_id);

        if (isMine == false)
        {
            //Если я буду наблюдатель
            for (int a = 0; a < PhotonNetwork.playerList.Length; a++)
            {
                // A remote copy takes its name from the player whose ID matches the view's owner.
                if (player_id == PhotonNetwork.playerList[a].ID)
                {
                    ChangeNick(PhotonNetwork.playerList[a].name);
                }
            }
        }
    }


    public void ChangeCurrDataCar(string _data)
    {
        // The string needs at least ten ;-separated fields, or the whole update is ignored. Fields
        // 1 and 4 set the wheels, 2 the body, 3 the horn sound, 5 the nickname colour, 6 the
        // plate, 8 the avatar and 9 the clan tag. The numeric fields go through int.Parse.
        string[] data = _data.Split(';');
        if (data.Length < 10)
        {
            return;
        }
        player_data = data;

        ChangeTuning ct = GetComponent<ChangeTuning>();

        ct.Init(true);
        ct.ChangeWheel(int.Parse(player_data[1]), int.Parse(player_data[4]), 1);
        ct.ChangeTuningBody(int.Parse(player_data[2]), true);

        GetComponent<VehicleMain>().SetBeepSource(int.Parse(player_data[3]));

        ct.ChangeColorNick(int.Parse(player_data[5]));
        ct.ChangeGosNomer(player_data[6]);

        ChangeAvatar(int.Parse(player_data[8]));

        ChangeClanTag(player_data[9]);
    }

    /// <summary>
    /// An ID of 0 removes the avatar object. IDs from 1 to 199 index AvatarsIcon. IDs of 200 and
    /// above index RealMoneyAvatarsIcon after 200 is subtracted, so 203 picks entry 3. IDs outside
    /// an array's length leave the sprite as it is.
    /// </summary>
    void ChangeAvatar(int avatar_id)
    {
        //Стандартные машинки
        if (avatar_id != 0)
        {
            Avatars avatars = GameObject.Find("Avatars").GetComponent<Avatars>();
            if (avatar_id < 200)
            {
                if (avatar_id > 0 && avatar_id < avatars.AvatarsIcon.Length)
                {
                    Avatar.sprite = avatars.AvatarsIcon[avatar_id];
                }
            }
            else//реалмани крыша
            {
                avatar_id -= 200;

                if (avatar_id < avatars.RealMoneyAvatarsIcon.Length)
                {
                    Avatar.sprite = avatars.RealMoneyAvatarsIcon[avatar_id];
                }
            }
        }
        else
        {
            Destroy(transform.Find("Body/CarIcons").transform.Find("RotationObj").transform.Find("Avatar").gameObject);
        }



    }

    public void PlayerVolume(bool action)
    {
        GetComponent<AudioSource>().enabled = action;
    }

    void ChangeClanTag(string _tag)
    {
        // Tags shorter than two characters are ignored. For example, the tag AB with the nickname
        // Max gives [AB]Max.
        if (_tag.Length >= 2)
        {
            Nickname.text = "[" + _tag + "]" + Nickname.text;
        }
    }

    void ChangeNick(string _name)
    {
        Nickname.text = _name;
    }

    void CleanMPMode()
    {
        // Removes the voice, audio and network components and the multiplayer UI, then tags the
        // car and all its collider children as Player.
        Destroy(GetComponent<PhotonVoiceRecorder>());
        Destroy(GetComponent<PhotonVoiceSpeaker>());

        Destroy(GetComponent<AudioSource>());

        Destroy(GetComponent<PhotonTransformView>());
        Destroy(GetComponent<PhotonView>());

        Destroy(transform.Find("Body/CarIcons").transform.Find("Recorder").gameObject);
        Destroy(transform.Find("Body/CarIcons").transform.Find("Speaker").gameObject);
        Destroy(transform.Find("Body/CarIcons").transform.Find("RotationObj").transform.Find("Nickname").gameObject);
        Destroy(transform.Find("Body/CarIcons").transform.Find("RotationObj").transform.Find("Avatar").gameObject);
        Destroy(GameObject.Find("Canvas").transform.Find("MainScreen").transform.Find("VoiceBtn").gameObject);
        Destroy(GameObject.Find("Canvas").transform.Find("MainScreen").transform.Find("Chat").gameObject);
        Destroy(GameObject.Find("Canvas").transform.Find("PauseWindow").transform.Find("AllPlayerVolumeBtn").gameObject);

        gameObject.tag = "Player";
        gameObject.transform.Find("Body/Mesh/Collider").tag = "Player";
        for (int i = 0; i < gameObject.transform.Find("Body/Mesh/Collider").childCount; i++)
        {
            gameObject.transform.Find("Body/Mesh/Collider").GetChild(i).tag = "Player";
        }
    }

    void CleanMPObjs(bool _isMine)
    {
        if (!_isMine)
        {
            // The Saloon object is destroyed only if it exists; the other paths here are expected
            // to exist.
            if (gameObject.transform.Find("Body/Mesh/Saloon"))
            {
                Destroy(gameObject.transform.Find("Body/Mesh/Saloon").gameObject);
            }

            Destroy(gameObject.transform.Find("ParticleVisuals").gameObject);
            Destroy(gameObject.GetComponent<CarController>());
            Destroy(gameObject.GetComponent<VehicleAudio>());
            Destroy(gameObject.GetComponent<SteerScript>());
            Destroy(gameObject.transform.Find("WheelControllers").gameObject);


            // Remote copies are tagged PlayerMP on the root and on the collider and its children,
            // which keeps them apart from the local Player car.
            gameObject.tag = "PlayerMP";
            gameObject.transform.Find("Body/Mesh/Collider").tag = "PlayerMP";
            for (int i = 0; i < gameObject.transform.Find("Body/Mesh/Collider").childCount; i++)
            {
                gameObject.transform.Find("Body/Mesh/Collider").GetChild(i).tag = "PlayerMP";
            }

            Destroy(this.transform.Find("WheelControllers").gameObject);
            Destroy(transform.Find("Body/CameraPoints").gameObject);

            Destroy(transform.Find("Body/Mesh/SWheel").gameObject);

            // A kinematic body is not moved by physics, so the copy only moves when its transform
            // is set.
            GetComponent<Rigidbody>().isKinematic = true;
            Nickname.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            gameObject.tag = "Player";
            gameObject.transform.Find("Body/Mesh/Collider").tag = "Player";

            // The local car does not show its own name or avatar.
            Destroy(Nickname.gameObject);
            Destroy(Avatar.gameObject);
        }
    }

    void SetNameObj(int _player_id)
    {
        gameObject.name = "Player#" + _player_id;
    }

    /// <summary>
    /// Keeps one flag per state and sends the lowest still on; with states 1 and 2 on, turning 2
    /// off sends 1.
    /// </summary>
    public void ChangeState(int _value, bool _action)
    {
        //Сброс состояния когда игрок едет в базу уже выключенный
        if (_value == 0)
        {
            // State 0 clears flags 1 and 2 before being applied, so a car that is turned off drops
            // any earlier states.
            for (int i = 1; i < old_state_car.Length; i++)
            {
                old_state_car[i] = false;
            }
        }

        // _value must be 0, 1 or 2 to index the three flags.
        old_state_car[_value] = _action;

        if (!_action)
        {
            // The loop checks index 2 and then index 1, and the last flag found on wins. If both
            // are still on, 1 is chosen; if none is on, the state falls back to 0.
            for (int i = 1; i < old_state_car.Length; i++)
            {
                if (old_state_car[old_state_car.Length - i] == true)
                {
                    _value = old_state_car.Length - i;
                    _action = true;
                }
            }
        }

        if (!_action)
        {
            _value = 0;
        }

        last_value_state = _value;

        //Передать всем наблюдаетелям состояние машины (присоединяемся на ходу)
        GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ChangeStateMP", PhotonTargets.Others, PhotonNetwork.player.ID, _value);
    }

}
