// Stand-in for UnityEngine.Rigidbody (the Unity engine is not to be had here): it keeps its velocities and
// settings; there is no physics simulation, so nothing moves the body by them.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
    }

    /// <summary>The axes a body may not move or turn on (values as Unity numbers them).</summary>
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112,
    }
}
