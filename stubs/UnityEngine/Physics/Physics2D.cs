// Stand-in for Unity's 2D physics: colliders with world shapes (box, circle, polygon, edge), Rigidbody2D moved by
// velocity, gravity and forces in the physics step (StandIn/Simulation.cs), joints that keep their fields (a hinge
// turns its body: Rigidbody2D.Step), and the Physics2D queries (overlap, raycast) against the colliders' shapes.
// A round dynamic body rests on static colliders (StandIn/Simulation.cs); no other collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    /// <summary>
    /// Unity also has Extrapolate (2), which this enum lacks.
    /// </summary>
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1 }

    /// <summary>
    /// Empty here, whereas Unity's PhysicsMaterial2D carries friction and bounciness.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        [SerializeField] PhysicsMaterial2D m_Material;

        public Collider2D() { Simulation.colliders2D.Add(this); }

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public PhysicsMaterial2D sharedMaterial { get => m_Material; set => m_Material = value; }
        /// The Rigidbody2D on this object or the nearest parent.
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => Shape().Bounds;
        public bool OverlapPoint(Vector2 point) => Counts && Shape().Contains(point);

        internal bool Counts => !destroyed && enabled && gameObject.activeInHierarchy;
        internal virtual Shape2D Shape() => Shape2D.Poly(new Vector2[0], true, 0f);
        /// Local points (around `offset`) to world points, ignoring z.
        internal Vector2[] World(Vector2[] local)
        {
            var m = transform.localToWorldMatrix;
            var w = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++) w[i] = m.MultiplyPoint3x4(m_Offset + local[i]);
            return w;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override Shape2D Shape()
        {
            float x = m_Size.x / 2, y = m_Size.y / 2;
            return Shape2D.Poly(World(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }), true, transform.position.z);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override Shape2D Shape()
        {
            var s = transform.lossyScale;
            return Shape2D.Circle(World(new[] { Vector2.zero })[0], m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)), transform.position.z);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // Without a path from the scene, a unit square (Unity would trace the sprite's outline).
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get => m_Points; set => m_Points = value ?? new Vector2[0]; }
        internal override Shape2D Shape() => Shape2D.Poly(World(m_Points), true, transform.position.z);
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get => m_Points; set => m_Points = value ?? new Vector2[0]; }
        internal override Shape2D Shape() => Shape2D.Poly(World(m_Points), false, transform.position.z);
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_LinearDrag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyInterpolation2D m_Interpolate;
        Vector2 m_Velocity, m_Force, m_CenterOfMass;
        float m_AngularVelocity, m_Torque;

        public Rigidbody2D() { Simulation.bodies2D.Add(this); }

        public float mass { get => m_Mass; set => m_Mass = Mathf.Max(value, 0.0001f); }
        public float drag { get => m_LinearDrag; set => m_LinearDrag = value; }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        /// <summary>
        /// Only stored; Step always moves the Transform directly, whereas Unity's Interpolate
        /// smooths the Transform between physics steps.
        /// </summary>
        public RigidbodyInterpolation2D interpolation { get => m_Interpolate; set => m_Interpolate = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        /// Degrees per second around z.
        public float angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        /// <summary>
        /// Starts at the body's own origin and stays wherever a script sets it, whereas Unity works
        /// it out from the attached colliders. With the default zero, the hinge branch in Step
        /// finds r of length 0 and adds no turn, so a hinged body does not swing under gravity
        /// unless this is set.
        /// </summary>
        public Vector2 centerOfMass { get => m_CenterOfMass; set => m_CenterOfMass = value; }
        /// Degrees around z.
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0f, 0f, value); }

        // The stand-in's moment of inertia: the mass at unit distance.
        float Inertia => m_Mass;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic) return;
            if (mode == ForceMode2D.Force) m_Force += force; else m_Velocity += force / m_Mass;
        }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic) return;
            if (mode == ForceMode2D.Force) m_Torque += torque; else m_AngularVelocity += torque / Inertia * Mathf.Rad2Deg;
        }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector2 r = position - (Vector2)transform.TransformPoint(m_CenterOfMass);
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        /// One physics step: forces and gravity (dynamic bodies), drag, then the move by velocity.
        internal void Step(float dt)
        {
            if (!m_IsKinematic)
            {
                m_Velocity += (Physics2D.gravity * m_GravityScale + m_Force / m_Mass) * dt;
                m_AngularVelocity += m_Torque / Inertia * Mathf.Rad2Deg * dt;
                m_Velocity *= 1f / (1f + m_LinearDrag * dt);
                m_AngularVelocity *= 1f / (1f + m_AngularDrag * dt);
                if (GetComponent<HingeJoint2D>() is HingeJoint2D hinge && hinge.enabled)
                {
                    // Hinged at its own position: the push on its centre of mass (gravity, forces) turns it about the
                    // hinge, as a pendulum, and it keeps its place.
                    Vector2 r = (Vector2)transform.TransformPoint(m_CenterOfMass) - (Vector2)transform.position;
                    if (r.sqrMagnitude > 0f) m_AngularVelocity += (r.x * m_Velocity.y - r.y * m_Velocity.x) / r.sqrMagnitude * Mathf.Rad2Deg;
                    m_Velocity = Vector2.zero;
                }
            }
            m_Force = Vector2.zero;
            m_Torque = 0f;
            if (m_Velocity != Vector2.zero) transform.position += (Vector3)(m_Velocity * dt);
            if (m_AngularVelocity != 0f) transform.rotation = Quaternion.Euler(0f, 0f, m_AngularVelocity * dt) * transform.rotation;
        }
    }

    // Joints keep their place in the object; the stand-in solves only a hinge at the body's own position, fixed in
    // the world (see Rigidbody2D.Step).
    public class Joint2D : Behaviour { }
    public class AnchoredJoint2D : Joint2D { }
    /// <summary>
    /// Has no anchor, connected body, limits or motor, unlike Unity's HingeJoint2D.
    /// Rigidbody2D.Step only checks that one is on the same object and enabled.
    /// </summary>
    public class HingeJoint2D : AnchoredJoint2D { }
    /// <summary>
    /// Has no effect on motion, whereas Unity's FixedJoint2D holds two bodies in place relative to
    /// each other. Step looks only for HingeJoint2D.
    /// </summary>
    public class FixedJoint2D : AnchoredJoint2D { }
    /// <summary>
    /// Has no fields or effect, whereas Unity's SpringJoint2D pulls toward a set distance with a
    /// spring. Step looks only for HingeJoint2D.
    /// </summary>
    public class SpringJoint2D : AnchoredJoint2D { }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point, m_Normal;
        public Vector2 point => m_Point;
        /// Points from the other collider towards this one.
        public Vector2 normal => m_Normal;
    }

    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;
        /// The other collider.
        public Collider2D collider => m_Collider;
        public GameObject gameObject => m_Collider != null ? m_Collider.gameObject : null;
        public ContactPoint2D[] contacts => m_Contacts;
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal float m_Distance;
        public Collider2D collider => m_Collider;
        public Vector2 point => m_Point;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// Enabled colliders on active objects whose layer is in the mask, with their shapes.
        static IEnumerable<(Collider2D col, Shape2D shape)> Live(int layerMask) =>
            Simulation.Live2D().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Select(c => (c, c.Shape()));

        /// Colliders overlapping `area`, lowest z first (as Unity sorts them).
        static Collider2D[] Overlapping(Shape2D area, int layerMask) =>
            Live(layerMask).Where(e => e.shape.Overlaps(area)).OrderBy(e => e.shape.z).Select(e => e.col).ToArray();

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(e => e.shape.Contains(point)).OrderBy(e => e.shape.z).Select(e => e.col).ToArray();
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var q = Quaternion.Euler(0f, 0f, angle);
            float x = size.x / 2, y = size.y / 2;
            var corners = new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }
                .Select(c => point + (Vector2)(q * c)).ToArray();
            return Overlapping(Shape2D.Poly(corners, true, 0f), layerMask);
        }
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Overlapping(Shape2D.Circle(point, radius, 0f), layerMask).FirstOrDefault();

        /// Hits along the ray up to `distance`, nearest first; a collider holding the origin is hit at distance 0
        /// (so a zero direction finds the colliders at the origin).
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized;
            var hits = new List<(RaycastHit2D hit, float z)>();
            foreach (var (col, shape) in Live(layerMask))
            {
                float t = shape.Ray(origin, d, distance);
                if (t >= 0f) hits.Add((new RaycastHit2D { m_Collider = col, m_Point = origin + d * t, m_Distance = t }, shape.z));
            }
            return hits.OrderBy(h => h.hit.m_Distance).ThenBy(h => h.z).Select(h => h.hit).ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// A 3D ray against the colliders, each lying in the plane z = its transform's z; nearest first.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            if (ray.direction.z == 0f) return best;
            foreach (var (col, shape) in Live(layerMask))
            {
                float t = (shape.z - ray.origin.z) / ray.direction.z;
                if (t < 0f || t > distance || t >= bestT) continue;
                var p = ray.GetPoint(t);
                if (!shape.Contains(p)) continue;
                bestT = t;
                best = new RaycastHit2D { m_Collider = col, m_Point = p, m_Distance = t };
            }
            return best;
        }
    }
}

namespace UnityEngine.StandIn
{
    /// A 2D collider's shape in world space: a circle, a closed polygon or an open chain of edges.
    internal sealed class Shape2D
    {
        public Vector2[] pts;
        public bool closed, circle;
        public Vector2 c, min, max;
        public float r, z;

        public static Shape2D Circle(Vector2 c, float r, float z) =>
            new Shape2D { circle = true, c = c, r = r, z = z, min = c - new Vector2(r, r), max = c + new Vector2(r, r) };
        public static Shape2D Poly(Vector2[] pts, bool closed, float z)
        {
            var s = new Shape2D { pts = pts, closed = closed, z = z };
            if (pts.Length == 0) { s.min = new Vector2(1, 1) * float.MaxValue; s.max = -s.min; return s; }
            s.min = s.max = pts[0];
            foreach (var p in pts)
            {
                s.min = new Vector2(Mathf.Min(s.min.x, p.x), Mathf.Min(s.min.y, p.y));
                s.max = new Vector2(Mathf.Max(s.max.x, p.x), Mathf.Max(s.max.y, p.y));
            }
            s.c = (s.min + s.max) / 2;
            return s;
        }

        public Bounds Bounds => pts != null && pts.Length == 0 ? new Bounds(new Vector3(0, 0, z), Vector3.zero)
            : new Bounds(new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, z), new Vector3(max.x - min.x, max.y - min.y, 0f));

        IEnumerable<(Vector2 a, Vector2 b)> Edges()
        {
            int n = pts.Length, count = closed ? n : n - 1;
            if (n < 2) yield break;
            for (int i = 0; i < count; i++) yield return (pts[i], pts[(i + 1) % n]);
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        public bool Contains(Vector2 p)
        {
            if (circle) return (p - c).sqrMagnitude <= r * r;
            if (!closed || p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) return false;
            bool inside = false;
            foreach (var (a, b) in Edges())
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) / (b.y - a.y) * (b.x - a.x)) inside = !inside;
            return inside;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            return (p - (a + ab * t)).magnitude;
        }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 p, Vector2 q)
        {
            float d1 = Cross(b - a, p - a), d2 = Cross(b - a, q - a), d3 = Cross(q - p, a - p), d4 = Cross(q - p, b - p);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            const float eps = 1e-6f;
            return SegmentDistance(p, a, b) < eps || SegmentDistance(q, a, b) < eps || SegmentDistance(a, p, q) < eps || SegmentDistance(b, p, q) < eps;
        }

        public bool Overlaps(Shape2D o)
        {
            if (max.x < o.min.x || o.max.x < min.x || max.y < o.min.y || o.max.y < min.y) return false;
            if (circle && o.circle) return (c - o.c).magnitude <= r + o.r;
            if (circle || o.circle)
            {
                var round = circle ? this : o;
                var poly = circle ? o : this;
                return poly.Contains(round.c) || poly.Edges().Any(e => SegmentDistance(round.c, e.a, e.b) <= round.r);
            }
            foreach (var e in Edges())
                foreach (var f in o.Edges())
                    if (SegmentsCross(e.a, e.b, f.a, f.b)) return true;
            return (pts.Length > 0 && o.Contains(pts[0])) || (o.pts.Length > 0 && Contains(o.pts[0]));
        }

        /// Distance along the unit direction `d` from `o` to the shape, or -1 if it is not reached within `maxDistance`.
        public float Ray(Vector2 o, Vector2 d, float maxDistance)
        {
            if (Contains(o)) return 0f;
            if (d == Vector2.zero) return -1f;
            float best = float.MaxValue;
            if (circle)
            {
                var f = o - c;
                float b = Vector2.Dot(f, d), disc = b * b - (f.sqrMagnitude - r * r);
                float t = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
                if (disc >= 0f && t >= 0f) best = t;
            }
            else
                foreach (var (a, e) in Edges().Select(x => (x.a, x.b - x.a)))
                {
                    float den = Cross(d, e);
                    if (Mathf.Abs(den) < 1e-9f) continue;
                    float t = Cross(a - o, e) / den, s = Cross(a - o, d) / den;
                    if (t >= 0f && s >= 0f && s <= 1f && t < best) best = t;
                }
            return best <= maxDistance ? best : -1f;
        }

        /// Contact normal for `self` against `other`: from the other shape towards this one.
        public static Vector2 Normal(Shape2D self, Shape2D other)
        {
            if (self.circle && other.circle && self.c != other.c) return (self.c - other.c).normalized;
            if (self.circle != other.circle) return self.circle ? Push(self, other).n : -Push(other, self).n;
            float ox = Mathf.Min(self.max.x, other.max.x) - Mathf.Max(self.min.x, other.min.x);
            float oy = Mathf.Min(self.max.y, other.max.y) - Mathf.Max(self.min.y, other.min.y);
            Vector2 d = (self.min + self.max) / 2 - (other.min + other.max) / 2;
            return ox < oy ? new Vector2(d.x >= 0 ? 1 : -1, 0) : new Vector2(0, d.y >= 0 ? 1 : -1);
        }
        /// What puts `round` (a circle) just outside `other`: the normal from the other's nearest surface towards
        /// the circle's centre, and the depth to move along it.
        public static (Vector2 n, float depth) Push(Shape2D round, Shape2D other)
        {
            Vector2 nearest = other.c;
            if (!other.circle)
            {
                float best = float.MaxValue;
                foreach (var (a, b) in other.Edges())
                {
                    var ab = b - a;
                    float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(round.c - a, ab) / ab.sqrMagnitude) : 0f;
                    var p = a + ab * t;
                    float d = (round.c - p).sqrMagnitude;
                    if (d < best) { best = d; nearest = p; }
                }
            }
            var away = round.c - nearest;
            float dist = away.magnitude;
            if (dist == 0f) return (Vector2.up, round.r);
            var n = away / dist;
            if (other.circle) return (n, round.r + other.r - dist);
            return other.Contains(round.c) ? (-n, round.r + dist) : (n, round.r - dist);
        }
        public static Vector2 Point(Shape2D a, Shape2D b) =>
            (new Vector2(Mathf.Max(a.min.x, b.min.x), Mathf.Max(a.min.y, b.min.y)) + new Vector2(Mathf.Min(a.max.x, b.max.x), Mathf.Min(a.max.y, b.max.y))) / 2;
    }
}
