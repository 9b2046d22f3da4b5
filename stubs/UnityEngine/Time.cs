// Stand-in for Unity's engine: Time, the simulated clock advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float realSeconds)
        {
            frameCount++;
            unscaledDeltaTime = realSeconds;
            deltaTime = realSeconds * scale;
            time += deltaTime;
            unscaledTime += realSeconds;
            // realtimeSinceStartup grows only by the simulated seconds given here, unlike Unity,
            // where it follows the real clock.
            realtimeSinceStartup += realSeconds;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
