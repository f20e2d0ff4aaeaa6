using System;
using UnityEngine;

/// <summary>
/// A thrown shuriken.
/// </summary>
public class ShurikenObject : MonoBehaviour
{
    public Action<Unit, Damage> OnHitMonster;
    public tk2dSprite shurikenSprite;
    public Vector2 velocity;
    public bool Sleep;
    public bool isLookAtVelocity;

    public bool CollisionEnable
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public void setSprite(string spriteName)
    {
        throw new System.NotImplementedException();
    }

    public void move()
    {
        throw new System.NotImplementedException();
    }
}
