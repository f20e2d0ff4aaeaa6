using UnityEngine;

/// <summary>
/// Something dropped on the field: it is thrown out with its velocity, falls to the ground, and
/// can be picked up there.
/// </summary>
public class FieldItemBase : MonoBehaviour
{
    public float velocityX;
    public float velocityY;

    public bool IsGround
    {
        get { return velocityX == 0 && velocityY == 0; }
    }

    /// <summary>
    /// Back on the field, it can be found again.
    /// </summary>
    protected virtual void OnEnable()
    {
        collider2D.enabled = true;
    }

    protected virtual void Update()
    {
        if (GameMap.Pause || IsGround)
        {
            return;
        }
        velocityY += Physics2D.gravity.y * Time.deltaTime;
        Vector3 p = transform.position + new Vector3(velocityX, velocityY, 0) * Time.deltaTime;
        float ground = GameMap.Current != null ? GameMap.Current.getGround(p.x) : 0f;
        if (velocityY < 0 && p.y <= ground)
        {
            p.y = ground;
            velocityX = velocityY = 0;
            onGround();
        }
        transform.position = p;
    }

    protected virtual void onGround()
    {
    }

    /// <summary>
    /// Picked up by the one whose collider found it: it gives itself, can no longer be found, and goes
    /// back to the pool.
    /// </summary>
    public virtual void pickUp(Collider2D picker)
    {
        Audio.Play("PickUp");
        collider2D.enabled = false;
        ObjectPool.Release(gameObject);
    }
}
