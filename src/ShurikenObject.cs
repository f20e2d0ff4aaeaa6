using UnityEngine;

/// <summary>
/// A thrown shuriken: it spins or points along its flight, and hits only once thrown.
/// </summary>
public class ShurikenObject : Projectile
{
    public tk2dSprite shurikenSprite;
    public bool isLookAtVelocity;

    protected override bool TurnsAlongVelocity
    {
        get { return isLookAtVelocity; }
    }

    public bool CollisionEnable
    {
        get { return collider2D.enabled; }
        set { collider2D.enabled = value; }
    }

    public void setSprite(string spriteName)
    {
        shurikenSprite.SetSprite(spriteName);
    }
}
