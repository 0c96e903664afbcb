// Stand-in for UnityEngine.Physics, Ray, RaycastHit and LayerMask (the Unity engine is not to be had here): there
// is no physics world, so every ray and sphere cast finds nothing; the host sends collision and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_direction;

        public Vector3 origin;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_direction = direction.normalized;
        }

        /// <summary>The direction, always of length one.</summary>
        public Vector3 direction
        {
            get { return m_direction; }
            set { m_direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance) { return origin + m_direction * distance; }
    }

    /// <summary>What a cast hit (a cast here never hits, so the game only sees blank ones).</summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance, int layerMask) { return false; }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }

        /// <summary>Two colliders stop colliding with each other: nothing collides here, so nothing changes.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layers by name: Unity's built-in ones, and the two the game names (the project's settings are not in
        /// the repository; they sit on user layers that no code uses by number).
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "CharOverlay", 8 }, { "FarClip", 9 },
        };

        /// <summary>The layer's number, -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
