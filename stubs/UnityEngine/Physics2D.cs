// Stand-in for Unity's 2D physics (UnityEngine): bodies move by velocity and gravity in fixed steps,
// colliders are world boxes and circles for queries, and overlapping triggers get enter/stay/exit
// messages. There is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every query and the fixed step gather their colliders through Colliders, so a collider
    /// counts only when it is enabled, on an active object and on a layer in the mask. Each shape
    /// is reached through WorldBox, Contains and Overlaps, and a box is taken as the world-axis box
    /// around its four transformed corners, unlike Unity, whose box keeps the object's rotation.
    /// The static constructor hooks Step to Engine.FixedTick and empties touching on
    /// Engine.OnReset. Between steps, touching keeps the pairs that overlapped on the last step, so
    /// a pair found there again gets Stay instead of Enter, and a pair that no longer overlaps gets
    /// Exit while neither collider is destroyed.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The body the collider moves with: on its object or a parent.</summary>
        public Rigidbody2D attachedRigidbody => go.GetComponentInParent<Rigidbody2D>();

        internal virtual Bounds WorldBox => new Bounds(transform.TransformPoint(offset), Vector3.zero);
        internal virtual bool Contains(Vector2 p)
        {
            Bounds b = WorldBox;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }
        internal virtual bool Overlaps(Vector2 c, float r)
        {
            Bounds b = WorldBox;
            float dx = Math.Max(b.min.x - c.x, Math.Max(0, c.x - b.max.x));
            float dy = Math.Max(b.min.y - c.y, Math.Max(0, c.y - b.max.y));
            return dx * dx + dy * dy <= r * r;
        }
        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D c) return Overlaps(c.Center, c.WorldRadius);
            Bounds a = WorldBox, b = other.WorldBox;
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Bounds WorldBox
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(offset), Vector3.zero);
                Vector2 h = size * 0.5f;
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(-h.x, -h.y)));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(h.x, -h.y)));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(-h.x, h.y)));
                b.Encapsulate(transform.TransformPoint(offset + new Vector2(h.x, h.y)));
                return b;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal float WorldRadius => radius * Math.Abs(transform.lossyScale.x);
        internal override Bounds WorldBox => new Bounds(Center, new Vector3(WorldRadius * 2, WorldRadius * 2, 0));
        internal override bool Contains(Vector2 p) => (p - Center).magnitude <= WorldRadius;
        internal override bool Overlaps(Vector2 c, float r) => (c - Center).magnitude <= WorldRadius + r;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.FixedTick += Step;
            Engine.OnReset += touching.Clear;
        }

        /// <summary>Colliders on active objects, enabled, on a layer in the mask.</summary>
        static List<Collider2D> Colliders(int mask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// With the default mask every layer is searched, layer 2 included, unlike Unity, whose
        /// default raycast mask leaves out the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        /// <summary>Every collider the ray crosses, nearest first; a zero direction tests the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t;
                if (d == Vector2.zero) { if (!c.Contains(origin)) continue; t = 0; }
                else if (!Cast(c, origin, d, distance, out t)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Cast(Collider2D c, Vector2 o, Vector2 d, float max, out float t)
        {
            t = 0;
            if (c.Contains(o)) return true;
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.Center;
                float b = m.x * d.x + m.y * d.y, q = m.x * m.x + m.y * m.y - circle.WorldRadius * circle.WorldRadius;
                float disc = b * b - q;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                return t >= 0 && t <= max;
            }
            return c.WorldBox.Slab(o, d, 2, max, out t);
        }

        /// <summary>Every collider that the box of that size and angle (degrees) meets when moved from
        /// origin along direction, nearest first; the point is the collider's (as a world box) nearest
        /// to the box's centre then.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            double a = angle * Math.PI / 180;
            Vector2 u = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)), v = new Vector2(-u.y, u.x);
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Along each separating axis (the world's two, the box's two) the gap closes and opens
                // at two times; the box touches the collider while no axis has a gap.
                Bounds b = c.WorldBox;
                float tmin = 0, tmax = distance;
                foreach (Vector2 n in new[] { Vector2.right, Vector2.up, u, v })
                {
                    float r = Math.Abs(u.x * n.x + u.y * n.y) * size.x / 2 + Math.Abs(v.x * n.x + v.y * n.y) * size.y / 2
                        + Math.Abs(n.x) * b.extents.x + Math.Abs(n.y) * b.extents.y;
                    float gap = (b.center.x - origin.x) * n.x + (b.center.y - origin.y) * n.y, speed = d.x * n.x + d.y * n.y;
                    if (Math.Abs(speed) < 1e-8f) { if (Math.Abs(gap) > r) tmin = float.PositiveInfinity; continue; }
                    tmin = Math.Max(tmin, Math.Min((gap - r) / speed, (gap + r) / speed));
                    tmax = Math.Min(tmax, Math.Max((gap - r) / speed, (gap + r) / speed));
                }
                if (tmin > tmax) continue;
                Vector2 at = origin + d * tmin;
                hits.Add(new RaycastHit2D { collider = c, point = new Vector2(Mathf.Clamp(at.x, b.min.x, b.max.x), Mathf.Clamp(at.y, b.min.y, b.max.y)), distance = tmin });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = ~0)
        {
            foreach (Collider2D c in Colliders(layerMask)) if (c.Overlaps(point, radius)) return c;
            return null;
        }

        /// <summary>A fixed step: bodies move, then trigger messages go out, none to a collider disabled or
        /// deactivated by an earlier message; an exception in a message is logged.</summary>
        static void Step(float dt)
        {
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || body.isKinematic) continue;
                body.velocity += gravity * body.gravityScale * dt;
                body.position += body.velocity * dt;
            }

            List<Collider2D> all = Colliders(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now) if (a.isActiveAndEnabled && b.isActiveAndEnabled) Notify(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!now.Contains((a, b)) && a != null && b != null) Notify(a, b, "OnTriggerExit2D");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Tell(a, b, message);
            Tell(b, a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            try
            {
                self.go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
                Rigidbody2D body = self.attachedRigidbody;
                if (body != null && body.go != self.go) body.go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
