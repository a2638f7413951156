// Stand-in for the game engine's Physics: ray casts, sphere casts and overlap tests over the
// colliders in the scene (enabled, on active objects, honouring layer masks), and the per-frame step
// the host runs: it moves the Rigidbodies and tells objects when colliders start to touch
// (OnTriggerEnter when one is a trigger, OnCollisionEnter when both are solid and one has a
// Rigidbody). No collision response.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        // The engine's default mask for casts: every layer but "Ignore Raycast" (layer 2).
        private const int DefaultRaycastLayers = ~(1 << 2);
        private const int AllLayers = ~0;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        private static Vector3 s_Gravity = DefaultGravity;

        // The pairs of colliders that touched at the last step.
        private static HashSet<ColliderPair> s_Contacts = new HashSet<ColliderPair>();

        public static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        // True when the ray hits a collider within maxDistance.
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        // The nearest collider the ray hits within maxDistance. A ray that starts inside a collider
        // does not hit that one.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Cast(ray, 0f, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        // Every collider the ray hits within maxDistance, one hit each, in no particular order.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, 0f, maxDistance, layerMask).ToArray();
        }

        // Every collider a sphere of `radius` touches as it moves along the ray for maxDistance. A
        // collider the sphere already touches at the start is reported with distance 0, point zero
        // and the normal against the ray, as the engine does.
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, Math.Abs(radius), maxDistance, layerMask).ToArray();
        }

        // Every collider that touches or lies inside the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            ColliderShape probe = ColliderShape.Sphere(position, radius);
            List<Collider> found = new List<Collider>();
            foreach (SceneCollider c in SceneColliders(layerMask))
            {
                if (ColliderShape.Overlap(probe, c.shape))
                {
                    found.Add(c.collider);
                }
            }
            return found.ToArray();
        }

        // Run by the host once a frame, after time advances and before the scripts' Update. A frame
        // with no time passing (a paused game) runs no physics, as in the engine.
        internal static void EngineStep(float deltaTime)
        {
            if (deltaTime <= 0f)
            {
                return;
            }
            List<GameObject> objects = new List<GameObject>(EngineHost.SceneObjects);
            foreach (GameObject go in objects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Rigidbody body in go.GetComponents<Rigidbody>())
                {
                    body.EngineStep(deltaTime);
                }
            }

            List<SceneCollider> colliders = new List<SceneCollider>(SceneColliders(AllLayers));
            HashSet<ColliderPair> touching = new HashSet<ColliderPair>();
            List<ColliderPair> started = new List<ColliderPair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SceneCollider a = colliders[i];
                    SceneCollider b = colliders[j];
                    if (!Reports(a, b) || !ColliderShape.Overlap(a.shape, b.shape))
                    {
                        continue;
                    }
                    ColliderPair pair = new ColliderPair(a.collider, b.collider);
                    touching.Add(pair);
                    if (!s_Contacts.Contains(pair))
                    {
                        started.Add(pair);
                    }
                }
            }
            s_Contacts = touching;

            foreach (ColliderPair pair in started)
            {
                Collider a = pair.first;
                Collider b = pair.second;
                if (a == null || b == null)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    if (a != null && b != null)
                    {
                        b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    Vector3 va = VelocityOf(a);
                    Vector3 vb = VelocityOf(b);
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b, vb - va), SendMessageOptions.DontRequireReceiver);
                    if (a != null && b != null)
                    {
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision(a, va - vb), SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        // Forgets the touching pairs, the gravity setting and the user layer names.
        internal static void EngineReset()
        {
            s_Contacts = new HashSet<ColliderPair>();
            s_Gravity = DefaultGravity;
            LayerMask.EngineReset();
        }

        private static List<RaycastHit> Cast(Ray ray, float sweepRadius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 direction = ray.direction;
            if (direction.sqrMagnitude < 0.5f || maxDistance < 0f)
            {
                return hits;
            }
            foreach (SceneCollider c in SceneColliders(layerMask))
            {
                float distance;
                Vector3 point;
                Vector3 normal;
                bool startsInside;
                if (!c.shape.Cast(ray.origin, direction, sweepRadius, maxDistance, out distance, out point, out normal, out startsInside))
                {
                    continue;
                }
                if (startsInside)
                {
                    // A ray does not hit what it starts in; a sphere cast reports it at distance 0.
                    if (sweepRadius > 0f)
                    {
                        hits.Add(new RaycastHit(c.collider, Vector3.zero, -direction, 0f));
                    }
                    continue;
                }
                hits.Add(new RaycastHit(c.collider, point, normal, distance));
            }
            return hits;
        }

        // The enabled colliders on active scene objects whose layer is in the mask, with their shapes.
        private static IEnumerable<SceneCollider> SceneColliders(int layerMask)
        {
            List<SceneCollider> result = new List<SceneCollider>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    ColliderShape shape;
                    if (collider != null && collider.enabled && collider.EngineGetShape(out shape))
                    {
                        result.Add(new SceneCollider(collider, shape));
                    }
                }
            }
            return result;
        }

        // Whether touching of these two is ever reported: not two parts of one object or one body,
        // and for two solid colliders only when one of them has a Rigidbody.
        private static bool Reports(SceneCollider a, SceneCollider b)
        {
            if (ReferenceEquals(a.collider.gameObject, b.collider.gameObject))
            {
                return false;
            }
            if (a.body != null && ReferenceEquals(a.body, b.body))
            {
                return false;
            }
            if (a.collider.isTrigger || b.collider.isTrigger)
            {
                return true;
            }
            return a.body != null || b.body != null;
        }

        private static Vector3 VelocityOf(Collider collider)
        {
            Rigidbody body = collider.attachedRigidbody;
            return body != null ? body.velocity : Vector3.zero;
        }

        private struct SceneCollider
        {
            internal readonly Collider collider;
            internal readonly ColliderShape shape;
            internal readonly Rigidbody body;

            internal SceneCollider(Collider collider, ColliderShape shape)
            {
                this.collider = collider;
                this.shape = shape;
                body = collider.attachedRigidbody;
            }
        }

        // An unordered pair of colliders, compared by identity.
        private struct ColliderPair : IEquatable<ColliderPair>
        {
            internal readonly Collider first;
            internal readonly Collider second;

            internal ColliderPair(Collider a, Collider b)
            {
                first = a;
                second = b;
            }

            public bool Equals(ColliderPair other)
            {
                return (ReferenceEquals(first, other.first) && ReferenceEquals(second, other.second))
                    || (ReferenceEquals(first, other.second) && ReferenceEquals(second, other.first));
            }

            public override bool Equals(object obj)
            {
                return obj is ColliderPair && Equals((ColliderPair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(first) ^ RuntimeHelpers.GetHashCode(second);
            }
        }
    }
}
