// Stand-in for the game engine's BoxCollider: a box of `size` around `center` (local), turned with
// the transform and scaled by its world scale.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override bool EngineGetShape(out ColliderShape shape)
        {
            Transform t = transform;
            Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
            shape = ColliderShape.Box(t.TransformPoint(center), t.rotation, half);
            return true;
        }
    }
}
