/*
 * A monster that leaps forward when its jump animation starts and, on landing, stops and waits a
 * random fraction of its attack speed before it can attack again.
 */
using UnityEngine;
using System.Collections;


public class CrawlZombie : Monster
{
    /// <summary>
    /// Jumps with a fixed strength of 3.5 and moves at twice the stat speed in the facing
    /// direction.
    /// </summary>
    protected virtual void OnStartJumpAnimation()
    {
        jump(3.5f);
        move(stat.Speed * 2f * Direction.x);
    }
        

     protected override void OnGround()
    {
        stopMove();
        leftAttackDelay = stat.AttackSpeed;

        StartCoroutine("coAttackDelay");
    }

    /// <summary>
    /// With AttackSpeed 2 this waits between 1 and 2 seconds before clearing the attacking flag.
    /// </summary>
    private IEnumerator coAttackDelay()
    {
        yield return new WaitForSeconds(stat.AttackSpeed * MathUtil.random(0.5f, 1f));

        state.Attacking = false;
    }

}
