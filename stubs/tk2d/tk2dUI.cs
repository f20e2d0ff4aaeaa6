// Stand-in for 2D Toolkit's UI (tk2d): items pressed and released by touches, the UI manager and its
// camera, scrollable areas, scrollbars and progress bars. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUITouch
{
    public Vector2 position;
    public tk2dUITouch(Vector2 position) { this.position = position; }
}

/// <summary>A pressable item: a release while pressed clicks it, which sends its click method to its target.</summary>
public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public bool isPressed;
    public Camera uiCamera;
    public Vector2 touchedPosition;

    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    public virtual bool Press(tk2dUITouch touch)
    {
        isPressed = true;
        touchedPosition = touch.position;
        uiCamera = tk2dUIManager.Instance != null ? tk2dUIManager.Instance.UICamera : null;
        return true;
    }

    public virtual void UpdateTouch(tk2dUITouch touch) { touchedPosition = touch.position; }

    public virtual void Release()
    {
        if (!isPressed) return;
        isPressed = false;
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
        }
    }

    /// <summary>A press and a release on the spot.</summary>
    public void SimulateClick()
    {
        Press(new tk2dUITouch(touchedPosition));
        Release();
    }
}

/// <summary>Turns the touches into presses, updates and releases of the UI items under them, as seen by
/// the UI camera; a release over the pressed item clicks it. A touch that begins on a scrollable area drags it.</summary>
public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager instance;
    public Camera UICamera;
    public int raycastLayerMask = ~0;
    readonly Dictionary<int, tk2dUIItem> pressed = new Dictionary<int, tk2dUIItem>();
    readonly Dictionary<int, (tk2dUIScrollableArea area, Vector2 from)> drags = new Dictionary<int, (tk2dUIScrollableArea, Vector2)>();

    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<tk2dUIManager>();
            return instance;
        }
    }

    void Awake() { instance = this; }

    public Camera GetUICameraForControl(GameObject go) => UICamera;

    tk2dUIItem ItemAt(Vector2 screen)
    {
        RaycastHit hit;
        if (UICamera == null || !Physics.Raycast(UICamera.ScreenPointToRay(screen), out hit, float.PositiveInfinity, raycastLayerMask)) return null;
        return hit.collider.GetComponent<tk2dUIItem>();
    }

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            tk2dUITouch touch = new tk2dUITouch(t.position);
            pressed.TryGetValue(t.fingerId, out tk2dUIItem item);
            if (t.phase != TouchPhase.Began && drags.TryGetValue(t.fingerId, out var drag))
            {
                drags[t.fingerId] = (drag.area, t.position);
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) drags.Remove(t.fingerId);
                if (drag.area.Drag(UICamera.ScreenToWorldPoint(drag.from), UICamera.ScreenToWorldPoint(t.position)) && item != null)
                {
                    // A drag that scrolls is no tap on what it began on.
                    item.isPressed = false;
                    pressed.Remove(t.fingerId);
                    item = null;
                }
            }
            if (t.phase == TouchPhase.Began)
            {
                tk2dUIItem under = ItemAt(t.position);
                if (under != null && under.Press(touch)) pressed[t.fingerId] = under;
                // A touch that begins on a scrollable area or on its content drags the area.
                tk2dUIScrollableArea area = under != null ? under.GetComponentInParent<tk2dUIScrollableArea>() : null;
                if (area != null) drags[t.fingerId] = (area, t.position);
            }
            else if (item == null)
            {
                continue;
            }
            else if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
            {
                item.UpdateTouch(touch);
            }
            else
            {
                pressed.Remove(t.fingerId);
                if (t.phase == TouchPhase.Ended && ItemAt(t.position) == item) item.Release();
                else item.isPressed = false;
            }
        }
    }
}

/// <summary>Content moves with Value (0 at the start, 1 at the end) along the scroll axis, and with a touch
/// dragged over the area or its content.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    public enum Axes { XAxis, YAxis }

    public GameObject contentContainer;
    public Axes scrollAxes = Axes.YAxis;
    [SerializeField] float contentLength;
    [SerializeField] float visibleAreaLength = 1f;
    [SerializeField] float percent;

    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength
    {
        get => contentLength;
        set { contentLength = value; Move(); }
    }

    public float VisibleAreaLength
    {
        get => visibleAreaLength;
        set { visibleAreaLength = value; Move(); }
    }

    public float Value
    {
        get => percent;
        set
        {
            if (value == percent) return;
            percent = value;
            Move();
            OnScroll?.Invoke(this);
        }
    }

    /// <summary>The content follows a drag between two world points along the axis, within its ends;
    /// true when that scrolled it.</summary>
    public bool Drag(Vector3 from, Vector3 to)
    {
        Vector3 moved = transform.InverseTransformPoint(to) - transform.InverseTransformPoint(from);
        float range = contentLength - visibleAreaLength;
        if (range <= 0) return false;
        float before = percent;
        Value = Mathf.Clamp01(percent + (scrollAxes == Axes.YAxis ? moved.y : -moved.x) / range);
        return percent != before;
    }

    void Move()
    {
        if (contentContainer == null) return;
        float offset = percent * Mathf.Max(0, contentLength - visibleAreaLength);
        Vector3 p = contentContainer.transform.localPosition;
        if (scrollAxes == Axes.YAxis) p.y = offset; else p.x = -offset;
        contentContainer.transform.localPosition = p;
    }
}

/// <summary>Value (0 to 1) scales the bar's x.</summary>
public class tk2dUIProgressBar : MonoBehaviour
{
    public Transform scalableBar;
    [SerializeField] float percent;

    public float Value
    {
        get => percent;
        set
        {
            percent = Mathf.Clamp01(value);
            if (scalableBar == null) return;
            Vector3 scale = scalableBar.localScale;
            scale.x = percent;
            scalableBar.localScale = scale;
        }
    }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    public tk2dUIProgressBar highlightProgressBar;
    public Transform thumbTransform;
}
