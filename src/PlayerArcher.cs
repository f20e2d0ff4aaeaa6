using UnityEngine;

/// <summary>
/// Archer hero: shoots the equipped bow while it has arrows and its delay is over.
/// </summary>
public class PlayerArcher : PlayerBase
{
    public override void attack(Vector2 direction)
    {
        state.Aiming = true;
        Bow bow = EquiptedWeapon.GetComponent<Bow>();
        if (0 < bow.LeftDelay || state.Attacking || bow.Durability <= 0)
        {
            return;
        }

        lookAtDirection(direction);
        onAttackEvent(direction);
        bow.fire();
    }
}
