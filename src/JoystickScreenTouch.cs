/*
 * Turns touches on open screen areas into aim points in game-world space. It raises static OnDown
 * on each frame the claimed finger is held and OnUp when that finger lifts. IsScreenDown decides
 * whether a touch counts: UI hits normally block it, but a fresh touch on a skill or swap slot is
 * parked as touchedSkillButton. If that touch is still parked after RetouchTime, the same finger
 * is promoted to aiming. _isFirstDown is set by a Began touch and cleared at the end of Update,
 * which lets IsScreenDown tell a fresh touch from a continuing one.
 */
using UnityEngine;
using System;

public class JoystickScreenTouch : MonoBehaviour
{
    bool _IsMouseDown;

    JoystickSkillButton touchedSkillButton;

    const float RetouchTime = 0.07f;

    /// <summary>
    /// Reset to zero when a slot touch is parked, so it measures time since that touch.
    /// </summary>
    float touchedSkillButtonTime;

    /// <summary>
    /// Once set, IsScreenDown accepts any position. It is cleared when the finger ends or a new
    /// touch begins.
    /// </summary>
    bool overTimeTouchedSkillButton;

    int fingerID = -1;

    public static event Action<Vector3> OnDown;
    public static event Action OnUp;

    bool _isFirstDown;
    bool _isDowning;

    Camera uiCamera;

    void Start()
    {
        uiCamera = tk2dUIManager.Instance.GetUICameraForControl(this.gameObject);
    }

    void OnDisable()
    {
        fingerID = -1;
        _IsMouseDown = false;
        touchedSkillButtonTime = 0;
        touchedSkillButton = null;
        _isDowning = false;
        _isFirstDown = false;
        overTimeTouchedSkillButton = false;
    }

    void Update()
    {
        touchedSkillButtonTime += Time.deltaTime;

        Touch touch;
        // After the loop, this holds the last touch read. The promotion block below replaces it
        // with the claimed finger's touch when that finger is found.
        touch = new Touch();

        // 터치 이벤트
        if (0 < Input.touchCount)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);

                // 첫 클릭 이벤트
                if (touch.phase == TouchPhase.Began)
                {
                    _isFirstDown = true;
                    overTimeTouchedSkillButton = false;
                    // When IsScreenDown accepts, it also records this finger as the claimed one.
                    if (IsScreenDown(touch.position, touch.fingerId) && OnDown != null)
                    {
                        OnDown(screenToGamePosition(touch.position));
                        touchedSkillButton = null;
                        _isDowning = true;
                    }
                }
                // 연속 이벤트
                else if (touch.fingerId == fingerID)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            if (IsScreenDown(touch.position, touch.fingerId) && OnDown != null)
                            {
                                OnDown(screenToGamePosition(touch.position));
                                _isDowning = true;
                            }
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            _isDowning = false;
                            overTimeTouchedSkillButton = false;
                            fingerID = -1;
                            if (OnUp != null)
                            {
                                OnUp();
                                touchedSkillButton = null;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // A slot touch held past 0.07 s turns into aiming at that finger's position. From then on,
        // overTimeTouchedSkillButton keeps it accepted.
        if (touchedSkillButton != null && touchedSkillButtonTime >= RetouchTime)
        {
            // Aims at the finger that held the skill button.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == fingerID)
                    touch = Input.GetTouch(i);
            }
            if (OnDown != null)
                OnDown(screenToGamePosition(touch.position));
            touchedSkillButton = null;
            overTimeTouchedSkillButton = true;
            _isDowning = true;
        }

        // Cleared here so continuing-touch checks in later frames take the non-fresh path.
        _isFirstDown = false;
    }

    /// <summary>
    /// The parameter shadows the field; an accepted touch copies it into this.fingerID.
    /// </summary>
    bool IsScreenDown(Vector3 screenPosition, int fingerID = -1)
    {
        if (overTimeTouchedSkillButton)
        {
            return true;
        }

        if (touchedSkillButton != null)
            return false;

        Ray ray = uiCamera.ScreenPointToRay(screenPosition);

        Vector2 worldPoint = uiCamera.ScreenToWorldPoint(screenPosition);

        RaycastHit hit;
        Physics.Raycast(ray, out hit, 100f, Layer.UIMask);

        if (hit.collider != null)
        {
            Transform parent = hit.collider.gameObject.transform.parent;
            // A fresh touch on a child of "Move" is refused, so the movement pad never starts
            // aiming.
            if (parent.name.Equals("Move") && _isFirstDown)
            {
                return false;
            }

            // 첫 터치시는 스킬 입력방지
            if (!_isFirstDown)
            {
                this.fingerID = fingerID;
                return true;
            }
            else
            {
                // A fresh touch on a slot is parked rather than refused outright; the timer in
                // Update may later promote it.
                if (parent.name.Equals("SkillSlot") || parent.name.Equals("SwapSlot"))
                {
                    if (_isFirstDown)
                    {
                        touchedSkillButton = hit.collider.GetComponent<JoystickSkillButton>();
                        touchedSkillButtonTime = 0;
                        this.fingerID = fingerID;
                        return false;
                    }
                }
                else
                {
                    _IsMouseDown = false;
                }
            }
        }

        // Without a 3D UI hit, 2D UI colliders at the point are also checked; the touch counts
        // only if neither is hit. A fresh touch on other UI has a 3D hit and so returns false.
        if (hit.collider == null)
        {
            if (!Physics2D.Raycast(worldPoint, Vector2.zero, 1f, Layer.UIMask))
            {
                this.fingerID = fingerID;
                return true;
            }
        }

        return false;
    }

    Vector3 screenToGamePosition(Vector3 screenPosition)
    {
        // Aim points use the main game camera, not the UI camera that the hit tests use.
        return Camera.main.ScreenToWorldPoint(screenPosition);
    }

    Vector3 screenToUIPosition(Vector3 screenPosition)
    {
        return uiCamera.ScreenToWorldPoint(screenPosition);
    }
}
