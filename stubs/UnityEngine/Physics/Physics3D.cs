// Stand-in for Unity's 3D physics: box and sphere colliders with world bounds, Rigidbody moved by velocity, gravity and
// forces in the physics step (StandIn/Simulation.cs), joints that only keep their fields, Physics.OverlapSphere and
// IgnoreCollision. No collision response.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Colliders and rigidbodies add themselves to the Simulation lists in their constructors.
    /// Collider.Shape gives the world-space Shape3D that OverlapSphere and the simulation's pair
    /// tests compare. Forces added between steps are held as accelerations until the next
    /// Rigidbody.Step, which clears them first, even on a kinematic body.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
    }

    public class PhysicMaterial : Object
    {
        [SerializeField] float m_Bounciness;
        public float bounciness { get => m_Bounciness; set => m_Bounciness = value; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        [SerializeField] PhysicMaterial m_Material;

        public Collider() { Simulation.colliders3D.Add(this); }

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        /// <summary>
        /// sharedMaterial and material use one field here, so the material getter returns the
        /// shared material itself when one is set. Unity's material getter gives this collider its
        /// own copy instead.
        /// </summary>
        public PhysicMaterial sharedMaterial { get => m_Material; set => m_Material = value; }
        /// The collider's own material, made on first use when it has none.
        public PhysicMaterial material { get => m_Material != null ? m_Material : m_Material = new PhysicMaterial(); set => m_Material = value; }
        /// The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Counts => !destroyed && m_Enabled && gameObject.activeInHierarchy;
        /// <summary>
        /// A collider type without its own Shape gets an inverted box, with min above max, that
        /// overlaps no finite shape. Such a collider never shows up in OverlapSphere or in any
        /// pair, where Unity would test its real shape.
        /// </summary>
        internal virtual Shape3D Shape() => new Shape3D { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }
        /// World bounds of the (possibly rotated) box.
        internal override Shape3D Shape()
        {
            // The box becomes the world axis-aligned bounds of its eight corners, while Unity
            // tests the oriented box itself. A unit cube turned 45° about y therefore spans about
            // 1.41 in x and z here, so it overlaps and reports contacts beyond its true faces.
            var m = transform.localToWorldMatrix;
            var s = new Shape3D { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
            for (int i = 0; i < 8; i++)
            {
                var corner = m_Center + Vector3.Scale(m_Size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                s.Add(m.MultiplyPoint3x4(corner));
            }
            return s;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override Shape3D Shape()
        {
            var s = transform.lossyScale;
            return Shape3D.Sphere(transform.TransformPoint(m_Center), m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))));
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyInterpolation m_Interpolate;
        [SerializeField] RigidbodyConstraints m_Constraints;
        bool m_DetectCollisions = true;
        Vector3 m_Velocity, m_AngularVelocity, m_Acceleration, m_AngularAcceleration;

        public Rigidbody() { Simulation.bodies3D.Add(this); }

        public float mass { get => m_Mass; set => m_Mass = Mathf.Max(value, 1e-7f); }
        public float drag { get => m_Drag; set => m_Drag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public bool detectCollisions { get => m_DetectCollisions; set => m_DetectCollisions = value; }
        public RigidbodyInterpolation interpolation { get => m_Interpolate; set => m_Interpolate = value; }
        public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        /// Radians per second.
        public Vector3 angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        // Force and Acceleration act over the next step; Impulse and VelocityChange act now. Inertia is the mass.
        static void Apply(ref Vector3 velocity, ref Vector3 acceleration, Vector3 v, float mass, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: acceleration += v / mass; break;
                case ForceMode.Acceleration: acceleration += v; break;
                case ForceMode.Impulse: velocity += v / mass; break;
                case ForceMode.VelocityChange: velocity += v; break;
            }
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!m_IsKinematic) Apply(ref m_Velocity, ref m_Acceleration, force, m_Mass, mode);
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!m_IsKinematic) Apply(ref m_AngularVelocity, ref m_AngularAcceleration, torque, m_Mass, mode);
        }

        static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int firstBit) => new Vector3(
            ((int)c & firstBit) != 0 ? 0f : v.x, ((int)c & firstBit << 1) != 0 ? 0f : v.y, ((int)c & firstBit << 2) != 0 ? 0f : v.z);

        /// One physics step for a non-kinematic body: gravity and forces, drag, frozen axes, then the move.
        internal void Step(float dt)
        {
            var acceleration = m_Acceleration;
            var angularAcceleration = m_AngularAcceleration;
            m_Acceleration = m_AngularAcceleration = Vector3.zero;
            if (m_IsKinematic) return;
            if (m_UseGravity) acceleration += Physics.gravity;
            m_Velocity = Freeze((m_Velocity + acceleration * dt) / (1f + m_Drag * dt), m_Constraints, 2);
            m_AngularVelocity = Freeze((m_AngularVelocity + angularAcceleration * dt) / (1f + m_AngularDrag * dt), m_Constraints, 16);
            if (m_Velocity != Vector3.zero) transform.position += m_Velocity * dt;
            if (m_AngularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(m_AngularVelocity.magnitude * dt * Mathf.Rad2Deg, m_AngularVelocity) * transform.rotation;
        }
    }

    // Joints keep their connected body; the stand-in solves no joint.
    public class Joint : Component
    {
        [SerializeField] Rigidbody m_ConnectedBody;
        public Rigidbody connectedBody { get => m_ConnectedBody; set => m_ConnectedBody = value; }
    }
    public class SpringJoint : Joint { }

    public struct ContactPoint
    {
        internal Vector3 m_Point, m_Normal;
        public Vector3 point => m_Point;
        /// Points from the other collider towards this one.
        public Vector3 normal => m_Normal;
    }

    /// <summary>
    /// Unity's Collision also offers impulse, rigidbody, transform, contactCount and GetContact.
    /// This one has only collider, gameObject, relativeVelocity and contacts.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal Vector3 m_RelativeVelocity;
        internal ContactPoint[] m_Contacts;
        /// The other collider.
        public Collider collider => m_Collider;
        public GameObject gameObject => m_Collider != null ? m_Collider.gameObject : null;
        /// The other body's velocity minus this body's.
        public Vector3 relativeVelocity => m_RelativeVelocity;
        public ContactPoint[] contacts => m_Contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// Enabled colliders on active objects, in the layer mask, that touch the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var sphere = Shape3D.Sphere(position, radius);
            return Simulation.Live3D().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Shape().Overlaps(sphere)).ToArray();
        }

        /// Makes the pair send no more trigger or collision messages (or again, with ignore false).
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            var key = Simulation.Key(collider1, collider2);
            if (ignore) Simulation.ignored.Add(key); else Simulation.ignored.Remove(key);
        }
    }
}

namespace UnityEngine.StandIn
{
    /// A 3D collider's shape in world space: a sphere, or an axis-aligned box (its bounds).
    internal sealed class Shape3D
    {
        public bool sphere;
        public Vector3 c, min, max;
        public float r;

        public static Shape3D Sphere(Vector3 c, float r) =>
            new Shape3D { sphere = true, c = c, r = r, min = c - Vector3.one * r, max = c + Vector3.one * r };
        public void Add(Vector3 p)
        {
            min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
            max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            c = (min + max) / 2;
        }

        Vector3 Closest(Vector3 p) => new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        public bool Overlaps(Shape3D o)
        {
            if (max.x < o.min.x || o.max.x < min.x || max.y < o.min.y || o.max.y < min.y || max.z < o.min.z || o.max.z < min.z) return false;
            if (sphere && o.sphere) return (c - o.c).magnitude <= r + o.r;
            if (sphere) return (o.Closest(c) - c).magnitude <= r;
            if (o.sphere) return (Closest(o.c) - o.c).magnitude <= o.r;
            return true;
        }

        /// Contact normal for `self` against `other`: from the other shape towards this one.
        public static Vector3 Normal(Shape3D self, Shape3D other)
        {
            if (self.sphere && other.sphere && self.c != other.c) return (self.c - other.c).normalized;
            if (self.sphere && !other.sphere && other.Closest(self.c) != self.c) return (self.c - other.Closest(self.c)).normalized;
            if (other.sphere && !self.sphere && self.Closest(other.c) != other.c) return (self.Closest(other.c) - other.c).normalized;
            float ox = Mathf.Min(self.max.x, other.max.x) - Mathf.Max(self.min.x, other.min.x);
            float oy = Mathf.Min(self.max.y, other.max.y) - Mathf.Max(self.min.y, other.min.y);
            float oz = Mathf.Min(self.max.z, other.max.z) - Mathf.Max(self.min.z, other.min.z);
            var d = self.c - other.c;
            if (oy <= ox && oy <= oz) return new Vector3(0f, d.y >= 0 ? 1f : -1f, 0f);
            return ox <= oz ? new Vector3(d.x >= 0 ? 1f : -1f, 0f, 0f) : new Vector3(0f, 0f, d.z >= 0 ? 1f : -1f);
        }
        public static Vector3 Point(Shape3D a, Shape3D b) =>
            new Vector3(Mathf.Max(a.min.x, b.min.x) + Mathf.Min(a.max.x, b.max.x), Mathf.Max(a.min.y, b.min.y) + Mathf.Min(a.max.y, b.max.y),
                Mathf.Max(a.min.z, b.min.z) + Mathf.Min(a.max.z, b.max.z)) / 2;
    }
}
