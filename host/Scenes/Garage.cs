// Plays the part of Unity's Garage scene file: "Cars" with the garage cars (placeholder cars with
// the parts the car scripts look up), the balance, and what a purchase in the garage reaches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class GarageScene
    {
        public static void Build()
        {
            Begin();
            O("Lang", typeof(Lang));
            GameObject main = O("MAIN", typeof(Donate));
            O("MainCamera", typeof(Camera)).tag = "MainCamera";
            O("Canvas", typeof(Canvas));
            // Six price labels, monets0 to monets5.
            main.GetComponent<Donate>().PriceText = Enumerable.Range(0, 6).Select(i => C<Text>("Canvas/Shop/monets" + i + "/Price")).ToArray();
            ls_garagemain garage = C<ls_garagemain>("Cars");
            O("Cars", typeof(ProfileManager));
            garage.MoneyCount = C<Text>("Canvas/MoneyCount");
            GameObject most = Prefab("Most");
            foreach (string side in new[] { "left", "right" }) In(most, "main/" + side + "/Wh/Amor");
            GameObject mostLow = Prefab("MostLow", typeof(LineRenderer));
            // There are twelve cars, car_0 to car_11, under the paths Cars/car0 to Cars/car11.
            garage.cars = Enumerable.Range(0, 12).Select(i => new lsCar { name = "car_" + i, carobj = Car("Cars/car" + i, most, mostLow) }).ToArray();
            // Only car 0 stays active; the other eleven are built hidden.
            foreach (lsCar car in garage.cars.Skip(1)) car.carobj.SetActive(false);
            Shared.Achievements();
            Shared.Toast();
        }

        static GameObject Car(string path, GameObject most, GameObject mostLow)
        {
            GameObject car = O(path, typeof(Rigidbody), typeof(CarController), typeof(InfoCar), typeof(ChangeTuning));
            O(path + "/Body/COM");
            TuningLogic tuning = C<TuningLogic>(path + "/Body/Tunings/tuning0");
            // One shared empty array fills all four fields, so none of them is null.
            tuning.disable_obj = tuning.hide_obj = tuning.enable_obj = tuning.HaloBack = new GameObject[0];
            tuning.gameObject.SetActive(false);
            InfoCar info = car.GetComponent<InfoCar>();
            info.allowed_gryz = new bool[0];
            info.minParticleEngine = new ParticleSystem[0];
            CarController controller = car.GetComponent<CarController>();
            controller.wheels = new List<_Wheel>();
            foreach (string w in new[] { "LF", "RF", "LB", "RB" })
            {
                O(path + "/WheelVisuals/" + w + "/mesh");
                // Front wheels (second letter 'F') steer; all four drive.
                controller.wheels.Add(new _Wheel { wc = C<WheelController>(path + "/WheelControllers/" + w), steer = w[1] == 'F', power = true });
            }
            ls_most bridges = C<ls_most>(path + "/Most");
            bridges.MostPrefab = most;
            bridges.MostPrefabLow = mostLow;
            // There are five empty bridge slots.
            bridges.Most = Enumerable.Range(0, 5).Select(i => new ls_most.MostS()).ToArray();
            return car;
        }
    }
}
