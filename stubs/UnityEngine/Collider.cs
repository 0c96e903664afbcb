// Stand-in for UnityEngine's colliders and the CharacterController (the Unity engine is not to be had here): each
// keeps its shape and settings; nothing collides. A CharacterController's Move moves its transform by the whole
// motion. Collision and trigger messages (with Collision / ControllerColliderHit) are sent by the host side.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The collider's shape as a world-space box (the shapes below work it out; a bare collider is a point).</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds() { return Bounds.Around(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis the capsule stands on: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;

        internal override Bounds WorldBounds()
        {
            float d = 2f * radius, h = Mathf.Max(height, d);
            return Bounds.Around(transform, center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds WorldBounds()
        {
            if (sharedMesh == null) return base.WorldBounds();
            return Bounds.Around(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;

        /// <summary>Moves the transform by the whole motion (nothing is in the way here) and answers what it touched: nothing.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }

        internal override Bounds WorldBounds()
        {
            return Bounds.Around(transform, center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));
        }
    }

    /// <summary>Which sides of a CharacterController touched something in a Move (values as Unity numbers them).</summary>
    [System.Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }

    /// <summary>What OnControllerColliderHit receives; the host makes one when it sends the message.</summary>
    public class ControllerColliderHit
    {
        public ControllerColliderHit(Collider collider, Vector3 point)
        {
            this.collider = collider;
            this.point = point;
        }

        public Collider collider { get; private set; }
        public Vector3 point { get; private set; }
    }

    /// <summary>What OnCollisionEnter receives; the host makes one when it sends the message.</summary>
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
    }
}
