// Stand-in geometry for the game engine's colliders (internal to the stand-in): a collider's shape in
// world space as a core (a point, a segment or an oriented box) grown by a radius, with the
// ray, sweep and overlap tests the stand-in's Physics answers from.
using System;

namespace UnityEngine
{
    internal enum ColliderShapeKind
    {
        Sphere,
        Capsule,
        Box,
    }

    internal struct ColliderShape
    {
        internal ColliderShapeKind kind;
        // Sphere: the centre. Capsule: the two ends of the core segment. Box: the centre.
        internal Vector3 a;
        internal Vector3 b;
        internal float radius;
        // Box only: the world directions of its local axes and its half size along each.
        internal Vector3 axisX;
        internal Vector3 axisY;
        internal Vector3 axisZ;
        internal Vector3 half;

        internal static ColliderShape Sphere(Vector3 center, float radius)
        {
            ColliderShape s = new ColliderShape();
            s.kind = ColliderShapeKind.Sphere;
            s.a = center;
            s.b = center;
            s.radius = Math.Abs(radius);
            return s;
        }

        internal static ColliderShape Capsule(Vector3 end0, Vector3 end1, float radius)
        {
            ColliderShape s = new ColliderShape();
            s.kind = ColliderShapeKind.Capsule;
            s.a = end0;
            s.b = end1;
            s.radius = Math.Abs(radius);
            return s;
        }

        internal static ColliderShape Box(Vector3 center, Quaternion rotation, Vector3 halfSize)
        {
            ColliderShape s = new ColliderShape();
            s.kind = ColliderShapeKind.Box;
            s.a = center;
            s.b = center;
            s.axisX = rotation * Vector3.right;
            s.axisY = rotation * Vector3.up;
            s.axisZ = rotation * Vector3.forward;
            s.half = new Vector3(Math.Abs(halfSize.x), Math.Abs(halfSize.y), Math.Abs(halfSize.z));
            return s;
        }

        // Centre and radius of a sphere that holds the whole shape.
        internal Vector3 BoundingCenter
        {
            get { return (a + b) * 0.5f; }
        }

        internal float BoundingRadius
        {
            get
            {
                if (kind == ColliderShapeKind.Box)
                {
                    return half.magnitude;
                }
                return (b - a).magnitude * 0.5f + radius;
            }
        }

        // The point of the core (centre, segment or solid box) nearest to p.
        internal Vector3 ClosestCorePoint(Vector3 p)
        {
            switch (kind)
            {
                case ColliderShapeKind.Capsule:
                    return ClosestOnSegment(a, b, p);
                case ColliderShapeKind.Box:
                    Vector3 d = p - a;
                    float lx = Mathf.Clamp(Vector3.Dot(d, axisX), -half.x, half.x);
                    float ly = Mathf.Clamp(Vector3.Dot(d, axisY), -half.y, half.y);
                    float lz = Mathf.Clamp(Vector3.Dot(d, axisZ), -half.z, half.z);
                    return a + axisX * lx + axisY * ly + axisZ * lz;
                default:
                    return a;
            }
        }

        // True when the two shapes share any point.
        internal static bool Overlap(ColliderShape s, ColliderShape t)
        {
            float reach = s.BoundingRadius + t.BoundingRadius;
            if ((s.BoundingCenter - t.BoundingCenter).sqrMagnitude > reach * reach)
            {
                return false;
            }
            if (s.kind == ColliderShapeKind.Box && t.kind == ColliderShapeKind.Box)
            {
                return BoxesOverlap(s, t);
            }
            return CoreDistance(s, t) <= s.radius + t.radius;
        }

        // Where a ray (grown to a sphere of sweepRadius for a sphere cast) first touches the shape
        // within maxDistance. startsInside is true when the ray's start already touches it, and
        // then no distance is given.
        internal bool Cast(Vector3 origin, Vector3 direction, float sweepRadius, float maxDistance,
            out float distance, out Vector3 point, out Vector3 normal, out bool startsInside)
        {
            distance = 0f;
            point = Vector3.zero;
            normal = Vector3.zero;
            startsInside = false;
            float grown = radius + sweepRadius;
            Vector3 boxNormal = Vector3.zero;
            float t;
            bool hit;
            switch (kind)
            {
                case ColliderShapeKind.Box:
                    hit = RayBox(origin, direction, sweepRadius, out t, out boxNormal, out startsInside);
                    break;
                case ColliderShapeKind.Capsule:
                    hit = RayCapsule(origin, direction, a, b, grown, out t, out startsInside);
                    break;
                default:
                    hit = RaySphere(origin, direction, a, grown, out t, out startsInside);
                    break;
            }
            if (startsInside)
            {
                return true;
            }
            if (!hit || t > maxDistance)
            {
                return false;
            }
            distance = t;
            Vector3 sweepCenter = origin + direction * t;
            if (kind == ColliderShapeKind.Box && sweepRadius <= 0f)
            {
                point = sweepCenter;
                normal = boxNormal;
                return true;
            }
            Vector3 core = ClosestCorePoint(sweepCenter);
            Vector3 outward = sweepCenter - core;
            normal = outward.sqrMagnitude > 1e-12f ? outward.normalized : boxNormal.sqrMagnitude > 0f ? boxNormal : -direction;
            point = core + normal * radius;
            return true;
        }

        private static Vector3 ClosestOnSegment(Vector3 s0, Vector3 s1, Vector3 p)
        {
            Vector3 seg = s1 - s0;
            float len2 = seg.sqrMagnitude;
            if (len2 < 1e-12f)
            {
                return s0;
            }
            float t = Mathf.Clamp01(Vector3.Dot(p - s0, seg) / len2);
            return s0 + seg * t;
        }

        // Distance between the two cores, by projecting back and forth between them (both convex,
        // so this settles on the nearest pair).
        private static float CoreDistance(ColliderShape s, ColliderShape t)
        {
            Vector3 p = s.ClosestCorePoint(t.BoundingCenter);
            Vector3 q = t.ClosestCorePoint(p);
            float best = (p - q).magnitude;
            // Unlike Unity's exact physics queries, the gap comes from at most 32 alternating
            // projections that stop as soon as a step fails to shrink it by 1e-7. For cores
            // meeting at a shallow angle it can end a little above the true distance, so Overlap
            // may report no contact for shapes that barely touch.
            for (int i = 0; i < 32 && best > 1e-6f; i++)
            {
                p = s.ClosestCorePoint(q);
                q = t.ClosestCorePoint(p);
                float d = (p - q).magnitude;
                if (d > best - 1e-7f)
                {
                    best = Math.Min(best, d);
                    break;
                }
                best = d;
            }
            return best;
        }

        // Separating axis test of two oriented boxes.
        private static bool BoxesOverlap(ColliderShape s, ColliderShape t)
        {
            Vector3[] sAxes = { s.axisX, s.axisY, s.axisZ };
            Vector3[] tAxes = { t.axisX, t.axisY, t.axisZ };
            Vector3 between = t.a - s.a;
            for (int i = 0; i < 3; i++)
            {
                if (Separates(sAxes[i], between, s, t) || Separates(tAxes[i], between, s, t))
                {
                    return false;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 axis = Vector3.Cross(sAxes[i], tAxes[j]);
                    if (axis.sqrMagnitude > 1e-8f && Separates(axis.normalized, between, s, t))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static bool Separates(Vector3 axis, Vector3 between, ColliderShape s, ColliderShape t)
        {
            return Math.Abs(Vector3.Dot(between, axis)) > BoxReach(s, axis) + BoxReach(t, axis);
        }

        private static float BoxReach(ColliderShape box, Vector3 axis)
        {
            return box.half.x * Math.Abs(Vector3.Dot(box.axisX, axis))
                + box.half.y * Math.Abs(Vector3.Dot(box.axisY, axis))
                + box.half.z * Math.Abs(Vector3.Dot(box.axisZ, axis));
        }

        private static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out bool inside)
        {
            t = 0f;
            Vector3 m = o - c;
            float cc = Vector3.Dot(m, m) - r * r;
            inside = cc <= 0f;
            if (inside)
            {
                return true;
            }
            float bb = Vector3.Dot(m, d);
            if (bb > 0f)
            {
                return false;
            }
            float disc = bb * bb - cc;
            if (disc < 0f)
            {
                return false;
            }
            t = -bb - (float)Math.Sqrt(disc);
            if (t < 0f)
            {
                t = 0f;
            }
            return true;
        }

        private static bool RayCapsule(Vector3 o, Vector3 d, Vector3 p0, Vector3 p1, float r, out float t, out bool inside)
        {
            t = 0f;
            inside = (o - ClosestOnSegment(p0, p1, o)).sqrMagnitude <= r * r;
            if (inside)
            {
                return true;
            }
            bool hit = false;
            float best = float.PositiveInfinity;
            float ts;
            bool ignored;
            if (RaySphere(o, d, p0, r, out ts, out ignored) && ts < best)
            {
                best = ts;
                hit = true;
            }
            if (RaySphere(o, d, p1, r, out ts, out ignored) && ts < best)
            {
                best = ts;
                hit = true;
            }
            Vector3 axis = p1 - p0;
            float length = axis.magnitude;
            if (length > 1e-6f)
            {
                Vector3 u = axis / length;
                Vector3 dp = d - u * Vector3.Dot(d, u);
                Vector3 m = o - p0;
                Vector3 mp = m - u * Vector3.Dot(m, u);
                float qa = Vector3.Dot(dp, dp);
                if (qa > 1e-12f)
                {
                    float qb = 2f * Vector3.Dot(mp, dp);
                    float qc = Vector3.Dot(mp, mp) - r * r;
                    float disc = qb * qb - 4f * qa * qc;
                    if (disc >= 0f)
                    {
                        float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                        float along = Vector3.Dot(m + d * tc, u);
                        if (tc >= 0f && along >= 0f && along <= length && tc < best)
                        {
                            best = tc;
                            hit = true;
                        }
                    }
                }
            }
            t = best;
            return hit;
        }

        // Ray against the box grown by `grow` on every side (slab test in the box's own frame).
        private bool RayBox(Vector3 o, Vector3 d, float grow, out float t, out Vector3 normal, out bool inside)
        {
            t = 0f;
            normal = Vector3.zero;
            inside = false;
            Vector3[] axes = { axisX, axisY, axisZ };
            // Unlike Unity's SphereCast, which sweeps a round sphere, a sphere sweep against a box
            // here tests the box grown by sweepRadius on every side, with sharp edges and corners.
            // A sweep passing close to a corner can therefore hit here, or hit earlier, where
            // Unity's would miss or hit later.
            float[] halves = { half.x + grow, half.y + grow, half.z + grow };
            Vector3 rel = o - a;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float start = Vector3.Dot(rel, axes[i]);
                float dir = Vector3.Dot(d, axes[i]);
                if (Math.Abs(dir) < 1e-12f)
                {
                    if (start < -halves[i] || start > halves[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-halves[i] - start) / dir;
                float t2 = (halves[i] - start) / dir;
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    enterAxis = i;
                    enterSign = sign;
                }
                if (t2 < tMax)
                {
                    tMax = t2;
                }
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMax < 0f)
            {
                return false;
            }
            if (tMin <= 0f)
            {
                inside = true;
                return true;
            }
            t = tMin;
            normal = enterAxis >= 0 ? axes[enterAxis] * enterSign : -d;
            return true;
        }
    }
}
