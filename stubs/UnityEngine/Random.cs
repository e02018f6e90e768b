// Stand-in for Unity's Random: one shared System.Random; int Range excludes max, float Range and value include both ends.
namespace UnityEngine
{
    public static class Random
    {
        const int Steps = 1 << 24;
        static System.Random rng = new System.Random();

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)rng.Next(Steps + 1) / Steps; }
        }

        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
