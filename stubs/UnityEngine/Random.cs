// Stand-in for UnityEngine.Random (the Unity engine is not to be had here): a seeded pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random(0);

        /// <summary>An int in [min, max) (max itself when min equals max).</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }
}
