// Stand-in for the Unity engine's physics, kept plain: every collider is an axis-aligned box,
// bodies move by their velocity under gravity and rest on static solids, overlaps send trigger and
// collision messages, and the queries test boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal abstract Vector3 LocalSize { get; }

        // The world box around the collider's turned and scaled local box.
        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            var c = transform.TransformPoint(center);
            var h = Vector3.Scale(LocalSize / 2, transform.lossyScale);
            var q = transform.rotation;
            Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e; max = c + e;
        }
        internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy && gameObject.m_InScene; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        /// <summary>
        /// The position is ignored here and the whole force goes into velocity, so nothing spins,
        /// whereas Unity also applies the torque from a force off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
    }

    /// <summary>Holds its body in place until a collision's impulse passes breakForce.</summary>
    public class FixedJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider?.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in Host.s_Objects)
                if (go.activeInHierarchy) foreach (var c in go.m_Components) if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.GetBox(out var amin, out var amax);
            b.GetBox(out var bmin, out var bmax);
            const float e = 1e-3f;
            return amin.x <= bmax.x + e && bmin.x <= amax.x + e && amin.y <= bmax.y + e && bmin.y <= amax.y + e
                && amin.z <= bmax.z + e && bmin.z <= amax.z + e;
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var statics = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (var go in Host.s_Objects.ToArray())
            {
                var body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !go.activeInHierarchy || go.GetComponent<FixedJoint>() != null) continue;
                var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                float bottom = float.MaxValue;
                foreach (var c in own) { c.GetBox(out var min, out _); bottom = Math.Min(bottom, min.y); }
                // Solids stop a body here only on its way down, by lifting it onto their top.
                // Sideways or upward moves pass through them, and two bodies pass through each
                // other with only the collision message, whereas Unity blocks non-trigger
                // colliders in every direction.
                if (body.useGravity) body.velocity += gravity * dt;
                go.transform.position += body.velocity * dt;
                if (body.velocity.y > 0) continue;
                // A falling body comes to rest on top of a static solid it was above.
                float lift = 0; bool rests = false;
                foreach (var c in own)
                    foreach (var s in statics)
                    {
                        s.GetBox(out _, out var top);
                        c.GetBox(out var min, out _);
                        if (bottom < top.y - 0.3f || !Overlap(c, s)) continue;
                        rests = true;
                        lift = Math.Max(lift, top.y - min.y);
                    }
                if (!rests) continue;
                go.transform.position += Vector3.up * lift;
                body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
            }
            Contacts(Colliders());
        }

        static void Contacts(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger) { Send(a, b, s_Pairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter"); continue; }
                    // Only OnCollisionEnter is sent, once when a pair starts touching; this stub
                    // sends no OnCollisionStay or OnCollisionExit, unlike Unity.
                    if (s_Pairs.Contains(key)) continue;
                    Collide(a, ra, b, rb);
                    Collide(b, rb, a, ra);
                }
            foreach (var key in s_Pairs)
                if (!now.Contains(key) && key.Item1.Live && key.Item2.Live && (key.Item1.isTrigger || key.Item2.isTrigger))
                    Send(key.Item1, key.Item2, "OnTriggerExit");
            s_Pairs = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            Deliver(a, message, b);
            Deliver(b, message, a);
        }

        static void Deliver(Collider to, string message, object arg)
        {
            Host.SendToObject(to.gameObject, message, arg);
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) Host.SendToObject(body.gameObject, message, arg);
        }

        static void Collide(Collider self, Rigidbody body, Collider other, Rigidbody otherBody)
        {
            Vector3 v = body == null ? Vector3.zero : body.velocity, ov = otherBody == null ? Vector3.zero : otherBody.velocity;
            if (body != null && otherBody != null)
            {
                var joint = body.GetComponent<FixedJoint>();
                if (joint != null && otherBody.mass * (ov - v).magnitude > joint.breakForce) Object.Destroy(joint);
            }
            self.GetBox(out var amin, out var amax);
            other.GetBox(out var bmin, out var bmax);
            var point = new Vector3((Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) / 2,
                                    (Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) / 2,
                                    (Math.Max(amin.z, bmin.z) + Math.Min(amax.z, bmax.z)) / 2);
            var contact = new ContactPoint { point = point, otherCollider = other };
            Deliver(self, "OnCollisionEnter", new Collision { contacts = new[] { contact } });
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var result = new List<Collider>();
            foreach (var c in Colliders())
            {
                c.GetBox(out var min, out var max);
                var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius) result.Add(c);
            }
            return result.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = ~0, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            var dir = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                c.GetBox(out var min, out var max);
                if (Enter(origin, dir, min, max, out float d) && d > 0 && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Raycast(start, end - start, out _, Vector3.Distance(start, end), layerMask, queryTriggerInteraction);
        }

        // Where the ray enters the box; a box that holds the origin is not entered (distance 0).
        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float near)
        {
            near = 0; float far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far;
        }
    }
}
