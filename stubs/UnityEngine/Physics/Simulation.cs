// Stand-in for Unity's physics step: once a frame, after FixedUpdate, moves the rigidbodies, then finds the pairs
// of overlapping colliders (2D with 2D, 3D with 3D) and sends OnTrigger/OnCollision Enter, Stay and Exit as Unity
// would between those bodies. Plain O(n^2) pair tests; dynamic bodies rest on static colliders (3D: any; 2D: round
// bodies), no other collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        static partial void StepPhysics() => Simulation.Step(Time.fixedDeltaTime);
    }

    internal static class Simulation
    {
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<Collider> colliders3D = new List<Collider>();
        internal static readonly List<Rigidbody2D> bodies2D = new List<Rigidbody2D>();
        internal static readonly List<Rigidbody> bodies3D = new List<Rigidbody>();
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static readonly Dictionary<(int, int, bool), Contact> contacts = new Dictionary<(int, int, bool), Contact>();

        static Simulation()
        {
            Engine.Resetting += () =>
            {
                colliders2D.Clear(); colliders3D.Clear(); bodies2D.Clear(); bodies3D.Clear();
                ignored.Clear(); contacts.Clear();
            };
        }

        /// One overlapping pair as seen at the last step: colliders, their bodies and shapes.
        sealed class Contact
        {
            public Component a, b, bodyA, bodyB;
            public object shapeA, shapeB;
            public bool trigger, is2D;
        }

        internal static (int, int) Key(Object a, Object b) =>
            a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());

        internal static IEnumerable<Collider2D> Live2D()
        {
            colliders2D.RemoveAll(c => c.destroyed);
            return colliders2D.Where(c => c.Counts).ToArray();
        }
        internal static IEnumerable<Collider> Live3D()
        {
            colliders3D.RemoveAll(c => c.destroyed);
            return colliders3D.Where(c => c.Counts).ToArray();
        }

        internal static void Step(float dt)
        {
            bodies2D.RemoveAll(b => b.destroyed);
            bodies3D.RemoveAll(b => b.destroyed);
            foreach (var b in bodies2D.ToArray()) if (!b.destroyed && b.gameObject.activeInHierarchy) b.Step(dt);
            foreach (var b in bodies3D.ToArray()) if (!b.destroyed && b.gameObject.activeInHierarchy) b.Step(dt);

            var found = new List<Contact>();
            var list2 = Live2D().Select(c => (Component)c).ToList();
            Pairs(list2, true, found);
            var list3 = Live3D().Select(c => (Component)c).ToList();
            Pairs(list3, false, found);
            foreach (var c in found) if (!c.is2D && !c.trigger) Rest(c);
            foreach (var c in found) if (c.is2D && !c.trigger) Rest2D(c);

            var previous = new Dictionary<(int, int, bool), Contact>(contacts);
            contacts.Clear();
            foreach (var c in found) contacts[KeyOf(c)] = c;
            foreach (var c in found) Send(c, previous.ContainsKey(KeyOf(c)) ? "Stay" : "Enter");
            foreach (var c in previous.Values) if (!contacts.ContainsKey(KeyOf(c))) Send(c, "Exit");
        }

        /// A dynamic 3D body that sinks into a static collider (a floor, a wall) is put back on its surface and
        /// loses its speed into it, without bouncing.
        static void Rest(Contact c)
        {
            bool aMoves = Dynamic(c.bodyA) && c.bodyB is null, bMoves = Dynamic(c.bodyB) && c.bodyA is null;
            if (!aMoves && !bMoves) return;
            var body = (Rigidbody)(aMoves ? c.bodyA : c.bodyB);
            Shape3D self = (Shape3D)(aMoves ? c.shapeA : c.shapeB), other = (Shape3D)(aMoves ? c.shapeB : c.shapeA);
            var n = Shape3D.Normal(self, other);
            bool axis = Mathf.Abs(n.x) + Mathf.Abs(n.y) + Mathf.Abs(n.z) < 1.01f;
            float depth = !axis ? 0f : n.x + n.y + n.z > 0 ? Vector3.Dot(other.max - self.min, n) : Vector3.Dot(self.max - other.min, -n);
            if (depth > 0f) body.transform.position += n * depth;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0f) body.velocity -= n * into;
        }

        /// A dynamic 2D body with a circle collider that sinks into a static collider (a slope, the ground) is put
        /// back on its surface and loses its speed into it, without bouncing; along the surface it keeps its speed.
        static void Rest2D(Contact c)
        {
            bool aMoves = Dynamic(c.bodyA) && c.bodyB is null, bMoves = Dynamic(c.bodyB) && c.bodyA is null;
            if (!aMoves && !bMoves) return;
            var self = (Shape2D)(aMoves ? c.shapeA : c.shapeB);
            if (!self.circle) return;
            var (n, depth) = Shape2D.Push(self, (Shape2D)(aMoves ? c.shapeB : c.shapeA));
            var body = (Rigidbody2D)(aMoves ? c.bodyA : c.bodyB);
            if (depth > 0f) body.transform.position += (Vector3)(n * depth);
            float into = Vector2.Dot(body.velocity, n);
            if (into < 0f) body.velocity -= n * into;
        }

        static (int, int, bool) KeyOf(Contact c)
        {
            var (x, y) = Key(c.a, c.b);
            return (x, y, c.trigger);
        }

        static Component Body(Component col) => col is Collider2D c2 ? c2.attachedRigidbody : ((Collider)col).attachedRigidbody;
        static bool Dynamic(Component body) => body is Rigidbody2D r2 ? !r2.isKinematic : body is Rigidbody r && !r.isKinematic;
        static bool Trigger(Component col) => col is Collider2D c2 ? c2.isTrigger : ((Collider)col).isTrigger;

        static void Pairs(List<Component> cols, bool is2D, List<Contact> found)
        {
            var bodies = cols.Select(Body).ToArray();
            var shapes = new object[cols.Count];
            object ShapeOf(int i) => shapes[i] ??= is2D ? ((Collider2D)cols[i]).Shape() : (object)((Collider)cols[i]).Shape();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Component ra = bodies[i], rb = bodies[j];
                    if (ra is null && rb is null) continue;
                    if (ReferenceEquals(ra, rb)) continue;
                    if ((ra is Rigidbody r1 && !r1.detectCollisions) || (rb is Rigidbody r2 && !r2.detectCollisions)) continue;
                    bool trigger = Trigger(cols[i]) || Trigger(cols[j]);
                    if (!trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
                    if (!is2D && ignored.Contains(Key(cols[i], cols[j]))) continue;
                    bool overlap = is2D ? ((Shape2D)ShapeOf(i)).Overlaps((Shape2D)ShapeOf(j)) : ((Shape3D)ShapeOf(i)).Overlaps((Shape3D)ShapeOf(j));
                    if (!overlap) continue;
                    found.Add(new Contact { a = cols[i], b = cols[j], bodyA = ra, bodyB = rb, shapeA = ShapeOf(i), shapeB = ShapeOf(j), trigger = trigger, is2D = is2D });
                }
        }

        static void Send(Contact c, string phase)
        {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase + (c.is2D ? "2D" : "");
            Deliver(c.a, c.bodyA, message, c.trigger ? c.b : Describe(c, false));
            Deliver(c.b, c.bodyB, message, c.trigger ? c.a : Describe(c, true));
        }

        /// To scripts on the collider's object and on its rigidbody's object, when they are active.
        static void Deliver(Component col, Component body, string message, object arg)
        {
            if (col.gameObject != null && col.gameObject.activeInHierarchy) Engine.SendMessage(col.gameObject, message, arg);
            if (!(body is null) && body.gameObject != col.gameObject && body.gameObject.activeInHierarchy) Engine.SendMessage(body.gameObject, message, arg);
        }

        /// The Collision(2D) that one side of the pair receives (`fromB` = as seen by c.b).
        static object Describe(Contact c, bool fromB)
        {
            object self = fromB ? c.shapeB : c.shapeA, other = fromB ? c.shapeA : c.shapeB;
            var otherCol = fromB ? c.a : c.b;
            if (c.is2D)
            {
                var point = new ContactPoint2D { m_Point = Shape2D.Point((Shape2D)self, (Shape2D)other), m_Normal = Shape2D.Normal((Shape2D)self, (Shape2D)other) };
                return new Collision2D { m_Collider = (Collider2D)otherCol, m_Contacts = new[] { point } };
            }
            Vector3 Velocity(Component body) => body is Rigidbody r && r ? r.velocity : Vector3.zero;
            var contact = new ContactPoint { m_Point = Shape3D.Point((Shape3D)self, (Shape3D)other), m_Normal = Shape3D.Normal((Shape3D)self, (Shape3D)other) };
            return new Collision
            {
                m_Collider = (Collider)otherCol,
                m_RelativeVelocity = Velocity(fromB ? c.bodyA : c.bodyB) - Velocity(fromB ? c.bodyB : c.bodyA),
                m_Contacts = new[] { contact }
            };
        }
    }
}
