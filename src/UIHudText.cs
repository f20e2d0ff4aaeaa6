using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// A number or word that rises over a unit and fades, then goes back to the pool.
/// </summary>
[RequireComponent(typeof(TextMeshPro))]
public class UIHudText : MonoBehaviour
{
    TextMeshPro text;

    void Awake()
    {
        text = GetComponent<TextMeshPro>();
    }

    public static UIHudText Show(int value, Vector2 position, float y, float time, bool rise = false)
    {
        return Show(value.ToString(), position, y, time, rise);
    }

    /// <summary>
    /// Shows the text at position for time seconds; it floats up to y, or half a unit higher when it
    /// rises.
    /// </summary>
    public static UIHudText Show(string value, Vector2 position, float y, float time, bool rise = false)
    {
        UIHudText hud = ObjectPool.Obtain("UIHudText").GetComponent<UIHudText>();
        hud.text.text = value;
        hud.text.alpha = 1;
        hud.transform.localScale = Vector3.one;
        hud.transform.position = position;
        DOTween.To(p => hud.transform.SetWorldY(position.y + (y + (rise ? 0.5f : 0) - position.y) * p), 0, 1, time).SetId(hud.gameObject);
        DOTween.To(a => hud.text.alpha = a, 1, 0, time).SetDelay(time)
            .OnComplete(() => ObjectPool.Release(hud.gameObject)).SetId(hud.gameObject);
        return hud;
    }

    public UIHudText setColor(byte r, byte g, byte b, byte a = 255)
    {
        text.color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        return this;
    }

    /// <summary>
    /// Pops the text up to scale and back.
    /// </summary>
    public UIHudText addScaleTween(float scale)
    {
        transform.DOScale(Vector3.one * scale, 0.1f).SetLoops(2, LoopType.Yoyo).SetId(gameObject);
        return this;
    }
}
