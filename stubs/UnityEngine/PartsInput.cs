// Part of the Unity engine stand-in (plain parts, input): there are no fingers on this screen. The
// host can simulate one finger held still at the screen centre (Input.SimulateTouch).
using System;

namespace UnityEngine
{
    public enum TouchPhase { Stationary }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool touching;

        // While on, one stationary touch at the centre of the screen.
        public static void SimulateTouch(bool on) { touching = on; }

        public static int touchCount { get { return touching ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        }
    }
}
