// Stand-in for Unity's physics: colliders by their bounds, Raycast and CheckSphere against the
// enabled ones (honouring layer masks), and a Rigidbody that moves its transform and keeps a
// velocity. There is no simulation: the host sends the trigger and collision messages.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        protected Vector3 World(Vector3 center) => transform.TransformPoint(center);
        protected Vector3 Scale => transform.lossyScale;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box is scaled but not rotated, and the capsule below is built the same way. On a
        /// rotated transform this differs from Unity, whose bounds enclose the rotated collider.
        /// </summary>
        public override Bounds bounds => new Bounds(World(center), Vector3.Scale(size, Scale));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(World(center), Vector3.one * 2 * radius * Mathf.Max(Scale.x, Scale.y, Scale.z));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * 2 * radius;
                size[direction] = Mathf.Max(height, 2 * radius);
                return new Bounds(World(center), Vector3.Scale(size, Scale));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                default: velocity += force; break;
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

    // What the host hands to OnCollisionEnter/Stay/Exit.
    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);

        static Collider[] Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToArray();

        // The nearest collider whose bounds the ray enters; those it starts inside are not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            var best = maxDistance;
            foreach (var c in Colliders(layerMask))
            {
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                var axis = -1;
                for (var i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-8f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    if (Mathf.Min(t1, t2) > near)
                    {
                        near = Mathf.Min(t1, t2);
                        axis = i;
                    }
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near > far || near < 0 || near > best || axis < 0) continue;
                best = near;
                var normal = Vector3.zero;
                normal[axis] = -Mathf.Sign(dir[axis]);
                hitInfo = new RaycastHit { collider = c, distance = near, point = origin + dir * near, normal = normal };
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Any(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius);
    }
}
