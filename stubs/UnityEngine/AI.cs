// Stand-in for UnityEngine.AI: NavMesh.CalculatePath gives the straight path (no navigation mesh is baked
// here); NavMeshAgent is a plain component. Unity is not available here.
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

    /// <summary>Nothing moves it here: the scripts only read where it is.</summary>
    public class NavMeshAgent : Behaviour { }
}
