// Stand-in for Unity's navigation (NavMeshAgent, NavMesh, NavMeshPath, NavMeshHit, NavMeshObstacle; in
// namespace UnityEngine, where the callers find them): the whole world is walkable and paths are straight lines.
// NavMeshAgent walks straight to its destination at its speed each frame; NavMesh.CalculatePath
// gives the two-point path, NavMesh.Raycast never meets an edge.

namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners { get { return m_Corners; } }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        /// <summary>Nothing blocks: no hit, the hit position is the target.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition) };
            return false;
        }

    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        Vector3 m_Velocity;
        /// <summary>Zero while the agent is disabled (it does not move then).</summary>
        public Vector3 velocity { get { return enabled ? m_Velocity : Vector3.zero; } set { m_Velocity = value; } }
        /// <summary>Paths are straight, so one is never pending.</summary>
        public bool pathPending { get { return false; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

        /// <summary>Each frame an enabled agent moves speed * deltaTime straight toward its destination.</summary>
        void Update()
        {
            float dt = Time.deltaTime;
            if (!m_HasPath) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = to / dist;
            velocity = dt > 0 ? dir * speed : Vector3.zero;
            transform.position = pos + dir * step;
            if (updateRotation && (dir.x != 0 || dir.z != 0)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
        }
    }
}
