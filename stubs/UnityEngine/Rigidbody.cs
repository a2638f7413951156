// Stand-in for the game engine's Rigidbody and ForceMode: a body that the stand-in's Physics step
// moves by its velocity, gravity and the forces added to it (no collision response, no rotation).
// Forces added between steps are applied at the next step, as in the engine, a plain Force over one
// physics step of Time.fixedDeltaTime.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    public class Rigidbody : Component
    {
        // Velocity change and acceleration (over one fixed step) added since the last step.
        private Vector3 pendingVelocityChange;
        private Vector3 pendingAcceleration;

        public Vector3 velocity { get; set; }

        public float mass { get; set; } = 1f;

        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        // Kept for the game to set; the stand-in does not turn bodies.
        public bool freezeRotation { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / m;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / m;
                    break;
                case ForceMode.VelocityChange:
                    pendingVelocityChange += force;
                    break;
            }
        }

        // The force turns the body too in the engine; here only its push counts.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
        }

        // A push away from explosionPosition that falls off linearly to nothing at explosionRadius
        // (a radius of 0 pushes with the full force at any distance); a body farther away is not
        // pushed. The distance is measured to the body's position.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * (explosionForce * falloff));
        }

        // One physics step: a kinematic body stays where it is and drops what was added to it.
        internal void EngineStep(float deltaTime)
        {
            Vector3 change = pendingVelocityChange + pendingAcceleration * Time.fixedDeltaTime;
            pendingVelocityChange = Vector3.zero;
            pendingAcceleration = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            Vector3 v = velocity + change;
            if (useGravity)
            {
                v += Physics.gravity * deltaTime;
            }
            velocity = v;
            transform.position += v * deltaTime;
        }
    }
}
