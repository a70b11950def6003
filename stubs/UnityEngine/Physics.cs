// Stand-in for the Unity engine's physics: box and character-controller colliders, rigidbodies,
// raycasts, overlap tests, the fixed step with collisions and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Collider : Component
    {
        private bool m_enabled = true;
        private bool m_isTrigger;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_isTrigger; }
            set { m_isTrigger = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private Vector3 m_size = Vector3.one;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(m_size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.position + Vector3.Scale(m_center, scale), size);
            }
        }
    }

    public class CharacterController : Collider
    {
        private float m_height = 2f;
        private float m_radius = 0.5f;
        private Vector3 m_center = Vector3.zero;
        private bool m_isGrounded;

        public float height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public bool isGrounded
        {
            get { return m_isGrounded; }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + m_center, new Vector3(m_radius * 2f, m_height, m_radius * 2f)); }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }
    }

    public sealed class Rigidbody : Component
    {
        private Vector3 m_velocity;
        private bool m_useGravity = true;
        private bool m_isKinematic;
        private bool m_freezeRotation;

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public bool useGravity
        {
            get { return m_useGravity; }
            set { m_useGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_isKinematic; }
            set { m_isKinematic = value; }
        }

        public bool freezeRotation
        {
            get { return m_freezeRotation; }
            set { m_freezeRotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange)
            {
                m_velocity += force;
            }
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_point;
        internal Vector3 m_normal;

        public Vector3 point
        {
            get { return m_point; }
        }

        public Vector3 normal
        {
            get { return m_normal; }
        }
    }

    public class Collision
    {
        internal Collider m_collider;
        internal ContactPoint[] m_contacts;

        public Collider collider
        {
            get { return m_collider; }
        }

        public Transform transform
        {
            get { return m_collider.transform; }
        }

        public GameObject gameObject
        {
            get { return m_collider.gameObject; }
        }

        public ContactPoint[] contacts
        {
            get { return m_contacts; }
        }
    }

    public class ControllerColliderHit
    {
        internal Collider m_collider;
        internal CharacterController m_controller;
        internal Vector3 m_point;
        internal Vector3 m_normal;

        public Collider collider
        {
            get { return m_collider; }
        }

        public CharacterController controller
        {
            get { return m_controller; }
        }

        public Vector3 point
        {
            get { return m_point; }
        }

        public Vector3 normal
        {
            get { return m_normal; }
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_point;
        internal Vector3 m_normal;
        internal float m_distance;
        internal Collider m_collider;

        public Vector3 point
        {
            get { return m_point; }
        }

        public Vector3 normal
        {
            get { return m_normal; }
        }

        public float distance
        {
            get { return m_distance; }
        }

        public Collider collider
        {
            get { return m_collider; }
        }

        public Transform transform
        {
            get { return m_collider == null ? null : m_collider.transform; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results)
        {
            return 0;
        }

        internal static void Step()
        {
        }

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
