// Stands in for the Unity engine's Time: a clock that the frame loop advances by one frame each
// frame (scaled by timeScale for time/deltaTime, unscaled for realtimeSinceStartup).
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeSinceLevelLoad { get; private set; }

        public static int frameCount { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float smoothDeltaTime
        {
            // In this stub smoothDeltaTime returns deltaTime as is, unlike Unity, which smooths it
            // over recent frames.
            get { return deltaTime; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * _timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += frameTime;
            // In this stub realtimeSinceStartup grows only by the frame time passed in, unlike
            // Unity, which reads the system clock.
            realtimeSinceStartup += frameTime;
        }

        internal static void ResetClock()
        {
            _timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            frameCount = 0;
        }

        internal static void LevelLoaded()
        {
            timeSinceLevelLoad = 0f;
        }
    }
}
