// Stand-in for the game engine's Collision: what a body touched, as OnCollisionEnter receives it.
// Each of the two objects gets its own, describing the other one.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Vector3 m_RelativeVelocity;

        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            m_Collider = other;
            m_RelativeVelocity = relativeVelocity;
        }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public GameObject gameObject
        {
            get { return m_Collider != null ? m_Collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        // The velocity of the other body relative to this one.
        public Vector3 relativeVelocity
        {
            get { return m_RelativeVelocity; }
        }
    }
}
