using UnityEngine;

/// <summary>
/// The tracer of a bullet: a streak from the muzzle to where the bullet stopped.
/// </summary>
public class BulletShadow : Effect
{
    /// <summary>
    /// The muzzle and the end of the shot.
    /// </summary>
    protected override void onParams(params object[] objects)
    {
        Vector3 from = (Vector3)objects[0], to = (Vector3)objects[1];
        transform.position = from;
        transform.LookAtDirection2D(to - from);
        transform.localScale = new Vector3((to - from).magnitude, 1, 1);
    }
}
