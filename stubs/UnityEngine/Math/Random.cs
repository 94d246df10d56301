// Stand-in for the engine's Random: static random numbers backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Reseeds the generator so later draws repeat.
        public static void InitState(int seed) => rng = new System.Random(seed);

        // Any float from 0 to 1, both ends included.
        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);

        // Float range: min and max both included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // Int range: max excluded (min returned when they are equal; with max < min the result is in (max, min]).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            if (maxExclusive < minInclusive) return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
            return minInclusive;
        }
    }
}
