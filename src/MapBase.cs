/*
 * Runs the active map. When it wakes, it registers itself as `GameMap.Current` and gives its wall
 * transforms to `GameCamera`. Each frame it slides a parallax layer against the camera target,
 * clamped so the view stays inside the walls, and applies the current shake offsets to the
 * background camera. `shake` sets those offsets with chained tweens. `getGround` finds platform
 * height for placing spawned monsters at a wall.
 */
using UnityEngine;
using DG.Tweening;

public class MapBase : MonoBehaviour, IPoolItem
{
    /// <summary>
    /// Without wall transforms the map edges default to x = 8 and x = -8.
    /// </summary>
    public float RightWall { get { if(rightWall != null) { return rightWall.position.x;} else {return 8f;} } }
    public float LeftWall  { get { if(leftWall != null) { return leftWall.position.x;} else {return -8f;} } }

	[SerializeField]
	protected Transform rightWall, leftWall, backgroundCamera, parallaxScroll;
    
    /// <summary>
    /// Saved in `Awake` so that y and z can be restored when no shake is active.
    /// </summary>
    private Vector3 backgroundCameraOriginPosition;

    private float shakeXValue = 0f;
    private float shakeYValue = 0f;

	private void Awake()
    {
        AwakePoolItem();
        if (backgroundCamera != null)
            this.backgroundCameraOriginPosition = backgroundCamera.position;
    }

    public void AwakePoolItem()
    {
        GameCamera.RightWall = this.rightWall;
        GameCamera.LeftWall = this.leftWall;
        GameMap.Current = this;
    }

    public void OnReleasePoolItem()
    {
    }

	private void Update ()
    {
        parallax(parallaxScroll, 1f);

        if (backgroundCamera != null)
        {
            updateShake();
        }
	}

    protected void parallax(Transform target, float depth)
    {
        if (GameCamera.FollowTarget != null && GameCamera.IsFollowing)
        {
            // The layer moves opposite to the follow target; the walls limit how far.
            float x = -GameCamera.FollowTarget.position.x;
            float max = x;
            float min = x;
            if (rightWall != null)
            {
                max = -(RightWall - GameCamera.Width / 2f);
            }

            if (leftWall != null)
            {
                min = -(LeftWall + GameCamera.Width / 2f);
            }

            // With walls at -8 and 8 and camera width 6, x is kept between -5 and 5. A target at x
            // = -7 gives x = 5, and the layer is placed at 5 / 8.5 ≈ 0.59 for depth 1.
            if (min < x)
            {
                x = min;
            }
            else if (x < max)
            {
                x = max;
            }
            target.position = new Vector3(x / (7.5f + depth), target.position.y, target.position.z);
        }
    }

    protected void updateShake()
    {
        Vector3 pos = backgroundCamera.position;
        // With no shake running, the camera goes back to x = 0 and its original y and z.
        if (shakeXValue == 0 && shakeYValue == 0)
        {
            pos.x = 0f;
            pos.y = this.backgroundCameraOriginPosition.y;
            pos.z = this.backgroundCameraOriginPosition.z;
        }
        else
        {
            // Adds the current offset to where the camera already is, each frame the shake lasts.
            pos.x = pos.x + shakeXValue;
            pos.y = backgroundCamera.position.y + shakeYValue;
        }
        
        backgroundCamera.position = pos;
    }

    public void shake(float value = 0.02f, float time = 0.025f)
    {
        shakeX(value, time);
        shakeY(value, time);

        // The main camera also shakes, at half the strength and 60% of the time.
        GameCamera.Shake(value / 2f, time * 0.6f);
    }

    /// <summary>
    /// Three chained tweens move the offset from 0 to -v·d·r, then over double time to +v·d·r, then
    /// back to 0, for four times `time` in all. With v = 0.02, d = 1 and r = 0.8 this is 0 → -0.016
    /// → 0.016 → 0. Each tween is tagged with this game object as its DOTween id.
    /// </summary>
    private void shakeX(float value, float time)
    {
        int dir = MathUtil.random(0, 100) < 50 ? -1 : 1;
        float retouch = MathUtil.random(0.7f, 1f);
        DOTween.To(x => {
            shakeXValue = x;
        },0, -value * dir * retouch, time)
            .OnComplete(() => 
            {
                DOTween.To(x => {
                    shakeXValue = x;
                }, -value * dir * retouch, value * dir * retouch, time * 2f)
                    .OnComplete(()=>
                    {
                        DOTween.To(x => {
                            shakeXValue = x;
                        }, value * dir * retouch, 0f, time)
                            .OnComplete(()=> {
                                // Sets the offset to exactly zero at the end so `updateShake`
                                // takes its reset branch.
                                shakeXValue = 0f;
                            })
                            .SetId(this.gameObject);
                    })
                    .SetId(this.gameObject);
            })
            .SetId(this.gameObject);
    }

    /// <summary>
    /// Same three-step shake as `shakeX`, with its own random direction and strength, applied to
    /// the vertical offset.
    /// </summary>
    private void shakeY(float value, float time)
    {
        int dir = MathUtil.random(0, 100) < 50 ? -1 : 1;
        float retouch = MathUtil.random(0.7f, 1f);
        DOTween.To(x => {
            shakeYValue = x;
        },0, -value * dir * retouch, time)
            .OnComplete(() => 
            {
                DOTween.To(x => {
                    shakeYValue = x;
                }, -value * dir * retouch, value * dir * retouch, time * 2f)
                    .OnComplete(()=>
                    {
                        DOTween.To(x => {
                            shakeYValue = x;
                        }, value * dir * retouch, 0f, time)
                            .OnComplete(()=> {
                                shakeYValue = 0f;
                            })
                            .SetId(this.gameObject);
                    })
                    .SetId(this.gameObject);
            })
            .SetId(this.gameObject);
    }

    public float getGround(float x)
    {
        // Casts from y = 10 down 20 units, so it only finds platforms between y = 10 and y = -10;
        // if none is hit, it returns 0.
        var hit = Physics2D.Raycast(new Vector2(x, 10f), -Vector2.up, 20f, Layer.PlatformMask);
        if (hit.collider != null)
        {
            return hit.point.y;
        }
        return 0f;
    }

    public virtual void onGenerateMonster(Monster monster)
    {
        // A roll of 0 spawns at the right wall, any other roll at the left wall; the monster then
        // sits on the ground found below that x.
        float x = MathUtil.random(0, 1) == 0 ? RightWall : LeftWall;
        float y = getGround(x);

        monster.transform.position = new Vector3(x, y, 0f);
    }
}
