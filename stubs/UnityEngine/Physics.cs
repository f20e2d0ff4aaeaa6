// Stand-in for Unity's 3D raycasts (UnityEngine), used for UI touches: rays against BoxColliders as
// world boxes, and the orthographic camera that makes them.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Tests only enabled BoxColliders on active objects in the mask, each taken as the world-axis
    /// box around its eight transformed corners, unlike Unity, which tests every collider type in
    /// its true, possibly rotated shape.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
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
                    hitInfo = new RaycastHit { collider = box };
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
            return b.Slab(ray.origin, ray.direction, 3, max, out t);
        }
    }
}
