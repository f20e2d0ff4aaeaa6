using UnityEngine;

/// <summary>
/// Movement layer of units and pets: facing, gravity, standing on the map's ground, and jumps.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class UnitPhysics : MonoBehaviour
{
    public static Vector2 Left = new Vector2(-1, 0);
    public static Vector2 Right = new Vector2(1, 0);

    public UnitState state;
    protected int jumpCount;

    /// <summary>
    /// Jumps allowed before landing again.
    /// </summary>
    public int maxJumpCount = 1;

    Vector2 direction = Right;

    public bool UseGravity
    {
        get { return rigidbody2D.gravityScale != 0; }
        set { rigidbody2D.gravityScale = value ? 1 : 0; }
    }

    public bool IsGround { get; set; }

    public bool CanJump
    {
        get { return jumpCount < maxJumpCount; }
    }

    /// <summary>
    /// Facing, shown by the sign of the x scale.
    /// </summary>
    public virtual Vector2 Direction
    {
        get
        {
            return direction;
        }
        set
        {
            direction = value.x < 0 ? Left : Right;
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * direction.x;
            transform.localScale = scale;
        }
    }

    public virtual float JumpAbility
    {
        get { return 5.75f; }
    }

    /// <summary>
    /// The first spawn runs the same setup as a reuse from the pool.
    /// </summary>
    protected virtual void Awake()
    {
        IPoolItem poolItem = this as IPoolItem;
        if (poolItem != null)
        {
            poolItem.AwakePoolItem();
        }
    }

    /// <summary>
    /// Keeps a falling body from going through the ground: it lands on the map's ground (y 0 without a
    /// map), and a body on the ground follows it until it walks off an edge. The unit faces the way it
    /// moves, except while knocked back.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        float speed = rigidbody2D.velocity.x;
        if (speed != 0 && (speed < 0) != (Direction.x < 0) && (state == null || !state.KnockBacking))
        {
            Direction = speed < 0 ? Left : Right;
        }
        if (!UseGravity)
        {
            return;
        }
        Vector3 position = transform.position;
        float ground = GameMap.Current != null ? GameMap.Current.getGround(position.x) : 0f;
        Vector2 velocity = rigidbody2D.velocity;
        if (velocity.y <= 0 && position.y <= ground + 0.05f)
        {
            position.y = ground;
            transform.position = position;
            rigidbody2D.velocity = new Vector2(velocity.x, 0);
            jumpCount = 0;
            if (!IsGround)
            {
                IsGround = true;
                if (state != null)
                {
                    state.Jumping = false;
                }
                OnGround();
            }
        }
        else if (IsGround && position.y > ground + 0.05f)
        {
            IsGround = false;
        }
    }

    /// <summary>
    /// Called when the body lands.
    /// </summary>
    protected virtual void OnGround()
    {
    }

    public virtual void jump(float value)
    {
    }
}
