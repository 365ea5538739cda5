// A stand-in for Unity: 2D physics. Bodies fall, take forces, stop on solid colliders and slow as they
// slide on them; trigger overlaps send OnTriggerEnter2D / Stay2D / Exit2D; queries test the same
// world-space shapes (boxes and circles, scale applied, rotation ignored; a PolygonCollider2D is a box).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
        };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Host: names a layer (8 to 31), as the project settings would.</summary>
        public static void DefineLayer(int layer, string name) { names[layer] = name; }

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in names) if (pair.Value == layerName) return pair.Key;
            return -1;
        }

    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        internal Vector2 force;

        /// <summary>Applied as force / mass x step at the next physics step.</summary>
        public void AddForce(Vector2 f) { force += f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return !destroyed && enabled && gameObject.isLive && gameObject.activeInHierarchy; } }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        /// <summary>Half extents of the world-space box (a circle's bounding box).</summary>
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        internal virtual bool IsCircle { get { return false; } }
        internal float Radius { get { return HalfSize.x; } }

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - Center;
            if (IsCircle) return d.sqrMagnitude <= Radius * Radius;
            Vector2 h = HalfSize;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        internal bool OverlapsCircle(Vector2 c, float r)
        {
            if (IsCircle) return (c - Center).sqrMagnitude <= (r + Radius) * (r + Radius);
            Vector2 h = HalfSize, center = Center;
            float nx = Mathf.Clamp(c.x, center.x - h.x, center.x + h.x);
            float ny = Mathf.Clamp(c.y, center.y - h.y, center.y + h.y);
            return (c - new Vector2(nx, ny)).sqrMagnitude <= r * r;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (other.IsCircle) return OverlapsCircle(other.Center, other.Radius);
            if (IsCircle) return other.OverlapsCircle(Center, Radius);
            Vector2 a = Center, b = other.Center, ha = HalfSize, hb = other.HalfSize;
            return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
        }

        /// <summary>Distance along a unit direction to where the ray enters this shape, or -1.</summary>
        internal float RayDistance(Vector2 origin, Vector2 dir)
        {
            Vector2 c = Center;
            if (IsCircle)
            {
                Vector2 m = origin - c;
                float b = m.x * dir.x + m.y * dir.y, k = m.sqrMagnitude - Radius * Radius;
                if (k <= 0) return 0;
                float disc = b * b - k;
                if (b > 0 || disc < 0) return -1;
                return -b - (float)Math.Sqrt(disc);
            }
            Vector2 h = HalfSize;
            double tmin = 0, tmax = double.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                double o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                double lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(d) < 1e-9) { if (o < lo || o > hi) return -1; continue; }
                double t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            return (float)tmin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }
    }

    /// <summary>Tested as a box of the given size.</summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle { get { return true; } }
        internal override Vector2 HalfSize
        {
            get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
        }
    }

    /// <summary>Pushes dynamic bodies inside its trigger collider along forceAngle (degrees).</summary>
    public class AreaEffector2D : Behaviour
    {
        public float forceAngle = 90f;
        public float forceMagnitude;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int AllLayers = ~0;
        public static bool queriesStartInColliders = true;
        public static bool queriesHitTriggers = true;
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] ignored = new bool[32, 32];

        /// <summary>The project's layer collision matrix: colliders on these two layers never meet.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        internal static void Reset()
        {
            Array.Clear(ignored);
            queriesStartInColliders = true;
            queriesHitTriggers = true;
            touching.Clear();
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) list.Add(c);
            return list;
        }

        static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, AllLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, AllLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return best;
            float bestDistance = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if (!InMask(c, layerMask) || (c.isTrigger && !queriesHitTriggers)) continue;
                if (!queriesStartInColliders && c.Contains(origin)) continue;
                float d = c.RayDistance(origin, dir);
                if (d < 0 || d > distance || d >= bestDistance) continue;
                bestDistance = d;
                best = new RaycastHit2D { collider = c, distance = d, point = origin + dir * d };
            }
            return best;
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, AllLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            // Trigger colliders are matched here whatever queriesHitTriggers holds, and
            // OverlapCircleAll does the same; in Unity that setting, when false, also keeps
            // triggers out of overlap queries.
            foreach (Collider2D c in Colliders()) if (InMask(c, layerMask) && c.Contains(point)) return c;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, AllLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders()) if (InMask(c, layerMask) && c.OverlapsCircle(point, radius)) found.Add(c);
            return found.ToArray();
        }

        static bool IsDynamic(Rigidbody2D body) { return body != null && body.bodyType == RigidbodyType2D.Dynamic; }

        /// <summary>One physics step: effectors, gravity and forces, movement against solids, then trigger messages.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.activeInHierarchy) { Rigidbody2D b = go.GetComponent<Rigidbody2D>(); if (b != null) bodies.Add(b); }

            foreach (Collider2D zone in colliders)
            {
                AreaEffector2D effector = zone.GetComponent<AreaEffector2D>();
                // Only isTrigger is checked; Unity also requires usedByEffector on the collider
                // before an AreaEffector2D pushes anything.
                if (effector == null || !effector.enabled || !zone.isTrigger) continue;
                float angle = effector.forceAngle * Mathf.PI / 180f;
                Vector2 push = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * effector.forceMagnitude;
                foreach (Rigidbody2D body in bodies)
                {
                    if (!IsDynamic(body)) continue;
                    foreach (Collider2D own in body.GetComponents<Collider2D>())
                        if (own.enabled && own.Overlaps(zone)) { body.force += push; break; }
                }
            }

            // Colliders of dynamic bodies are not solids, so two dynamic bodies pass through each
            // other, and layer pairs set by IgnoreLayerCollision still block here; Unity collides
            // dynamic bodies with each other and skips ignored layer pairs.
            List<Collider2D> solids = colliders.FindAll(c => !c.isTrigger && !IsDynamic(c.attachedRigidbody));
            foreach (Rigidbody2D body in bodies)
            {
                if (body.bodyType == RigidbodyType2D.Static) { body.force = Vector2.zero; continue; }
                if (IsDynamic(body))
                {
                    body.velocity += gravity * body.gravityScale * dt + body.force / body.mass * dt;
                }
                body.force = Vector2.zero;
                Collider2D shape = null;
                foreach (Collider2D c in body.GetComponents<Collider2D>()) if (c.enabled && !c.isTrigger) { shape = c; break; }
                Vector2 move = body.velocity * dt;
                if (shape == null || !IsDynamic(body)) { body.transform.position += (Vector3)move; continue; }
                float mx = Sweep(shape, solids, move.x, true);
                if (mx != move.x) body.velocity = new Vector2(0, body.velocity.y);
                body.transform.position += new Vector3(mx, 0, 0);
                float my = Sweep(shape, solids, move.y, false);
                if (my != move.y) body.velocity = new Vector2(move.y < 0 ? Friction(body, dt) : body.velocity.x, 0);
                body.transform.position += new Vector3(0, my, 0);
            }

            SendTriggers(colliders);
        }

        /// <summary>A body resting on a solid: the default material's friction (0.4 x its weight) slows its slide.</summary>
        static float Friction(Rigidbody2D body, float dt)
        {
            float vx = body.velocity.x, slow = 0.4f * -gravity.y * body.gravityScale * dt;
            return Math.Abs(vx) <= slow ? 0 : vx - Math.Sign(vx) * slow;
        }

        /// <summary>How far a shape can move along one axis before it meets a solid it was not already inside.</summary>
        static float Sweep(Collider2D shape, List<Collider2D> solids, float delta, bool horizontal)
        {
            if (delta == 0) return 0;
            Vector2 c = shape.Center, h = shape.HalfSize;
            foreach (Collider2D solid in solids)
            {
                if (solid.gameObject == shape.gameObject) continue;
                Vector2 sc = solid.Center, sh = solid.HalfSize;
                const float eps = 1e-4f;
                if (horizontal)
                {
                    if (Math.Abs(c.y - sc.y) >= h.y + sh.y - eps) continue;
                    if (delta > 0 && c.x + h.x <= sc.x - sh.x + eps) delta = Math.Min(delta, Math.Max(0, (sc.x - sh.x) - (c.x + h.x)));
                    else if (delta < 0 && c.x - h.x >= sc.x + sh.x - eps) delta = Math.Max(delta, Math.Min(0, (sc.x + sh.x) - (c.x - h.x)));
                }
                else
                {
                    if (Math.Abs(c.x - sc.x) >= h.x + sh.x - eps) continue;
                    if (delta > 0 && c.y + h.y <= sc.y - sh.y + eps) delta = Math.Min(delta, Math.Max(0, (sc.y - sh.y) - (c.y + h.y)));
                    else if (delta < 0 && c.y - h.y >= sc.y + sh.y - eps) delta = Math.Max(delta, Math.Min(0, (sc.y + sh.y) - (c.y - h.y)));
                }
            }
            return delta;
        }

        static void SendTriggers(List<Collider2D> colliders)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Rigidbody2D[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in touching)
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            // Only the collider's own GameObject gets the message; Unity also sends it to the
            // attached Rigidbody2D's GameObject when that is another object.
            if (to.destroyed || to.gameObject.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EngineHost.Invoke(mb, message, other, false);
        }
    }
}
