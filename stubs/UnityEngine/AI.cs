// Stand-in for UnityEngine.AI: NavMesh.CalculatePath gives the straight path (no navigation mesh is baked
// here); NavMeshAgent holds its destination and settings. Unity is not available here.
namespace UnityEngine.AI
{
    public struct NavMeshHit { public Vector3 position; public float distance; }
    public class NavMeshPath { public Vector3[] corners = new Vector3[0]; }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool CalculatePath(Vector3 source, Vector3 target, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { source, target };
            return true;
        }
        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = source };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, stoppingDistance;
        public bool isStopped, updateRotation = true, updatePosition = true;
        public Vector3 velocity;
        Vector3 m_Destination;
        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public bool isOnNavMesh { get { return true; } }
        public float remainingDistance { get { return Vector3.Distance(transform.position, m_Destination); } }
        public bool SetDestination(Vector3 target) { m_Destination = target; isStopped = false; return true; }
        public void ResetPath() { m_Destination = transform.position; }
        public void Warp(Vector3 p) { transform.position = p; m_Destination = p; }
    }
}
