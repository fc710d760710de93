// Part of the Unity engine stand-in: Time, driven by the frame loop (0.02 s per frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 0.02f;
        static float m_timeScale = 1f;
        internal static float levelLoadTime;
        static double m_time, m_unscaled;   // summed in double so 50 frames make exactly 1 s

        public static float timeScale { get { return m_timeScale; } set { m_timeScale = value < 0f ? 0f : value; } }
        public static float deltaTime { get { return FrameLength * m_timeScale; } }
        public static float time { get { return (float)m_time; } }
        public static float unscaledTime { get { return (float)m_unscaled; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            m_time += 0.02 * m_timeScale;
            m_unscaled += 0.02;
        }

        internal static void Reset()
        {
            m_timeScale = 1f; levelLoadTime = 0f; m_time = 0; m_unscaled = 0; frameCount = 0;
        }
    }
}
