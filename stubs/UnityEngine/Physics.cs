// Stand-in for Unity's 3D raycasts (UnityEngine), used for UI touches: rays against BoxColliders as
// world boxes, and the orthographic camera that makes them.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled || !Hit(box, ray, maxDistance, out float t) || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = box, point = ray.origin + ray.direction * t, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Hit(BoxCollider box, Ray ray, float max, out float t)
        {
            Transform tr = box.transform;
            Vector3 h = box.size * 0.5f;
            Bounds b = new Bounds(tr.TransformPoint(box.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                b.Encapsulate(tr.TransformPoint(box.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            }
            float tmin = 0, tmax = max;
            t = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
