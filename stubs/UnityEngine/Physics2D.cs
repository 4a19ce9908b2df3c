// Stand-in for the engine (UnityEngine): 2D physics. Bodies move by their velocity each fixed step; Box, Circle and
// Capsule colliders (axis-aligned, rounded boxes) are overlap-tested and the trigger/collision messages are sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool freezeRotation { get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        public bool simulated { get; set; } = true;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        internal Vector2? pendingMove;
        internal Vector2 force;
        public void MovePosition(Vector2 p) => pendingMove = p;
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) { if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f; }
    }

    public class Collider2D : Behaviour
    {
        static long nextId;
        internal readonly long id = ++nextId;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        // The shape in world space: an axis-aligned box of half extents `half` around `center`, rounded by `radius`.
        internal virtual void Shape(Vector2 scale, out Vector2 half, out float radius) { half = Vector2.zero; radius = 0f; }
        internal void World(out Vector2 center, out Vector2 half, out float radius)
        {
            Vector3 s = transform.lossyScale;
            Vector2 scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            Shape(scale, out half, out radius);
            float rz = transform.eulerAngles.z;
            Vector2 o = transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0);
            center = (Vector2)transform.position + o;
            if (Math.Abs(Mathf.DeltaAngle(rz, 90f)) < 45f || Math.Abs(Mathf.DeltaAngle(rz, 270f)) < 45f) half = new Vector2(half.y, half.x);
        }
        public Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return new Bounds();
                World(out var c, out var h, out var r);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * (h.x + r), 2 * (h.y + r), 0));
            }
        }
        public int Raycast(Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = Physics2D.AllLayers)
        {
            World(out var c, out _, out _);
            var hits = Physics2D.RaycastAll(c, direction, distance, layerMask);
            int n = 0;
            foreach (var h in hits) { if (n >= results.Length) break; if (h.collider != this) results[n++] = h; }
            return n;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        internal override void Shape(Vector2 scale, out Vector2 half, out float radius) { half = Vector2.Scale(size, scale) * 0.5f; radius = edgeRadius; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override void Shape(Vector2 scale, out Vector2 half, out float r) { half = Vector2.zero; r = radius * Math.Max(scale.x, scale.y); }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; }
        internal override void Shape(Vector2 scale, out Vector2 half, out float radius)
        {
            Vector2 s = Vector2.Scale(size, scale);
            if (direction == CapsuleDirection2D.Vertical) { radius = s.x * 0.5f; half = new Vector2(0, Math.Max(0, s.y - s.x) * 0.5f); }
            else { radius = s.y * 0.5f; half = new Vector2(Math.Max(0, s.x - s.y) * 0.5f, 0); }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider ? otherCollider.attachedRigidbody : null;
    }

    public class Collision2D
    {
        internal ContactPoint2D[] contactArray = new ContactPoint2D[0];
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled => true;
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => rigidbody ? rigidbody.transform : collider.transform;
        public ContactPoint2D[] contacts => (ContactPoint2D[])contactArray.Clone();
        public int contactCount => contactArray.Length;
        public ContactPoint2D GetContact(int i) => contactArray[i];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Vector2 centroid { get; set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider;
    }

    public static class Physics2D
    {
        public const int AllLayers = -1, DefaultRaycastLayers = -5, IgnoreRaycastLayer = 4;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        internal static readonly int[] ignoreMatrix = new int[32];
        internal static readonly HashSet<(long, long)> ignoredPairs = new HashSet<(long, long)>();
        internal static (long, long) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignoreMatrix[a] |= 1 << b; ignoreMatrix[b] |= 1 << a; }
            else { ignoreMatrix[a] &= ~(1 << b); ignoreMatrix[b] &= ~(1 << a); }
        }
        public static bool GetIgnoreLayerCollision(int a, int b) => (ignoreMatrix[a] & (1 << b)) != 0;
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { if (ignore) ignoredPairs.Add(Key(a, b)); else ignoredPairs.Remove(Key(a, b)); }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignoredPairs.Contains(Key(a, b));

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default;
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return hits.ToArray();
            foreach (var c in PhysicsWorld2D.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
                c.World(out var cen, out var h, out var r);
                float t; Vector2 n;
                if (PhysicsWorld2D.Inside(origin, cen, h, r)) { if (!queriesStartInColliders) continue; t = 0; n = -d; }
                else if (!RayHit(origin, d, cen, h, r, out t, out n) || t > distance) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = n, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / distance, centroid = origin + d * t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        // A ray against the rounded box: exact for circles, the box grown by the radius otherwise.
        static bool RayHit(Vector2 o, Vector2 d, Vector2 c, Vector2 h, float r, out float t, out Vector2 n)
        {
            t = 0; n = Vector2.zero;
            if (h == Vector2.zero)
            {
                Vector2 m = o - c; float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0) return false;
                n = (o + d * t - c).normalized;
                return true;
            }
            Vector2 lo = c - h - new Vector2(r, r), hi = c + h + new Vector2(r, r);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = i == 0 ? new Vector2(-Math.Sign(d.x), 0) : new Vector2(0, -Math.Sign(d.y)); }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0) return false;
            t = tmin;
            return true;
        }
    }

    // Host-facing: the fixed-step simulation the frame loop calls.
    public static class PhysicsWorld2D
    {
        const float ContactSkin = 0.01f;
        sealed class Contact { public Collider2D a, b; public bool trigger; }
        static Dictionary<(long, long), Contact> touching = new Dictionary<(long, long), Contact>();

        internal static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                var rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                list.Add(c);
            }
            return list;
        }

        internal static bool Inside(Vector2 p, Vector2 c, Vector2 h, float r)
        {
            float dx = Math.Max(0, Math.Abs(p.x - c.x) - h.x), dy = Math.Max(0, Math.Abs(p.y - c.y) - h.y);
            return dx * dx + dy * dy <= r * r;
        }

        // Signed distance between two rounded boxes (negative when overlapping) and the normal from a to b.
        static float Separation(Vector2 ca, Vector2 ha, float ra, Vector2 cb, Vector2 hb, float rb, out Vector2 normal)
        {
            Vector2 d = cb - ca;
            float sx = d.x < 0 ? -1 : 1, sy = d.y < 0 ? -1 : 1;
            float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y);
            if (ox > 0 && oy > 0)
            {
                if (ox < oy) { normal = new Vector2(sx, 0); return -ox - ra - rb; }
                normal = new Vector2(0, sy); return -oy - ra - rb;
            }
            Vector2 g = new Vector2(Math.Max(0, -ox) * sx, Math.Max(0, -oy) * sy);
            float dist = g.magnitude;
            normal = dist > 0 ? g / dist : new Vector2(0, sy);
            return dist - ra - rb;
        }

        public static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb == null || !rb.simulated || rb.bodyType == RigidbodyType2D.Static || !rb.gameObject.activeInHierarchy) continue;
                Vector2 p = rb.position;
                if (rb.pendingMove.HasValue) { p = rb.pendingMove.Value; rb.pendingMove = null; }
                else
                {
                    Vector2 v = rb.velocity;
                    if (rb.bodyType == RigidbodyType2D.Dynamic)
                    {
                        v += (Physics2D.gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                        v *= 1f / (1f + dt * rb.drag);
                    }
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                    rb.velocity = v;
                    p += v * dt;
                }
                rb.force = Vector2.zero;
                if (!p.Equals(rb.position)) rb.position = p;
                if (rb.freezeRotation) rb.angularVelocity = 0;
                else if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
            }

            var cols = ActiveColliders();
            int n = cols.Count;
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) bodies[i] = cols[i].attachedRigidbody;
            var now = new Dictionary<(long, long), Contact>();
            var normals = new Dictionary<(long, long), (Vector2, Vector2)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ba = bodies[i], bb = bodies[j];
                    if (ba != null && ba == bb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool da = ba != null && ba.bodyType == RigidbodyType2D.Dynamic, db = bb != null && bb.bodyType == RigidbodyType2D.Dynamic;
                    if (trigger ? !(ba != null && ba.bodyType != RigidbodyType2D.Static || bb != null && bb.bodyType != RigidbodyType2D.Static) : !(da || db)) continue;
                    if (Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || Physics2D.GetIgnoreCollision(a, b)) continue;
                    a.World(out var ca, out var ha, out var ra);
                    b.World(out var cb, out var hb, out var rb2);
                    float sep = Separation(ca, ha, ra, cb, hb, rb2, out var normal);
                    if (trigger ? sep >= 0 : sep > ContactSkin) continue;
                    if (!trigger && sep < 0)
                    {
                        // Push the dynamic bodies apart so solids do not stay inside each other.
                        float share = da && db ? 0.5f : 1f;
                        if (da) Push(ba, normal * (sep * share));
                        if (db) Push(bb, -normal * (sep * share));
                    }
                    var key = Physics2D.Key(a, b);
                    now[key] = new Contact { a = a, b = b, trigger = trigger };
                    normals[key] = (normal, ca + (cb - ca) * 0.5f);
                }

            var prev = touching;
            touching = now;
            foreach (var kv in prev)
                if (!now.TryGetValue(kv.Key, out var c) || c.trigger != kv.Value.trigger) Send(kv.Value, "Exit", Vector2.zero, Vector2.zero);
            foreach (var kv in now)
            {
                var (normal, point) = normals[kv.Key];
                Send(kv.Value, prev.TryGetValue(kv.Key, out var c) && c.trigger == kv.Value.trigger ? "Stay" : "Enter", normal, point);
            }
        }

        static void Push(Rigidbody2D rb, Vector2 delta)
        {
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) delta.x = 0;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) delta.y = 0;
            rb.position += delta;
            Vector2 dir = delta.normalized, v = rb.velocity;
            float into = Vector2.Dot(v, dir);
            if (into < 0) rb.velocity = v - dir * into;
        }

        static void Send(Contact c, string phase, Vector2 normal, Vector2 point)
        {
            if (c.trigger)
            {
                Deliver(c.a, "OnTrigger" + phase + "2D", c.b, c.b);
                Deliver(c.b, "OnTrigger" + phase + "2D", c.a, c.a);
                return;
            }
            Deliver(c.a, "OnCollision" + phase + "2D", c.b, MakeCollision(c.a, c.b, -normal, point));
            Deliver(c.b, "OnCollision" + phase + "2D", c.a, MakeCollision(c.b, c.a, normal, point));
        }

        // `self` receives a message about `other`: on the collider's object and, as the engine does, on its body's object.
        static void Deliver(Collider2D self, string message, Collider2D other, object arg)
        {
            if (self == null) return;
            var go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 normal, Vector2 point)
        {
            var selfBody = self ? self.attachedRigidbody : null;
            var otherBody = other ? other.attachedRigidbody : null;
            Vector2 rel = (otherBody ? otherBody.velocity : Vector2.zero) - (selfBody ? selfBody.velocity : Vector2.zero);
            return new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = otherBody, otherRigidbody = selfBody, relativeVelocity = rel,
                contactArray = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self, relativeVelocity = rel } }
            };
        }
    }
}
