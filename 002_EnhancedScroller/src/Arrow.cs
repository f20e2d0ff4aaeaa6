using System;
using UnityEngine;

/// <summary>
/// An arrow shot from a bow.
/// </summary>
public class Arrow : MonoBehaviour
{
    public Action<Unit, Damage> OnHitMonster;
    public Unit Owner;
    public WeaponBase Weapon;
    public Vector2 velocity;
    public bool Sleep;

    public void move()
    {
        throw new System.NotImplementedException();
    }
}
