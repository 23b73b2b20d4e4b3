// Stand-in for Unity's UnityEngine.Time (engine not available here): advanced by EngineLoop.Step, one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            // This grows only per step here, while Unity's follows the real clock, even mid-frame.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
