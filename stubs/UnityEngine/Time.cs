// Stand-in for the game engine's Time: advanced by the host's frames (EngineHost.Frame). deltaTime
// is the frame's time scaled by timeScale, and time adds up the scaled frame times.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        private static float scaledDelta;

        // The exact scaled time and the number of frames run so far (for the engine's own use).
        internal static double timeExact;
        internal static int frameIndex;

        public static float deltaTime
        {
            get { return scaledDelta; }
        }

        public static float time
        {
            get { return (float)timeExact; }
        }

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale can't be negative.");
                    return;
                }
                scale = value;
            }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float frameTime)
        {
            scaledDelta = frameTime * scale;
            timeExact += scaledDelta;
            frameIndex++;
        }

        internal static void Reset()
        {
            scale = 1f;
            scaledDelta = 0f;
            timeExact = 0;
            frameIndex = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
