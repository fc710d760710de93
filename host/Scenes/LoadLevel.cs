// Plays the part of Unity's LoadLevel scene file: the loading bar that LoadLevel fills while the
// scene named in PlayerPrefs "loadlevel" loads; art is blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class LoadLevelScene
    {
        public static void Build()
        {
            Begin();
            O("Canvas", typeof(Canvas));
            LoadLevel load = C<LoadLevel>("LoadLevel");
            load.BGLoad = C<Image>("Canvas/BGLoad");
            load.ProgressProcent = C<Text>("Canvas/BGLoad/ProgressProcent");
            load.CarShow = C<Image>("Canvas/CarShow");
            load.CarsImgs = Blanks("car", 12);
        }
    }
}
