// Stand-in for the Unity engine (not rebuilt): 2D physics with circles only, plain.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
            names[5] = "UI"; names[8] = "Player"; names[9] = "Enemies"; names[10] = "Metaballs";
            names[11] = "PlayerBullets"; names[12] = "EnemyBullets";
        }
        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(names, name);
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        [NonSerialized] Vector2 v;
        public Vector2 velocity { get => v; set => v = value; }
        // ForceMode2D.Force: the force acts for one of Unity's fixed steps (0.02 s).
        public void AddForce(Vector2 force)
        {
            if (!isKinematic) velocity += force / mass * 0.02f;
        }
    }

    public class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody2D rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        static readonly uint[] ignore = new uint[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignoreCollision = true)
        {
            if (ignoreCollision) { ignore[layer1] |= 1u << layer2; ignore[layer2] |= 1u << layer1; }
            else { ignore[layer1] &= ~(1u << layer2); ignore[layer2] &= ~(1u << layer1); }
        }

        struct Shape
        {
            public CircleCollider2D col;
            public Rigidbody2D body;
            public Vector2 c;
            public float r;
            public int layer;
            public bool trigger, dynamic;
        }

        class Pair
        {
            public CircleCollider2D a, b;
            public bool trigger;
        }

        static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();
        static readonly List<Shape> shapes = new List<Shape>();

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Gather(int layerMask)
        {
            shapes.Clear();
            foreach (CircleCollider2D col in Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (!Live(col)) continue;
                GameObject go = col.gameObject;
                if ((layerMask & (1 << go.layer)) == 0) continue;
                Rigidbody2D rb = col.attachedRigidbody;
                shapes.Add(new Shape
                {
                    col = col, body = rb, c = col.transform.position, r = col.worldRadius, layer = go.layer,
                    trigger = col.isTrigger, dynamic = rb != null && !rb.isKinematic
                });
            }
        }

        // One physics step: bodies move, then overlap begins and ends become messages.
        public static void Simulate(float step)
        {
            // No gravity is applied here, whereas Unity pulls dynamic bodies by Physics2D.gravity,
            // (0, -9.81) by default.
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb == null || !rb.gameObject.activeInHierarchy) continue;
                Vector2 v = rb.velocity;
                if (v.x != 0f || v.y != 0f)
                {
                    Transform t = rb.transform;
                    Vector3 p = t.position;
                    t.position = new Vector3(p.x + v.x * step, p.y + v.y * step, p.z);
                }
                // Drag scales velocity by 1 - drag * step, floored at zero, whereas Box2D under
                // Unity divides by 1 + drag * step: drag 10 over a 0.02 s step gives 0.8 here
                // against about 0.83 there.
                if (rb.drag > 0f && !rb.isKinematic) rb.velocity = v * Math.Max(0f, 1f - rb.drag * step);
            }

            Gather(AllLayers);
            var now = new Dictionary<long, Pair>();
            var begun = new List<Pair>();
            int n = shapes.Count;
            for (int i = 0; i < n; i++)
            {
                Shape a = shapes[i];
                for (int j = i + 1; j < n; j++)
                {
                    Shape b = shapes[j];
                    if (a.body == null && b.body == null) continue;
                    float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y, rr = a.r + b.r;
                    // Overlapping solid bodies are never pushed apart or bounced here, whereas
                    // Unity's solver separates them.
                    if (dx * dx + dy * dy >= rr * rr) continue;
                    if (ReferenceEquals(a.body, b.body) || (ignore[a.layer] & (1u << b.layer)) != 0) continue;
                    bool trigger = a.trigger || b.trigger;
                    // As in Unity, contacts need a dynamic body; kinematic or static pairs only trigger.
                    if (!trigger && !a.dynamic && !b.dynamic) continue;
                    long key = a.col.id < b.col.id ? ((long)a.col.id << 32) | (uint)b.col.id : ((long)b.col.id << 32) | (uint)a.col.id;
                    if (pairs.TryGetValue(key, out Pair p)) { now[key] = p; continue; }
                    p = new Pair { a = a.col, b = b.col, trigger = trigger };
                    now[key] = p;
                    begun.Add(p);
                }
            }
            var ended = new List<Pair>();
            // Only trigger pairs get an exit message here. Unity also sends OnCollisionExit2D,
            // along with the Stay messages on each step, and this stub sends none of these.
            foreach (var kv in pairs) if (kv.Value.trigger && !now.ContainsKey(kv.Key)) ended.Add(kv.Value);
            pairs = now;

            foreach (Pair p in ended)
            {
                // The other side is passed only while it still exists.
                if (p.a == null || p.b == null) continue;
                Send(p.a, "OnTriggerExit2D", p.b);
                Send(p.b, "OnTriggerExit2D", p.a);
            }
            foreach (Pair p in begun)
            {
                if (p.a == null || p.b == null) continue;
                if (p.trigger)
                {
                    Send(p.a, "OnTriggerEnter2D", p.b);
                    Send(p.b, "OnTriggerEnter2D", p.a);
                }
                else
                {
                    Send(p.a, "OnCollisionEnter2D", MakeCollision(p.a, p.b));
                    Send(p.b, "OnCollisionEnter2D", MakeCollision(p.b, p.a));
                }
            }
        }

        static Collision2D MakeCollision(CircleCollider2D self, CircleCollider2D other)
        {
            Vector2 cs = self.transform.position, co = other.transform.position;
            float rs = self.worldRadius, ro = other.worldRadius;
            Vector2 d = cs - co;
            float dist = d.magnitude;
            Vector2 n = dist > 1e-6f ? d / dist : Vector2.up;
            // Midway between the two surfaces along the line of centres.
            Vector2 point = (co + n * ro + cs - n * rs) * 0.5f;
            return new Collision2D
            {
                collider = other, rigidbody = other.attachedRigidbody,
                contacts = new[] { new ContactPoint2D { point = point, normal = n } }
            };
        }

        static void Send(Collider2D col, string message, object arg)
        {
            GameObject go = col.gameObject;
            if (go == null || !go.activeInHierarchy) return;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = col.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The default mask here takes every layer, whereas Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            RaycastHit2D[] hits = Cast(origin, direction, distance, layerMask, true);
            return hits.Length > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers) =>
            Cast(origin, direction, distance, layerMask, false);

        static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, bool nearestOnly)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            if (d.x == 0f && d.y == 0f) return hits.ToArray();
            Gather(layerMask);
            foreach (Shape s in shapes)
            {
                Vector2 m = origin - s.c;
                float b = m.x * d.x + m.y * d.y, c = m.x * m.x + m.y * m.y - s.r * s.r, t;
                if (c <= 0f) t = 0f;  // starting inside counts as a hit at the origin, as in Unity
                else
                {
                    float disc = b * b - c;
                    if (b > 0f || disc < 0f) continue;
                    t = -b - (float)Math.Sqrt(disc);
                }
                if (t > distance) continue;
                hits.Add(new RaycastHit2D { collider = s.col, point = origin + d * t, distance = t });
            }
            shapes.Clear();
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            if (nearestOnly && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
            return hits.ToArray();
        }

        /// <summary>
        /// As with Raycast, the default mask takes every layer, whereas Unity's default leaves out
        /// Ignore Raycast.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers)
        {
            Gather(layerMask);
            Collider2D found = null;
            foreach (Shape s in shapes)
                if ((point - s.c).sqrMagnitude <= s.r * s.r) { found = s.col; break; }
            shapes.Clear();
            return found;
        }
    }
}
