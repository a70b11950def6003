// Stand-in for the Unity engine's physics: box and character-controller colliders, rigidbodies,
// raycasts, overlap tests, the fixed step with collisions and trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics with axis-aligned boxes. A fixed step moves each non-kinematic body
    /// in slices, pushes it out of solid colliders and bounces it. It then compares the overlapping
    /// trigger pairs with those of the last step to send enter and exit messages.
    /// </summary>
    public enum ForceMode
    {
        VelocityChange = 2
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
        private Vector3 m_size = Vector3.one;

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        /// <summary>
        /// There is no center offset and no rotation: the box sits on the position, sized by size
        /// times the absolute lossy scale. Unity's bounds follow the center and enclose the rotated
        /// box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(m_size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.position, size);
            }
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Height and radius are fixed and the shape is a box; Unity defaults to these values but
        /// lets them change and uses a capsule.
        /// </summary>
        private const float m_height = 2f;
        private const float m_radius = 0.5f;
        private bool m_isGrounded;

        public bool isGrounded
        {
            get { return m_isGrounded; }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(m_radius * 2f, m_height, m_radius * 2f)); }
        }

        /// <summary>Moves one axis at a time, each time pushing out of the solid colliders of other
        /// objects along the shallowest axis, then sends OnControllerColliderHit for each one hit.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // No step offset, slope limit or skin width applies, unlike Unity's Move.
            CollisionFlags flags = CollisionFlags.None;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            List<Collider> colliders = Physics.LiveColliders();
            for (int axis = 0; axis < 3; axis++)
            {
                transform.position = transform.position + Physics.OnAxis(axis, Physics.Get(motion, axis));
                foreach (Collider other in colliders)
                {
                    Vector3 normal;
                    float depth;
                    Vector3 point;
                    if (other.isTrigger || other.transform.IsChildOf(transform)
                        || !Physics.Penetration(bounds, other.bounds, out normal, out depth, out point))
                    {
                        continue;
                    }
                    transform.position = transform.position + normal * depth;
                    flags |= normal.y > 0f ? CollisionFlags.Below : normal.y < 0f ? CollisionFlags.Above : CollisionFlags.Sides;
                    if (!hits.Exists(delegate (ControllerColliderHit h) { return ReferenceEquals(h.m_collider, other); }))
                    {
                        hits.Add(new ControllerColliderHit { m_collider = other });
                    }
                }
            }
            m_isGrounded = (flags & CollisionFlags.Below) != 0;
            foreach (ControllerColliderHit hit in hits)
            {
                World.SendMessage(gameObject, "OnControllerColliderHit", hit, true, SendMessageOptions.DontRequireReceiver);
            }
            return flags;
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

        /// <summary>
        /// Only VelocityChange is defined and used; Unity also has Force, Impulse and Acceleration,
        /// which scale by mass or by time.
        /// </summary>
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

        public Vector3 point
        {
            get { return m_point; }
        }
    }

    public class Collision
    {
        internal Collider m_collider;
        internal ContactPoint[] m_contacts;

        public Transform transform
        {
            get { return m_collider.transform; }
        }

        public ContactPoint[] contacts
        {
            get { return m_contacts; }
        }
    }

    public class ControllerColliderHit
    {
        internal Collider m_collider;

        public Collider collider
        {
            get { return m_collider; }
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

        // Overlaps thinner than this on any axis count as touching, not as being inside.
        private const float Skin = 0.0001f;

        // The trigger pairs that overlapped at the last fixed step.
        private static List<Collider[]> s_triggerPairs = new List<Collider[]>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            if (dir == Vector3.zero)
            {
                return false;
            }
            foreach (Collider collider in LiveColliders())
            {
                Bounds box = collider.bounds;
                if (collider.gameObject.layer == 2 || box.Contains(origin))
                {
                    continue;
                }
                float near = 0f;
                float far = Mathf.Infinity;
                int face = -1;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = Get(origin, axis);
                    float d = Get(dir, axis);
                    float lo = Get(box.min, axis);
                    float hi = Get(box.max, axis);
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        far = o < lo || o > hi ? -1f : far;
                        continue;
                    }
                    float t1 = ((d > 0f ? lo : hi) - o) / d;
                    float t2 = ((d > 0f ? hi : lo) - o) / d;
                    if (t1 >= near)
                    {
                        near = t1;
                        face = axis;
                    }
                    far = Mathf.Min(far, t2);
                }
                if (face < 0 || near > far || near > maxDistance || (found && near >= hitInfo.m_distance))
                {
                    continue;
                }
                found = true;
                hitInfo.m_distance = near;
                hitInfo.m_point = origin + dir * near;
                hitInfo.m_normal = OnAxis(face, Get(dir, face) > 0f ? -1f : 1f);
                hitInfo.m_collider = collider;
            }
            return found;
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results)
        {
            Bounds box = new Bounds(center, halfExtents * 2f);
            int count = 0;
            foreach (Collider collider in LiveColliders())
            {
                if (count < results.Length && box.Intersects(collider.bounds))
                {
                    results[count++] = collider;
                }
            }
            return count;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object found in World.FindObjects(typeof(Rigidbody)))
            {
                Rigidbody body = (Rigidbody)found;
                if (body.isKinematic)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * dt;
                }
                // Fast bodies move in slices no longer than half their smallest side, so they
                // cannot pass through a thin wall within one step.
                float smallest = Mathf.Infinity;
                foreach (Collider mine in OwnColliders(body))
                {
                    Vector3 size = mine.bounds.size;
                    smallest = Mathf.Min(smallest, Mathf.Min(size.x, Mathf.Min(size.y, size.z)));
                }
                float length = (body.velocity * dt).magnitude;
                int slices = smallest > 0f && length > 0f ? (int)System.Math.Min(100.0, System.Math.Ceiling(length / (smallest * 0.5f))) : 1;
                for (int i = 0; i < slices; i++)
                {
                    body.transform.position = body.transform.position + body.velocity * (dt / slices);
                    PushOut(body);
                }
            }
            UpdateTriggers();
        }

        private static void PushOut(Rigidbody body)
        {
            foreach (Collider mine in OwnColliders(body))
            {
                foreach (Collider other in LiveColliders())
                {
                    Vector3 normal;
                    float depth;
                    Vector3 point;
                    if (other.isTrigger || other.attachedRigidbody == body || !Live(mine) || mine.isTrigger || !Penetration(mine.bounds, other.bounds, out normal, out depth, out point))
                    {
                        continue;
                    }
                    body.transform.position = body.transform.position + normal * depth;
                    if (Vector3.Dot(body.velocity, normal) < 0f)
                    {
                        // This is a full mirror bounce. In Unity, with the default material's zero
                        // bounciness, the speed into the surface is removed rather than reversed.
                        body.velocity = Vector3.Reflect(body.velocity, normal);
                    }
                    ContactPoint[] contacts = { new ContactPoint { m_point = point } };
                    // Sent at every push-out, not only when contact begins as in Unity, and
                    // OnCollisionStay and OnCollisionExit are never sent.
                    World.SendMessage(body.gameObject, "OnCollisionEnter", new Collision { m_collider = other, m_contacts = contacts }, true, SendMessageOptions.DontRequireReceiver);
                    World.SendMessage(other.gameObject, "OnCollisionEnter", new Collision { m_collider = mine, m_contacts = contacts }, true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static List<Collider> OwnColliders(Rigidbody body)
        {
            List<Collider> own = new List<Collider>();
            foreach (Collider collider in body.GetComponentsInChildren<Collider>())
            {
                if (collider.enabled && !collider.isTrigger && collider.attachedRigidbody == body)
                {
                    own.Add(collider);
                }
            }
            return own;
        }

        private static void UpdateTriggers()
        {
            List<Collider> colliders = LiveColliders();
            Bounds[] boxes = colliders.ConvertAll(delegate (Collider c) { return c.bounds; }).ToArray();
            List<Collider[]> before = s_triggerPairs;
            s_triggerPairs = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 normal;
                    float depth;
                    Vector3 point;
                    if ((colliders[i].isTrigger || colliders[j].isTrigger)
                        && Penetration(boxes[i], boxes[j], out normal, out depth, out point)
                        && IsTriggerPair(colliders[i], colliders[j]))
                    {
                        s_triggerPairs.Add(new Collider[] { colliders[i], colliders[j] });
                    }
                }
            }
            // Pairs that stay overlapping get no message; Unity sends OnTriggerStay to them each
            // step.
            foreach (Collider[] pair in s_triggerPairs)
            {
                if (IndexOf(before, pair) < 0)
                {
                    SendTrigger("OnTriggerEnter", pair);
                }
            }
            foreach (Collider[] pair in before)
            {
                // A pair whose object went or whose collider was disabled is forgotten without a message.
                if (IndexOf(s_triggerPairs, pair) < 0 && Live(pair[0]) && Live(pair[1]) && IsTriggerPair(pair[0], pair[1]))
                {
                    SendTrigger("OnTriggerExit", pair);
                }
            }
        }

        private static bool IsTriggerPair(Collider a, Collider b)
        {
            Rigidbody bodyA = a.attachedRigidbody;
            Rigidbody bodyB = b.attachedRigidbody;
            return (a.isTrigger || b.isTrigger)
                && (bodyA != null || bodyB != null || a is CharacterController || b is CharacterController)
                && a.gameObject != b.gameObject
                && (bodyA == null || bodyA != bodyB);
        }

        private static int IndexOf(List<Collider[]> pairs, Collider[] pair)
        {
            return pairs.FindIndex(delegate (Collider[] p)
            {
                return (ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1]))
                    || (ReferenceEquals(p[0], pair[1]) && ReferenceEquals(p[1], pair[0]));
            });
        }

        private static void SendTrigger(string message, Collider[] pair)
        {
            World.SendMessage(pair[0].gameObject, message, pair[1], true, SendMessageOptions.DontRequireReceiver);
            World.SendMessage(pair[1].gameObject, message, pair[0], true, SendMessageOptions.DontRequireReceiver);
        }

        private static bool Live(Collider collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        internal static List<Collider> LiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Object found in World.FindObjects(typeof(Collider)))
            {
                Collider collider = (Collider)found;
                if (collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
            return colliders;
        }

        /// <summary>Whether a is inside b; if so, the shortest way out (an axis normal and a depth)
        /// and the point on b's surface where they meet.</summary>
        internal static bool Penetration(Bounds a, Bounds b, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.zero;
            depth = Mathf.Infinity;
            point = Vector3.zero;
            int face = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float up = Get(b.max, axis) - Get(a.min, axis);
                float down = Get(a.max, axis) - Get(b.min, axis);
                if (up <= Skin || down <= Skin)
                {
                    return false;
                }
                if (Mathf.Min(up, down) < depth)
                {
                    depth = Mathf.Min(up, down);
                    normal = OnAxis(axis, up <= down ? 1f : -1f);
                    face = axis;
                }
            }
            for (int axis = 0; axis < 3; axis++)
            {
                float middle = (Mathf.Max(Get(a.min, axis), Get(b.min, axis)) + Mathf.Min(Get(a.max, axis), Get(b.max, axis))) * 0.5f;
                point += OnAxis(axis, axis != face ? middle : Get(Get(normal, face) > 0f ? b.max : b.min, face));
            }
            return true;
        }

        internal static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        internal static Vector3 OnAxis(int axis, float value)
        {
            return new Vector3(axis == 0 ? value : 0f, axis == 1 ? value : 0f, axis == 2 ? value : 0f);
        }

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_triggerPairs.Clear();
        }
    }
}
