// Stand-in for UnityEngine.Time (the Unity engine is not to be had here): each frame advances game time by a
// fixed step, scaled by timeScale; nothing waits on the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The unscaled length of one frame (the host may change it).</summary>
        public static float frameStep = 0.02f;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        static double time_, realtime;
        static float delta;

        public static float deltaTime { get { return delta; } }
        public static float time { get { return (float)time_; } }
        internal static double timeAsDouble { get { return time_; } }
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float unscaledDeltaTime { get { return frameStep; } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            delta = frameStep * timeScale;
            time_ += delta;
            realtime += frameStep;
            frameCount++;
        }

        internal static void Reset()
        {
            time_ = realtime = 0;
            delta = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
