using System;
using UnityEngine;

/// <summary>
/// The flame of a flame shot: it burns each living monster its trigger touches, once.
/// </summary>
public class FlameShotEffect : Effect
{
    /// <summary>
    /// The monster, its collider that was touched, and the flame's heat.
    /// </summary>
    public Action<Unit, Collider2D, float> OnHitMonster;
    public float temperature = 1f;

    void OnTriggerEnter2D(Collider2D other)
    {
        Monster monster = other.GetComponentInParent<Monster>();
        if (monster != null && 0 < monster.HP && other.gameObject.layer != Layer.MonsterWeapon && OnHitMonster != null)
        {
            OnHitMonster(monster, other, temperature);
        }
    }
}
