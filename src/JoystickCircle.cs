/*
 * Turns a touch on the right half of the screen that starts on this object's collider into an aim
 * angle, a distance and a knob position, and raises down, downing and up events. Update claims one
 * finger per touch, follows its later phases, and moves the knob either to the finger or to a
 * point clamped at colliderLength. LateUpdate reads the knob's normalized local position that
 * Update just set and raises OnDown, OnDowning or OnUp. isFirstDown decides whether a held frame
 * reports OnDown or OnDowning. Subclasses override Update and can shift the finger point through
 * revisionPos.
 */
using UnityEngine;
using System;

public class JoystickCircle : MonoBehaviour
{
    public tk2dSprite joystick;
    public tk2dSprite background;

    public float colliderLength;

    bool isDown;
    bool isUp;

    /// <summary>
    /// -1 means no finger owns the stick; only the finger stored at Began is followed afterwards.
    /// </summary>
    int fingerID = -1;

    public bool IsDown
    {
        get { return isDown; }
    }

    /// <summary>
    /// Offset added to the finger point on each held frame, and cleared to zero on frames when the
    /// stick is not down.
    /// </summary>
    protected Vector2 revisionPos = Vector2.zero;
    Vector2 mousePos;
    Vector2 defaultPos;
    float screenWidth;

    /// <summary>
    /// Angle from the background centre to the finger at touch-down. AngleZ is this plus the change
    /// since then.
    /// </summary>
    protected float firstAngleZ;

    public float AngleZ
    {
        get;
        set;
    }

    public float Distance
    {
        get;
        set;
    }

    protected bool isFirstDown;

    Camera uiCamera;

    void Start()
    {
        screenWidth = Screen.width / 2f;
        uiCamera = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
    }

    void OnDisable()
    {
        // Clearing the finger and flags keeps a re-enabled stick from resuming an old touch or
        // firing a stale event.
        fingerID = -1;
        isDown = isUp = false;
        isFirstDown = false;
    }

    protected virtual void Update()
    {
        if (GameMap.Pause)
            return;

        // isUp lasts a single frame, so LateUpdate raises OnUp only once per release.
        isUp = false;

        // The centre is re-read every frame so a moved background still gives correct angles and
        // distances.
        defaultPos = background.transform.position;

        bool mouseDown = false;

        if (0 < Input.touchCount)
        {
            for (int index = 0; index < Input.touchCount; index++)
            {
                if (isUp)
                    break;

                Touch touch = Input.GetTouch(index);

                // 왼쪽(playground) 터치 이벤트
                if (touch.position.x < Screen.width / 2f)
                    continue;

                mousePos = uiCamera.ScreenToWorldPoint(touch.position);

                // 첫 클릭 이벤트
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = uiCamera.ScreenPointToRay(touch.position);

                    RaycastHit hit;
                    Physics.Raycast(ray, out hit, 100f, Layer.UIMask);

                    // Only a touch that starts on this object's own collider claims the stick. The
                    // break stops a second Began touch in the same frame from taking it over.
                    if (base.collider == hit.collider)
                    {
                        firstAngleZ = MathUtil.toAngle(defaultPos, mousePos);
                        isDown = true;
                        mouseDown = true;
                        fingerID = touch.fingerId;
                        isFirstDown = true;
                        break;
                    }
                }
                // 연속 이벤트
                else if (touch.fingerId == fingerID)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Stationary:
                        case TouchPhase.Moved:
                            mouseDown = true;
                            isDown = true;
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            fingerID = -1;
                            isUp = true;
                            isDown = false;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // Recentres the knob on frames where no claimed finger was seen held.
        if (isDown == false || mouseDown == false)
        {
            joystick.transform.localPosition = Vector3.zero;
        }

        // Down 체크

        if (isDown)
        {
            mousePos += revisionPos;

            Distance = Vector2.Distance(mousePos, defaultPos);
            float angle = MathUtil.toAngle(defaultPos, mousePos) - firstAngleZ;

            if (angle == 0)
            {
                AngleZ = firstAngleZ;
                isFirstDown = true;

                // On the first held frame the relative angle is exactly 0, so OnDown fires.
                // Nudging firstAngleZ makes the next frame's angle nonzero, which switches to
                // OnDowning.
                firstAngleZ -= 0.0001f;
            }
            else
            {
                AngleZ = firstAngleZ + angle;
                isFirstDown = false;
            }

            // Past the radius, the knob sits at colliderLength along AngleZ. For example, with a
            // radius of 1 and a finger 1.5 away, the knob is at distance 1. The result's y and x
            // are written to local x and y in that order.
            if (colliderLength <= Distance)
            {
                Vector3 position = MathUtil.angleToPosition(AngleZ, colliderLength);
                joystick.transform.localPosition = new Vector3(position.y, position.x, 0);
            }
            else
            {
                joystick.transform.position = new Vector3(mousePos.x, mousePos.y, 0);
            }
        }
        else
        {
            revisionPos = Vector2.zero;
        }
    }

    /// <summary>
    /// Runs after every Update, so handlers see this frame's knob position. OnUp takes priority
    /// only when the stick is not down.
    /// </summary>
    void LateUpdate()
    {
        if (isDown)
        {
            if (isFirstDown)
            {
                if (OnDown != null)
                    OnDown(joystick.transform.localPosition.normalized);
            }
            else
            {
                if (OnDowning != null)
                    OnDowning(joystick.transform.localPosition.normalized);
            }
        }
        else if (isUp)
        {
            if (OnUp != null)
                OnUp(joystick.transform.localPosition.normalized);
        }
    }

    public event Action<Vector3> OnDown;
    public event Action<Vector3> OnUp;
    public event Action<Vector3> OnMove;
    public event Action<Vector3> OnDowning;

    /// <summary>
    /// Places the knob one world unit from the background centre, pointing from the source toward
    /// the destination. The subclass uses it to point the stick at a found target.
    /// </summary>
    public void lookAtPosition(Vector3 wSrcPosition, Vector3 wDstPosition)
    {
        Vector3 p = (wDstPosition - wSrcPosition).normalized;
        joystick.transform.position = background.transform.position + p;
    }
}
