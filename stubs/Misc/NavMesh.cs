// Stand-in for UnityEngine.AI on a flat, open world whose walkable ground is the plane y = 0:
// SamplePosition answers the point on the ground below or above, paths are straight lines, and a
// NavMeshAgent walks its transform toward its destination at speed each frame.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        RuntimeState<NavMeshPath> pathState;
        NavMeshPath current => RuntimeState<NavMeshPath>.For(ref pathState, this);

        public Vector3 velocity { get; private set; }
        bool hasPath => current.status == NavMeshPathStatus.PathComplete && current.corners.Length > 1;

        public Vector3 destination
        {
            get => hasPath ? current.corners[current.corners.Length - 1] : transform.position;
            set => CalculatePath(value, current);
        }

        public NavMeshPath path
        {
            get => current;
            set => CalculatePath(value.corners.Length > 0 ? value.corners[value.corners.Length - 1] : transform.position, current);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        // Called each frame by the engine: one step along the straight path, at most speed * deltaTime.
        void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || Time.deltaTime <= 0f) return;
            var to = destination - transform.position;
            var step = speed * Time.deltaTime;
            var move = to.magnitude <= step ? to : to.normalized * step;
            transform.position += move;
            velocity = move / Time.deltaTime;
        }

        void OnDisable() => velocity = Vector3.zero;
    }
}
