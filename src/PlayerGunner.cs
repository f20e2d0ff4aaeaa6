using UnityEngine;

/// <summary>
/// Gunner hero: fires the equipped gun while it has bullets and its delay is over.
/// </summary>
public class PlayerGunner : PlayerBase
{
    public override void attack(Vector2 direction)
    {
        state.Aiming = true;
        Gun gun = EquiptedWeapon.GetComponent<Gun>();
        if (0 < gun.LeftDelay || state.Attacking || gun.Durability <= 0)
        {
            return;
        }

        lookAtDirection(direction);
        onAttackEvent(direction);
        gun.fire();
    }
}
