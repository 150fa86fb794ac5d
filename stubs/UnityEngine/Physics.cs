// Stand-in for Unity's physics (PhysX inside Unity): plain, small and not PhysX. Rigidbodies are integrated each
// fixed step under Physics.gravity; BoxColliders are boxes turned and scaled with their transform; a body pushed
// into a solid box leaves through the box's top face, loses the velocity into it and settles flat on it
// (OnCollisionEnter/Stay/Exit); trigger overlaps give OnTriggerEnter to both sides; Physics.Raycast hits solid boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public Vector3 velocity, angularVelocity;   // angularVelocity in radians per second
        internal Vector3 accel, kick;               // applied at the next step: acceleration, velocity change
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0 ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: accel += force / m; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: kick += force / m; break;
                default: kick += force; break;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject;   // the other object
        public Collider collider;       // the other object's box
        public Rigidbody rigidbody;     // the other's body, null for a static box
        public Vector3 relativeVelocity;
        public Transform transform => gameObject != null ? gameObject.transform : null;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Touch = 0.02f;       // a box this close to another still touches it (resting counts)
        const float SettleRate = 360f;   // degrees a second a touching body turns to lie flat on what it touches
        // (body, other box) -> (body, other box, own box) of last step; trigger pairs overlapping last step.
        static Dictionary<(int, int), (Rigidbody rb, Collider other, Collider own)> contacts = new Dictionary<(int, int), (Rigidbody, Collider, Collider)>();
        static HashSet<(int, int)> overlaps = new HashSet<(int, int)>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.PhysicsStep = Simulate; Host.Reset += Clear; }

        static void Clear() { gravity = new Vector3(0, -9.81f, 0); contacts.Clear(); overlaps.Clear(); }

        // An oriented box in world space: center, half extents along its three unit axes.
        struct Box
        {
            public Collider col; public Rigidbody body; public Vector3 c, h, a0, a1, a2;
            public Vector3 Ax(int i) => i == 0 ? a0 : i == 1 ? a1 : a2;
            // Half the length of the box's shadow on direction l.
            public float R(Vector3 l) => h.x * Mathf.Abs(Vector3.Dot(a0, l)) + h.y * Mathf.Abs(Vector3.Dot(a1, l)) + h.z * Mathf.Abs(Vector3.Dot(a2, l));
            public static Box Of(BoxCollider b, Rigidbody body)
            {
                var t = b.transform; var s = t.localScale;
                for (var p = t.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
                var r = t.rotation; var e = Vector3.Scale(b.size, s) * 0.5f;
                return new Box
                {
                    col = b, body = body, c = t.position + r * Vector3.Scale(b.center, s),
                    h = new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z)),
                    a0 = r * Vector3.right, a1 = r * Vector3.up, a2 = r * Vector3.forward
                };
            }
        }

        // The body a collider belongs to: a Rigidbody on its object or the nearest parent.
        static Rigidbody BodyOf(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
            return null;
        }

        static List<Box> Boxes() =>
            Host.All<BoxCollider>().Where(b => b.enabled).Select(b => Box.Of(b, BodyOf(b))).ToList();

        // Separating-axis test of two oriented boxes.
        static bool Overlap(in Box a, in Box b)
        {
            var d = b.c - a.c;
            if (d.magnitude > a.h.magnitude + b.h.magnitude) return false;
            for (int i = 0; i < 3; i++)
            {
                if (Apart(a, b, d, a.Ax(i)) || Apart(a, b, d, b.Ax(i))) return false;
                for (int j = 0; j < 3; j++)
                {
                    var l = Vector3.Cross(a.Ax(i), b.Ax(j));
                    if (l.sqrMagnitude > 1e-8f && Apart(a, b, d, l)) return false;
                }
            }
            return true;
        }
        static bool Apart(in Box a, in Box b, Vector3 d, Vector3 l) => Mathf.Abs(Vector3.Dot(d, l)) > a.R(l) + b.R(l);

        // The outward face normal of a box that points most upward: its "top face".
        static Vector3 Top(in Box b)
        {
            var n = b.a1;
            for (int i = 0; i < 3; i++) { var a = b.Ax(i); if (Mathf.Abs(a.y) > Mathf.Abs(n.y) + 1e-4f) n = a; }
            return n.y < 0 ? -n : n;
        }

        static void Send(GameObject go, string message, object arg) { if (go != null && go.activeInHierarchy) Host.Send(go, message, arg); }

        static void Hit(string message, Rigidbody rb, Collider other, Collider own)
        {
            if (rb == null || other == null) return;
            Send(rb.gameObject, message, new Collision { gameObject = other.gameObject, collider = other, relativeVelocity = rb.velocity });
            Send(other.gameObject, message, new Collision { gameObject = rb.gameObject, collider = own, rigidbody = rb, relativeVelocity = -rb.velocity });
        }

        // One fixed step: integrate bodies, push them out of solid boxes, then collision and trigger messages.
        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            var bodies = Host.All<Rigidbody>().ToList();
            foreach (var rb in bodies)
            {
                if (rb.isKinematic) { rb.accel = rb.kick = Vector3.zero; continue; }
                var v = rb.velocity + rb.kick + (rb.accel + (rb.useGravity ? gravity : Vector3.zero)) * dt;
                rb.accel = rb.kick = Vector3.zero;
                rb.velocity = v * Mathf.Max(0f, 1f - rb.drag * dt);
                rb.angularVelocity *= Mathf.Max(0f, 1f - rb.angularDrag * dt);
                var t = rb.transform;
                t.position += rb.velocity * dt;
                var w = rb.angularVelocity;
                if (w.sqrMagnitude > 1e-12f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
            }

            // Solid response: each moving body's solid boxes against every solid box that has no body.
            var boxes = Boxes();
            var statics = boxes.Where(b => b.body is null && !b.col.isTrigger).ToList();
            var now = new Dictionary<(int, int), (Rigidbody rb, Collider other, Collider own)>();
            foreach (var rb in bodies)
            {
                if (rb.isKinematic) continue;
                var own = boxes.Where(b => ReferenceEquals(b.body, rb) && !b.col.isTrigger).ToArray();
                if (own.Length == 0) continue;
                var normals = Vector3.zero; int touching = 0;
                foreach (var s in statics)
                    for (int i = 0; i < own.Length; i++)
                    {
                        var near = own[i]; near.h += Vector3.one * Touch;
                        if (!Overlap(near, s)) continue;
                        var n = Top(s);
                        // How far the box's lowest point (along n) lies under the top face.
                        float depth = Vector3.Dot(s.c - own[i].c, n) + s.R(n) + own[i].R(n);
                        if (depth > 0 && Overlap(own[i], s))
                        {
                            var push = n * depth;
                            rb.transform.position += push;
                            for (int k = 0; k < own.Length; k++) own[k].c += push;
                            float into = Vector3.Dot(rb.velocity, n);
                            if (into < 0) rb.velocity -= n * into;
                        }
                        else if (depth < -Touch) continue;
                        now[(rb.GetInstanceID(), s.col.GetInstanceID())] = (rb, s.col, own[i].col);
                        normals += n; touching = i;
                        break;
                    }
                if (normals == Vector3.zero) continue;
                // Touching: stop spinning and turn (wheels or roof down, whichever is nearer) to lie flat,
                // about the box's lowest point so that it stays on what it touches.
                rb.angularVelocity = Vector3.zero;
                var tr = rb.transform; var up = tr.up; var target = normals.normalized;
                if (Vector3.Dot(up, target) < 0) up = -up;
                var axis = Vector3.Cross(up, target);
                float angle = Vector3.Angle(up, target);
                if (angle < 0.01f || axis.sqrMagnitude < 1e-12f) continue;
                var q = Quaternion.AngleAxis(Mathf.Min(angle, SettleRate * dt), axis.normalized);
                var box = own[touching]; var pivot = box.c;
                for (int i = 0; i < 3; i++)
                {
                    float dot = Vector3.Dot(box.Ax(i), target);
                    if (Mathf.Abs(dot) > 1e-3f) pivot -= box.Ax(i) * (box.h[i] * Mathf.Sign(dot));
                }
                tr.position = pivot + q * (tr.position - pivot);
                tr.rotation = q * tr.rotation;
            }
            var before = contacts; contacts = now;
            foreach (var kv in before) if (!now.ContainsKey(kv.Key)) Hit("OnCollisionExit", kv.Value.rb, kv.Value.other, kv.Value.own);
            foreach (var kv in now) Hit(before.ContainsKey(kv.Key) ? "OnCollisionStay" : "OnCollisionEnter", kv.Value.rb, kv.Value.other, kv.Value.own);

            // Triggers: a pair with a trigger box and a body on at least one side (not the same body).
            boxes = Boxes();
            var inside = new HashSet<(int, int)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Box a = boxes[i], b = boxes[j];
                    if (!a.col.isTrigger && !b.col.isTrigger || a.body is null && b.body is null || ReferenceEquals(a.body, b.body)) continue;
                    if (!Overlap(a, b)) continue;
                    int x = a.col.GetInstanceID(), y = b.col.GetInstanceID();
                    var key = x < y ? (x, y) : (y, x);
                    inside.Add(key);
                    if (!overlaps.Contains(key)) enter.Add((a.col, b.col));
                }
            overlaps = inside;
            foreach (var (a, b) in enter)
            {
                if (a == null || b == null) continue;   // destroyed by an earlier message
                Send(a.gameObject, "OnTriggerEnter", b);
                Send(b.gameObject, "OnTriggerEnter", a);
            }
        }

        // Nearest solid (non-trigger) box along the ray. A box the origin is inside of is not hit, as in Unity (so a
        // ray from a body's pivot passes its own box when the pivot is inside it); a ray starting on a surface hits.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            var d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            foreach (var bc in Host.All<BoxCollider>())
            {
                if (!bc.enabled || bc.isTrigger) continue;
                var b = Box.Of(bc, null);
                var o = origin - b.c;
                float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
                var normal = Vector3.zero; bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    var ax = b.Ax(i); float e = b.h[i], p = Vector3.Dot(ax, o), q = Vector3.Dot(ax, d);
                    if (Mathf.Abs(q) < 1e-8f) { miss = Mathf.Abs(p) > e; continue; }
                    float ta = (-e - p) / q, tb = (e - p) / q;
                    if (Mathf.Min(ta, tb) > t0) { t0 = Mathf.Min(ta, tb); normal = q > 0 ? -ax : ax; }
                    t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
                }
                if (miss || t0 > t1 || t0 < -1e-4f || t0 > maxDistance) continue;
                t0 = Mathf.Max(t0, 0f); maxDistance = t0; found = true;
                hitInfo = new RaycastHit { point = origin + d * t0, normal = normal, distance = t0, collider = bc };
            }
            return found;
        }
    }
}
