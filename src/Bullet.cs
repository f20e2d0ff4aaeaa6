/*
 * Casts 2D shots from an aim transform along its local +x axis and returns what the ray struck.
 * Fire returns the single hit and FireAll returns every hit along the ray. Both methods share the
 * same steps: build the direction, add random vertical spread, raycast, then work out where the
 * trail should end. Unless withEffect is false, they then place a pooled "BulletShadow" trail from
 * the muzzle to that end point.
 */
using UnityEngine;

public static class Bullet
{
    private static RaycastHit2D defaultHit2D = new RaycastHit2D();
    private static Vector3 aimNextPosition = new Vector3(0.1f, 0, 0);

    /// <summary>
    /// Returns the Physics2D.Raycast result unchanged. Its collider is null when nothing within
    /// distance on the mask was struck.
    /// </summary>
    public static RaycastHit2D Fire(Transform aim, float distance, float rebound = 0, int mask = 0, bool withEffect = true)
    {
        // Transforming the local point (0.1, 0, 0) and subtracting the position gives the aim's
        // local +x axis in world space, including rotation and flip. Dividing by the magnitude
        // makes it unit length.
        Vector3 next = aim.TransformPoint(aimNextPosition);
        Vector3 vectorToFront = (next - aim.position);
        Vector3 dir = vectorToFront / vectorToFront.magnitude;
        // Rebound widens the spread. With rebound 2 and a random value of 0.05, dir.y gains 0.1. A
        // rebound of 0 keeps the shot straight. dir is not renormalized before the raycast.
        dir.y += MathUtil.random(-0.1f, 0.1f) * rebound;

        RaycastHit2D hit2D;

        hit2D = Physics2D.Raycast(aim.position, dir, distance, mask);

        // From here on, dir is reused as the trail's end point instead of a direction. It is the
        // hit point, or the full-range point when the ray hit nothing.
        if (hit2D.collider != null)
        {
            dir = hit2D.point;
        }
        else
        {
            // normalized is needed because the spread made dir longer than 1. This keeps the miss
            // end point exactly distance away from the muzzle.
            dir = aim.position + dir.normalized * distance;
        }

        if (withEffect)
        {
            Effect go = ObjectPool.Obtain("BulletShadow", null).GetComponent<BulletShadow>().setParams(aim.position, dir);
            go.transform.position = aim.position;
            go.show();
        }

        return hit2D;
    }

    /// <summary>
    /// Uses the same aiming as Fire, but the ray passes through colliders. The trail stops at entry
    /// 0 of the returned array when there is one.
    /// </summary>
    public static RaycastHit2D[] FireAll(Transform aim, float distance, float rebound = 0, int mask = 0, bool withEffect = true)
    {
        Vector3 next = aim.TransformPoint(aimNextPosition);
        Vector3 vectorToFront = (next - aim.position);
        Vector3 dir = vectorToFront / vectorToFront.magnitude;
        dir.y += MathUtil.random(-0.1f, 0.1f) * rebound;

        RaycastHit2D[] hit2Ds;

        hit2Ds = Physics2D.RaycastAll(aim.position, dir, distance, mask);

        // An empty result takes the miss branch, so the trail is drawn to full range.
        if (hit2Ds != null && hit2Ds.Length > 0 && hit2Ds[0].collider != null)
        {
            dir = hit2Ds[0].point;
        }
        else
        {
            dir = aim.position + dir.normalized * distance;
        }

        if (withEffect)
        {
            Effect go = ObjectPool.Obtain("BulletShadow", null).GetComponent<BulletShadow>().setParams(aim.position, dir);
            go.transform.position = aim.position;
            go.show();
        }

        return hit2Ds;
    }
}
