using UnityEngine;

/// <summary>
/// Thief hero: readies and throws the shurikens when their delay is over.
/// </summary>
public class PlayerThief : PlayerBase
{
    public override void attack(Vector2 direction)
    {
        state.Aiming = true;
        Shuriken shuriken = EquiptedWeapon.GetComponent<Shuriken>();
        if (0 < shuriken.LeftDelay || state.Attacking)
        {
            return;
        }

        lookAtDirection(direction);
        onAttackEvent(direction);
        shuriken.readyFire();
        shuriken.fire();
    }
}
