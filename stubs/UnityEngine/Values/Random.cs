// Stand-in for the Unity engine's Random: one seeded generator behind Range and InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Whole numbers from min up to but not including max (min when max <= min).
        public static int Range(int min, int max)
        {
            return max > min ? min + rng.Next(max - min) : min;
        }

        // Any value from min to max, both ends included.
        public static float Range(float min, float max)
        {
            float t = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * t;
        }
    }
}
