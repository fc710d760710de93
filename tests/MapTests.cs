using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The map jobs: the menu's first start writes the save, the garage's calls change it, the player
/// picks map 0 and a car, and the map is driven through the host's commands. The physics is not
/// rebuilt: a test gives the car its speed or place as the physics would.
public class MapTests : Fresh
{
    /// <summary>
    /// Inside this class, the constant Screen hides UnityEngine.Screen, so the type must be written
    /// in full here.
    /// </summary>
    const string Main = "Level/MAIN", Screen = "Level/Canvas/MainScreen/";

    /// Menu first, then the garage's and the bonus list's choices, then map 0 with car 0.
    void Arrive(Action garage = null, int bonus = -1)
    {
        // The menu has to start first: its first start writes the save that the garage calls then
        // change.
        Start("MainMenu");
        // Garage edits land after the save exists and before the map loads, so the map reads them.
        garage?.Invoke();
        Do("call MAIN MainMenu OpenPage select_level");
        MainMenu menu = Get<MainMenu>("MAIN");
        Do("call MAIN MainMenu OpenPage select_car");
        menu.CanvasObjSelectCar.transform.GetChild(0).GetComponent<ClickButton>().SelectCar();
        // A bonus of -1 means no bonus is picked.
        if (bonus >= 0)
        {
            Do("call MAIN MainMenu OpenPage select_bonus");
            menu.CanvasObjSelectBonus.transform.Find("" + bonus).GetComponent<ClickButton>().SelectBonus();
        }
        Start("0");
    }

    static GameObject Car { get { return MainScript.car; } }
    static CarController Controller { get { return Car.GetComponent<CarController>(); } }
    static T OnMain<T>() where T : Component { return GameObject.Find("MAIN").GetComponent<T>(); }
    string Shown(string path) { return Get<Text>(path).text; }
    string Sprite(string path) { return Get<Image>(path).sprite.name; }
    /// <summary>
    /// The "" + turns the entry into a string, whatever type Lang.mess holds.
    /// </summary>
    static string L(string key) { return "" + Lang.mess[key]; }
    /// <summary>
    /// All achievements sit in one ':'-separated string, so id is a position in it; some entries
    /// hold two parts joined by '_'.
    /// </summary>
    static string Achiev(int id) { return PrefsJSON.GetString("player", "achiev").Split(':')[id]; }

    void Speed(float speed)
    {
        Do("speed " + speed);
    }

    // 1. Arrival

    [Fact]
    public void Arrival_applies_the_saved_tuning_of_the_chosen_car_on_a_start_point()
    {
        Arrive(() =>
        {
            foreach (var (key, value) in new[] { ("lift", "2"), ("suspens", "-2"), ("transmis", "2"), ("power", "5"), ("brake", "3"), ("tuning", "1"), ("wheel", "3"), ("rope", "4"), ("beep", "2") })
                PrefsJSON.Set("cars", "0", key, value);
            PrefsJSON.Set("other", "gos_nomer", "A123BC777");
            PrefsJSON.Set("player", "trans_id", "1");
        });

        // Any of the six start points may be picked, so the test only asks that the car sits on
        // one of them.
        Assert.Contains(Enumerable.Range(0, 6), i => GameObject.Find("StartPointCar" + i).transform.position == Car.transform.position);
        // Expected values are written as base plus tuning. Lift 2 gives a body height of 0.04 + 2
        // × 0.015 × 1.8 = 0.094. Suspension -2 takes 100 off the 1100 damper.
        Assert.Equal(0.04f + 2 * 0.015f * 1.8f, Car.transform.Find("Body").localPosition.y, 4);
        Assert.Equal(1100 - 100, Controller.damperValue);
        // Transmission 2 gives a top speed of 30 × 1.08 = 32.4. Power 5 gives a torque of 1000 ×
        // 1.2 = 1200. Brake 3 gives 1000 + 600 = 1600.
        Assert.Equal(30 * 1.08f, Controller.maxSpeed, 3);
        Assert.Equal(1000 * 1.2f, Controller.maxMotorTorque, 3);
        Assert.Equal(1000 + 600, Controller.maxBrakeTorque);
        Assert.True(Car.transform.Find("Body/Tunings/tuning1").gameObject.activeSelf);
        Assert.False(Car.transform.Find("Body/Tunings/tuning2").gameObject.activeSelf);
        Assert.Equal("Wheel3(Clone)", Car.transform.Find("WheelVisuals/LF/Wheel").GetChild(0).name);
        Assert.Equal(1.1f, Controller.wheels[0].wc.forwardFriction.forceCoefficient, 4);
        // The saved plate "A123BC777" is split into "A123BC" and "777" across the two plate texts.
        Assert.Equal("A123BC", Car.transform.Find("Body/GosNomer1/Text/part1").GetComponent<Text>().text);
        Assert.Equal("777", Car.transform.Find("Body/GosNomer2/Text/part2").GetComponent<Text>().text);
        Assert.Equal("50.0/100", Shown(Screen + "Fuel/Text"));
        // The gear is shown one above the stored trans_id, so trans_id 1 shows "2".
        Assert.Equal("2", Shown(Screen + "Transmission/Text"));
        // Rope level 4 shows a 40 m winch reach.
        Assert.Equal("40 " + L("m"), Shown(Screen + "LebedkaBtn/Text"));
        Assert.Equal("1", Shown(Screen + "CameraBtn/CameraNumText"));
        Assert.Same(Car.transform.Find("Body/CameraPoints"), GameObject.Find("MainCamera").GetComponent<TBOrbit>().target);
        Assert.True(Vector3.Distance(Camera.main.transform.position, Car.transform.position) < 15);
    }

    [Fact]
    public void Arrival_without_a_plate_or_a_winch_hides_the_plate_and_removes_the_winch()
    {
        Arrive();

        Assert.False(Car.transform.Find("Body/GosNomer1").gameObject.activeSelf);
        Assert.Null(GameObject.Find("LebedkaBtn"));
        Assert.Null(Car.transform.Find("Body/StaticObject/Ropes"));
        Assert.True(Car.transform.Find("Body/Tunings/tuning0").gameObject.activeSelf);
    }

    [Fact]
    public void Bonus_3_and_clan_skill_3_raise_wheel_friction()
    {
        Arrive(() => PrefsJSON.Set("clan", "skill3", "1"), bonus: 3);

        // Bonus and clan skill multiply: 1 × 1.07 × 1.1 = 1.177 forward, and the expected side
        // value is that over 1.05.
        Assert.Equal(1f * 1.07f * 1.1f, Controller.wheels[3].wc.forwardFriction.forceCoefficient, 4);
        Assert.Equal(1f * 1.07f * 1.1f / 1.05f, Controller.wheels[3].wc.sideFriction.forceCoefficient, 4);
    }

    [Fact]
    public void Bonus_1_adds_5_percent_engine_power()
    {
        Arrive(bonus: 1);

        Assert.Equal(1000 * 1.05f, Controller.maxMotorTorque, 3);
    }

    [Fact]
    public void Bonus_2_and_clan_skill_2_each_enlarge_the_tank_by_15_percent()
    {
        Arrive(() => PrefsJSON.Set("clan", "skill2", "1"), bonus: 2);

        // The two enlargements multiply rather than add: 100 × 1.15 × 1.15 = 132.25, not 130.
        Assert.Equal("50.0/132.25", Shown(Screen + "Fuel/Text"));
    }

    // 2. Driving

    [Fact]
    public void Gas_drives_the_powered_wheels_below_top_speed_and_raises_the_engine_sound()
    {
        Arrive();
        AudioSource engine = Car.GetComponent<VehicleAudio>().EngineAudio;
        Do("call " + Main + " VehicleMobileInput Forward true");
        Do("frames 2");

        // With gas held at rest, powered wheel 2 gets the full 1000.
        Assert.Equal(1000, Controller.wheels[2].wc.motorTorque);
        Assert.Equal(0.45f, engine.volume, 3);
        Assert.True(engine.pitch > 1);

        // 31 is above the top speed of 30, so the motor torque drops to 0.
        Speed(31);
        Assert.Equal(0, Controller.wheels[2].wc.motorTorque);
    }

    [Fact]
    public void Back_brakes_a_rolling_car_with_the_stop_light_then_reverses_below_a_quarter_of_top_speed()
    {
        Arrive();
        GameObject stop = Car.transform.Find("Body/Lights/Stop").gameObject;
        Speed(5);
        Do("call " + Main + " VehicleMobileInput Back true");
        Do("frames 1");

        // While the car rolls forward, Back brakes with 1000 + 20 instead of reversing.
        Assert.Equal(1000 + 20, Controller.wheels[0].wc.brakeTorque);
        Assert.True(stop.activeSelf);

        Speed(0);
        Do("frames 1");
        Assert.False(stop.activeSelf);
        Assert.Equal(-1000, Controller.wheels[0].wc.motorTorque);

        // -8 is past a quarter of the top speed of 30 (7.5), so reverse torque stops.
        Speed(-8);
        Assert.Equal(0, Controller.wheels[0].wc.motorTorque);
    }

    [Fact]
    public void Steering_narrows_with_speed_and_turns_the_steering_wheel()
    {
        Arrive();
        Do("call " + Main + " VehicleMobileInput Left true");
        Do("frames 2");

        // At rest the front wheel turns the full 42 degrees; the rear wheel 2 does not steer.
        Assert.Equal(-42, Controller.wheels[0].wc.steerAngle, 3);
        Assert.Equal(0, Controller.wheels[2].wc.steerAngle);
        Assert.Equal(90, Car.transform.Find("Body/Mesh/SWheel").localEulerAngles.y, 2);

        Speed(100);
        // At speed 100 the expected angle is an eighth of that: -5.25.
        Assert.Equal(-42 / 8f, Controller.wheels[0].wc.steerAngle, 3);
    }

    [Fact]
    public void A_parked_car_freezes_after_a_second_and_gas_frees_it()
    {
        Arrive();
        Rigidbody body = Car.GetComponent<Rigidbody>();
        // The frame count is chosen to be past the one second a parked car waits before freezing.
        Do("frames 60");
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);

        Do("call " + Main + " VehicleMobileInput Forward true");
        Do("frames 2");
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
    }

    [Fact]
    public void Drive_modes_skip_the_front_drive_car_0_lacks_and_the_gear_cycles_and_is_stored()
    {
        Arrive();
        Assert.Equal("privod_all", Sprite(Screen + "FastPanel/Privod"));

        Do("call " + Main + " ParamCar ChangePrivod 0");
        Assert.Equal("privod_back", Sprite(Screen + "FastPanel/Privod"));
        Assert.False(Controller.wheels[0].power);
        Assert.True(Controller.wheels[2].power);
        Do("call " + Main + " ParamCar ChangePrivod 0");
        Assert.Equal("privod_all", Sprite(Screen + "FastPanel/Privod"));
        Assert.True(Controller.wheels[0].power);

        // Starting from the first gear, each -1 steps on, and the gears wrap from 3 back to 1.
        foreach (string gear in new[] { "2", "3", "1" })
        {
            Do("call " + Main + " ParamCar ChangeTransmission -1");
            Assert.Equal(gear, Shown(Screen + "Transmission/Text"));
        }
        // A fourth step shows "2" again, which is stored as trans_id 1, one below the shown gear.
        Do("call " + Main + " ParamCar ChangeTransmission -1");
        Assert.Equal(1, PrefsJSON.GetInt("player", "trans_id"));
    }

    // 3. Engine and fuel

    [Fact]
    public void The_engine_button_stops_and_restarts_the_engine_after_its_start_sound()
    {
        Arrive();
        Do("call " + Main + " ParamCar EngineCarBtn");
        Assert.False(OnMain<MainScript>().is_engine);
        Assert.Equal("engine_off", Sprite(Screen + "EngineBtn"));

        Do("call " + Main + " ParamCar EngineCarBtn");
        // The engine only comes back once its start sound is over: 30 frames fall short, and 60 in
        // total are enough.
        Do("frames 30");
        Assert.False(OnMain<MainScript>().is_engine);
        Do("frames 30");
        Assert.True(OnMain<MainScript>().is_engine);
        Assert.Equal("engine_on", Sprite(Screen + "EngineBtn"));
    }

    [Fact]
    public void Fuel_burns_a_tenth_every_one_and_a_half_seconds_times_the_car_factor_under_gas()
    {
        Arrive();
        Do("call " + Main + " VehicleMobileInput Forward true");
        // 76 frames with gas held burn exactly one tenth: 50.0 becomes 49.9, and the fill line
        // shows 0.499 of the 100 tank.
        Do("frames 76");

        Assert.Equal("49.9/100", Shown(Screen + "Fuel/Text"));
        Assert.Equal(0.499f, Get<Image>(Screen + "Fuel/Line").fillAmount, 3);
    }

    [Fact]
    public void A_fuel_station_gives_a_tenth_every_twentieth_second_while_the_tank_is_not_full()
    {
        Arrive();
        for (int i = 0; i < 30; i++) Do("trigger Zapravka stay");

        // 30 stays move 1.0 from the station's 2000 into the car.
        Assert.Equal("51.0/100", Shown(Screen + "Fuel/Text"));
        Assert.Equal("1999.0/2000", Get<TextMesh>("Zapravka/Sign/Text").text);

        // After this call the station's stock stays at 1999.0 through further stays, so the full
        // tank takes nothing more.
        Do("call " + Main + " ParamCar SetFuelCapacity 100 -1");
        for (int i = 0; i < 30; i++) Do("trigger Zapravka stay");
        Assert.Equal("1999.0/2000", Get<TextMesh>("Zapravka/Sign/Text").text);
    }

    // 4. Damage and repair

    [Fact]
    public void Hits_at_speed_bend_a_wheel_and_cut_top_speed_by_band_then_the_car_breaks_down_and_is_repaired()
    {
        Arrive();
        string car = Car.name;
        float top = Controller.maxSpeed;

        Speed(22);
        Do("collide " + car + " Tree");         // 550 of 1000: 55 %
        Assert.True(GameObject.Find("CrashToRepairBtn") != null);
        // 55 % is below the first band, so the top speed is not cut yet, though the repair button
        // shows.
        Assert.Equal(top, Controller.maxSpeed);
        Speed(4);
        Do("collide " + car + " Tree");         // 65 %
        Assert.Equal(top * 0.9f, Controller.maxSpeed, 3);
        Do("collide " + car + " Tree");         // 75 %
        Assert.Equal(top * 0.65f, Controller.maxSpeed, 3);
        Do("collide " + car + " Tree");         // 85 %
        Assert.Equal(top * 0.25f, Controller.maxSpeed, 3);
        Speed(2);
        Do("collide " + car + " Animal");       // 85.2 %: the band is passed
        // 85.2 % stays within the band already reached, so the top speed is not cut again.
        Assert.Equal(top * 0.25f, Controller.maxSpeed, 3);

        Speed(4);
        Do("collide " + car + " Tree");         // past 95 %
        Assert.False(OnMain<MainScript>().is_engine);
        Assert.False(OnMain<VehicleMobileInput>().enabled);
        // Past 95 % the car breaks down, and the repair time is shown as 2 min 59 sec.
        Assert.Equal("[" + L("repair") + ": 2 " + L("min.") + " 59 " + L("sec.") + "]", Car.transform.Find("Body/CarIcons/InfoText").GetComponent<Text>().text);

        // 9050 frames outlast that repair; afterwards the controls and the full top speed return.
        Do("frames 9050");
        Assert.True(OnMain<VehicleMobileInput>().enabled);
        Assert.False(OnMain<MainScript>().is_repair);
        Assert.Equal(top, Controller.maxSpeed);
    }

    [Fact]
    public void Crash_to_repair_breaks_down_at_once_refuses_respawn_and_shows_its_hint_once()
    {
        Arrive();
        Do("call " + Main + " MainScript CrashToRepair");
        Assert.True(OnMain<MainScript>().is_repair);
        // The hint is counted, not just looked for, because a second crash later must not print it
        // again.
        Assert.Equal(1, printed.Count(l => l.Contains(L("repair_help_win"))));

        // A respawn is refused while the car is under repair.
        Do("call " + Main + " MainScript RespawnPlayer 1");
        Assert.True(Printed(L("not_respawn_repair")));

        Do("frames 9050");
        Assert.False(OnMain<MainScript>().is_repair);
        Do("call " + Main + " MainScript CrashToRepair");
        Assert.Equal(1, printed.Count(l => l.Contains(L("repair_help_win"))));
    }

    // 5. Missions

    [Fact]
    public void A_start_zone_offers_the_cargo_with_its_award_and_a_trailer_price_or_refuses_a_cargo_the_car_cannot_take()
    {
        Arrive(() => PrefsJSON.Set("clan", "skill1", "1"), bonus: 0);
        Do("trigger MissionsGroup/Start0 enter");

        string offer = Shown("Level/Canvas/MissionWindow/Image/InfoText/TextType");
        Assert.Contains(L("gryz_1"), offer);
        Assert.Contains("1000 " + L("coin"), offer);
        Assert.Contains("+50 " + L("za_bonus").ToLower(), offer);
        Assert.Contains("+100 " + L("za_clanbonus").ToLower(), offer);
        Assert.Contains(L("none_timer"), offer);
        Assert.Contains("15 ", offer);
        // Award 1000, plus 50 from bonus 0 and 100 from clan skill 1, gives 1150; the trailer
        // price is 1.5 times that, 1725.
        Assert.Equal("[1150 " + L("coin") + "]", Shown("Level/Canvas/MissionWindow/Image/ButtonEnable/ButtonNonePricep/price"));
        Assert.Equal("[1725 " + L("coin") + "]", Shown("Level/Canvas/MissionWindow/Image/ButtonEnable/ButtonPricep/price"));
        Assert.False(Shell.Get("Level/Canvas/MissionWindow/Image/ButtonDisable").activeSelf);

        // The disable button, hidden by the first offer, is shown again for logs.
        Do("trigger MissionsGroup/Start0 exit");
        Do("trigger MissionsGroup/Start3 enter");
        Assert.True(Shell.Get("Level/Canvas/MissionWindow/Image/ButtonDisable").activeSelf);
    }

    [Fact]
    public void A_mission_with_a_trailer_carries_the_cargo_to_the_finish_and_pays_money_experience_clan_score_and_achievements()
    {
        // A clan id is set so that a finished mission can add to the clan's score.
        Arrive(() => PrefsJSON.Set("clan", "id", "clan000001"));
        float mass = Car.GetComponent<Rigidbody>().mass;
        Car.transform.eulerAngles = new Vector3(0, 90, 0);
        Do("trigger MissionsGroup/Start0 enter");
        Do("call " + Main + " MainScript StartMission true");

        Assert.True(Car.transform.Find("Body/Gryz/Boxes").gameObject.activeSelf);
        // The loaded cargo adds 15 to the car's mass, and the delivery takes it off again.
        Assert.Equal(mass + 15, Car.GetComponent<Rigidbody>().mass);
        Assert.True(Shell.Get("MissionsGroup/Finish0_0").activeSelf);
        Assert.False(Shell.Get("MissionsGroup/Start1").activeSelf);
        Assert.True(Shell.Get("TrailerSmall(Clone)/Gryz/Boxes").activeSelf);
        Assert.True(Car.transform.Find("Body/StaticObject/TrailerConnect").position == Shell.Get("TrailerSmall(Clone)").transform.position);

        Do("trigger MissionsGroup/Finish0_0 enter");
        // Without bonuses, a delivery with a trailer pays 1000 × 1.5 = 1500.
        Assert.Equal(1500, OnMain<MainScript>().money_round);
        Assert.True(PrefsJSON.GetInt("player", "money") >= 1500);
        Assert.True(PrefsJSON.GetInt("player", "exp") > 0);
        Assert.Equal(1, PrefsJSON.GetInt("other", "complete_missions"));
        Assert.Equal(1, PrefsJSON.GetInt("clan", "add_score"));
        // The achievements checked are 2, 22, and the first part of 10.
        Assert.Equal(new[] { "1", "1", "1" }, new[] { Achiev(2), Achiev(10).Split('_')[0], Achiev(22) });
        Assert.Equal(mass, Car.GetComponent<Rigidbody>().mass);
        Assert.Null(GameObject.Find("TrailerSmall(Clone)"));
        Assert.True(Shell.Get("MissionsGroup/Start1").activeSelf);
        Assert.True(Toasted(L("credited_with") + ": 1500"));
    }

    [Fact]
    public void A_checkpoint_hands_over_to_the_next_point()
    {
        Arrive();
        Do("trigger MissionsGroup/Start1 enter");
        Do("call " + Main + " MainScript StartMission false");
        Do("trigger MissionsGroup/Finish1_0 enter");

        Assert.False(Shell.Get("MissionsGroup/Finish1_0").activeSelf);
        Assert.True(Shell.Get("MissionsGroup/Finish1_1").activeSelf);
        Assert.True(Mission.mission_enable);
        Assert.True(Toasted(L("next_checkpoint")));
    }

    [Fact]
    public void A_timed_mission_counts_down_and_ends_when_time_is_over()
    {
        Arrive();
        Do("trigger MissionsGroup/Start2 enter");
        Assert.Contains("1 " + L("min.").ToLower(), Shown("Level/Canvas/MissionWindow/Image/InfoText/TextType"));
        Do("call " + Main + " MainScript StartMission false");
        Do("frames 10");

        Assert.Equal("00:59", Shown("Level/Canvas/TimerWindow/Text"));
        Do("frames 3000");
        Assert.False(Mission.mission_enable);
        Assert.False(Shell.Get("Level/Canvas/TimerWindow").activeSelf);
        Assert.True(Toasted(L("time_is_over")));
    }

    [Fact]
    public void Stopping_a_mission_takes_down_the_cargo_and_the_trailer_pays_nothing_and_shows_the_starts_again()
    {
        Arrive();
        float mass = Car.GetComponent<Rigidbody>().mass;
        Do("trigger MissionsGroup/Start0 enter");
        Do("call " + Main + " MainScript StartMission true");
        Do("call MissionsGroup Mission StopMission");

        Assert.False(Mission.mission_enable);
        Assert.False(Car.transform.Find("Body/Gryz/Boxes").gameObject.activeSelf);
        Assert.Equal(mass, Car.GetComponent<Rigidbody>().mass);
        Do("frames 1");
        Assert.Null(GameObject.Find("TrailerSmall(Clone)"));
        Assert.Equal(0, OnMain<MainScript>().money_round);
        Assert.True(Shell.Get("MissionsGroup/Start2").activeSelf);
        Assert.True(Printed(L("you_cancel_mission")));
    }

    // 6. Winch

    [Fact]
    public void The_winch_hooks_terrain_within_reach_holds_the_car_and_breaks_when_pulled_too_far()
    {
        Arrive(() => PrefsJSON.Set("cars", "0", "rope", "4"));
        Do("call " + Main + " Rope Activate");
        Assert.Equal("rope_on", Sprite(Screen + "LebedkaBtn"));

        // Hooking the car's own collider is refused, Rock lies out of the rope's reach, and Stump
        // is close enough to hook.
        Do("touch " + Car.name + "/Body/Mesh/Collider");
        Assert.True(Toasted(L("rope_cant_yourself")));
        Do("touch Rock");
        Assert.True(Toasted(L("rope_not_length")));
        Do("touch Stump");
        Assert.True(Controller.is_garage);
        Assert.Equal(Shell.Get("KydaForTree").transform.position, Car.transform.Find("Body/StaticObject/Ropes/LineRenderer").GetComponent<LineRenderer>().GetPosition(1));

        // Adding the offset from the stump again doubles the car's distance to it, pulling the
        // rope past what it can hold.
        Car.transform.position += Car.transform.position - Shell.Get("Stump").transform.position;
        Do("frames 2");
        Assert.False(Controller.is_garage);
        Assert.Equal("rope_off", Sprite(Screen + "LebedkaBtn"));
        Assert.True(Toasted(L("rope_clamp_not_withstand")));
    }

    [Fact]
    public void A_delivery_with_the_winch_withholds_achievement_22_and_the_next_one_without_it_pays_it()
    {
        Arrive(() => PrefsJSON.Set("cars", "0", "rope", "4"));
        Do("trigger MissionsGroup/Start0 enter");
        Do("call " + Main + " MainScript StartMission false");
        Do("call " + Main + " Rope Activate");
        Do("touch Stump");
        // The second Activate releases the rope before the finish, yet using it during the mission
        // still withholds achievement 22.
        Do("call " + Main + " Rope Activate");
        Do("trigger MissionsGroup/Finish0_0 enter");
        Assert.Equal("0", Achiev(22));

        Do("trigger MissionsGroup/Start0 enter");
        Do("call " + Main + " MainScript StartMission false");
        Do("trigger MissionsGroup/Finish0_0 enter");
        Assert.Equal("1", Achiev(22));
    }

    // 7. Pause and menu

    [Fact]
    public void Pause_shows_the_totals_and_the_big_map_and_closes_again()
    {
        Arrive();
        Do("call " + Main + " MainScript OpenPage pause");

        Assert.True(Shell.Get("Level/Canvas/PauseWindow").activeSelf);
        Assert.False(Shell.Get(Screen + "ButtonsControl/SWheelUI").activeSelf);
        Assert.Equal(L("all2") + ": 0 " + L("coin"), Shown("Level/Canvas/PauseWindow/MoneyBlock/MoneyAll"));
        Assert.Equal(L("in_round") + ": 0 " + L("coin"), Shown("Level/Canvas/PauseWindow/MoneyBlock/MoneyRound"));
        // Open, the pause moves the minimap under the pause window's "Map"; closing moves it back
        // under "Rect" and restores time scale 1.
        Assert.Equal("Map", ls_mapmanager.Map.parent.name);
        Do("call " + Main + " MainScript ShowMoneyPause");
        Assert.False(Shell.Get("Level/Canvas/PauseWindow/Map/MoneyBlock").activeSelf);

        Do("call " + Main + " MainScript OpenPage pause");
        Assert.False(Shell.Get("Level/Canvas/PauseWindow").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Rect", ls_mapmanager.Map.parent.name);
    }

    [Fact]
    public void Restart_respawns_on_a_start_point_exitgame_quits_and_mainmenu_leaves_a_mission_behind_through_the_loading_scene()
    {
        Arrive();
        // The car is moved off every start point first, so the restart is seen to move it back
        // onto one.
        Car.transform.position = new Vector3(0, 0, 0);
        Do("call " + Main + " MainScript OpenPage pause");
        Do("call " + Main + " MainScript OpenPage restart");
        Assert.Contains(Enumerable.Range(0, 6), i => GameObject.Find("StartPointCar" + i).transform.position == Car.transform.position);
        Assert.False(Shell.Get("Level/Canvas/PauseWindow").activeSelf);
        Assert.False(EngineHost.QuitRequested);

        Do("call " + Main + " MainScript OpenPage exitgame");
        Assert.True(EngineHost.QuitRequested);

        Do("trigger MissionsGroup/Start2 enter");
        Do("call " + Main + " MainScript StartMission true");
        Do("call " + Main + " MainScript OpenPage pause");
        Do("call " + Main + " MainScript OpenPage mainmenu");
        // Leaving for the menu passes through the LoadLevel scene; 200 frames later the menu is
        // loaded.
        Assert.Equal("LoadLevel", Application.loadedLevelName);
        Do("frames 200");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Do("call MAIN MainMenu OpenPage select_car");
        Do("call Canvas/SelectCar/window/ScrollView/Viewport/Content/0 ClickButton SelectCar");
        Do("call MAIN MainMenu StartGame");
        Do("frames 200");
        Assert.Equal("0", Application.loadedLevelName);
        // Returning to the map must leave neither the mission nor its trailer active.
        Assert.False(Mission.mission_enable || MainScript.is_pricep_curr);
        Assert.Contains(Enumerable.Range(0, 6), i => GameObject.Find("StartPointCar" + i).transform.position == Car.transform.position);
    }

    [Fact]
    public void The_fast_panel_hazard_lights_blink_and_the_horn_needs_a_bought_horn()
    {
        Arrive();
        Do("call " + Main + " MainScript OpenFastPanel");
        Assert.True(Shell.Get(Screen + "FastPanel").activeSelf);
        Assert.Equal("fast_panel_shown", Sprite(Screen + "OpenFastPanel"));

        GameObject light = Car.transform.Find("Body/Lights/EmergencyLeft").gameObject;
        Do("call " + Main + " MainScript StartEmergencyBtn 2");
        Assert.Equal("avarika_on", Sprite(Screen + "FastPanel/Avarika"));
        bool first = light.activeSelf;
        // The lights flip within 20 frames and flip back within 20 more.
        Do("frames 20");
        Assert.NotEqual(first, light.activeSelf);
        Do("frames 20");
        Assert.Equal(first, light.activeSelf);
        Do("call " + Main + " MainScript StartEmergencyBtn 0");
        Assert.Equal("avarika_off", Sprite(Screen + "FastPanel/Avarika"));
        Assert.False(light.activeSelf);

        // Car 0 has no horn bought here, so pressing it only prints a message.
        Do("call " + Main + " MainScript PressBeep");
        Assert.True(Printed(L("not_found_beep")));
    }

    [Fact]
    public void A_bought_horn_plays()
    {
        Arrive(() => PrefsJSON.Set("cars", "0", "beep", "2"));
        Do("call " + Main + " MainScript PressBeep");

        AudioSource horn = Car.transform.Find("Body/Audio/Beep").GetComponent<AudioSource>();
        Assert.Equal("beep2", horn.clip.name);
        Assert.True(horn.isPlaying);
    }

    [Fact]
    public void The_achievements_window_opens_and_closes_on_the_map()
    {
        Arrive();
        Do("call " + Main + " MainScript OpenPage achiv");

        Assert.True(Shell.Get("Achievements/List").activeSelf);
        Do("call " + Main + " MainScript OpenPage hide_achiv");
        Assert.False(Shell.Get("Achievements/List").activeSelf);
    }

    // 8. Minimap

    static string[] Icons(string path)
    {
        Transform map = Shell.Get(path).transform;
        // A child without an Image or sprite is listed by its own name.
        return Enumerable.Range(0, map.childCount).Select(i => map.GetChild(i).GetComponent<Image>()?.sprite?.name ?? map.GetChild(i).name).ToArray();
    }

    [Fact]
    public void The_minimap_shows_the_player_the_station_and_the_allowed_cargo_and_scrolls_within_its_bounds()
    {
        Arrive();
        string map = Screen + "MiniMap/Rect/MiniMap";
        string[] icons = Icons(map);
        Assert.Contains("icon_fuel", icons);
        Assert.Contains("cargo_Boxes", icons);
        Assert.DoesNotContain("cargo_Brevna", icons);
        Assert.Single(Enumerable.Range(0, ls_mapmanager.Map.childCount), i => ls_mapmanager.Map.GetChild(i).name == "player0");

        Car.transform.position = new Vector3(300, 0, -700);
        Do("frames 60");
        // At (300, -700) the map scrolls to this offset.
        Assert.Equal(new Vector3(-(1.233f * 324.9f - 155), -(1.233f * 325f - 155), 0), ls_mapmanager.Map.localPosition);
        Car.transform.position = new Vector3(-20, 0, -1020);
        Do("frames 11");
        // At (-20, -1020) and (700, -300) the scroll stops at its bounds: 0 and -553.5 on both
        // axes.
        Assert.Equal(Vector3.zero, ls_mapmanager.Map.localPosition);
        Car.transform.position = new Vector3(700, 0, -300);
        Do("frames 11");
        Assert.Equal(new Vector3(-553.5f, -553.5f, 0), ls_mapmanager.Map.localPosition);
    }

    [Fact]
    public void A_running_mission_shows_its_finish_and_the_pointer_points_at_it()
    {
        Arrive();
        Car.transform.position = new Vector3(300, 0, -700);
        Do("trigger MissionsGroup/Start2 enter");
        Do("call " + Main + " MainScript StartMission false");
        Do("frames 60");

        string[] icons = Icons(Screen + "MiniMap/Rect/MiniMap");
        Assert.Contains("icon_finish", icons);
        Assert.DoesNotContain("cargo_Boxes", icons);
        Vector3 pointer = Shell.Get(Screen + "MiniMap/Rect/MiniMap/Pointer").transform.localPosition;
        // The pointer's x is whole-numbered, and it uses the same 1.233 × 324.9 figure as the map
        // offset above.
        Assert.Equal((int)(1.233f * 324.9f), pointer.x);
        // Its y follows the map's scroll, kept 296 above it.
        Assert.Equal(-ls_mapmanager.Map.localPosition.y + 296f, pointer.y, 3);
    }

    [Fact]
    public void The_mission_window_draws_the_route_through_the_checkpoints()
    {
        Arrive();
        Do("trigger MissionsGroup/Start1 enter");

        // Sorted, so the order of the map's children does not matter: three arrows, two
        // checkpoints, a finish and a start.
        Assert.Equal(new[] { "arrow", "arrow", "arrow", "icon_checkpoint", "icon_checkpoint", "icon_finish", "icon_start" },
            Icons("Level/Canvas/MissionWindow/Image/InfoText/bg-map/Map").OrderBy(s => s).ToArray());
    }

    // 9. Cameras

    [Fact]
    public void The_camera_button_cycles_chase_two_pivots_and_orbit()
    {
        Arrive();
        TBOrbit orbit = GameObject.Find("MainCamera").GetComponent<TBOrbit>();

        // Each -1 moves to the next camera: 1 to 2 to 3 to 4, then back to 1. Only camera 4 uses
        // the orbit.
        Do("call MainCamera CameraController NextCam -1");
        Do("frames 1");
        Assert.Equal("2", Shown(Screen + "CameraBtn/CameraNumText"));
        Assert.Equal(Car.transform.Find("Body/CameraPoints/AttachToFrontPivot").position, Camera.main.transform.position);
        Do("call MainCamera CameraController NextCam -1");
        Do("frames 1");
        Assert.Equal(Car.transform.Find("Body/CameraPoints/DriverFrontPivot").position, Camera.main.transform.position);
        Do("call MainCamera CameraController NextCam -1");
        Assert.Equal("4", Shown(Screen + "CameraBtn/CameraNumText"));
        Assert.True(orbit.enabled);
        Do("call MainCamera CameraController NextCam -1");
        Assert.Equal("1", Shown(Screen + "CameraBtn/CameraNumText"));
        Assert.False(orbit.enabled);
    }

    // 10. Water and the world

    [Fact]
    public void Water_stops_the_engine_and_controls_with_fog_and_leaving_restores_them()
    {
        Arrive();
        Do("trigger Water enter");
        Do("frames 1");

        Assert.False(OnMain<MainScript>().is_engine);
        Assert.False(OnMain<VehicleMobileInput>().enabled);
        Assert.True(RenderSettings.fog);
        // Entering water sets achievement 17; leaving it sets the second part of achievement 23.
        Assert.Equal("1", Achiev(17));
        // While the car is in water, the engine cannot be started.
        Do("call " + Main + " ParamCar EngineCarBtn");
        Assert.True(Printed(L("not_engine_start")));

        Do("trigger Water exit");
        Do("frames 60");
        Assert.True(OnMain<VehicleMobileInput>().enabled);
        Assert.True(OnMain<MainScript>().is_engine);
        Assert.False(RenderSettings.fog);
        Assert.Equal("0_1", Achiev(23));
    }

    [Fact]
    public void An_animal_hit_by_the_car_dies_and_a_car_opens_the_barrier()
    {
        Arrive();
        Do("collide Deer Player");
        Assert.Equal("death", Get<Animation>("Deer").playing);
        Assert.False(Get<BoxCollider>("Deer").enabled);
        // The dead deer is still there during this many frames and is gone after them.
        Do("frames 1510");
        Assert.Null(GameObject.Find("Deer"));

        Transform gate = Shell.Get("Shlagbaum/gate").transform;
        // 50 stays raise the gate by more than one degree.
        for (int i = 0; i < 50; i++) Do("trigger Shlagbaum stay");
        Assert.True(gate.localEulerAngles.z > 1);
    }

    [Fact]
    public void Skid_marks_next_to_be_overwritten_fade_ten_per_wheel()
    {
        Arrive();
        Skidmarks marks = Get<Skidmarks>("Skidmarks");
        for (int i = 0, last = -1; i < 1100; i++) last = marks.AddSkidMark(Vector3.forward * i, Vector3.up, 1, last);
        Do("frames 1");

        Color[] colors = Get<MeshFilter>("Skidmarks").mesh.colors;
        // 4 wheels × 10 slots from the write position fade, less the first two, whose trail the ring cut.
        Assert.Equal(4 * 10 - 2, Enumerable.Range(0, colors.Length / 4).Count(q => colors[q * 4].a < 0.5f));
    }

    [Fact]
    public void A_surface_changes_the_wheel_friction_and_the_drag_until_the_wheel_leaves_it()
    {
        Arrive();
        string wheel = Car.name + "/ParticleVisuals/LF";
        float lift = OnMain<Rope>().liftSpeed;
        // 260 frames carry the run past the wheel's five-second set-up; a wheel that leaves before
        // it must throw nothing and leave the lift speed as it was.
        Do("trigger " + wheel + " enter Mud");   // before the wheel's set-up, five seconds in
        Do("frames 260");
        Do("trigger " + wheel + " exit Mud");
        Assert.Equal(lift, OnMain<Rope>().liftSpeed);
        Assert.False(Printed("Exception"));
        Rigidbody body = Car.GetComponent<Rigidbody>();
        float drag = body.drag;
        WheelController wc = Controller.wheels[0].wc;

        Do("trigger " + wheel + " enter Mud");
        Do("frames 15");
        Assert.Equal((WheelController.FrictionPresets)(SurfaceType.Dirt + 1), wc.forwardFriction.preset);
        Assert.Equal(0.95f, wc.forwardFriction.forceCoefficient, 3);
        Assert.True(body.drag > drag);

        Do("trigger " + wheel + " exit Mud");
        Assert.Equal(WheelController.FrictionPresets.Generic, wc.forwardFriction.preset);
        Assert.Equal(1f, wc.forwardFriction.forceCoefficient, 3);
        Assert.Equal(drag, body.drag);
        Assert.Equal(lift, OnMain<Rope>().liftSpeed);

        Do("call " + Main + " WheelCollisionManager Clear");   // no particles: the drag still applies
        Do("trigger " + wheel + " enter Mud");
        Do("frames 15");
        Assert.True(body.drag > drag);
    }

    [Fact]
    public void The_level_generator_adds_forest_and_animals_by_the_settings()
    {
        Arrive(() =>
        {
            PrefsJSON.Set("player", "animals", "true");
            PrefsJSON.Set("player", "settings_pack", "5");
        });
        Do("frames 20");

        Assert.NotNull(GameObject.Find("Forest(Clone)"));
        Assert.NotNull(GameObject.Find("ForestBeauty(Clone)"));
        Assert.NotNull(GameObject.Find("Animals(Clone)/Deer"));
        // MAINMP is not made on this map.
        Assert.Null(GameObject.Find("MAINMP"));
    }

    [Fact]
    public void A_car_that_spawned_into_a_house_moves_to_another_start_point()
    {
        Arrive();
        Car.transform.position = Shell.Get("House").transform.position;
        Do("collide House " + Car.name);   // the physics reports the car hitting the house

        // The expected points are 1 to 5, leaving out StartPointCar0.
        Assert.Contains(Enumerable.Range(1, 5), i => GameObject.Find("StartPointCar" + i).transform.position == Car.transform.position);
    }
}
