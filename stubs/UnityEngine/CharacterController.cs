// Stand-in for the game engine's CharacterController as a collider: an upright capsule of `height`
// and `radius` around `center` (local); the height scales with the world Y scale, the radius with
// the larger of X and Z.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        internal override bool EngineGetShape(out ColliderShape shape)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
            float halfCore = Mathf.Max(0f, height * Mathf.Abs(scale.y) * 0.5f - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 up = new Vector3(0f, halfCore, 0f);
            shape = ColliderShape.Capsule(c - up, c + up, r);
            return true;
        }
    }
}
