// Stand-in for Unity's navigation (NavMeshAgent, NavMesh, NavMeshPath, NavMeshHit, NavMeshObstacle; in
// namespace UnityEngine, where the callers find them): the whole world is walkable and paths are straight lines.
// NavMeshAgent walks straight to its destination at its speed each frame; NavMesh.CalculatePath
// gives the two-point path, NavMesh.Raycast never meets an edge, SamplePosition returns the point.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners { get { return m_Corners; } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>Nothing blocks: no hit, the hit position is the target.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = areaMask, hit = false };
            return false;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0, mask = areaMask, hit = true, normal = Vector3.up };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public bool carving { get; set; }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>Paths are straight, so one is never pending.</summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }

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
        public Vector3 steeringTarget { get { return destination; } }

        public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; return true; }

        /// <summary>Each frame an enabled agent moves speed * deltaTime straight toward its destination.</summary>
        void Update()
        {
            float dt = Time.deltaTime;
            if (!m_HasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = to / dist;
            velocity = dt > 0 ? dir * speed : Vector3.zero;
            if (updatePosition) transform.position = pos + dir * step;
            if (updateRotation && (dir.x != 0 || dir.z != 0)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
        }
    }
}
