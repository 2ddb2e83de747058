// Stand-in for Unity's Time: the clock the host driver (Engine) advances each frame; scaled and unscaled time as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static bool s_InFixed;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime { get { return timeScale == 0f ? fixedDeltaTime : fixedDeltaTime / timeScale; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_InFixed ? fixedUnscaledDeltaTime : s_UnscaledDeltaTime; } }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * timeScale;
            time += s_DeltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = unscaledTime = realtimeSinceStartup = s_DeltaTime = s_UnscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
