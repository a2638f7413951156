// Stand-in for the game engine's NavMeshAgent and NavMeshPathStatus, on flat open ground: a
// destination gives a complete straight path at once, and each frame the agent walks its transform
// toward it at `speed` in the horizontal plane (its height stays), turning to face the way it goes
// at `angularSpeed`. As the engine's avoidance does, it stops short of coming within its radius plus
// another enabled agent's radius, keeping its path. With no path its destination reads as infinite,
// as in the engine.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }

    public class NavMeshAgent : Behaviour, IEngineTick
    {
        private static readonly Vector3 NoDestination =
            new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);

        private Vector3 m_Destination = NoDestination;
        private bool m_HasPath;

        // As in the engine, turning an agent off takes it off the nav mesh and drops its path and
        // destination.
        internal override void EngineOnDisable()
        {
            m_HasPath = false;
            m_Destination = NoDestination;
        }

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120f;

        public float radius { get; set; } = 0.5f;

        // The agent stops this far (horizontally) from its destination.
        public float stoppingDistance { get; set; }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        // Paths are found at once here, so none is ever pending.
        public bool pathPending
        {
            get { return false; }
        }

        // On open flat ground every path reaches its end.
        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        // Horizontal distance left to the destination; 0 with no path.
        public float remainingDistance
        {
            get { return m_HasPath ? HorizontalDistance(transform.position, m_Destination) : 0f; }
        }

        // The agent's simulated position: the transform's, as the agent moves it directly.
        public Vector3 nextPosition
        {
            get { return transform.position; }
        }

        // As in the engine, an agent that is disabled or on an inactive object takes no destination.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        // Moves the agent by the offset in the horizontal plane; its height stays.
        public void Move(Vector3 offset)
        {
            transform.position += new Vector3(offset.x, 0f, offset.z);
        }

        void IEngineTick.EngineTick(float deltaTime)
        {
            if (!m_HasPath || deltaTime <= 0f)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 flat = new Vector3(m_Destination.x - position.x, 0f, m_Destination.z - position.z);
            float left = flat.magnitude;
            float step = speed * deltaTime;
            if (step <= 0f)
            {
                return;
            }
            if (flat.sqrMagnitude > 1e-12f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * deltaTime);
            }
            bool arrives = left - step <= stoppingDistance;
            float travel = arrives ? Mathf.Max(0f, left - stoppingDistance) : step;
            Vector3 direction = left > 0f ? flat / left : Vector3.zero;
            float free = FreeTravel(position, direction, travel);
            transform.position = position + direction * free;
            if (arrives && free == travel)
            {
                m_HasPath = false;
            }
        }

        // How far the agent may go along the direction, up to travel, before it comes within the sum
        // of its and another enabled agent's radius; an agent already that close only moves away.
        private float FreeTravel(Vector3 position, Vector3 direction, float travel)
        {
            foreach (Object found in EngineScene.FindActiveObjectsOfType(typeof(NavMeshAgent)))
            {
                NavMeshAgent other = (NavMeshAgent)found;
                if (other == this || !other.enabled)
                {
                    continue;
                }
                Vector3 away = position - other.transform.position;
                away.y = 0f;
                float reach = radius + other.radius;
                float along = Vector3.Dot(away, direction);
                float clear = away.sqrMagnitude - reach * reach;
                if (along >= 0f || along * along < clear)
                {
                    continue;
                }
                travel = clear <= 0f ? 0f : Mathf.Min(travel, Mathf.Max(0f, -along - Mathf.Sqrt(along * along - clear)));
            }
            return travel;
        }

        private static float HorizontalDistance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x;
            float dz = b.z - a.z;
            return Mathf.Sqrt(dx * dx + dz * dz);
        }
    }
}
