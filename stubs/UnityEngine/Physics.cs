// Stand-in for the engine's physics: colliders with world bounds from their transform, ray and
// sphere queries against those bounds, rigidbodies moved by velocity and gravity, the character
// controller's Move, and the trigger and collision messages sent when bounds start or stop touching.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);
        internal static Bounds FromMinMax(Vector3 lo, Vector3 hi) => new Bounds((lo + hi) * 0.5f, hi - lo);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        /// <summary>The engine's built-in layer names and the game's "Enemy" layer (13, the layer
        /// the game gives other players' bodies).</summary>
        public static int NameToLayer(string layerName) =>
            Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "Enemy" }, layerName);
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public GameObject gameObject => collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point, normal, moveDirection;
        public float moveLength;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The shape's box in the local space of its transform.</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                // The eight corners of the local box are transformed and boxed again. A rotated
                // sphere or capsule therefore gets bounds larger than its shape, unlike Unity,
                // which fits the bounds to the shape itself.
                Bounds lb = LocalBox;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = lb.center + new Vector3((i & 1) == 0 ? -lb.extents.x : lb.extents.x,
                        (i & 2) == 0 ? -lb.extents.y : lb.extents.y, (i & 4) == 0 ? -lb.extents.z : lb.extents.z);
                    Vector3 w = transform.TransformPoint(c);
                    lo = Vector3.Min(lo, w);
                    hi = Vector3.Max(hi, w);
                }
                return Bounds.FromMinMax(lo, hi);
            }
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.IsAsset;

        /// <summary>The nearest entry of a ray into the shape, tested in the shape's local space.</summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 dir, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 lo = transform.InverseTransformPoint(origin);
            Vector3 ld = transform.InverseTransformPoint(origin + dir) - lo;
            Bounds b = LocalBox;
            if (b.Contains(lo)) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (lo[i] < b.min[i] || lo[i] > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - lo[i]) / ld[i], t2 = (b.max[i] - lo[i]) / ld[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f) return false;
            Vector3 ln = Vector3.zero;
            ln[axis] = ld[axis] > 0f ? -1f : 1f;
            Vector3 s = transform.lossyScale;
            hit.point = transform.TransformPoint(lo + ld * tmin);
            hit.normal = transform.TransformDirection(new Vector3(ln.x / s.x, ln.y / s.y, ln.z / s.z)).normalized;
            hit.distance = Vector3.Distance(origin, hit.point);
            hit.collider = this;
            return true;
        }

        internal virtual bool Touches(Vector3 center, float radius) =>
            Vector3.Distance(bounds.ClosestPoint(center), center) <= radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2f);
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 dir, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 c = WorldCenter, d = dir.normalized, m = origin - c;
            float r = WorldRadius, b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r;
            if (q <= 0f) return false;
            float disc = b * b - q;
            if (b > 0f || disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            hit.point = origin + d * t;
            hit.normal = (hit.point - c).normalized;
            hit.distance = t;
            hit.collider = this;
            return true;
        }

        internal override bool Touches(Vector3 p, float radius) => Vector3.Distance(WorldCenter, p) <= radius + WorldRadius;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// The capsule is tested as its enclosing box for rays, overlaps and contacts, unlike
        /// Unity, which uses the rounded shape.
        /// </summary>
        internal override Bounds LocalBox => Box(center, radius, height);

        /// <summary>The box around a capsule upright on y.</summary>
        internal static Bounds Box(Vector3 center, float radius, float height) =>
            new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
    }

    /// <summary>
    /// This collider has no mesh and takes the base unit cube around its transform, unlike Unity,
    /// which tests against the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;

        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        /// <summary>
        /// Sets the position at once, unlike Unity, which moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public CollisionFlags collisionFlags { get; private set; }
        public bool isGrounded => (collisionFlags & CollisionFlags.Below) != 0;
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// The controller is moved as an axis-aligned box, so it neither steps up nor slides along
        /// slopes, unlike Unity's capsule controller with its step offset and slope limit.
        /// </summary>
        internal override Bounds LocalBox => CapsuleCollider.Box(center, radius, height);

        /// <summary>Moves axis by axis (up/down first), stopping against solid colliders; each one
        /// stopped against is reported by OnControllerColliderHit.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            if (!Live) return flags;
            Vector3 start = transform.position;
            List<Collider> solids = Physics.Solids(this).ToList();
            // Overlap recovery: a controller that its new shape (height, center) pushed into a
            // static solid first leaves it along the axis of least overlap.
            foreach (Collider c in solids)
            {
                if (c.attachedRigidbody != null) continue;
                Bounds b = bounds, o = c.bounds;
                if (!b.Intersects(o)) continue;
                Vector3 push = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    float up = o.max[i] - b.min[i], down = o.min[i] - b.max[i];
                    push[i] = up < -down ? up : down;
                }
                int axis = Math.Abs(push.x) < Math.Abs(push.y) ? (Math.Abs(push.x) < Math.Abs(push.z) ? 0 : 2) : (Math.Abs(push.y) < Math.Abs(push.z) ? 1 : 2);
                Vector3 step = Vector3.zero;
                step[axis] = push[axis];
                transform.position += step;
            }
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float delta = motion[axis];
                if (delta == 0f) continue;
                Bounds box = bounds;
                Collider blocker = null;
                foreach (Collider c in solids)
                {
                    Bounds o = c.bounds;
                    bool across = true;
                    for (int i = 0; i < 3 && across; i++)
                        if (i != axis) across = box.min[i] < o.max[i] && box.max[i] > o.min[i];
                    if (!across) continue;
                    float gap = delta > 0f ? o.min[axis] - box.max[axis] : o.max[axis] - box.min[axis];
                    if (delta > 0f ? gap >= -1e-4f && gap < delta : gap <= 1e-4f && gap > delta)
                    {
                        delta = gap;
                        blocker = c;
                    }
                }
                Vector3 step = Vector3.zero;
                step[axis] = delta;
                transform.position += step;
                if (blocker == null) continue;
                flags |= axis == 1 ? (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
                Vector3 normal = Vector3.zero;
                normal[axis] = motion[axis] > 0f ? -1f : 1f;
                Bounds nb = bounds;
                Vector3 point = blocker.bounds.ClosestPoint(nb.center);
                hits.Add(new ControllerColliderHit { controller = this, collider = blocker, point = point, normal = normal, moveDirection = motion.normalized, moveLength = motion.magnitude });
            }
            collisionFlags = flags;
            velocity = (transform.position - start) / Math.Max(Time.deltaTime, 1e-6f);
            foreach (ControllerColliderHit h in hits) Physics.Send(gameObject, "OnControllerColliderHit", h);
            return flags;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Dictionary<Tuple<Collider, Collider>, bool> touching = new Dictionary<Tuple<Collider, Collider>, bool>();

        internal static List<Collider> All()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject g in World.SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is Collider col && col.enabled) all.Add(col);
            }
            return all;
        }

        internal static IEnumerable<Collider> Solids(Collider self, List<Collider> all = null) =>
            (all ?? All()).Where(c => !c.isTrigger && c != self && c.transform.root != self.transform.root);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            if (hits.Length == 0) return false;
            hitInfo = hits.OrderBy(h => h.distance).First();
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(origin, direction.normalized, out RaycastHit h) && h.distance <= maxDistance) hits.Add(h);
            }
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, ~0);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            All().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Touches(position, radius)).ToArray();

        internal static void Send(GameObject target, string message, object arg)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) World.Call(mb, message, arg);
        }

        static bool Overlap(Collider a, Collider b, Bounds x, Bounds y)
        {
            // Solid pairs touch by their bounds, as the sweep that stops them tests them.
            if (a is SphereCollider sa && b is SphereCollider sb && (a.isTrigger || b.isTrigger))
                return Vector3.Distance(sa.WorldCenter, sb.WorldCenter) <= sa.WorldRadius + sb.WorldRadius;
            x.extents += Vector3.one * 0.01f;
            return x.Intersects(y);
        }

        static bool Moving(Collider c) => c.attachedRigidbody != null || c is CharacterController;

        /// <summary>One physics step: bodies move, then touching pairs get their messages.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider> all = All();
            foreach (Rigidbody rb in World.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (rb.isKinematic || rb.destroyed) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
                Sweep(rb, rb.velocity * dt, all);
            }
            Bounds[] boxes = new Bounds[all.Count];
            bool[] moving = new bool[all.Count];
            Transform[] roots = new Transform[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                boxes[i] = all[i].bounds;
                moving[i] = Moving(all[i]);
                roots[i] = all[i].transform.root;
            }
            Dictionary<Tuple<Collider, Collider>, bool> now = new Dictionary<Tuple<Collider, Collider>, bool>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!(moving[i] || moving[j]) || roots[i] == roots[j] || !Overlap(all[i], all[j], boxes[i], boxes[j])) continue;
                    Collider a = all[i], b = all[j];
                    Tuple<Collider, Collider> key = Tuple.Create(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[key] = trigger;
                    bool wasTouching = touching.ContainsKey(key);
                    if (trigger)
                    {
                        string message = wasTouching ? "OnTriggerStay" : "OnTriggerEnter";
                        TriggerMessage(a, b, message);
                        TriggerMessage(b, a, message);
                    }
                    else if (!wasTouching)
                    {
                        // Solid pairs get only OnCollisionEnter when they first touch, unlike
                        // Unity, which also sends OnCollisionStay while they touch and
                        // OnCollisionExit when they part.
                        Collide(a, b);
                    }
                }
            }
            foreach (KeyValuePair<Tuple<Collider, Collider>, bool> p in touching)
            {
                if (now.ContainsKey(p.Key) || !p.Value || !p.Key.Item1.Live || !p.Key.Item2.Live) continue;
                TriggerMessage(p.Key.Item1, p.Key.Item2, "OnTriggerExit");
                TriggerMessage(p.Key.Item2, p.Key.Item1, "OnTriggerExit");
            }
            touching.Clear();
            foreach (KeyValuePair<Tuple<Collider, Collider>, bool> p in now) touching[p.Key] = p.Value;
        }

        static void TriggerMessage(Collider self, Collider other, string message)
        {
            Send(self.gameObject, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Send(rb.gameObject, message, other);
        }

        static void Collide(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
            if ((ra == null || ra.isKinematic) && (rbb == null || rbb.isKinematic)) return;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 pa = bb.ClosestPoint(ba.center), pb = ba.ClosestPoint(bb.center);
            Vector3 n = (ba.center - pa).sqrMagnitude > 1e-8f ? (ba.center - pa).normalized : Vector3.up;
            Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rbb == null ? Vector3.zero : rbb.velocity;
            CollisionMessage(a, b, pa, n, va - vb);
            CollisionMessage(b, a, pb, -n, vb - va);
        }

        static void CollisionMessage(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relative)
        {
            Collision c = new Collision
            {
                collider = other,
                relativeVelocity = relative,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
            };
            GameObject target = self.attachedRigidbody != null ? self.attachedRigidbody.gameObject : self.gameObject;
            Send(self.gameObject, "OnCollisionEnter", c);
            if (target != self.gameObject) Send(target, "OnCollisionEnter", c);
        }

        /// <summary>Moves a body along its path in short steps and stops it where it first meets a
        /// solid collider, taking away its speed into that collider.</summary>
        static void Sweep(Rigidbody rb, Vector3 motion, List<Collider> all)
        {
            // Only the first live solid collider under the body is swept, unlike Unity, which
            // moves a body with all its colliders as one compound shape.
            Collider own = rb.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.Live && !c.isTrigger);
            Vector3 start = rb.transform.position;
            if (own == null)
            {
                rb.transform.position = start + motion;
                return;
            }
            Bounds box = own.bounds;
            // Bodies that already overlap are not pushed apart here, unlike Unity's solver, which
            // separates them.
            Bounds path = Bounds.FromMinMax(Vector3.Min(box.min, box.min + motion), Vector3.Max(box.max, box.max + motion));
            // Another body it already sinks into (bodies spawned at one point) does not hold it.
            List<Bounds> near = Solids(own, all).Select(c => (c, b: c.bounds))
                .Where(x => x.b.Intersects(path) && (x.c.attachedRigidbody == null || !Sunk(box, x.b))).Select(x => x.b).ToList();
            Func<float, bool> blocked = t =>
            {
                Bounds moved = new Bounds(box.center + motion * t, box.size);
                return near.Any(b => b.Intersects(moved));
            };
            if (!blocked(1f) && near.Count == 0)
            {
                rb.transform.position = start + motion;
                return;
            }
            float stepLength = Math.Max(0.02f, Math.Min(box.size.x, Math.Min(box.size.y, box.size.z)) * 0.5f);
            int steps = Math.Min(400, Math.Max(1, (int)Math.Ceiling(motion.magnitude / stepLength)));
            for (int s = 1; s <= steps; s++)
            {
                float t = (float)s / steps;
                if (!blocked(t)) continue;
                float lo = (float)(s - 1) / steps, hi = t;
                for (int k = 0; k < 12; k++)
                {
                    float mid = (lo + hi) * 0.5f;
                    if (blocked(mid)) hi = mid; else lo = mid;
                }
                rb.transform.position = start + motion * lo;
                Bounds me = new Bounds(box.center + motion * lo, box.size);
                Bounds hit = near.First(b => b.Intersects(new Bounds(box.center + motion * hi, box.size)));
                Vector3 n = me.center - hit.ClosestPoint(me.center);
                n = n.sqrMagnitude > 1e-8f ? n.normalized : -motion.normalized;
                // Only the velocity component into the contact is removed, with no bounce,
                // friction or rotation, unlike Unity's solver.
                float into = Vector3.Dot(rb.velocity, n);
                if (into < 0f) rb.velocity -= n * into;
                return;
            }
            rb.transform.position = start + motion;
        }

        static bool Sunk(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] - 0.01f || a.max[i] <= b.min[i] + 0.01f) return false;
            return true;
        }

        internal static void Clear() { touching.Clear(); }
    }
}
