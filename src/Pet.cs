/*
 * Drives a companion that trails a target transform with SmoothDamp in every unpaused physics
 * step. The Spine skeleton is chosen by item code in set(). Pet retargets to a gold coin while
 * targetGold is set, stays within PickUpRange of the original target, and the coin is still
 * collectable. Flying pets skip this retargeting. Pool callbacks create and release a shadow, and
 * register pause handlers that freeze animation and velocity. A looping coroutine plays random
 * blinks. set() must run before FixedUpdate, since following and gold pickup read follow and
 * originFollow.
 */
using UnityEngine;
using DG.Tweening;

public class Pet : UnitPhysics, IPoolItem
{
    [HideInInspector]
    public Gold targetGold;

    public Transform follow;
    protected bool flying;
    /// <summary>
    /// Target given to set(). Follow returns to it whenever the gold target is dropped.
    /// </summary>
    protected Transform originFollow;

    protected ItemPickUp pickUp;

    /// <summary>
    /// Per-axis SmoothDamp state carried between steps. A nonzero x value also marks the pet as
    /// moving horizontally.
    /// </summary>
    private Vector2 smoothVelocity;

    private SkeletonAnimation spineAnimation;

    private Shadow shadow;

    #region Genie Attr
    private EncInt pickUpGold;
    public EncFloat PickUpGold;
    #endregion

    protected override void Awake()
    {
        base.Awake();

        spineAnimation = GetComponent<SkeletonAnimation>();

        pickUp = GetComponent<ItemPickUp>();

        // Stopping first means a repeated Awake leaves only one blink loop running.
        StopCoroutine("coBlinkUpdate");
        StartCoroutine("coBlinkUpdate");
    }

    public void AwakePoolItem()
    {
        // Gravity is on by default, and set() turns it off for flying pets.
        UseGravity = true;
        createShadow();

        GameMap.RegistPauseListener(onPause, onResume);
    }

    public void OnReleasePoolItem()
    {
        releaseShadow();
    }

    /// <summary>
    /// Velocity saved by onPause and restored by onResume.
    /// </summary>
    Vector2 _pauseVelocity;
    public virtual void onPause()
    {
        spineAnimation.state.TimeScale = 0f;
        _pauseVelocity = rigidbody2D.velocity;
        rigidbody2D.velocity = Vector2.zero;
    }

    public virtual void onResume()
    {
        spineAnimation.state.TimeScale = 1f;
        rigidbody2D.velocity = _pauseVelocity;
    }

    public Pet set(Item.Code petCode, Transform follow)
    {
        // The skeleton data asset is looked up by the pet code's name, then the asset and the
        // animation are reset so the new skeleton takes effect.
        spineAnimation.skeletonDataAsset = ObjectPool.GetResource<SkeletonDataAsset>(petCode.ToString());
        spineAnimation.skeletonDataAsset.Reset();
        spineAnimation.Reset();

        this.follow = follow;
        this.originFollow = follow;

        // The pet starts exactly at its target, and set() returns the pet so calls can be chained.
        transform.position = follow.position;

        // Flying pets ignore gravity, and FixedUpdate skips their gold pickup.
        flying = petCode.GetData().HasOption(Option.Fly);
        UseGravity = !flying;

        return this;
    }

    protected override void FixedUpdate()
    {
        if (GameMap.Pause)
        {
            return;
        }

		base.FixedUpdate();

        if (!flying)
        {
            pickUpGoldUpdate();
        }

		followingUpdate();
    }

    protected virtual void followingUpdate()
    {
        // 따라가는 대상이 사라졌다면 함수를 종료한다
        if(follow == null)
        {
            return;
        }

        // The owner is followed with a 0.5-unit gap and 0.63 s smoothing, while a coin is chased
        // with no gap and quicker 0.5 s smoothing. The aim point is one unit above the target.
        float keepDistance = ((targetGold == null) ? 0.5f : 0);
        float smoothTime = (targetGold == null) ? 0.63f : 0.5f;
        float posX = follow.rigidbody2D.position.x;
        float posY = follow.rigidbody2D.position.y + 1;

        float x = Mathf.SmoothDamp(rigidbody2D.position.x, posX, ref smoothVelocity.x, smoothTime);
        float y = Mathf.SmoothDamp(rigidbody2D.position.y, posY, ref smoothVelocity.y, smoothTime);

        Vector3 pos = rigidbody2D.position;

        // 거리가 일정 이상이거나, 이전 프레임에서 이동이 되었을 경우에는 방향을 바꾼다
        if(Vector3.Distance(follow.rigidbody2D.position, rigidbody2D.position) >= keepDistance && smoothVelocity.x != 0f)
        {
            // The pet faces the target: a target at or left of the pet sets Left.
            if (posX <= rigidbody2D.position.x)
            {
                posX += keepDistance;
                Direction = Left;
            }
            else
            {
                posX -= keepDistance;
                Direction = Right;
            }

            // Horizontal position only advances while the pet counts as moving, so an idle pet
            // holds its x.
            pos.x = x;

            if (!spineAnimation.IsPlaying("Move"))
            {
                spineAnimation.Play("Move", true, true);
            }
        }
        else
        {
            if (!spineAnimation.IsPlaying("Idle"))
            {
                spineAnimation.Play("Idle", true, true);
            }
        }

        // y축은 무조건 방향을 바꾼다
        pos.y = y;

        // Position is written directly to the body rather than through velocity.
        rigidbody2D.position = pos;
    }

    protected virtual void pickUpGoldUpdate()
    {
        if(targetGold != null)
        {
            // The coin is abandoned when the pet is more than PickUpRange from the original target
            // horizontally. With a range of 5, a pet 6 units from the owner returns to it.
            if(PickUpRange < transform.position.DistanceX(originFollow.position))
            {
                targetGold = null;
                follow = originFollow;
                return;
            }

            // A disabled coin collider means the coin can no longer be collected, so the pet stops
            // chasing it.
            if(targetGold.collider2D.enabled == false)
            {
                targetGold = null;
                return;
            }

            follow = targetGold.transform;
        }
        else
        {
            follow = originFollow;
        }
    }

    float _pickUpRange;
    public float PickUpRange
    {
        get 
        { 
            return _pickUpRange;
        }
        // A range of 0 or less also switches off coin pickup on the ItemPickUp component.
        set
        {
            _pickUpRange = value;
            pickUp.canPickupCoin = value > 0;
        }
    }

    /// <summary>
    /// Once a second, a MathUtil.Chance(30) roll may queue "Blink". After a blink, the loop waits
    /// an extra 0.25 s.
    /// </summary>
    private System.Collections.IEnumerator coBlinkUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            if (MathUtil.Chance(30) && spineAnimation.HasAnimation("Blink"))
            {
                spineAnimation.AddAnimation("Blink");
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    protected void createShadow()
    {
        // Only one shadow per pet. It follows this transform and sizes itself.
        if (shadow == null)
        {
            shadow = ObjectPool.Obtain("Shadow", null).GetComponent<Shadow>();
            shadow.autoSize = true;
            shadow.set(transform);
        }
    }

    protected void releaseShadow()
    {
        if (shadow != null)
        {
            // The shadow goes back to the pool and the reference is cleared, so the next
            // AwakePoolItem obtains a new one.
            ObjectPool.Release(shadow.gameObject);
            shadow = null;
        }
    }
}
