// Stand-in for UnityEngine.Random (the Unity engine is not to be had here): a seeded pseudo-random source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random(0);

        /// <summary>An int in [min, max) (max itself when min equals max).</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>A float in [0, 1].</summary>
        public static float value { get { return (float)(random.Next(0, 16777217) / 16777216.0); } }

        /// <summary>A point inside the circle of radius 1, evenly spread.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }

        /// <summary>A point on the sphere of radius 1, evenly spread.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = random.NextDouble() * 2.0 - 1.0, angle = random.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        /// <summary>A point inside the sphere of radius 1, evenly spread.</summary>
        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(random.NextDouble(), 1.0 / 3.0); } }

        /// <summary>A rotation, evenly spread over all rotations.</summary>
        public static Quaternion rotation
        {
            get
            {
                double u1 = random.NextDouble(), u2 = random.NextDouble() * 2.0 * Math.PI, u3 = random.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
