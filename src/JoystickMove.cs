/*
 * Reads horizontal movement from touches on a list of UI colliders and from the arrow keys, and
 * turns it each frame into static OnMove, OnDash and OnStop events. A Began touch on a listed
 * collider claims the finger; later phases of that finger report left or right by which side of
 * the collider's local origin it is on. Arrow keys set held flags that persist between frames. A
 * second press in the same direction within DoubleTouchTime raises OnDash; for touches, it must
 * also land on the same collider. OnStop is raised on every frame with no held key and no live
 * touch.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class JoystickMove : MonoBehaviour
{
    public const float DoubleTouchTime = 0.25f;

    bool isRightDown;
    bool isLeftDown;

    Camera uiCamera;

    Vector3 mousePos;
    float screenWidth;
    bool isDown;
    bool isUp;

    bool isDowning;

    /// <summary>
    /// Remembered across frames, along with lastCollider, so the next press can be compared for a
    /// double touch.
    /// </summary>
    Vector3 lastDownDirection = Vector3.zero;
    Collider currentCollider;
    Collider lastCollider;

    int fingerID = -1;

    public List<Collider> colliders = new List<Collider>();

    /// <summary>
    /// Countdown reset to DoubleTouchTime on each press. A matching press while it is still
    /// positive counts as a double. For example, presses 0.2 s apart leave 0.05 s and trigger a
    /// dash; presses 0.3 s apart do not.
    /// </summary>
    float leftDoubleTouchTime = 0;

    void Start()
    {
        screenWidth = Screen.width / 2f;

        uiCamera = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
    }

    void OnDisable()
    {
        fingerID = -1;
        isDown = isUp = isDowning = isRightDown = isLeftDown = false;
    }

    void Update()
    {
        leftDoubleTouchTime -= Time.deltaTime;

        // All per-frame flags start cleared; only the arrow-key flags and the claimed finger carry
        // over between frames.
        Vector3 downDirection = Vector3.zero;
        isDown = false;
        isDowning = false;
        isUp = false;

        bool tDown = false;
        bool tUp = false;
        bool doubleTouch = false;
        bool tTouch = false;

        // 터치 이벤트

        if (0 < Input.touchCount)
        {
            for (int index = 0; index < Input.touchCount; index++)
            {
                Touch touch = Input.GetTouch(index); 
                mousePos = uiCamera.ScreenToWorldPoint(touch.position);

                // 첫 클릭 이벤트
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = uiCamera.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    Physics.Raycast(ray, out hit, 100f, Layer.UIMask);

                    // Find compares by reference, so touches on anything outside the list are
                    // ignored.
                    Collider collider = colliders.Find(x => x == hit.collider);

                    if (collider != null)
                    {
                        currentCollider = collider;
                        tTouch = true;

                        isDown = true;
                        isDowning = true;

                        fingerID = touch.fingerId;

                        tDown = true;

                        // On the Began frame, downDirection stays zero, so a touch starts moving
                        // on the finger's next frame. Here the side is only used for the
                        // double-touch test.
                        Vector3 point = currentCollider.transform.InverseTransformPoint(mousePos);

                        Vector3 downTo = point.x < 0 ? Vector3.left : Vector3.right;

                        // 더블클릭
                        if (0 < leftDoubleTouchTime && downTo == lastDownDirection && currentCollider == lastCollider)
                        {
                            doubleTouch = true;
                        }

                        leftDoubleTouchTime = DoubleTouchTime;
                        lastDownDirection = downTo;
                        lastCollider = currentCollider;

                        // Only one new touch is claimed per frame.
                        break;
                    }
                }
                // 연속 이벤트
                else if (touch.fingerId == fingerID)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:

                            isDowning = true;
                            Vector3 _p = currentCollider.transform.InverseTransformPoint(mousePos);

                            // The side is re-read every frame, so sliding across the collider's
                            // origin reverses direction.
                            downDirection = _p.x < 0 ? Vector3.left : Vector3.right;
                            tTouch = true;
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:

                            fingerID = -1;
                            isUp = true;

                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // Keys are read after touches, and left after right, so a left key held in the same frame
        // overrides the direction.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            isRightDown = true;

            isDown = true;
            isUp = false;

            tDown = true;

            downDirection = Vector3.right;

            // The keyboard double-press test ignores colliders; only the direction and the time
            // window matter.
            if (0 < leftDoubleTouchTime && downDirection == lastDownDirection)
            {
                doubleTouch = true;
            }

            lastDownDirection = downDirection;
            leftDoubleTouchTime = DoubleTouchTime;
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            isRightDown = false;
        }
        else if (isRightDown)
        {
            isDowning = true;
            downDirection = Vector3.right;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            isLeftDown = true;

            isDown = true;
            isUp = false;

            tDown = true;

            downDirection = Vector3.left;

            if (0 < leftDoubleTouchTime && downDirection == lastDownDirection)
            {
                doubleTouch = true;
            }

            lastDownDirection = downDirection;
            leftDoubleTouchTime = DoubleTouchTime;
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            isLeftDown = false;
        }
        else if (isLeftDown)
        {
            isDowning = true;
            downDirection = Vector3.left;
        }

        // With no held key and no live touch, the frame is treated as released; direction is
        // zeroed so OnMove cannot fire.
        if (isRightDown == false && isLeftDown == false && tTouch == false)
        {
            isDown = false;
            isUp = true;

            tUp = true;

            downDirection = Vector3.zero;
        }

        // A dash is raised before the move for the same frame.
        if (doubleTouch)
        {
            if (OnDash != null)
                OnDash(lastDownDirection);
        }

        if (downDirection != Vector3.zero && (isDown || isDowning || tTouch))
        {
            if (OnMove != null)
            {
                OnMove(downDirection);
            }
        }
        else if (isUp && tTouch == false)
        {
            if (OnStop != null)
                OnStop();
        }
    }

    /// <summary>
    /// These events are static, so subscribers receive input from every instance.
    /// </summary>
    public static event Action<Vector3> OnMove;
    public static event Action<Vector3> OnDash;
    public static event Action OnStop;
}
