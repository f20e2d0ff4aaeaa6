using UnityEngine;

/// <summary>
/// A magic ball cast from a staff: it shows at the staff's tip and flies when cast.
/// </summary>
public class MagicBall : Projectile
{
    public void show(Vector3 position)
    {
        transform.position = position;
        transform.LookAtDirection2D(velocity);
    }
}
