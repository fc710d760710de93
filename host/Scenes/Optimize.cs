// Plays the part of Unity's Optimize scene file: the graphics check whose Optimizing script shows
// the measured FPS.
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Kit;

namespace Scenes
{
    public static class OptimizeScene
    {
        public static void Build()
        {
            Begin();
            O("Canvas", typeof(Canvas));
            C<Optimizing>("Optimizing").FPS_text = C<Text>("Canvas/FPS");
        }
    }
}
