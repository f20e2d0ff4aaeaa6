/*
 * A monster that hovers at a set height above the platform beneath it. While it is alive, each
 * physics step snaps it to that height and turns it to face the way it moves. `init` places it,
 * faces it toward the player and turns gravity off. `onDie` turns physics and gravity back on so
 * the body can fall.
 */
using UnityEngine;

public class FlyingMonster : Monster
{
    public float flyHeight;

    public bool randomHeight = true;
    protected float randomedHeight;

    /// <summary>
    /// The height offset is rolled once per instance in `Awake`, so every later `init` keeps the
    /// same offset.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (randomHeight)
        {
            randomedHeight = MathUtil.random(-0.35f, 0.35f);
        }
        else
        {
            randomedHeight = 0;
        }
    }

    public override void init()
    {
        base.init();

        transform.SetLocalY(flyHeight + randomedHeight);

        // Drops any vertical speed left over from earlier use so the monster starts out level.
        rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
        if (GameMap.Player != null)
        {
            Direction = GameMap.Player.transform.position.x < transform.position.x ? UnitPhysics.Left : UnitPhysics.Right;
        }
        UseGravity = false;
    }

    protected override void onDie()
    {
        base.onDie();
        enablePhysics = true;
        
        UseGravity = true;
    }

    protected override void FixedUpdate()
    {
        if (GameMap.Pause || GameMap.Current == null)
        {
            return;
        }

        base.FixedUpdate();

        // Only living monsters are held at height; a dead one falls under gravity.
        if (HP > 0)
        {
            // Casts 10 units straight down to the platform layer. With ground at y = 1, flyHeight
            // 2 and offset 0.2, the body is set to y = 3.2.
            var hit = Physics2D.Raycast(transform.position, -Vector2.up, 10f, Layer.PlatformMask);
            if (hit.collider != null)
            {
                rigidbody2D.position = new Vector3(rigidbody2D.position.x, hit.point.y + flyHeight + randomedHeight);
            }
            else
            {
                Log.Error("Could not find ground");
            }

            // When the horizontal velocity is exactly zero, the previous direction is kept.
            if (rigidbody2D.velocity.x < 0)
            {
                Direction = UnitPhysics.Left;
            }
            else if (rigidbody2D.velocity.x > 0)
            {
                Direction = UnitPhysics.Right;
            }
        }
    }
}
