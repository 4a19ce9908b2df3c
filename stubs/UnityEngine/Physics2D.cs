// Stand-in for the engine (UnityEngine): 2D physics. Bodies move by their velocity each fixed step; Box, Circle and
// Capsule colliders (axis-aligned, rounded boxes) are overlap-tested and the trigger/collision messages are sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    /// <summary>
    /// Unity's enum also has Static; a body in this stub is only Dynamic or Kinematic.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        // A kinematic body moves by its velocity only: contacts do not push it.
        public RigidbodyType2D bodyType { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public class Collider2D : Behaviour
    {
        static long nextId;
        [NonSerialized] internal readonly long id = ++nextId; // each copy its own: Instantiate keeps it out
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
            // Shapes are not truly rotated here: a turn within 45 degrees of 90 or 270 swaps the
            // half extents, and any other angle leaves them as they are, whereas Unity turns the
            // shape by the exact angle. For example, a 2 by 1 box turned 80 degrees is treated as
            // 1 by 2.
            if (Math.Abs(Mathf.DeltaAngle(rz, 90f)) < 45f || Math.Abs(Mathf.DeltaAngle(rz, 270f)) < 45f) half = new Vector2(half.y, half.x);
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
        internal override void Shape(Vector2 scale, out Vector2 half, out float radius) { half = Vector2.Scale(size, scale) * 0.5f; radius = 0f; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override void Shape(Vector2 scale, out Vector2 half, out float r) { half = Vector2.zero; r = radius * Math.Max(scale.x, scale.y); }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        // Upright, the engine's default direction.
        internal override void Shape(Vector2 scale, out Vector2 half, out float radius)
        {
            Vector2 s = Vector2.Scale(size, scale);
            radius = s.x * 0.5f; half = new Vector2(0, Math.Max(0, s.y - s.x) * 0.5f);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
    }

    /// <summary>
    /// Unity's hit also carries point, normal, fraction and more; this stub fills only the collider
    /// and the distance.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;

        internal static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return hits.ToArray();
            foreach (var c in PhysicsWorld2D.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
                c.World(out var cen, out var h, out var r);
                float t = 0;
                if (!PhysicsWorld2D.Inside(origin, cen, h, r) && (!RayHit(origin, d, cen, h, r, out t) || t > distance)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        // A ray against the rounded box: exact for circles, the box grown by the radius otherwise.
        static bool RayHit(Vector2 o, Vector2 d, Vector2 c, Vector2 h, float r, out float t)
        {
            t = 0;
            if (h == Vector2.zero)
            {
                Vector2 m = o - c; float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                return t >= 0;
            }
            Vector2 lo = c - h - new Vector2(r, r), hi = c + h + new Vector2(r, r);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1);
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
        const float ContactSkin = 0.01f, Gravity = -9.81f;
        sealed class Contact { public Collider2D a, b; public bool trigger; }
        static Dictionary<(long, long), Contact> touching = new Dictionary<(long, long), Contact>();

        internal static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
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
                if (rb == null || !rb.gameObject.activeInHierarchy) continue;
                Vector2 p = rb.position, v = rb.velocity;
                // Gravity applies to kinematic bodies too in this stub, unlike Unity, where a
                // kinematic body ignores gravity.
                v.y += Gravity * rb.gravityScale * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                rb.velocity = v;
                p += v * dt;
                if (!p.Equals(rb.position)) rb.position = p;
            }

            var cols = ActiveColliders();
            int n = cols.Count;
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) bodies[i] = cols[i].attachedRigidbody;
            var now = new Dictionary<(long, long), Contact>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ba = bodies[i], bb = bodies[j];
                    bool da = ba != null, db = bb != null, trigger = a.isTrigger || b.isTrigger;
                    // A solid pair is reported whenever either side has a body, even when neither
                    // is dynamic; Unity by default reports no collision between a kinematic body
                    // and another kinematic body or a collider without a body.
                    if (!(da || db) || ba == bb) continue;
                    a.World(out var ca, out var ha, out var ra);
                    b.World(out var cb, out var hb, out var rb2);
                    float sep = Separation(ca, ha, ra, cb, hb, rb2, out var normal);
                    if (trigger ? sep >= 0 : sep > ContactSkin) continue;
                    if (!trigger && sep < 0)
                    {
                        // Push the dynamic bodies apart so solids do not stay inside each other.
                        bool pa = da && ba.bodyType == RigidbodyType2D.Dynamic, pb = db && bb.bodyType == RigidbodyType2D.Dynamic;
                        // Two dynamic bodies each take half the overlap whatever their mass, since
                        // this stub has no mass; Unity's solver weighs the push by mass and also
                        // applies bounce and friction.
                        float share = pa && pb ? 0.5f : 1f;
                        if (pa) Push(ba, normal * (sep * share));
                        if (pb) Push(bb, -normal * (sep * share));
                    }
                    now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = new Contact { a = a, b = b, trigger = trigger };
                }

            var prev = touching;
            touching = now;
            foreach (var kv in prev)
                if (!now.TryGetValue(kv.Key, out var c) || c.trigger != kv.Value.trigger) Send(kv.Value, "Exit");
            foreach (var kv in now)
                Send(kv.Value, prev.TryGetValue(kv.Key, out var c) && c.trigger == kv.Value.trigger ? "Stay" : "Enter");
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

        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                Deliver(c.a, "OnTrigger" + phase + "2D", c.b);
                Deliver(c.b, "OnTrigger" + phase + "2D", c.a);
                return;
            }
            Deliver(c.a, "OnCollision" + phase + "2D", MakeCollision(c.b));
            Deliver(c.b, "OnCollision" + phase + "2D", MakeCollision(c.a));
        }

        // `self` receives the message: on the collider's object and, as the engine does, on its body's object.
        static void Deliver(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            var go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Collision2D MakeCollision(Collider2D other)
        {
            return new Collision2D { collider = other, rigidbody = other ? other.attachedRigidbody : null };
        }
    }
}
