using System;
using UnityEngine;

/// <summary>
/// A shot projectile: asleep it stays where it is held until move(); awake it flies with its velocity,
/// turned along it, and hits the first living monster it touches, then goes back to the pool. One
/// that flies longer than its life time goes back too.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Projectile : MonoBehaviour, IPoolItem
{
    public Action<Unit, Damage> OnHitMonster;
    public Unit Owner;
    public WeaponBase Weapon;
    public Vector2 velocity;
    public bool Sleep;
    public float lifeTime = 2f;

    bool moving;
    float flownTime;

    protected virtual bool TurnsAlongVelocity
    {
        get { return true; }
    }

    protected virtual void Awake()
    {
        rigidbody2D.isKinematic = true;
    }

    public void AwakePoolItem()
    {
        moving = false;
        flownTime = 0;
    }

    public void OnReleasePoolItem()
    {
        OnHitMonster = null;
    }

    public void move()
    {
        moving = true;
    }

    protected virtual void Update()
    {
        if (GameMap.Pause || Sleep && !moving)
        {
            return;
        }
        transform.position += (Vector3)(velocity * Time.deltaTime);
        if (TurnsAlongVelocity)
        {
            transform.LookAtDirection2D(velocity);
        }
        flownTime += Time.deltaTime;
        if (lifeTime < flownTime)
        {
            ObjectPool.Release(gameObject);
        }
    }

    /// <summary>
    /// One it already touched while asleep is hit once it flies.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        OnTriggerEnter2D(other);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Monster monster = other.GetComponentInParent<Monster>();
        if (Sleep && !moving || monster == null || monster.HP <= 0 || other.gameObject.layer == Layer.MonsterWeapon)
        {
            return;
        }
        Damage damage = new Damage();
        damage.attacker = Owner;
        damage.collider = other;
        damage.hitPoint = transform.position;
        damage.direction = velocity.normalized;
        if (OnHitMonster != null)
        {
            OnHitMonster(monster, damage);
        }
        ObjectPool.Release(gameObject);
    }
}
