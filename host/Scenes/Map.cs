// Plays the part of Unity's map scene files "0" and "1" (one builder; the maps differ in their
// minimap, which the code picks by the scene's name): the objects, components and inspector values
// the map's code looks up or reads, by its names and paths, for single play and for an online room
// (PlayerPrefs "mp"). MAIN and Canvas share the parent "Level", as ls_mapmanager looks the map up
// from MAIN's parent. The physics is not rebuilt: the car moves when a test moves it; triggers and
// collisions come from the host. Art and sounds are blank placeholders; cars, trailers, wheels and
// icons are placeholder prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class MapScene
    {
        public static void Build0() { Build(); }
        public static void Build1() { Build(); }

        const string c = "Level/Canvas/";
        /// <summary>
        /// The enum's names come in declared order. Cargo indices in the kit rules and in the
        /// minimap icons follow this order.
        /// </summary>
        static readonly string[] Cargo = Enum.GetNames(typeof(StartMissionObj.TypeGryz));
        /// <summary>
        /// The first letter is the side and the second the axle; the garage names the rear wheels
        /// LB and RB instead.
        /// </summary>
        static readonly string[] Wheels = { "LF", "RF", "LR", "RR" };
        // CarIDs of the menu (car_0 … car_11); the trucks take the truck wheels as their wheel 0.
        static readonly int[] Trucks = { 3, 5, 7, 9, 10, 11 };
        static readonly Vector3 Spawn = new Vector3(300, 0, -700);

        static void Build()
        {
            Begin();
            O("Lang", typeof(Lang));
            GameObject main = O("Level/MAIN", typeof(MainScript), typeof(ParamCar), typeof(Rope), typeof(ChatManager), typeof(ConnectInGame),
                typeof(ls_mapmanager), typeof(PrefabManager), typeof(WheelCollisionManager), typeof(TruckManager), typeof(VehicleMobileInput),
                typeof(Settings), typeof(ProfileManager));
            O("Level/Canvas", typeof(Canvas));

            // The screens and windows that the map's code finds by path.
            O(c + "MainScreen/ButtonsControl/SWheelUI");
            O(c + "MainScreen/OpenFastPanel", Img);
            O(c + "MainScreen/FastPanel/Avarika", Img);
            O(c + "MainScreen/FastPanel/Privod", Img);
            O(c + "MainScreen/LebedkaBtn", Img, Btn);
            O(c + "MainScreen/LebedkaBtn/Text", Txt);
            O(c + "MainScreen/CameraBtn/CameraNumText", Txt);
            O(c + "MainScreen/VoiceListActive/Scroll View/Viewport/Content");
            O(c + "PauseWindow/MoneyBlock/MoneyAll", Txt);
            O(c + "PauseWindow/MoneyBlock/MoneyRound", Txt);
            O(c + "PauseWindow/Map/MoneyBlock");
            O(c + "PauseWindow/AllPlayerVolumeBtn", Btn);
            string offer = c + "MissionWindow/Image/";
            O(offer + "ButtonDisable", Btn);
            O(offer + "InfoText/TextType", Txt);
            O(offer + "InfoText/bg-map/Map", Img);
            O(offer + "ButtonEnable/ButtonNonePricep/price", Txt);
            O(offer + "ButtonEnable/ButtonPricep/price", Txt);
            Hidden(c + "TimerWindow");
            O(c + "TimerWindow/Text", Txt);
            Hidden(c + "ReconnectWin");
            O(c + "ReconnectWin/background/Text", Txt);
            Hidden(c + "AddClanWin");
            O(c + "AddClanWin/Text", Txt);
            Hidden(c + "VoteKickWin");
            foreach (string name in new[] { "BtnNo", "BtnYes" }) O(c + "VoteKickWin/" + name, Btn);
            foreach (string name in new[] { "Text", "Count" }) O(c + "VoteKickWin/" + name, Txt);
            O(c + "Ticker/Mask", Img);
            O(c + "Ticker", typeof(Animator), typeof(Ticker)).GetComponent<Ticker>().text = C<Text>(c + "Ticker/Mask/Text");
            C<Ticker>(c + "Ticker").scrollSpeed = 100;

            MainScript ms = main.GetComponent<MainScript>();
            Achievement achievements = Shared.Achievements();
            // Index 2 is Chat, which chat.chatGO takes below. The achievements list is appended as
            // index 6 and is hidden too.
            ms.Pages = new[] { "PauseWindow", "MissionWindow", "Chat", "HelpRepairWin", "HelpFuelWin", "KickWin" }
                .Select(p => Hidden(c + p)).Concat(new[] { achievements.achiv_list }).ToArray();
            achievements.achiv_list.SetActive(false);
            ms.FastPanel = Hidden(c + "MainScreen/FastPanel");
            ms.SpriteIcons = new[] { "avarika_off", "avarika_on", "fast_panel_shown", "fast_panel_hidden" }.Select(Blank).ToArray();
            ms.CrashToRepairBtn = Hidden(c + "MainScreen/CrashToRepairBtn", Btn);
            ms.Beeps = Enumerable.Range(0, 6).Select(i => new AudioClip { name = "beep" + i, length = 1f }).ToArray();
            // Red rises and green falls by 0.1 per step, so colour 3 is (0.3, 0.7, 0.5).
            ms.ColorNick = Enumerable.Range(0, 10).Select(i => new Color(i / 10f, 1f - i / 10f, 0.5f)).ToArray();
            ms.Truck_Wh_forw = Prefab("TruckWheelFront");
            ms.Truck_Wh_rear = Prefab("TruckWheelRear");
            ms.TrailersPrefabs = new GameObject[0];
            ms.WheelsPrefabs = new GameObject[0];
            ms.CarsPrefabs = Enumerable.Range(0, 12).Select(Car).ToArray();
            // Each car is registered with Photon under its name, Car0 to Car11.
            foreach (GameObject car in ms.CarsPrefabs) PhotonNetwork.RegisterPrefab(car.name, car);

            ParamCar pc = main.GetComponent<ParamCar>();
            pc.PrivodBack = Blank("privod_back");
            pc.PrivodFront = Blank("privod_front");
            pc.PrivodAll = Blank("privod_all");
            pc.ArrowFuel = O(c + "MainScreen/Fuel/Arrow");
            pc.FuelLine = C<Image>(c + "MainScreen/Fuel/Line");
            pc.text_fuel_curr = C<Text>(c + "MainScreen/Fuel/Text");
            pc.IconEngineStart = C<Image>(c + "MainScreen/EngineBtn");
            pc.EngineSprite = new[] { Blank("engine_off"), Blank("engine_on") };
            pc.transmissionText = C<Text>(c + "MainScreen/Transmission/Text");
            // Transmission markers 1 to 3 start hidden.
            pc.transmissions = new[] { "1", "2", "3" }.Select(n => Hidden(c + "MainScreen/Transmission/" + n)).ToArray();

            main.GetComponent<Rope>().RopeSprite = new[] { Blank("rope_off"), Blank("rope_on") };

            ls_mapmanager mm = main.GetComponent<ls_mapmanager>();
            O(c + "MainScreen/MiniMap", typeof(Animator));
            O(c + "MainScreen/MiniMap/Rect/MiniMap", Img);
            mm.DirectionPointer = O(c + "MainScreen/MiniMap/Rect/MiniMap/Pointer", Img);
            mm.PrefabPlayer = Prefab("IconPlayer", Img);
            mm.PrefabIcon = Prefab("Icon", Img);
            // Red grows by 25 per step, from 0 up to 225 at i = 9, within a byte.
            mm.colorplayer = Enumerable.Range(0, 10).Select(i => new Color32((byte)(25 * i), 200, 60, 255)).ToArray();
            // Four fixed icons come first, so cargo k has icon 4 + k.
            mm.icons = new[] { "icon_fuel", "icon_start", "icon_checkpoint", "icon_finish" }.Concat(Cargo.Select(n => "cargo_" + n)).Select(Blank).ToArray();
            mm.arrowSprite = Blank("arrow");
            mm.arrowDirectionMapMissionColor = Color.green;
            mm.minimaps = Blanks("minimap", 2);

            PrefabManager pm = main.GetComponent<PrefabManager>();
            // Eight wheel prefabs, Wheel0 to Wheel7; several share a type.
            WheelType[] wheelTypes = { WheelType.Road, WheelType.Road, WheelType.Tractor, WheelType.Mud, WheelType.Mud, WheelType.Swamp, WheelType.Swamp, WheelType.Chains };
            pm.wheelPrefabs = wheelTypes.Select((t, i) => new WheelPrefab { prefab = Prefab("Wheel" + i), type = t, texture = new Texture2D(1, 1) }).ToArray();
            // One row per SurfaceType (Default, Water, Dirt, Sand, Road1, Road2), one value per WheelType.
            float[][] frictions = {
                new[] { 1f, 1.05f, 1.1f, 1.1f, 1.2f }, new[] { 0.6f, 0.7f, 0.8f, 0.9f, 0.8f }, new[] { 0.5f, 0.8f, 1f, 1.1f, 1.2f },
                new[] { 0.6f, 0.8f, 0.9f, 1f, 1.1f }, new[] { 1.2f, 1f, 0.9f, 0.9f, 0.8f }, new[] { 1.1f, 1f, 0.9f, 0.9f, 0.8f } };
            pm.wheelFrictions = frictions.Select(f => new TwoArray { arr = f }).ToArray();
            // One particle prefab per SurfaceType, in declared order.
            pm.particlePrefabs = Enum.GetNames(typeof(SurfaceType))
                .Select(s => Prefab("Particles" + s, typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystem>()).ToArray();

            TruckManager tm = main.GetComponent<TruckManager>();
            tm.truckPrefabSmall = Trailer("TrailerSmall");
            tm.truckPrefabBig = Trailer("TrailerBig");

            // The online parts: chat, the player list and the player's info window.
            ChatManager chat = main.GetComponent<ChatManager>();
            string box = c + "Chat/Background/ChatBase/BackgroundsMiddle/BackgroundChat/";
            // This is the Chat page from ms.Pages.
            chat.chatGO = ms.Pages[2];
            chat.contentMessage = O(box + "Messages").transform;
            chat.inputField = C<InputField>(box + "Input");
            O(box + "Input/SendMessage", Btn);
            chat.prefabMessage = Prefab("Message");
            In(chat.prefabMessage, "Text", Txt);
            chat.prefabPlayer = Prefab("PlayerRow", Img);
            In(chat.prefabPlayer, "Text", Txt);
            chat.contentPlayer = O(c + "Chat/Background/Players/Viewport/Content").transform;
            chat.infoServerText = C<Text>(c + "Chat/Background/InfoServer");
            chat.nameServerText = C<Text>(c + "Chat/Background/NameServer");
            chat.CountMessage = C<Text>(c + "MainScreen/Chat/Count");
            chat.CountMessage.text = "0";
            chat.newMessageImage = Hidden(c + "MainScreen/Chat/New", Img);
            string info = c + "InfoPlayer/";
            chat.infoWin = Hidden(c + "InfoPlayer");
            foreach (string name in new[] { "ButtonKick", "ButtonFriendAdd", "ButtonClanAdd" }) O(info + "ActionPlayer/" + name, Img, Btn);
            O(info + "Loader");
            chat.GosNomerImg = O(info + "GosNomer", Img);
            chat.GosNomer1 = C<Text>(info + "GosNomer/Part1");
            chat.GosNomer2 = C<Text>(info + "GosNomer/Part2");
            chat.Avatar = C<Image>(info + "Avatar");
            chat.IconCars = Blanks("car", 12);
            chat.InfoPlayerTitle = C<Text>(info + "Title");
            chat.Nickname = C<Text>(info + "Nickname");
            chat.Level = C<Text>(info + "Level");
            chat.Zarabotano = C<Text>(info + "Zarabotano");
            chat.ADMAction = O(info + "ADMAction");
            chat.PlAction = O(info + "PlAction");
            O(info + "PlAction/Background/BBVoicePl/off");
            O(info + "PlAction/Background/BBChatPl/off");

            ConnectInGame connect = main.GetComponent<ConnectInGame>();
            connect.VoiceBtn = O(c + "MainScreen/VoiceBtn", Img, Btn).GetComponent<Button>();
            connect.VoiceIconBtn = new[] { Blank("voice_off"), Blank("voice_on") };
            connect.ReconnectWin = O(c + "ReconnectWin");

            O("MAINMP", typeof(PhotonView), typeof(DataSend));
            GameObject camera = O("MainCamera", typeof(Camera), typeof(CameraController), typeof(TBOrbit));
            camera.tag = "MainCamera";
            C<GallaRelGame>("GallaRel");
            Avatars avatars = C<Avatars>("Avatars");
            avatars.AvatarsIcon = Blanks("avatar", 12);
            avatars.RealMoneyAvatarsIcon = Blanks("avatar_real", 3);
            Shared.Toast();

            // Missions: 0 boxes with a trailer allowed; 1 vegetables through two checkpoints; 2 barrels
            // against a one-minute timer, to a finish far north; 3 logs (a cargo the first body kit
            // does not allow).
            Mission mission = C<Mission>("MissionsGroup");
            // A timer of -1 means none. Only mission 2 has a timer, of 60.
            mission.Missions = new[] {
                Task(0, StartMissionObj.TypeGryz.Boxes, 1000, true, -1, new Vector3(340, 0, -700), new Vector3(520, 0, -520)),
                Task(1, StartMissionObj.TypeGryz.Ovoshi, 1500, false, -1, new Vector3(300, 0, -650),
                    new Vector3(300, 0, -550), new Vector3(400, 0, -450), new Vector3(500, 0, -400)),
                Task(2, StartMissionObj.TypeGryz.Barrels, 1200, false, 60, new Vector3(260, 0, -700), new Vector3(300, 0, -300)),
                Task(3, StartMissionObj.TypeGryz.Brevna, 2000, false, -1, new Vector3(300, 0, -760), new Vector3(600, 0, -760)) };

            // Six start points, 4 apart along x: StartPointCar0 at (300, 0, -700) up to
            // StartPointCar5 at (320, 0, -700).
            for (int i = 0; i < 6; i++) O("StartPointCar" + i).transform.position = Spawn + new Vector3(4 * i, 0, 0);
            O("Skidmarks", typeof(Skidmarks), typeof(MeshFilter), typeof(MeshRenderer));
            O("KydaForTree");
            // Flat ground 59 above the terrain's origin: Rope anchors at the sampled height − 59, i.e. 0.
            GameObject terrain = O("Terrain", typeof(Terrain), typeof(BoxCollider));
            terrain.tag = "Terrain";
            terrain.GetComponent<Terrain>().flatHeight = 59;
            // Stump and Rock are solid and tagged "Terrain".
            Place("Stump", "Terrain", new Vector3(310, 0, -680), false);
            Place("Rock", "Terrain", new Vector3(310, 0, -400), false);

            // The fuel station stands at (320, 0, -700), the spot of StartPointCar5.
            Zapravka station = Place("Zapravka", "Untagged", new Vector3(320, 0, -700), true, typeof(Zapravka), typeof(ls_drawicon)).GetComponent<Zapravka>();
            station.GetComponent<ls_drawicon>().Type = TypeIcon.Zapravka;
            station.amount_fuel_title = C<TextMesh>("Zapravka/Sign/Text");
            Place("Water", "Untagged", new Vector3(280, 0, -720), true, typeof(WaterPlusScript), typeof(MeshRenderer));
            Place("River", "Untagged", new Vector3(270, 0, -720), true, typeof(ls_river_move));
            Place("Shlagbaum", "Untagged", new Vector3(330, 0, -740), true, typeof(ls_shlagbaum));
            O("Shlagbaum/gate");
            Place("House", "Untagged", new Vector3(330, 0, -690), false, typeof(RespawnPlayer));
            // The mud zone is centred on Spawn, where StartPointCar0 stands, so a car there starts
            // inside it.
            SurfaceProperties mud = Place("Mud", "Surface", Spawn, true, typeof(SurfaceProperties)).GetComponent<SurfaceProperties>();
            mud.type = SurfaceType.Dirt;
            mud.drag = 2f;
            mud.viscosity = 0.8f;
            Animal(O("Deer"), new Vector3(360, 0, -720));

            LevelGenerator generator = C<LevelGenerator>("LevelGenerator");
            generator.ObjectsRequired = new GameObject[0];
            generator.ForestRequired = Prefab("Forest");
            generator.ForestBeauty = Prefab("ForestBeauty");
            generator.Animals = Prefab("Animals");
            // A second deer lives inside the Animals prefab of the level generator.
            Animal(In(generator.Animals, "Deer"), new Vector3(380, 0, -650));
        }

        /// A world object at a position, with a tag, a box collider (a trigger zone or a solid one)
        /// and its components.
        static GameObject Place(string name, string tag, Vector3 position, bool trigger, params Type[] components)
        {
            // The BoxCollider is always added first, before the given components.
            GameObject go = O(name, new[] { typeof(BoxCollider) }.Concat(components).ToArray());
            go.tag = tag;
            go.transform.position = position;
            go.GetComponent<BoxCollider>().isTrigger = trigger;
            return go;
        }

        /// An animal with its idle and death clips (in this order).
        static void Animal(GameObject go, Vector3 position)
        {
            go.tag = "Animal";
            go.transform.position = position;
            Animation anim = go.AddComponent<Animation>();
            anim.AddClip(new AnimationClip { name = "idle", length = 1f }, "idle");
            anim.AddClip(new AnimationClip { name = "death", length = 2f }, "death");
            go.AddComponent<BoxCollider>();
            go.AddComponent<Animal>();
        }

        /// A mission: its start zone and its finish, or a chain of checkpoints ending at the finish
        /// (the points after the first are shown by the one before).
        static Mission.MissionObject Task(int id, StartMissionObj.TypeGryz cargo, int award, bool trailer, int timer, Vector3 start, params Vector3[] points)
        {
            GameObject s = Place("MissionsGroup/Start" + id, "Untagged", start, true, typeof(StartMissionObj), typeof(ls_drawicon));
            StartMissionObj so = s.GetComponent<StartMissionObj>();
            so._TypeeGryz = cargo;
            so.award = award;
            so.pricep = trailer;
            so.timer = timer;
            s.GetComponent<ls_drawicon>().Type = TypeIcon.Gruz;
            GameObject next = null;
            // The points are built last to first, so each finish can point at the next one already
            // made. All but the last are checkpoints, and every later point starts hidden. For
            // mission 1, Finish1_2 is built as the plain finish, then Finish1_1 and Finish1_0
            // become checkpoints, and Finish1_0 is returned.
            for (int k = points.Length - 1; k >= 0; k--)
            {
                GameObject f = Place("MissionsGroup/Finish" + id + "_" + k, "Untagged", points[k], true, typeof(FinishMissionObj), typeof(ls_drawicon));
                f.GetComponent<ls_drawicon>().Type = TypeIcon.FinishGruz;
                f.GetComponent<FinishMissionObj>().CheckpointEvent = next != null;
                f.GetComponent<FinishMissionObj>().NextPoint = next;
                if (next != null) next.SetActive(false);
                next = f;
            }
            return new Mission.MissionObject { StartMission = s, FinishMission = next };
        }

        /// A trailer (Truck) with a cargo object per cargo name and two wheels.
        static GameObject Trailer(string name)
        {
            GameObject t = Prefab(name, typeof(Rigidbody), typeof(Truck));
            Truck truck = t.GetComponent<Truck>();
            truck.parentGryz = In(t, "Gryz").transform;
            foreach (string n in Cargo) In(t, "Gryz/" + n).SetActive(false);
            truck.wheelColliders = new[] { "L", "R" }.Select(s => C<WheelCollider>(t, "WheelColliders/" + s)).ToArray();
            truck.wheelVisuals = new[] { "L", "R" }.Select(s => In(t, "MeshWheels/" + s).transform).ToArray();
            return t;
        }

        /// The car of a CarID with the parts its scripts look up.
        static GameObject Car(int id)
        {
            bool truck = Trucks.Contains(id);
            GameObject car = Prefab("Car" + id, typeof(Rigidbody), typeof(CarController), typeof(VehicleMain), typeof(ChangeTuning), typeof(InfoCar),
                typeof(PhotonView), typeof(PhotonVoiceRecorder), typeof(PhotonVoiceSpeaker), typeof(AudioSource), typeof(PhotonTransformView),
                typeof(VehicleAudio), typeof(SteerScript), typeof(ControllerMP), typeof(ls_drawicon));
            car.GetComponent<Rigidbody>().mass = truck ? 3000 : 1200;
            car.GetComponent<ls_drawicon>().Type = TypeIcon.Player;

            In(car, "Body/COM").transform.localPosition = new Vector3(0, 0.3f, 0);
            In(car, "Body/Mesh/Collider", typeof(BoxCollider));
            In(car, "Body/Mesh/Saloon");
            VehicleAudio audio = car.GetComponent<VehicleAudio>();
            In(car, "Body/Audio/Beep", typeof(AudioSource));
            audio.EngineAudio = C<AudioSource>(car, "Body/Audio/Engine");
            audio.EngineAudio.loop = true;
            audio.StartEngineAudio = C<AudioSource>(car, "Body/Audio/StartEngine");
            audio.StartEngineAudio.clip = new AudioClip { name = "start_engine", length = 1f };
            car.GetComponent<SteerScript>().steeringWheel = In(car, "Body/Mesh/SWheel").transform;

            VehicleMain vm = car.GetComponent<VehicleMain>();
            ControllerMP mp = car.GetComponent<ControllerMP>();
            In(car, "Body/CarIcons/Recorder");
            In(car, "Body/CarIcons/Speaker");
            vm.NickName = mp.Nickname = C<Text>(car, "Body/CarIcons/RotationObj/Nickname");
            mp.Avatar = C<Image>(car, "Body/CarIcons/RotationObj/Avatar");
            In(car, "Body/CarIcons/RotationObj").SetActive(false);
            vm.InfoTextPlayer = C<Text>(car, "Body/CarIcons/InfoText");
            vm.InfoTextPlayer.gameObject.SetActive(false);
            // This is copied after the body's mass is set: 3000 for trucks, 1200 otherwise.
            vm.mass = car.GetComponent<Rigidbody>().mass;
            vm.HaloObjsBack = new GameObject[0];
            vm.HaloObjsEmergency = new[] { "Left", "Right" }.Select(s => In(car, "Body/Lights/Emergency" + s)).ToArray();
            GameObject stop = In(car, "Body/Lights/Stop");
            // Both emergency lights and the stop light start off.
            foreach (GameObject light in vm.HaloObjsEmergency.Concat(new[] { stop })) light.SetActive(false);
            // The help trigger is a trigger box that starts inactive.
            vm.ForOtherPlayerTrigger = In(car, "Body/HelpTrigger", typeof(BoxCollider), typeof(TriggerCarMP));
            vm.ForOtherPlayerTrigger.GetComponent<BoxCollider>().isTrigger = true;
            vm.ForOtherPlayerTrigger.SetActive(false);

            In(car, "Body/CameraPoints/AttachToFrontPivot").transform.localPosition = new Vector3(0, 1.6f, 2.2f);
            In(car, "Body/CameraPoints/DriverFrontPivot").transform.localPosition = new Vector3(-0.4f, 1.3f, 0.3f);
            In(car, "Body/StaticObject/TrailerConnect").transform.localPosition = new Vector3(0, 0.5f, -2.5f);
            In(car, "Body/StaticObject/Bottom");
            In(car, "Body/StaticObject/Ropes/LineRenderer", typeof(LineRenderer));
            In(car, "Body/StaticObject/Ropes/ObjectRope/PointFront").transform.localPosition = new Vector3(0, 0.5f, 2.2f);
            In(car, "Body/StaticObject/Ropes/ObjectRope/PointBack").transform.localPosition = new Vector3(0, 0.5f, -2.2f);
            foreach (string n in Cargo) In(car, "Body/Gryz/" + n).SetActive(false);
            for (int n = 1; n <= 2; n++)
                foreach (string part in new[] { "part1", "part2" }) In(car, "Body/GosNomer" + n + "/Text/" + part, Txt);

            // Body kits 0–2: each allows more cargo and pays more; kit 0 carries the brake light.
            for (int t = 0; t < 3; t++)
            {
                TuningLogic kit = C<TuningLogic>(car, "Body/Tunings/tuning" + t);
                kit.disable_obj = kit.hide_obj = kit.enable_obj = new GameObject[0];
                // Only kit 0 takes the stop light as its brake light.
                kit.HaloBack = t == 0 ? new[] { stop } : new GameObject[0];
                // Kit 0 allows the cargo at indices 1, 2, 3 and 5, and kit 1 adds 0 and 4. Kit 2
                // allows every cargo. The pay multiplier runs 1, 1.25, 1.5.
                kit.allowed_gryz = Cargo.Select((n, i) => t == 2 || i == 1 || i == 2 || i == 3 || i == 5 || (t == 1 && (i == 0 || i == 4))).ToArray();
                kit.x_mult = 1 + 0.25f * t;
                kit.gameObject.SetActive(false);
            }

            InfoCar ic = car.GetComponent<InfoCar>();
            ic._ClassCar = truck ? InfoCar.ClassCar.Truck : InfoCar.ClassCar.Passenger;
            // Car 0 has no front-wheel drive, so the drive switch skips that mode.
            ic.PrivodBack = true;
            ic.PrivodFront = id != 0;
            ic.PrivodAll = true;
            // The car's own cargo list is all false, one slot per cargo name.
            ic.allowed_gryz = new bool[Cargo.Length];
            // Trucks hold 200 fuel and other cars 100; only car 0 has factor 1, the rest 0.3.
            ic.size_fuelbank = truck ? 200 : 100;
            ic.factor_fuelbank = id == 0 ? 1f : 0.3f;
            // The pay multiplier runs from 1 for car 0 to 2.1 for car 11.
            ic.x_mult_car = 1 + 0.1f * id;
            ic.minParticleEngine = new[] { C<ParticleSystem>(car, "Body/Exhaust") };

            CarController cc = car.GetComponent<CarController>();
            cc.maxSpeed = truck ? 20 : 30;
            // Torque runs from 1000 for car 0 to 2100 for car 11.
            cc.maxMotorTorque = 1000 + 100 * id;
            cc.wheels = new List<_Wheel>();
            for (int w = 0; w < 4; w++)
            {
                // The first letter picks the side and the second the axle. LF sits at (-0.8, 0.4,
                // 1.3) and RR at (0.8, 0.4, -1.3).
                Vector3 at = new Vector3(Wheels[w][0] == 'L' ? -0.8f : 0.8f, 0.4f, Wheels[w][1] == 'F' ? 1.3f : -1.3f);
                GameObject visual = In(car, "WheelVisuals/" + Wheels[w]);
                visual.transform.localPosition = at;
                In(visual, "Wheel");
                WheelController wc = C<WheelController>(car, "WheelControllers/" + Wheels[w]);
                // The controller and its visual share one local position.
                wc.transform.localPosition = at;
                wc.Visual = visual;
                wc.isGrounded = true;   // the car stands on the ground
                In(car, "ParticleVisuals/" + Wheels[w], typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(Wheel));
                cc.wheels.Add(new _Wheel { wc = wc, steer = Wheels[w][1] == 'F', power = true });
            }
            return car;
        }
    }
}
