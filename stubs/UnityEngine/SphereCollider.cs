// Stand-in for the game engine's SphereCollider: a sphere of `radius` around `center` (local), its
// radius scaled by the largest axis of the transform's world scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override bool EngineGetShape(out ColliderShape shape)
        {
            Transform t = transform;
            shape = ColliderShape.Sphere(t.TransformPoint(center), radius * EngineMaxAbs(t.lossyScale));
            return true;
        }
    }
}
