// Parts that the menu and the map scene files both hold, built the same way in each: the
// "Achievements" object (its list must match the save's achievement string, which the menu writes
// on the first start) and the "Toast" pop-up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class Shared
    {
        /// "Achievements" with its list window ("Achievements/List", shown), pop-up, info window and
        /// the 24 achievements (index 0 is the level-up entry).
        public static Achievement Achievements()
        {
            Achievement achievement = C<Achievement>("Achievements");
            achievement.achiv_list = O("Achievements/List");
            achievement.content = (RectTransform)O("Achievements/List/Scroll View/Viewport/Content", Img).transform;
            achievement.countText = C<Text>("Achievements/List/Count");
            O("Achievements/List/Count/Slider", typeof(Slider));
            achievement.achiv_btn = O("Achievements/Popup", Img, typeof(Animator)).transform;
            O("Achievements/Popup/Title", Txt);
            O("Achievements/Popup/Name", Txt);
            O("Achievements/Popup/Image/Icon", Img);
            achievement.icon_default = Blank("achiv_default");
            AchivInfoWindow info = achievement.infoWindow = C<AchivInfoWindow>("Achievements/InfoWindow");
            info.img = C<Image>("Achievements/InfoWindow/Icon");
            info.title = C<Text>("Achievements/InfoWindow/Title");
            info.description = C<Text>("Achievements/InfoWindow/Descript");
            info.award = C<Text>("Achievements/InfoWindow/Award");
            info.gameObject.SetActive(false);
            GameObject block = achievement.block_prefab = Prefab("AchivBlock", Img);
            foreach (string name in new[] { "Title", "Award", "Descript" }) In(block, "Text/" + name, Txt);
            In(block, "Ico/Icon", Img);
            In(block, "Ico(progress)/Icon/Text", Txt);
            In(block, "Ico(progress)/Icon/Image (1)", Img);
            In(block, "Ico(progress)").SetActive(false);
            AchievType d = AchievType.Default, g = AchievType.Progress;
            achievement.achievements = new List<Achiev> {
                A(d, 1000, 0), A(d, 1000, 0), A(d, 500, 0),
                A(g, 500, 10000, 1000, 50000, 2000, 100000, 5000, 500000, 10000, 1000000, 50000, 1000000000),
                A(d, 2000, 0), A(d, 2000, 0), A(d, 500, 0), A(d, 50000, 0), A(d, 5000, 0), A(d, 5000, 0),
                A(g, 100, 1, 500, 5, 1000, 10, 2000, 25, 3000, 50, 5000, 100, 7500, 250, 10000, 500, 15000, 1000, 20000, 5000),
                A(d, 1000, 0), A(d, 1000, 0), A(d, 2000, 0), A(d, 3000, 0),
                A(g, 500, 10000, 1000, 50000, 2000, 100000, 5000, 500000, 10000, 1000000),
                A(d, 1000, 0), A(d, 500, 0),
                A(g, 500, 5, 1000, 10, 2000, 25, 3000, 50, 5000, 100, 7500, 250, 10000, 500, 20000, 1000),
                A(d, 2000, 0), A(d, 5000, 0), A(d, 2000, 0), A(d, 3000, 0), A(g, 2000, 5) };
            return achievement;
        }

        /// "Toast": the image and the two texts (text and its shadow) that Toast fades.
        public static Toast Toast()
        {
            Toast toast = C<Toast>("Toast");
            toast.img = C<Image>("Toast");
            toast.text = new[] { C<Text>("Toast/Text"), C<Text>("Toast/Shadow") };
            return toast;
        }

        static Achiev A(AchievType type, params int[] awardSum)
        {
            Achiev a = new Achiev { type = type, data = new List<AData>() };
            for (int i = 0; i < awardSum.Length; i += 2) a.data.Add(new AData { award = awardSum[i], sum = awardSum[i + 1] });
            return a;
        }
    }
}
