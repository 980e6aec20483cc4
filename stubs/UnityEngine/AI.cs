// Stand-in of the game engine's navigation (UnityEngine.AI): not the engine, a plain replacement that
// runs the game's scripts. The walkable area is the plane y = 0.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }

        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : -1; }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        public bool isStopped;
        public bool updatePosition = true;
        public bool updateRotation = true;
        [System.NonSerialized] bool m_HasDestination;
        [System.NonSerialized] Vector3 m_Destination;
        [System.NonSerialized] Vector3 m_Position;

        public bool SetDestination(Vector3 target)
        {
            if (!m_HasDestination) m_Position = transform.position;
            m_Destination = target;
            m_HasDestination = true;
            return true;
        }

        // Each frame, toward the destination at speed; the transform follows while updatePosition.
        internal void Step()
        {
            if (!m_HasDestination || isStopped) return;
            Vector3 from = updatePosition ? transform.position : m_Position;
            Vector3 towards = m_Destination - from;
            float step = speed * Time.deltaTime;
            Vector3 move = towards.magnitude <= step ? towards : towards.normalized * step;
            velocity = move / Time.deltaTime;
            m_Position = from + move;
            if (updatePosition) transform.position = m_Position;
        }
    }
}
