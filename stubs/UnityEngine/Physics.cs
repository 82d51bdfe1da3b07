// Stand-in of Unity (not Unity itself): box colliders, raycasts, triggers, the character controller
// and the navigation agent, written from the game's calls; just enough for the game's code to run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    /// <summary>A box: centre and size in the object's space, scaled, rotation ignored.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 scaled = Vector3.Scale(size, scale);
                return new Bounds(transform.position + Vector3.Scale(center, scale),
                    new Vector3(Mathf.Abs(scaled.x), Mathf.Abs(scaled.y), Mathf.Abs(scaled.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) all.Add(c);
            return all;
        }

        /// <summary>The nearest box on the mask's layers within the distance; a box holding the origin is skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                Bounds b = c.bounds;
                if (b.Contains(ray.origin)) continue;
                if (Intersect(ray, b, out float distance, out Vector3 normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance), normal = normal };
                }
            }
            return found;
        }

        private static bool Intersect(Ray ray, Bounds b, out float distance, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Get(ray.origin, axis), d = Get(ray.direction, axis), min = Get(b.min, axis), max = Get(b.max, axis);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < min || o > max) { distance = 0; return false; }
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near)
                {
                    near = t1;
                    normal = Vector3.zero;
                    Set(ref normal, axis, d > 0 ? -1f : 1f);
                }
                far = Mathf.Min(far, t2);
            }
            distance = near;
            return near <= far && near >= 0;
        }

        private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        private static void Set(ref Vector3 v, int axis, float value) { if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value; }

        private static bool UnderController(Collider c) { return c.GetComponentInParent<CharacterController>() != null; }

        /// <summary>
        /// A trigger and a solid collider that start or stop overlapping, one under a character
        /// controller and the other not, send OnTriggerEnter / OnTriggerExit to both objects.
        /// </summary>
        internal static void UpdateTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs of two triggers are skipped here, while Unity also reports a trigger
                    // touching a trigger when a rigidbody or character controller takes part.
                    // OnTriggerStay is never sent.
                    if (a.isTrigger == b.isTrigger || UnderController(a) == UnderController(b)) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                if (!overlaps.Contains((a, b))) Notify("OnTriggerEnter", a, b);
            foreach ((Collider a, Collider b) in overlaps)
                if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && a.enabled && b.enabled)
                    Notify("OnTriggerExit", a, b);
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        private static void Notify(string message, Collider a, Collider b)
        {
            // Checked again before the second: the first object's handler may deactivate either side.
            if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) a.gameObject.Message(message, b);
            if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) b.gameObject.Message(message, a);
        }
    }

    /// <summary>Moves its object; the ground is the plane y = 0.</summary>
    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            // Other colliders never block the move; only the plane y = 0 stops it, and nothing is
            // returned, where Unity's Move returns CollisionFlags and collides with the scene.
            Vector3 start = transform.position, end = start + motion;
            isGrounded = end.y <= 0f;
            if (isGrounded) end.y = 0f;
            transform.position = end;
            velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at its speed and halts at the stopping distance.</summary>
    public class NavMeshAgent : Behaviour
    {
        private bool hasDestination;
        private Vector3 destination;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updateRotation = true;
        public Vector3 velocity { get; set; }
        public Vector3 steeringTarget { get { return hasDestination ? destination : transform.position; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            // Always true here, as no navigation mesh exists, while Unity returns false when no
            // path to the target can be requested.
            return true;
        }

        internal void Tick()
        {
            if (!enabled) return;
            Vector3 toTarget = destination - transform.position;
            float remaining = toTarget.magnitude - stoppingDistance;
            if (isStopped || !hasDestination || remaining <= 0f || Time.deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            // The agent moves at full speed at once, in a straight line, ignoring acceleration,
            // angular speed and obstacles, all of which Unity's agent uses.
            Vector3 motion = toTarget.normalized * Mathf.Min(speed * Time.deltaTime, remaining);
            transform.position += motion;
            velocity = motion / Time.deltaTime;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(toTarget);
        }
    }
}
