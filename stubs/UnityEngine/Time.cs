// Stand-in for the Unity engine (plain, see README): Time, advancing by a fixed step each frame.
namespace UnityEngine
{
    public static class Time
    {
        // The length of one frame of the stand-in's loop, unscaled, so runs repeat exactly.
        internal const float FrameStep = 1f / 60f;

        public static float time { get; internal set; }
        static float s_DeltaTime;
        public static float deltaTime { get { return inFixedTimeStep ? fixedDeltaTime : s_DeltaTime; } internal set { s_DeltaTime = value; } }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static bool inFixedTimeStep { get; internal set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
