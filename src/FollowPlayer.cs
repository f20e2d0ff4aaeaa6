/*
 * Steers a unit toward the player at random intervals. While the player is alive and not
 * invisible, it moves toward the player at the unit's speed; otherwise it picks a random
 * direction. Setting `Enabled` starts or stops the loop, and `ForcedUpdate` can run one step right
 * away.
 */
using UnityEngine;
using System.Collections;

public class FollowPlayer : MonoBehaviour
{
    /// <summary>
    /// Returns -1 when the player is to the left and 1 otherwise, including when there is no
    /// player.
    /// </summary>
    public int PlayerDirection { get { if (GameMap.Player != null) { if (GameMap.Player.transform.position.x < transform.position.x) { return -1; } } return 1; } }

    private Unit unit;
    private bool _enabled;
    /// <summary>
    /// Starts or stops the coroutine by name, so the name must match the `coUpdate` method.
    /// </summary>
    public bool Enabled  {get { return _enabled; } 
        set
        {
            _enabled = value;
            if (value)
            {
                StartCoroutine("coUpdate");
            }
            else
            {
                StopCoroutine("coUpdate");
            }
        }
    }

    private void Start()
    {
        unit = this.GetComponent<Unit>();
    }

    protected virtual IEnumerator coUpdate()
    {
        // Waits one frame so that `Start` has assigned `unit` before the first step.
        yield return null;
        while (true)
        {
            // While paused it checks every frame, so it resumes promptly after the pause ends.
            if (GameMap.Pause)
            {
                yield return null;
                continue;
            }

            ForcedUpdate();

            // Next decision comes 0.5 to 0.75 seconds later.
            yield return new WaitForSeconds(MathUtil.random(0.5f, 0.75f));
        }
    }

    public void ForcedUpdate()
    {
        float speed = 0;

        if (GameMap.Player != null && 0 < GameMap.Player.HP && !GameMap.Player.buff.has(Buff.Invisible))
        {
            if (GameMap.Player.transform.position.x < transform.position.x)
            {
                speed = -unit.SpeedAbility;
            }
            else
            {
                speed = unit.SpeedAbility;
            }
        }
        else
        {
            // Without a visible, living player, it wanders left or right based on
            // `MathUtil.Chance(50f)`.
            speed = unit.SpeedAbility* (MathUtil.Chance(50f) ? -1 : 1);
        }

        unit.move(speed);

    }

}
