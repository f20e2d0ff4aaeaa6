using System;
using UnityEngine;

/// <summary>
/// A magic ball cast from a staff.
/// </summary>
public class MagicBall : MonoBehaviour
{
    public Action<Unit, Damage> OnHitMonster;
    public Unit Owner;
    public WeaponBase Weapon;
    public Vector2 velocity;
    public bool Sleep;

    public void show(Vector3 position)
    {
        throw new System.NotImplementedException();
    }

    public void move()
    {
        throw new System.NotImplementedException();
    }
}
