// Stand-in for UnityEngine (CoreModule): Time, advanced by EngineHost frames.
namespace UnityEngine
{
    public static class Time
    {
        internal static double _time;
        internal static double _realtime;
        internal static double _levelLoadTime;
        private static float _timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time => (float)_time;

        public static float realtimeSinceStartup => (float)_realtime;

        public static float timeSinceLevelLoad => (float)(_time - _levelLoadTime);

        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            // The scaled delta is not capped, unlike Unity, which clamps deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = frameTime * _timeScale;
            _time += deltaTime;
            _realtime += frameTime;
        }

        internal static void Reset()
        {
            _time = 0;
            _realtime = 0;
            _levelLoadTime = 0;
            _timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
