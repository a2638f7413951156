// Stand-in for the game engine's Collider: the base of the shapes the stand-in's Physics sees
// (enabled, isTrigger, the Rigidbody it belongs to). Only enabled colliders on active objects in
// the scene take part in queries and contacts.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        // The Rigidbody on this object or, failing that, on the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // The collider's shape in world space now; false for a collider with no shape.
        internal virtual bool EngineGetShape(out ColliderShape shape)
        {
            shape = default(ColliderShape);
            return false;
        }

        // Largest absolute axis of the transform's world scale (how round shapes scale).
        internal static float EngineMaxAbs(Vector3 v)
        {
            return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z)));
        }
    }
}
