// Stand-in for Unity's engine (UnityEngine): Random, backed by System.Random. Not Unity's code.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random();

        // A float in [0, 1].
        public static float value
        {
            get { return (float)(_rng.Next(0, 16777217) / 16777216.0); }
        }

        // Integers: max is excluded (min when the range is empty).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(_rng.NextDouble() * ((long)max - min));
            return max + 1 + (int)(_rng.NextDouble() * ((long)min - max));
        }

        // Floats: both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
