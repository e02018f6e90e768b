// Stand-in for Unity's Time: simulated time of fixed 1/60 s frames counted by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        internal static int frames;

        public static float time
        {
            get { return (float)(frames / 60.0); }
        }

        public static float deltaTime
        {
            get { return FrameLength; }
        }

        public static int frameCount
        {
            get { return frames; }
        }
    }
}
