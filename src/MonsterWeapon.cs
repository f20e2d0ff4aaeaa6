/*
 * Damage hitbox that rides on a Spine bone of its owning monster. In edit mode, it configures its
 * Rigidbody2D and layer and finds the owner in its parents. At runtime it matches the bone's world
 * scale every frame. When its trigger touches a player while the owner is alive, it deals the
 * owner's Damage times WeaponDamage.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(BoneFollower)), RequireComponent(typeof(Rigidbody2D)), RequireComponent(typeof(BoundingBoxFollower))]
public class MonsterWeapon : MonoBehaviour
{
    public Monster owner;

    /// <summary>
    /// Cached in Awake. Update and LateUpdate skip their work until it is set.
    /// </summary>
    private Transform transform;

    protected BoneFollower follower;


    private void Awake()
    {
        transform = GetComponent<Transform>();
        follower = GetComponent<BoneFollower>();
    }

    private void Update()
    {
        // Runs only outside Play mode, and ExecuteInEditMode lets it run in the editor. It sets up
        // a gravity-free, rotation-locked body on the MonsterWeapon layer.
        if (!Application.isPlaying && transform != null)
        {
            rigidbody2D.isKinematic = false;
            rigidbody2D.fixedAngle = true;
            rigidbody2D.gravityScale = 0f;
            gameObject.layer = Layer.MonsterWeapon;

            if (owner == null)
            {
                // Searches this object and its parents for the owning Monster.
                owner = transform.GetComponentInParent<Monster>();
            }
        }
    }

    // 본마다 스케일이 다를수 있기 때문에 스케일이 다르면 스케일을 보정해준다.
    private void LateUpdate()
    {
        if (transform != null)
        {
            // A bone with world scale (2, 0.5) gives the hitbox a local scale of (2, 0.5, 1).
            transform.localScale = new Vector3(follower.bone.WorldScaleX, follower.bone.WorldScaleY, 1f);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponentInParent<PlayerBase>();
        // The player is found from the struck collider or its parents. A dead owner deals no
        // damage.
        if (player != null && 0 < owner.HP)
        {
            Damage damage = new Damage();
            damage.attacker = owner;
            // The struck collider is passed along, so the receiver can tell which part was hit.
            damage.collider = other;
            damage.value = owner.Damage * owner.WeaponDamage;
            player.takeDamage(damage);
        }
    }
}
