using UnityEngine;

/// <summary>
/// Movement layer of units and pets: facing, gravity, ground and jumps.
/// </summary>
public class UnitPhysics : MonoBehaviour
{
    public static Vector2 Left = new Vector2(-1, 0);
    public static Vector2 Right = new Vector2(1, 0);

    public UnitState state;
    protected int jumpCount;

    public bool UseGravity
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public bool IsGround
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public bool CanJump
    {
        get { throw new System.NotImplementedException(); }
    }

    public virtual Vector2 Direction
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public virtual float JumpAbility
    {
        get { throw new System.NotImplementedException(); }
    }

    protected virtual void Awake()
    {
        throw new System.NotImplementedException();
    }

    protected virtual void FixedUpdate()
    {
        throw new System.NotImplementedException();
    }

    protected virtual void OnGround()
    {
        throw new System.NotImplementedException();
    }

    public virtual void jump(float value)
    {
        throw new System.NotImplementedException();
    }
}
