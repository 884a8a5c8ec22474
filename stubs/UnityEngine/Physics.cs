// Stand-in for Unity's physics: Physics queries (ray, sphere, box and line casts against the
// axis-aligned world bounds of enabled colliders), Collider/BoxCollider/CharacterController,
// Rigidbody state, Ray, RaycastHit, Plane, GeometryUtility, QueryTriggerInteraction, and the
// trigger messages (OnTriggerEnter/Stay/Exit) sent each frame from bounds overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;
        public Collider collider { get { return m_Collider; } }
        /// <summary>The Transform of the hit collider's Rigidbody, or of the collider when it has none.</summary>
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }
        public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(m_Normal, point) + m_Distance; }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far planes of the camera's frustum, normals inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // Only the perspective fieldOfView and aspect are read, so orthographic cameras and
            // custom projection matrices are not handled, unlike Unity, which derives these planes
            // from the camera's projection matrix.
            Transform t = camera.transform;
            Vector3 pos = t.position, fwd = t.forward, right = t.right, up = t.up;
            float halfV = camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
            float halfH = Mathf.Atan(Mathf.Tan(halfV) * camera.aspect);
            Vector3 nl = (fwd * Mathf.Sin(halfH) + right * Mathf.Cos(halfH)).normalized;
            Vector3 nr = (fwd * Mathf.Sin(halfH) - right * Mathf.Cos(halfH)).normalized;
            Vector3 nb = (fwd * Mathf.Sin(halfV) + up * Mathf.Cos(halfV)).normalized;
            Vector3 nt = (fwd * Mathf.Sin(halfV) - up * Mathf.Cos(halfV)).normalized;
            return new Plane[] {
                new Plane(nl, pos), new Plane(nr, pos), new Plane(nb, pos), new Plane(nt, pos),
                new Plane(fwd, pos + fwd * camera.nearClipPlane),
                new Plane(-fwd, pos + fwd * camera.farClipPlane),
            };
        }

        /// <summary>True when the box is inside or crosses every plane (normals point inward).</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (p.GetDistanceToPoint(c) + r < 0) return false;
            }
            return true;
        }
    }

    public abstract class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        /// <summary>The axis-aligned world box of the collider's shape.</summary>
        public Bounds bounds { get { return Physics.WorldBox(transform, LocalCenter, LocalSize); } }
        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }
        internal bool Active { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    /// <summary>An upright capsule; Move moves the transform, and a downward move stops on the top of
    /// a solid collider under its middle (Below); there is no other collision response.</summary>
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2); } }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            if (motion.y < 0)
            {
                Bounds b = bounds;
                foreach (Collider c in Object.FindObjectsOfType<Collider>())
                {
                    // Every active solid collider can stop the move whatever its layer, whereas
                    // Unity's CharacterController honours the layer collision matrix.
                    if (!c.Active || c.isTrigger || c.transform.IsChildOf(transform)) continue;
                    Bounds o = c.bounds;
                    bool under = o.min.x < b.max.x && o.max.x > b.min.x && o.min.z < b.max.z && o.max.z > b.min.z;
                    if (under && o.max.y <= b.center.y && o.max.y > b.min.y + motion.y)
                    {
                        motion.y = o.max.y - b.min.y;
                        flags = CollisionFlags.Below;
                    }
                }
            }
            transform.position = transform.position + motion;
            return flags;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Keeps its state; the stand-in does not integrate forces.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// SetDensity only stores the value and no mass is derived from it, unlike Unity, which
        /// recomputes the body's mass from its colliders' volume.
        /// </summary>
        internal float m_Density = 1f;
        public void SetDensity(float density) { m_Density = density; }
        /// <summary>Nothing is simulated, so nothing sleeps.</summary>
        public void WakeUp() { }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers = true;

        /// <summary>
        /// Every query and trigger test in this stub uses this axis-aligned box around the shape's
        /// eight transformed corners, so a rotated BoxCollider or a CharacterController's capsule
        /// is hit or overlapped over a larger region than in Unity, which tests the true shape.
        /// </summary>
        internal static Bounds WorldBox(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 h = localSize * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
                Vector3 w = t.TransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Active) continue;
                if (c.isTrigger && !triggers) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                yield return c;
            }
        }

        /// <summary>
        /// Slab test of a ray against a box grown by 'grow' on each side. Returns the entry distance
        /// and the face normal; a ray starting inside hits at 0 only when allowInside.
        /// </summary>
        static bool RayBox(Vector3 o, Vector3 d, Bounds b, Vector3 grow, bool allowInside, out float dist, out Vector3 normal)
        {
            Vector3 min = b.min - grow, max = b.max + grow;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            normal = Vector3.zero; dist = 0;
            int axisHit = -1;
            for (int a = 0; a < 3; a++)
            {
                float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
                float mn = a == 0 ? min.x : a == 1 ? min.y : min.z, mx = a == 0 ? max.x : a == 1 ? max.y : max.z;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < mn || oa > mx) return false;
                    continue;
                }
                float t1 = (mn - oa) / da, t2 = (mx - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axisHit = a; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            if (tmin < 0)
            {
                if (!allowInside) return false;
                dist = 0; normal = -d;
                return true;
            }
            dist = tmin;
            float s = 0;
            if (axisHit == 0) { s = d.x > 0 ? -1 : 1; normal = new Vector3(s, 0, 0); }
            else if (axisHit == 1) { s = d.y > 0 ? -1 : 1; normal = new Vector3(0, s, 0); }
            else { s = d.z > 0 ? -1 : 1; normal = new Vector3(0, 0, s); }
            return true;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, Vector3 grow, bool allowInside, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Candidates(layerMask, q))
            {
                float dist; Vector3 n;
                if (!RayBox(origin, d, c.bounds, grow, allowInside, out dist, out n) || dist > maxDistance) continue;
                RaycastHit h = new RaycastHit();
                h.m_Collider = c; h.m_Distance = dist; h.m_Normal = n;
                // For a sweep that starts inside a collider the point is the closest point on its
                // box to the origin, whereas Unity reports the zero vector as the point of such an
                // initial overlap.
                h.m_Point = dist == 0 && allowInside ? c.ClosestPointOnBounds(origin) : origin + d * dist - Vector3.Scale(n, grow);
                hits.Add(h);
            }
            // Hits come out nearest first, so Raycast returns the nearest one and the NonAlloc
            // casts keep the nearest ones when the array is too short; Unity gives RaycastAll and
            // NonAlloc results in no set order.
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        static int Fill(List<RaycastHit> list, RaycastHit[] results)
        {
            int n = Math.Min(list.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = list[i];
            return n;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Cast(origin, direction, Vector3.zero, false, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, Vector3.zero, false, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, Vector3.zero, false, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Cast(origin, direction, Vector3.zero, false, maxDistance, layerMask, queryTriggerInteraction), results);
        }

        /// <summary>Sphere swept along the ray; colliders it starts in are hit at distance 0.</summary>
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Growing the box by the radius on every side sweeps a cube rather than a sphere, so
            // near a box's corners and edges this stub reports hits that Unity's true sphere would
            // miss.
            return Fill(Cast(origin, direction, new Vector3(radius, radius, radius), true, maxDistance, layerMask, queryTriggerInteraction), results);
        }

        /// <summary>Box swept along the ray (its rotated extents as a world box); starting overlaps hit at 0.</summary>
        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 ax = orientation * new Vector3(halfExtents.x, 0, 0), ay = orientation * new Vector3(0, halfExtents.y, 0), az = orientation * new Vector3(0, 0, halfExtents.z);
            Vector3 grow = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return Fill(Cast(center, direction, grow, true, maxDistance, layerMask, queryTriggerInteraction), results);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
        }

        // ---- triggers -------------------------------------------------------------------------

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void DropTouching() { s_Touching.Clear(); }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        static bool Moves(Collider c)
        {
            return c is CharacterController || c.attachedRigidbody != null;
        }

        /// <summary>
        /// Called once a frame by the frame loop. A pair counts when one collider is a trigger and one
        /// of the two moves (has a Rigidbody or is a CharacterController), as in Unity. Both objects
        /// get OnTriggerEnter when their bounds start overlapping, OnTriggerStay while they do, and
        /// OnTriggerExit when they stop while both are still enabled.
        /// </summary>
        internal static void StepTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Active) all.Add(c);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // Layers are not checked here, unlike Unity, where the layer collision matrix
                    // can keep a pair from ever triggering.
                    if (a.gameObject == b.gameObject || (!Moves(a) && !Moves(b))) continue;
                    if (Overlap(a.bounds, b.bounds)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            // As in Unity, a collider disabled, deactivated or destroyed inside a trigger sends no exit.
            foreach (var p in new List<(Collider, Collider)>(s_Touching))
                if (!now.Contains(p) && p.Item1 != null && p.Item2 != null && p.Item1.Active && p.Item2.Active) Send(p, "OnTriggerExit");
            foreach (var p in now)
                Send(p, s_Touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            s_Touching = now;
        }

        /// <summary>To each collider's object, and to its Rigidbody's object when that is another one.</summary>
        static void Send((Collider, Collider) p, string message)
        {
            SendTo(p.Item1, p.Item2, message);
            SendTo(p.Item2, p.Item1, message);
        }

        static void SendTo(Collider self, Collider other, string message)
        {
            if (self == null || other == null) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && other != null)
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

    }
}
