// Stand-in for Unity's engine (UnityEngine): Random, backed by System.Random. Not Unity's code.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        // Integers: max is excluded (min when the range is empty).
        public static int Range(int min, int max) { return _rng.Next(min, max); }

        // Floats: both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(_rng.Next(0, 16777217) / 16777216.0);
        }
    }
}
